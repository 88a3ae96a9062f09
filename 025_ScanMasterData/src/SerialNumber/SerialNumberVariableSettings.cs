/*
 * A serial-number variable that holds an ordered list of serial items, a tray-cell marking
 * criterion and a native handle that is set from outside. Clone and Copy build a deep copy by
 * cloning each item. Serialize writes the base Variable fields, then the item count, then each
 * item as an int type tag followed by the item's own data, and finally the criterion. Deserialize
 * reads the same order and uses each tag to choose which item class to build. The handle stays
 * IntPtr.Zero until SetSerializationVariableHandler is called.
 */
namespace ScanMaster.Data.SerialNumber
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Windows.Forms;

    using Ixtador.Framework.Serialize;

    using ScanMaster.Data.Automation.TrayMarking;

    public class SerialNumberVariableSettings : Variable
    {
        /// <summary>
        /// Native handle; IntPtr.Zero means no handle has been set yet. It is only assigned by
        /// SetSerializationVariableHandler.
        /// </summary>
        private IntPtr variableHandler;

        /// <summary>
        /// Gets variable type.
        /// </summary>
        public override VariableType VariableType
        {
            get { return VariableType.SerialNumber; }
        }

        /// <summary>
        /// Gets or sets SerializationItemList
        /// </summary>
        public IList<SerialItemData> SerializationItemList { get; set; }

        /// <summary>
        /// Get variable handler.
        /// </summary>
        public IntPtr VariableHandler
        {
            get
            {
                // If no handle has been set, every read shows a modal error box and still returns
                // IntPtr.Zero, so callers that only want to test for a handle should use
                // IsVariableHandlerAvaiable instead.
                if (variableHandler == IntPtr.Zero)
                {
                    // Right-to-left UI cultures get a right-aligned, RTL-reading box; all others
                    // pass 0, meaning no extra options.
                    MessageBoxOptions options = System.Globalization.CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft == true ? MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading : 0;
                    MessageBox.Show(
                        string.Format(
                            CultureInfo.InvariantCulture, 
                            "The Serailization Varible ' {0}' does not registered in Serailization engin", 
                            this.VariableName), 
                        "ScanMaster Designer", 
                        MessageBoxButtons.OK, 
                        MessageBoxIcon.Error, 
                        MessageBoxDefaultButton.Button1,
                        options);
                }

                return variableHandler;
            }
        }

        /// <summary>
        /// Tests the handle without the message box that reading VariableHandler can show.
        /// </summary>
        public bool IsVariableHandlerAvaiable
        {
            get
            {
                return variableHandler != IntPtr.Zero;
            }
        }

        public TrayCellSerialMarkingCriteria SelectedSerialMarkingCriteria { get;set; }
        public SerialNumberVariableSettings() : base()
        {
            this.SerializationItemList = new List<SerialItemData>();

            this.variableHandler = IntPtr.Zero;
            // CellWise stays the value when data older than 41.01 is deserialized, because those
            // files do not store the criterion.
            SelectedSerialMarkingCriteria = TrayCellSerialMarkingCriteria.CellWise;
        }

        public void SetSerializationVariableHandler(IntPtr variableHandler)
        {
            this.variableHandler = variableHandler;
        }

        /// <summary>
        /// Clone serialization variable
        /// </summary>
        /// <returns>clone copy</returns>
        public override Variable Clone()
        {
            SerialNumberVariableSettings clone = new SerialNumberVariableSettings();
            // Passing true keeps the source's VariableId, so the clone has the same id as the
            // original.
            clone.Copy(this, true);
            return clone;
        }

        /// <summary>
        /// The source must be a SerialNumberVariableSettings, or the cast throws. The list is
        /// cleared and refilled with clones of each item, so the two variables never share item
        /// objects.
        /// </summary>
        public override void Copy(Variable source, bool useSourceVariableId)
        {
            SerialNumberVariableSettings sourceSerializationVariable = (SerialNumberVariableSettings)source;
            this.CopyVariable(source, useSourceVariableId);
            this.SelectedSerialMarkingCriteria = sourceSerializationVariable.SelectedSerialMarkingCriteria;
            this.SerializationItemList.Clear();
            for (int index = 0; index< sourceSerializationVariable.SerializationItemList.Count; index++)
            {
                this.SerializationItemList.Add(sourceSerializationVariable.SerializationItemList[index].Clone());
            }
        }

        public override void Serialize(BinaryWriter writer, float serializeVersion)
        {
            // The base class writes the id and then the name first, and Deserialize reads them
            // back in the same order.
            base.Serialize(writer, serializeVersion);

            // serializion Item List.
            if (this.SerializationItemList != null)
            {
                writer.Write(this.SerializationItemList.Count);

                for (int index = 0; index < this.SerializationItemList.Count; index++)
                {
                    SerialItemData serializationItem = this.SerializationItemList[index];
                    // The type tag comes before the item's data because Deserialize needs it to
                    // pick the class. Any new item style needs both a tag here and a matching case
                    // in Deserialize.
                    writer.Write((int)serializationItem.SerialItemType);
                    serializationItem.Serialize(writer, serializeVersion);
                }
            }
            else
            {
                // A null list is written as a count of 0, so the reader rebuilds it as an empty
                // list.
                writer.Write(0);
            }

            // The criterion is written whatever serializeVersion says, but Deserialize only reads
            // it when the version is 41.01 or later.
            writer.Write((int)SelectedSerialMarkingCriteria);
        }
        public override void Deserialize(BinaryReader reader, float deserializeVersion)
        {
            base.Deserialize(reader, deserializeVersion);

            // serialization Item List
            int serializationItemListCount = reader.ReadInt32();
            // Items are appended to the list as it already stands. Deserialize does not clear it
            // first.
            for (int index = 0; index < serializationItemListCount; index++)
            {
            // Read Serial Item Type
                SerialItemDataStyle serialItemDataStyle = (SerialItemDataStyle)reader.ReadInt32();

            // Serizlitaion item
                SerialItemData serializationItem = null;
                // A tag that matches no case leaves serializationItem null. Nothing is added to
                // the list and none of that item's data is read.
                switch (serialItemDataStyle)
                {
                    case SerialItemDataStyle.FixedText:
                        TextSerialItemData textSerializationItem = new TextSerialItemData();
                        textSerializationItem.Deserialize(reader, deserializeVersion);
                        serializationItem = textSerializationItem;
                        break;
                    case SerialItemDataStyle.UserName:
                        UserSerialItemData userSerializationItem = new UserSerialItemData();
                        userSerializationItem.Deserialize(reader, deserializeVersion);
                        serializationItem = userSerializationItem;
                        break;
                    case SerialItemDataStyle.NewLine:
                        NewLineSerialItemData newLineSerializationItem = new NewLineSerialItemData();
                        newLineSerializationItem.Deserialize(reader, deserializeVersion);
                        serializationItem = newLineSerializationItem;
                        break;
                    // Each case builds the matching subclass and lets it read its own fields,
                    // using the same deserializeVersion as the container.
                    case SerialItemDataStyle.SerialNumeber:
                        NumberSerialItemData numberSerializationItem = new NumberSerialItemData();
                        numberSerializationItem.Deserialize(reader, deserializeVersion);
                        serializationItem = numberSerializationItem;
                        break;
                    case SerialItemDataStyle.DateCode:
                        DateSerialItemData dateSerializationItem = new DateSerialItemData();
                        dateSerializationItem.Deserialize(reader, deserializeVersion);
                        serializationItem = dateSerializationItem;
                        break;
                    case SerialItemDataStyle.TimeCode:
                        TimeSerialItemData timeSerializationItem = new TimeSerialItemData();
                        timeSerializationItem.Deserialize(reader, deserializeVersion);
                        serializationItem = timeSerializationItem;
                        break;
                }

            // Add Item to List
                if(serializationItem != null)
                {
                    this.SerializationItemList.Add(serializationItem);
                }
            }

            //Read Unique Serial Marking Criteria
            if(deserializeVersion >= 41.01f)
            {
                // For versions before 41.01, the criterion keeps the value from the constructor,
                // CellWise.
                this.SelectedSerialMarkingCriteria = (TrayCellSerialMarkingCriteria)reader.ReadInt32();
            }
        }
    }
}
