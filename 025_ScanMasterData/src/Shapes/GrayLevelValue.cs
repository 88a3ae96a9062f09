/*
 * Holds one gray level's intensity, energy and overlap flag. Serialize writes them as int, float
 * and bool, Deserialize reads them back in that same order, and Copy and Equals cover the same
 * three values.
 */
using System.IO;

namespace ScanMaster.Data.Shapes
{
    public class GrayLevelValue
    {
        /// <summary>
        /// 灰度值
        /// </summary>
        public int IntensityValue { get; set; }

        /// <summary>
        /// 能量值
        /// </summary>
        public float EnergyValue { get; set; }

        /// <summary>
        /// 是否启用插图点的功能
        /// </summary>
        public bool OverlapEnabled { get; set; }

        public GrayLevelValue()
        {

        }

        /// <summary>
        /// 序列化
        /// </summary>
        /// <param name="writer"></param>
        public void Serialize(BinaryWriter writer)
        {
            writer.Write(IntensityValue);
            writer.Write(EnergyValue);
            writer.Write(OverlapEnabled);
        }


        /// <summary>
        /// 反序列化
        /// </summary>
        /// <param name="reader"></param>
        public void Deserialize(BinaryReader reader)
        {
            IntensityValue = reader.ReadInt32();
            EnergyValue = reader.ReadSingle();
            OverlapEnabled = reader.ReadBoolean();
        }

        /// <summary>
        /// 拷贝该类的数据
        /// </summary>
        /// <param name="source"></param>
        public void Copy(GrayLevelValue source)
        {
            IntensityValue = source.IntensityValue;
            EnergyValue = source.EnergyValue;
            OverlapEnabled = source.OverlapEnabled;
        }


        /// <summary>
        /// 重写comopare方法
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            // The as cast yields null for null or any other type, and Equals then returns false.
            GrayLevelValue theCompareObj = obj as GrayLevelValue;

            if (theCompareObj == null)
            {
                return false;
            }
            //调节动能能量在精细能量区域产生影响，添加灰度的比较
            if (IntensityValue != theCompareObj.IntensityValue)
            {
                return false;
            }

            // Energy is compared exactly as floats, so 0.5 and 0.50001 are unequal.
            if (EnergyValue != theCompareObj.EnergyValue)
            {
                return false;
            }

            if (OverlapEnabled != theCompareObj.OverlapEnabled)
            {
                return false;
            }

            return true;
        }
    }
}
