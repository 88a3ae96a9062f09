/*
 * Holds the options for writing G-code (file description, coordinate type, writing mode and unit
 * type) as plain read/write properties with no validation.
 */
using Ixtador.Conversion.Files.Readers.GCode;
using Ixtador.Framework;

namespace Ixtador.Conversion.Files.Writers.GCode
{
    public sealed class GCodeWriterSetting : WriterSetting
    {
        private FileWritingMode _fileWritingMode;
        private string _description;
        private Misc.WritingCoordinateType _coordinateType;
        private UnitType _unitType;

        /// <summary>
        /// A new setting defaults to absolute coordinates in millimeters; the description stays
        /// null and the writing mode keeps its enum default until set.
        /// </summary>
        public GCodeWriterSetting()
        {
            _coordinateType = Misc.WritingCoordinateType.Absolute;
            _unitType = UnitType.Millimeter;
        }

        /// <summary>
        /// Stored exactly as given, null included.
        /// </summary>
        public string FileDescription
        {
            get
            {
                return _description;
            }
            set
            {
                _description = value;
            }
        }

        public Misc.WritingCoordinateType CoordinateType
        {
            get
            {
                return _coordinateType;
            }
            set
            {
                _coordinateType = value;
            }
        }

        public FileWritingMode WritingMode
        {
            get
            {
                return _fileWritingMode;
            }
            set
            {
                _fileWritingMode = value;
            }
        }

        public UnitType WritingUnitType
        {
            get
            {
                return _unitType;
            }

            set
            {
                _unitType = value;
            }
        }
    }
}
