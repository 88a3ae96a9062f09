/*
 * Holds the settings of a text shape (text, font, height, spacing, an embed offset list,
 * elevation, serialization-variable options and a list of hatch patterns) and copies, clones and
 * binary-serializes them. Serialize always writes the latest layout behind a version header.
 * Deserialize reads that header to decide which later fields exist, and turns the single legacy
 * hatch line of older layouts into a HatchPatternLine. The hatch list carries its own version
 * header from IxtadorVersion, separate from the text version. Deserialize appends to the existing
 * pattern list, so patterns already in it stay ahead of the ones read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Ixtador.Framework;
using Ixtador.Framework.Hatch;
using Ixtador.Framework.Serialize;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Util;
using static Ixtador.Framework.Factory.HatchPatternFactory;

namespace ScanMaster.Data.Shapes
{
    /// <summary>
    /// Stores properties of a TextShape.
    /// </summary>
    public class TextProperties : ICloneable, IPropertyType, IBinarySerializable
    {
        /// <summary>
        /// Name of property.
        /// </summary>
        public static readonly string PropertyName = "TextProperties";

        /// <summary>
        /// Type of property. 
        /// </summary>
        public const int TextPropertiesPropertyType = 20012;

        /// <summary>
        /// Text-layout thresholds checked by Deserialize: from 10.01 the stream holds elevation;
        /// from 10.02 up to but excluding 31.0 it holds a marking order and one legacy hatch line;
        /// from 10.03 it holds the serialization-variable fields; from 31.0 it holds a pattern
        /// list.
        /// </summary>
        private const float Version1000 = 10.0f;
        private const float Version1001 = 10.01f;
        private const float Version1002 = 10.02f;
        private const float Version1003 = 10.03f;
        internal const float Version2500 = 25.0f;
        private const float Version3100 = 31.0f;

        private string variableName;
        private string text;
        private float textHeight;
        private bool evaluateVariableTags;
        private string fontName;
        private float horizontalCharactorGap;
        private bool embed;
        /// <summary>
        /// SetEmbedList and GetEmbedList hand this array over by reference, and Copy shares the
        /// same array, so changes to its items are seen by every holder.
        /// </summary>
        private int[] embedList;
        private bool isDynamic;
        private float elevation;
        private MarkingOrder markingOrder;
        private bool isSerializationSupport;
        private int serializationVariableId;
        private bool isIgnoreNewLineInSerailizationText;
        /// <summary>
        /// Not null after construction, and Deserialize adds to it without a check. After null is
        /// assigned through HatchPatternList, Serialize writes the list-absent flag.
        /// </summary>
        private IList<HatchPattern> patternList;

        /// <summary>
        /// 동적 테그 확인 여부
        /// </summary>
        public bool IsDynamic
        {
            set { isDynamic = value; }
            get { return isDynamic; }
        }

        /// <summary>
        /// Variable Name
        /// </summary>
        public string VariableName
        {
            get
            {
                return variableName;
            }
            set
            {
                variableName = value;
            }
        }

        /// <summary>
        /// Text
        /// </summary>
        public string Text
        {
            get
            {
                return text;
            }
            set
            {
                text = value;
            }
        }

        /// <summary>
        /// Text의 높이
        /// </summary>
        public float TextHeight
        {
            set { textHeight = value; }
            get { return textHeight; }
        }

        /// <summary>
        /// 변수 테그 처리 여부 확인
        /// </summary>
        public bool EvaluateVariableTags
        {
            set { evaluateVariableTags = value; }
            get { return evaluateVariableTags; }
        }

        /// <summary>
        /// 폰트명
        /// </summary>
        public string FontName
        {
            set { fontName = value; }
            get { return fontName; }
        }

        /// <summary>
        /// 글자간 간격.
        /// </summary>
        public float HorizontalCharacterGap
        {
            set { horizontalCharactorGap = value; }
            get { return horizontalCharactorGap; }
        }

        /// <summary>
        /// 보간(Interpolation) 여부를 설정하거나 가져옵니다. 
        /// <para>이 기능을 활성화 하였을 경우에는 SetEmbedList(int[] embedArray) 함수를 이용하여,
        /// 반드시 Embed 할 Vector의 List를 할당하셔야 합니다.
        /// Embed할 개별이미지의 Offset값을 Insert의 도경우 0으로, Circle의 경우 1으로 할당하시면되겠습니다.
        /// 보간할 모양이 선인 경우, 입력순서대로 Embed 이미지를 선의 길이에 맞춰 가감없이 보간합니다.
        /// </para>
        /// </summary>
        public bool Embed
        {
            set { embed = value; }
            get { return embed; }
        }

        /// <summary>
        /// Embed 할 개별이미지의 offset값을 list형태로 Embed Vector에 전달합니다.
        /// </summary>
        /// <param name="embedArray"></param>
        public void SetEmbedList(int[] embedArray)
        {
            embedList = embedArray;
        }

        /// <summary>
        /// Embed 할 개별이미지의 offset값을 list형태로 Embed Vector에 전달합니다.
        /// </summary>
        /// <returns></returns>
        public int[] GetEmbedList()
        {
            return embedList;
        }

        private static float LatestVersion { get { return Version3100; } }

        /// <summary>
        /// Elevation
        /// </summary>
        public float Elevation
        {
            get { return elevation; }
            set { elevation = value; }
        }

        /// <summary>
        /// MarkingOrder
        /// </summary>
        [Obsolete("This property is obsolete.")]
        internal MarkingOrder MarkingOrder
        {
            get
            { return markingOrder; }
            set { markingOrder = value; }
        }

        /// <summary>
        /// SerializationSupport
        /// </summary>
        public bool IsSerializationSupport
        {
            set { isSerializationSupport = value; }
            get { return isSerializationSupport; }
        }

        /// <summary>
        /// VariableDataTable Id
        /// </summary>
        public int SerializationVariableId
        {
            set { serializationVariableId = value; }
            get { return serializationVariableId; }
        }

        /// <summary>
        /// SetSerializationSupport 설정시 개행문자 처리 나오면 공백처리
        /// </summary>
        public bool IsIgnoreNewLineInSerailizationText
        {
            set { isIgnoreNewLineInSerailizationText = value; }
            get { return isIgnoreNewLineInSerailizationText; }
        }

        /// <summary>
        /// HatchPattern
        /// </summary>
        public IList<HatchPattern> HatchPatternList
        {
            get { return patternList; }
            set { patternList = value; }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public TextProperties()
        {
            // The pattern list starts empty rather than null, so Deserialize can add to it
            // directly.
            variableName = "textVarible0";
            MarkingOrder = MarkingOrder.ByLayer;
            patternList = new List<HatchPattern>();
        }

        /// <copydoc cref="ICloneable.Clone"/>
        public void Copy(TextProperties source)
        {
            // MarkingOrder is not copied, so a copy keeps the ByLayer default from its
            // constructor. The pattern list is replaced by the result of HatchUtil.CreateDeepClone
            // instead of taking the source's list reference.
            variableName = source.variableName;
            Text = source.Text;
            textHeight = source.textHeight;
            EvaluateVariableTags = source.EvaluateVariableTags;
            FontName = source.FontName;
            HorizontalCharacterGap = source.HorizontalCharacterGap;
            embed = source.Embed;
            embedList = source.GetEmbedList();
            isDynamic = source.isDynamic;
            elevation = source.Elevation;
            isSerializationSupport = source.IsSerializationSupport;
            serializationVariableId = source.SerializationVariableId;
            isIgnoreNewLineInSerailizationText = source.IsIgnoreNewLineInSerailizationText;
            HatchPatternList = HatchUtil.CreateDeepClone(source.HatchPatternList);
        }

        /// <copydoc cref="Copy"/>
        public TextProperties Clone()
        {
            // Builds a new instance and fills it through Copy, so Clone carries exactly the fields
            // that Copy does.
            TextProperties clone = new TextProperties();
            clone.Copy(this);
            return clone;
        }

        /// <copydoc cref="IBinarySerializable.Serialize"/>
        public void Serialize(BinaryWriter writer, float serializeVersion)
        {
            // serializeVersion is not used: the latest text version is always written first, and
            // every field after it follows the latest layout, which is what Deserialize reads for
            // 31.0 and later.
            writer.Write(LatestVersion);
            writer.Write(isDynamic);
            SerializeHelper.SerializeStringAsBytes(writer, variableName);
            SerializeHelper.SerializeStringAsBytes(writer, text);
            writer.Write(textHeight);
            writer.Write(EvaluateVariableTags);
            SerializeHelper.SerializeStringAsBytes(writer, fontName);
            writer.Write(HorizontalCharacterGap);

            writer.Write(Embed);
            // The count is always written, 0 for a null list, and items follow only for a non-null
            // list. Because Deserialize turns a zero count into null, an empty array comes back as
            // null. Example: {3, 7} writes 2, 3, 7.
            if (embedList != null)
            {
                writer.Write(embedList.Length);
            }
            else
            {
                writer.Write(0);
            }
            if (embedList != null)
            {
                int i;
                for (i = 0; i < embedList.Length; i++)
                {
                    writer.Write(embedList[i]);
                }
            }

            // From here the order is elevation, the three serialization-variable fields, then the
            // pattern list, matching the 31.0 path of Deserialize; MarkingOrder is not written.
            writer.Write(elevation);
            writer.Write(isSerializationSupport);
            writer.Write(serializationVariableId);
            writer.Write(isIgnoreNewLineInSerailizationText);

            SerializePatternList(writer);
        }

        /// <copydoc cref="IBinarySerializable.Deserialize"/>
        public void Deserialize(BinaryReader reader, float deserializeVersion)
        {
            // deserializeVersion is not used; the version header written by Serialize drives every
            // branch below.
            float version = reader.ReadSingle();
            isDynamic = reader.ReadBoolean();
            variableName = SerializeHelper.DeserializeStringAsBytes(reader);
            text = SerializeHelper.DeserializeStringAsBytes(reader);
            textHeight = reader.ReadSingle();
            EvaluateVariableTags = reader.ReadBoolean();
            FontName = SerializeHelper.DeserializeStringAsBytes(reader);
            HorizontalCharacterGap = reader.ReadSingle();
            Embed = reader.ReadBoolean();
            // Items are read whenever the count is nonzero, whatever Embed holds, so that every
            // later field stays aligned with what the writer stored.
            embedList = null;
            int num = reader.ReadInt32();
            if (num > 0)
            {
                embedList = new int[num];
                for (int i = 0; i < num; i++)
                {
                    embedList[i] = reader.ReadInt32();
                }
            }
            // Example: a 10.0 stream ends after the embed list. A 25.0 stream carries elevation,
            // the marking order with one legacy hatch line, then the serialization fields. A 31.0
            // stream carries elevation, the serialization fields and the pattern list. The checks
            // must stay in stream order.
            if (version >= Version1001)
            {
                Elevation = reader.ReadSingle();
            }
            if (version >= Version1002 && version < Version3100)
            {
                MarkingOrder = (MarkingOrder)reader.ReadInt32();

                HatchPatternLine pattern;
                // The legacy line is read through TextHatchPatternLine with the stream's text
                // version. It is then rebuilt as a HatchPatternLine with base point and border gap
                // set to zero, its style converted by numeric value, and appended as a single
                // pattern.
                TextHatchPatternLine patternLine = new TextHatchPatternLine();
                patternLine.Deserialize(reader, version);
                pattern = new HatchPatternLine();
                pattern.Angle = patternLine.Angle;
                pattern.BaseX = 0;
                pattern.BaseY = 0;
                pattern.BorderGap = 0;
                pattern.LineStyle = (Ixtador.Framework.Hatch.HatchLineStyle)patternLine.Style;
                pattern.Spacing = patternLine.LineSpace;
                patternList.Add(pattern);
            }
            if (version >= Version1003)
            {
                IsSerializationSupport = reader.ReadBoolean();
                SerializationVariableId = reader.ReadInt32();
                IsIgnoreNewLineInSerailizationText = reader.ReadBoolean();
            }
            if (version >= Version3100)
            {
                DeserializePatternList(reader);
            }
        }

        /// <summary>
        /// The explicit ICloneable implementation returns the typed Clone, so callers through the
        /// interface get a full TextProperties copy.
        /// </summary>
        object ICloneable.Clone()
        {
            return Clone();
        }

        /// <summary>
        /// PropertyType
        /// </summary>
        public int PropertyType
        {
            get { return TextPropertiesPropertyType; }
        }

        private void SerializePatternList(BinaryWriter writer)
        {
            // The pattern list carries its own version header, and each pattern is serialized with
            // that version, independently of the text version written by Serialize.
            float currentVersion = IxtadorVersion.LatestVersion;
            writer.Write(currentVersion);

            // Layout: a presence flag for the list, then the count, then for each entry a presence
            // flag and, when present, the style as an int followed by the pattern's own data. Null
            // entries keep their slot. Example: [line, null] writes true, 2, true, style, data,
            // false.
            if (patternList == null)
            {
                writer.Write(false);
                return;
            }
            writer.Write(true);
            writer.Write(patternList.Count);

            for (int i = 0; i < patternList.Count; i++)
            {
                if (patternList[i] == null)
                {
                    writer.Write(false);
                }
                else
                {
                    writer.Write(true);
                    writer.Write((int)(patternList[i].Style));
                    patternList[i].Serialize(writer, currentVersion);
                }
            }
        }

        private void DeserializePatternList(BinaryReader reader)
        {
            // The version read here is passed to each pattern's Deserialize. A false list flag
            // leaves the existing list untouched, so a null list written by Serialize reads back
            // as the constructor's empty list.
            float version = reader.ReadSingle();
            if (reader.ReadBoolean())
            {
                int num = reader.ReadInt32();
                for (int i = 0; i < num; i++)
                {
                    if (reader.ReadBoolean())
                    {
                        HatchPattern pattern;
                        // Create, from the statically imported HatchPatternFactory, turns the
                        // stored style number into a pattern object, which then reads its own data
                        // from the stream.
                        pattern = Create((HatchingStyle)reader.ReadInt32());
                        pattern.Deserialize(reader, version);
                        patternList.Add(pattern);
                    }
                    else
                    {
                        // Null placeholders are kept so the indices match the written list.
                        patternList.Add(null);
                    }
                }
            }
        }
    }
}
