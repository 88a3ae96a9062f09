using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Ixtador.Conversion.Files.EventArguments;
using Ixtador.Conversion.Files.Readers;
using Ixtador.Framework;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Util;
using WelveVex.ScanDevice.Base;

namespace WelveVex.Extension.SMAPI.Files
{
    /// <summary>
    /// Picks the file reader for a design file, by the file's extension or by the type given for a
    /// stream: 019's readers, each reading into a shape document.
    /// </summary>
    internal static class FormatReaderFactory
    {
        internal static FormatReader GetFormatReader(string filePath)
        {
            // ".DXF" and ".dxf" both give Dxf; a path without a known extension has no reader.
            string extension = Path.GetExtension(filePath).TrimStart('.');
            FileReaderType fileType;
            if (extension.Length == 0 || !Enum.TryParse(extension, true, out fileType) || !Enum.IsDefined(typeof(FileReaderType), fileType))
            {
                throw new FileReadingException(filePath);
            }
            return GetFormatReader(fileType);
        }

        internal static FormatReader GetFormatReader(FileReaderType fileType)
        {
            switch (fileType)
            {
                case FileReaderType.Dxf:
                    return new FormatReader(new DxfReader());
                // Illustrator, PDF and EPS files are all read by the PostScript family's reader.
                case FileReaderType.Ai:
                case FileReaderType.Pdf:
                case FileReaderType.Eps:
                    return new FormatReader(new PSReader());
                case FileReaderType.Hpgl:
                case FileReaderType.Plt:
                    return new FormatReader(new PltReader());
                case FileReaderType.Nc:
                case FileReaderType.Tp:
                    return new FormatReader(new GCodeReader());
                case FileReaderType.Drd:
                case FileReaderType.Drl:
                case FileReaderType.Tap:
                case FileReaderType.Csv:
                case FileReaderType.Txt:
                    return new FormatReader(new DrillFileReader());
                case FileReaderType.Svg:
                    return new FormatReader(new SvgReader());
                default:
                    throw new FileReadingException(fileType.ToString());
            }
        }
    }

    /// <summary>
    /// Reads a design file into the framework's layers; the reader's error reports go into the
    /// message container. Given a unit, the shapes are converted from the file's unit into it.
    /// </summary>
    internal sealed class FormatReader
    {
        private readonly Ixtador.Conversion.Files.Readers.FileReader reader;

        internal FormatReader(Ixtador.Conversion.Files.Readers.FileReader reader)
        {
            this.reader = reader;
        }

        internal object Read(string filePath, StringBuilder messageContainer)
        {
            return Read(() => reader.Read(filePath), null, messageContainer);
        }

        internal object Read(string filePath, DistanceUnit unit, StringBuilder messageContainer)
        {
            return Read(() => reader.Read(filePath), unit, messageContainer);
        }

        internal object Read(Stream stream, StringBuilder messageContainer)
        {
            return Read(() => reader.Read(stream), null, messageContainer);
        }

        internal object Read(Stream stream, DistanceUnit unit, StringBuilder messageContainer)
        {
            return Read(() => reader.Read(stream), unit, messageContainer);
        }

        private object Read(Func<ShapeDocument> read, DistanceUnit? unit, StringBuilder messageContainer)
        {
            EventHandler<ErrorInformationEventArgs> report = (sender, e) =>
            {
                foreach (string error in e.ErrorInformation)
                {
                    messageContainer.AppendLine(error);
                }
            };
            reader.ErrorInformationHandling += report;
            ShapeDocument document;
            try
            {
                document = read();
            }
            finally
            {
                reader.ErrorInformationHandling -= report;
            }
            if (document == null)
            {
                return null;
            }
            IList<IxtadorLayer> layers = document.LayerList;
            if (unit.HasValue)
            {
                Unit target = unit.Value == DistanceUnit.Inches ? new Unit(UnitType.Inch)
                    : unit.Value == DistanceUnit.Centimeter ? new Unit(UnitType.Centimeter) : new Unit(UnitType.Millimeter);
                float factor = Unit.ConvertToUnits(document.Units, target, 1f);
                foreach (IxtadorLayer layer in layers)
                {
                    ShapeUtil.Scale(layer.Shapes, factor, factor, new IxtadorPoint());
                }
            }
            return layers;
        }
    }
}
