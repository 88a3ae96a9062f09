/*
 * An automation step for marking a tray. It names before and after functions at cell and tray
 * level, lists scan image ids with a selection mode, and owns the Tray to mark. Serialize writes a
 * fixed sequence that Deserialize reads back, with the tray-level function names read only from
 * version 20.13. Clone copies every serialized field and clones the tray, and GetCellIndex maps a
 * tray cell to its row and column.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Ixtador.Framework.Serialize;

namespace ScanMaster.Data.Automation.TrayMarking
{
    public class TrayMarkingAutomationObject: AutomationBase
    {
        private string variableName;

        public string BeforeCellFunctionName { get; set; }

        public string AfterCellFunctionName { get; set; }

        public Collection<Guid> ScanImageIds { get; private set; }

        public ImageSelectionMode ImageSelectMode { get; set; }

        public Tray MarkingTray { get; set; }

        public string BeforeTrayFunctionName { get; set; }

        public string AfterTrayFunctionName { get; set; }

        public string SerialNumberVariableNamesString { get; set; }

        public TrayMarkingAutomationObject()
    : base()
        {
            // The function names start as empty strings, so an instance loaded from data older
            // than 20.13 keeps empty rather than null tray function names.
            ScanImageIds = new Collection<Guid>();
            MarkingTray = new Tray();
            ImageSelectMode = ImageSelectionMode.UseAllImages;
            BeforeCellFunctionName = string.Empty;
            AfterCellFunctionName = string.Empty;
            BeforeTrayFunctionName = string.Empty;
            AfterTrayFunctionName = string.Empty;
        }

        public override string VariableName
        {
            get { return variableName; }
            set { variableName = value; }
        }

        public override AutomationObjectType AutomationObjectType
        {
            get { return AutomationObjectType.TrayMarking; }
        }

        public override void Serialize(BinaryWriter writer, float serializeVersion)
        {
            SerializeHelper.SerializeStringAsBytes(writer, variableName);
            SerializeHelper.SerializeStringAsBytes(writer, BeforeCellFunctionName);
            SerializeHelper.SerializeStringAsBytes(writer, AfterCellFunctionName);
            // Image ids are stored as a count followed by 16 raw bytes per Guid, which Deserialize
            // reads back with ReadBytes(16).
            writer.Write(ScanImageIds.Count);
            foreach (Guid guid in ScanImageIds)
            {
                writer.Write(guid.ToByteArray());
            }
            writer.Write((int)ImageSelectMode);
            // The tray is written in the middle of the stream, so any change to its own layout
            // shifts every later field.
            MarkingTray.Serialize(writer, serializeVersion);
            SerializeHelper.SerializeStringAsBytes(writer, BeforeTrayFunctionName);
            SerializeHelper.SerializeStringAsBytes(writer, AfterTrayFunctionName);
        }

        public override void Deserialize(BinaryReader reader, float deserializeVersion)
        {
            variableName = SerializeHelper.DeserializeStringAsBytes(reader);
            BeforeCellFunctionName = SerializeHelper.DeserializeStringAsBytes(reader);
            AfterCellFunctionName = SerializeHelper.DeserializeStringAsBytes(reader);
            int imageIdsCount = reader.ReadInt32();
            // The collection and the tray are replaced with new instances rather than filled, so
            // references taken before loading keep the old data.
            ScanImageIds = new Collection<Guid>();
            for (int i = 0; i < imageIdsCount; i++)
            {
                Guid imageId = new Guid(reader.ReadBytes(16));
                ScanImageIds.Add(imageId);
            }
            ImageSelectMode = (ImageSelectionMode)reader.ReadInt32();
            MarkingTray = new Tray();
            MarkingTray.Deserialize(reader, deserializeVersion);
            if (deserializeVersion >= 20.13f)
            {
                BeforeTrayFunctionName = SerializeHelper.DeserializeStringAsBytes(reader);
                AfterTrayFunctionName = SerializeHelper.DeserializeStringAsBytes(reader);
            }
        }

        public override AutomationBase Clone()
        {
            TrayMarkingAutomationObject clonedObject = new TrayMarkingAutomationObject();
            clonedObject.variableName = this.variableName;
            clonedObject.BeforeCellFunctionName = this.BeforeCellFunctionName;
            clonedObject.AfterCellFunctionName = this.AfterCellFunctionName;
            clonedObject.BeforeTrayFunctionName = this.BeforeTrayFunctionName;
            clonedObject.AfterTrayFunctionName = this.AfterTrayFunctionName;
            clonedObject.ImageSelectMode = this.ImageSelectMode;
            // Guid is a value type, so the copy gets its own list holding equal values.
            foreach (Guid guid in ScanImageIds)
            {
                clonedObject.ScanImageIds.Add(guid);
            }
            clonedObject.MarkingTray = this.MarkingTray.Clone();
            return clonedObject;
        }

        /// <summary>
        /// The row and column of a cell of this tray, found by its place in the tray's row-major
        /// cell list; null for a cell the tray does not hold.
        /// </summary>
        public CellIndex GetCellIndex(CellBase cell)
        {
            int index = MarkingTray.CellList.IndexOf(cell);
            // Uses the row-major position: with 4 columns, list index 9 gives row 9 / 4 = 2 and
            // column 9 % 4 = 1. A column count of zero or less returns null instead of dividing by
            // zero.
            return index < 0 || MarkingTray.ColumnCount <= 0 ? null : new CellIndex(index / MarkingTray.ColumnCount, index % MarkingTray.ColumnCount);
        }
    }
}
