/*
 * Turns a list of scanning images into a line-based script in a StringBuilder. For every image,
 * every command set and every command in order, the command's type picks a writer that appends one
 * block. Each barcode block opens with a SelectSymbol line and a blank line, then a Position line,
 * then either the quoted data or a SerialNumber line. Size, hatch, inversion, quiet zone,
 * placement, angle and symbol-specific settings follow as Name=variable,value lines. All numbers
 * are formatted with the invariant culture, and angles are converted from radians to degrees. The
 * only shared state is the caller's StringBuilder, so blocks appear in the same order as the
 * commands in the input.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Globalization;
using System.Text;
using WelveVex.ScanDevice.Base;
using WelveVex.ScanDevice.ScanInterface;
using WelveVex.ScanDevice.ScanInterface.Command;

namespace IXTADOR.Renbetix
{
    internal partial class ASI
    {
        /// <summary>
        /// Walks the images by index, then each image's command sets and their commands, and
        /// appends one block per command to the given builder, so script order follows list order
        /// at every level. Nothing is cleared first: text already in the builder stays in front. An
        /// empty image list, or images with no command sets or commands, add nothing.
        /// </summary>
        private void WriteScriptContentFromList(IList<ScanningImage> scanningImageList, StringBuilder stringBuilder)
        {
            // Images are visited by index from 0 to Count minus 1, so the first image's commands
            // are written first.
            for(int index = 0; index < scanningImageList.Count; ++ index)
            {
                // Command sets keep their enumeration order within an image; the builder is the
                // only thing carried between iterations.
                foreach(ScanCommandSet scanCommandSet in scanningImageList[index].ScanCommandSets)
                {
                    // Each command is handled alone: no writer looks at the previous or next
                    // command.
                    foreach(ScanCommand colourTableCommand in scanCommandSet.ScanCommands)
                    {
                        // Commands whose type matches none of the cases below are skipped without
                        // output or error, because the switch has no default branch.
                        switch (colourTableCommand.ScanCommandType)
                        {
                            // Text, auxiliary bitmap and colour table commands go to other writers
                            // of this class; the barcode types go to the methods that follow.
                            case ScanCommandType.Text:
                                this.WriteTextScanCommand(colourTableCommand, stringBuilder);
                                break;
                            case ScanCommandType.AuxiliaryBitmap:
                                this.WriteAuxiliaryBitmapScanCommand(colourTableCommand, stringBuilder);
                                break;
                            case ScanCommandType.DataMatrixBarcode:
                                this.WriteDataMatrixBarcodeScanCommand(colourTableCommand, stringBuilder);
                                break;
                            case ScanCommandType.LinearBarcode:
                                this.WriteLinearBarcodeScanCommand(colourTableCommand, stringBuilder);
                                break;
                            case ScanCommandType.QrCodeBarcode:
                                this.WriteQRCodeBarcodeScanCommand(colourTableCommand, stringBuilder);
                                break;
                            case ScanCommandType.MicroQRCodeBarcode:
                                this.WriteMicroQRCodeBarcodeScanCommand(colourTableCommand, stringBuilder);
                                break;
                            case ScanCommandType.Pdf417BarCode:
                                this.WritePdf417BarcodeScanCommand(colourTableCommand, stringBuilder);
                                break;
                            case ScanCommandType.MacroPdf417Barcode:
                                this.WriteMacroPdf417BarcodeScanCommand(colourTableCommand, stringBuilder);
                                break;
                            // Colour table commands share this loop, so a table is written at its
                            // own place among the other commands rather than gathered separately.
                            case ScanCommandType.ColourTable:
                            this.WriteColourLookUpTableCommand(colourTableCommand, stringBuilder);
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Appends the MACROPDF block for a MacroPdf417Barcode command. It writes the same lines in
        /// the same order as the plain PDF417 writer; only the SelectSymbol value differs. The
        /// as-cast gives null when the object isn't a MacroPdf417BarcodeScanCommand, and the first
        /// property read then throws a NullReferenceException, so the command's ScanCommandType
        /// must match its class.
        /// </summary>
        private void WriteMacroPdf417BarcodeScanCommand(ScanCommand scanCommand, StringBuilder stringBuilder)
        {
            MacroPdf417BarcodeScanCommand macroPdf417Barcode = scanCommand as MacroPdf417BarcodeScanCommand;
            // The trailing blank line separates this symbol's block from whatever the builder
            // already held.
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "SelectSymbol=MACROPDF\n\n"));
            // Every following line is keyed by this variable name, which ties the settings to the
            // Position entry written next.
            string variableName = macroPdf417Barcode.VariableName;
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "Position={0}\n", (object)variableName));
            // With no serial number variable, the literal text is passed through WrapData and
            // enclosed in single quotes. Otherwise only a SerialNumber line is written and the
            // Text property is not read at all.
            if(string.IsNullOrEmpty((macroPdf417Barcode.SerialNumberVariableName)))
                stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "Data={0},'{1}'\n", (object)variableName, (object)ASI.WrapData(macroPdf417Barcode.Text)));
            else
                stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "SerialNumber={0}\n", (object)variableName));
            // The invariant culture keeps the decimal separator a dot, so a height of 2.5 is
            // written as 2.5 even where the machine's culture would print 2,5.
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "Height={0},{1}\n", (object)variableName, (object)(macroPdf417Barcode.Height)));
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "Width={0},{1}\n", (object)variableName, (object)(macroPdf417Barcode.Width)));
            // The independent hatch lines go between the size lines and the Invert line; the split
            // hatch lines for this symbol come last.
            this.WriteIndependentHatchPattern(macroPdf417Barcode.HatchPattern, variableName, stringBuilder);
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "Invert={0},{1}\n", (object)variableName, (object)ASI.GetBooleanString(macroPdf417Barcode.InvertImage)));
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "QuietZone={0},{1}\n", (object)variableName, (object)ASI.GetBooleanString(macroPdf417Barcode.QuietZone)));
            // The location's X, Y and Z are written as Left, Top and ZDistance, in that order.
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "Left={0},{1}\n", (object)variableName, (object)macroPdf417Barcode.Location.X));
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "Top={0},{1}\n", (object)variableName, (object)macroPdf417Barcode.Location.Y));
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "ZDistance={0},{1}\n", (object)variableName, (object)macroPdf417Barcode.Location.Z));
            // Angle is held in radians and written in degrees: for example 1.5707964 times 180
            // divided by 3.1415927 gives 90.
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "Angle={0},{1}\n", (object)variableName, (object)(macroPdf417Barcode.Angle * 180f / 3.1415927f)));
            // Enum settings are written as the name returned by ScriptFieldAttribute.GetName, not
            // as their numeric value.
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "PDFErrorLevel={0},{1}\n", (object)variableName, (object)ScriptFieldAttribute.GetName((Enum)macroPdf417Barcode.ErrorCorrectionLevel)));
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "CompactionMode={0},{1}\n", (object)variableName, (object)ScriptFieldAttribute.GetName((Enum)macroPdf417Barcode.CompactionMode)));
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "AutoExpand={0},{1}\n", (object)variableName, (object)ASI.GetBooleanString(macroPdf417Barcode.AutoExpand)));
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "MarkingOrder={0},{1}\n", (object)variableName, (object)ASI.GetBooleanString(macroPdf417Barcode.MarkingOrder)));
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "PrintRatio={0},{1}\n", (object)variableName, (object)macroPdf417Barcode.PrintRatio));
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "NumRows={0},{1}\n", (object)variableName, (object)macroPdf417Barcode.NumberOfRows));
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "NumColumns={0},{1}\n", (object)variableName, (object)macroPdf417Barcode.NumberOfColumns));
            // Hatch pattern, hatching direction and hatch line direction are passed together so
            // the split hatch lines close the block.
            this.WriteSplitPdfAndDataMatrixHatchPattern(macroPdf417Barcode.HatchPattern, macroPdf417Barcode.HatchingDirection, macroPdf417Barcode.HatchLineDirection, variableName, stringBuilder);
        }

        /// <summary>
        /// Appends the PDF block for a Pdf417BarCode command: SelectSymbol=PDF, Position, data or
        /// serial number, height and width, independent hatch lines, then inversion, quiet zone,
        /// placement, angle, error level, compaction mode, auto expand, marking order, print ratio
        /// and the row and column counts, and finally the split hatch lines. A mismatched command
        /// class makes the as-cast yield null and the next property read throw.
        /// </summary>
        private void WritePdf417BarcodeScanCommand(ScanCommand scanCommand, StringBuilder stringBuilder)
        {
            Pdf417BarcodeScanCommand pdf417Barcode = scanCommand as Pdf417BarcodeScanCommand;
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "SelectSymbol=PDF\n\n"));
            string variableName = pdf417Barcode.VariableName;
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "Position={0}\n", (object)variableName));
            // The choice between Data and SerialNumber depends only on SerialNumberVariableName;
            // an empty string counts as absent, just like null.
            if(string.IsNullOrEmpty((pdf417Barcode.SerialNumberVariableName)))
                stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "Data={0},'{1}'\n", (object)variableName, (object)ASI.WrapData(pdf417Barcode.Text)));
            else
                stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "SerialNumber={0}\n", (object)variableName));
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "Height={0},{1}\n", (object)variableName, (object)(pdf417Barcode.Height)));
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "Width={0},{1}\n", (object)variableName, (object)(pdf417Barcode.Width)));
            // Hatch output is delegated so every symbol writer emits the same hatch lines for the
            // same pattern.
            this.WriteIndependentHatchPattern(pdf417Barcode.HatchPattern, variableName, stringBuilder);
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "Invert={0},{1}\n", (object)variableName, (object)ASI.GetBooleanString(pdf417Barcode.InvertImage)));
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "QuietZone={0},{1}\n", (object)variableName, (object)ASI.GetBooleanString(pdf417Barcode.QuietZone)));
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "Left={0},{1}\n", (object)variableName, (object)pdf417Barcode.Location.X));
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "Top={0},{1}\n", (object)variableName, (object)pdf417Barcode.Location.Y));
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "ZDistance={0},{1}\n", (object)variableName, (object)pdf417Barcode.Location.Z));
            // Same radians-to-degrees conversion as in every writer: 3.1415927 radians becomes
            // 180.
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "Angle={0},{1}\n", (object)variableName, (object)(pdf417Barcode.Angle * 180f / 3.1415927f)));
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "PDFErrorLevel={0},{1}\n", (object)variableName, (object)ScriptFieldAttribute.GetName((Enum)pdf417Barcode.ErrorCorrectionLevel)));
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "CompactionMode={0},{1}\n", (object)variableName, (object)ScriptFieldAttribute.GetName((Enum)pdf417Barcode.CompactionMode)));
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "AutoExpand={0},{1}\n", (object)variableName, (object)ASI.GetBooleanString(pdf417Barcode.AutoExpand)));
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "MarkingOrder={0},{1}\n", (object)variableName, (object)ASI.GetBooleanString(pdf417Barcode.MarkingOrder)));
            // PrintRatio, NumberOfRows and NumberOfColumns use their default invariant formatting,
            // so no rounding or padding is applied here.
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "PrintRatio={0},{1}\n", (object)variableName, (object)pdf417Barcode.PrintRatio));
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "NumRows={0},{1}\n", (object)variableName, (object)pdf417Barcode.NumberOfRows));
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "NumColumns={0},{1}\n", (object)variableName, (object)pdf417Barcode.NumberOfColumns));
            this.WriteSplitPdfAndDataMatrixHatchPattern(pdf417Barcode.HatchPattern, pdf417Barcode.HatchingDirection, pdf417Barcode.HatchLineDirection, variableName, stringBuilder);
        }

        /// <summary>
        /// Appends the MQR block for a MicroQRCodeBarcode command. Unlike the PDF writers, no Width
        /// line is written, and the symbol is described by error level, mode, mask and code size
        /// instead of compaction, print ratio, rows and columns. The lines match the QR writer
        /// except for the SelectSymbol value.
        /// </summary>
        private void WriteMicroQRCodeBarcodeScanCommand(ScanCommand scanCommand, StringBuilder stringBuilder)
        {
            MicroQRCodeBarcodeScanCommand microQrCodeBarcode = scanCommand as MicroQRCodeBarcodeScanCommand;
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "SelectSymbol=MQR\n\n"));
            string variableName = microQrCodeBarcode.VariableName;
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "Position={0}\n", (object)variableName));
            // Passing CultureInfo.InvariantCulture without the IFormatProvider cast binds to the
            // same Format overload, so the Data line is formatted as in the other writers.
            if(string.IsNullOrEmpty((microQrCodeBarcode.SerialNumberVariableName)))
                stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, "Data={0},'{1}'\n", (object)variableName, (object)ASI.WrapData(microQrCodeBarcode.Text)));
            else
                stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "SerialNumber={0}\n", (object)variableName));
            // Only Height is written for this symbol; there is no Width line.
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "Height={0},{1}\n", (object)variableName, (object)(microQrCodeBarcode.Height)));
            this.WriteIndependentHatchPattern(microQrCodeBarcode.HatchPattern, variableName, stringBuilder);
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "Invert={0},{1}\n", (object)variableName, (object)ASI.GetBooleanString(microQrCodeBarcode.InvertImage)));
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "QuietZone={0},{1}\n", (object)variableName, (object)ASI.GetBooleanString(microQrCodeBarcode.QuietZone)));
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "Left={0},{1}\n", (object)variableName, (object)microQrCodeBarcode.Location.X));
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "Top={0},{1}\n", (object)variableName, (object)microQrCodeBarcode.Location.Y));
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "ZDistance={0},{1}\n", (object)variableName, (object)microQrCodeBarcode.Location.Z));
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "Angle={0},{1}\n", (object)variableName, (object)(microQrCodeBarcode.Angle * 180f / 3.1415927f)));
            // Micro QR uses ErrorLevel as the key, where the PDF writers use PDFErrorLevel.
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "ErrorLevel={0},{1}\n", (object)variableName, (object)ScriptFieldAttribute.GetName((Enum)microQrCodeBarcode.ErrorCorrectionLevel)));
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "Mode={0},{1}\n", (object)variableName, (object)ScriptFieldAttribute.GetName((Enum)microQrCodeBarcode.Mode)));
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "Mask={0},{1}\n", (object)variableName, (object)ScriptFieldAttribute.GetName((Enum)microQrCodeBarcode.Mask)));
            // CodeSize, like Mode and Mask, is written through ScriptFieldAttribute.GetName rather
            // than as a number.
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "CodeSize={0},{1}\n", (object)variableName, (object)ScriptFieldAttribute.GetName((Enum)microQrCodeBarcode.CodeSize)));
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "AutoExpand={0},{1}\n", (object)variableName, (object)ASI.GetBooleanString(microQrCodeBarcode.AutoExpand)));
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "MarkingOrder={0},{1}\n", (object)variableName, (object)ASI.GetBooleanString(microQrCodeBarcode.MarkingOrder)));
            this.WriteSplitPdfAndDataMatrixHatchPattern(microQrCodeBarcode.HatchPattern, microQrCodeBarcode.HatchingDirection, microQrCodeBarcode.HatchLineDirection, variableName, stringBuilder);
        }

        /// <summary>
        /// Appends the QR block for a QrCodeBarcode command. It is line for line the same as the
        /// Micro QR writer except for SelectSymbol=QR, so keeping the two in step keeps their
        /// output aligned.
        /// </summary>
        private void WriteQRCodeBarcodeScanCommand(ScanCommand scanCommand, StringBuilder stringBuilder)
        {
            QRCodeBarcodeScanCommand barcode = scanCommand as QRCodeBarcodeScanCommand;
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "SelectSymbol=QR\n\n"));
            string variableName = barcode.VariableName;
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "Position={0}\n", (object)variableName));
            // When a serial number variable is set, the text is left out and a SerialNumber line
            // keyed by the symbol's variable name is written instead.
            if(string.IsNullOrEmpty((barcode.SerialNumberVariableName)))
                stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "Data={0},'{1}'\n", (object)variableName, (object)ASI.WrapData(barcode.Text)));
            else
                stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "SerialNumber={0}\n", (object)variableName));
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "Height={0},{1}\n", (object)variableName, (object)(barcode.Height)));
            this.WriteIndependentHatchPattern(barcode.HatchPattern, variableName, stringBuilder);
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "Invert={0},{1}\n", (object)variableName, (object)ASI.GetBooleanString(barcode.InvertImage)));
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "QuietZone={0},{1}\n", (object)variableName, (object)ASI.GetBooleanString(barcode.QuietZone)));
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "Left={0},{1}\n", (object)variableName, (object)barcode.Location.X));
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "Top={0},{1}\n", (object)variableName, (object)barcode.Location.Y));
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "ZDistance={0},{1}\n", (object)variableName, (object)barcode.Location.Z));
            // Radians to degrees: an angle of 0.7853982 is written as 45.
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "Angle={0},{1}\n", (object)variableName, (object)(barcode.Angle * 180f / 3.1415927f)));
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "ErrorLevel={0},{1}\n", (object)variableName, (object)ScriptFieldAttribute.GetName((Enum)barcode.ErrorCorrectionLevel)));
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "Mode={0},{1}\n", (object)variableName, (object)ScriptFieldAttribute.GetName((Enum)barcode.Mode)));
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "Mask={0},{1}\n", (object)variableName, (object)ScriptFieldAttribute.GetName((Enum)barcode.Mask)));
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "CodeSize={0},{1}\n", (object)variableName, (object)ScriptFieldAttribute.GetName((Enum)barcode.CodeSize)));
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "AutoExpand={0},{1}\n", (object)variableName, (object)ASI.GetBooleanString(barcode.AutoExpand)));
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "MarkingOrder={0},{1}\n", (object)variableName, (object)ASI.GetBooleanString(barcode.MarkingOrder)));
            this.WriteSplitPdfAndDataMatrixHatchPattern(barcode.HatchPattern, barcode.HatchingDirection, barcode.HatchLineDirection, variableName, stringBuilder);
        }

        /// <summary>
        /// Appends the LINEAR block for a LinearBarcode command. After the common settings it
        /// writes print ratio and marking order, then the human-readable text settings taken from
        /// HumanReadableData. It writes no split hatch lines, only the independent ones.
        /// </summary>
        private void WriteLinearBarcodeScanCommand(ScanCommand barcodeScanCommand, StringBuilder stringBuilder)
        {
            LinearBarcodeScanCommand linearBarcode = barcodeScanCommand as LinearBarcodeScanCommand;
            // The blank line after SelectSymbol matches the other writers, so every block starts
            // the same way.
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "SelectSymbol=LINEAR\n\n"));
            string variableName = linearBarcode.VariableName;
            // Name and option both derive from the same BarcodeType value, and the name is needed
            // again to build the final option text.
            string barCodeName = ASI.GetBarCodeName(linearBarcode.BarcodeType);
            string barCodeOption = ASI.GetBarCodeOption(linearBarcode.BarcodeType);
            // The Position line also carries the symbology: for a variable bc, a name N and a
            // final option O it reads Position=bc,N=O.
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "Position={0},{1}={2}\n", (object)variableName, (object)barCodeName, (object)ASI.GetBarCodeOption(barCodeName, barCodeOption)));
            if(string.IsNullOrEmpty((linearBarcode.SerialNumberVariableName)))
                stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "Data={0},'{1}'\n", (object)variableName, (object)ASI.WrapData(linearBarcode.Text)));
            else
                stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "SerialNumber={0}\n", (object)variableName));
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "Height={0},{1}\n", (object)variableName, (object)(linearBarcode.Height)));
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "Width={0},{1}\n", (object)variableName, (object)(linearBarcode.Width)));
            this.WriteIndependentHatchPattern(linearBarcode.HatchPattern, variableName, stringBuilder);
            // Placement comes before Invert and QuietZone here, the reverse of the 2D writers, so
            // line order is set by each writer and not shared.
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "Left={0},{1}\n", (object)variableName, (object)linearBarcode.Location.X));
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "Top={0},{1}\n", (object)variableName, (object)linearBarcode.Location.Y));
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "ZDistance={0},{1}\n", (object)variableName, (object)linearBarcode.Location.Z));
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "Invert={0},{1}\n", (object)variableName, (object)ASI.GetBooleanString(linearBarcode.InvertImage)));
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "QuietZone={0},{1}\n", (object)variableName, (object)ASI.GetBooleanString(linearBarcode.QuietZone)));
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "Angle={0},{1}\n", (object)variableName, (object)(linearBarcode.Angle * 180f / 3.1415927f)));
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "PrintRatio={0},{1}\n", (object)variableName, (object)linearBarcode.PrintRatio));
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "MarkingOrder={0},{1}\n", (object)variableName, (object)ASI.GetBooleanString(linearBarcode.MarkingOrder)));
            // HumanReadableData is read without a null check, so every linear command must carry
            // one.
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "LinearHRItext={0},{1}\n", (object)variableName, (object)ASI.GetBooleanString(linearBarcode.HumanReadableData.ShowHumanReadableText)));
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "LinearHRIorder={0},{1}\n", (object)variableName, (object)ASI.GetBooleanString(linearBarcode.HumanReadableData.MarkingOrder)));
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "LinearFont={0},{1}\n", (object)variableName, (object)linearBarcode.HumanReadableData.FontName));
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "LinearHatchLineGap={0},{1}\n", (object)variableName, (object)linearBarcode.HumanReadableData.HatchLineGap));
            // The hatch line angle of the text is converted from radians to degrees like the
            // symbol angle.
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "LinearHatchLineAngle={0},{1}\n", (object)variableName, (object)(linearBarcode.HumanReadableData.HatchLineAngle * 180f / 3.1415927f)));
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "LinearTextHeight={0},{1}\n", (object)variableName, (object)linearBarcode.HumanReadableData.TextHeight));
            // Both auto-calculate flags are written negated: AutoCalculateTextHeight true is
            // written as the false string, and false as the true string.
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "LinearAutoCalcTextHeight={0},{1}\n", (object)variableName, (object)ASI.GetBooleanString(!linearBarcode.HumanReadableData.AutoCalculateTextHeight)));
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "LinearAutoCalcTextMargin={0},{1}\n", (object)variableName, (object)ASI.GetBooleanString(!linearBarcode.HumanReadableData.AutoCalculateTextMargin)));
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "LinearJustifyText={0},{1}\n", (object)variableName, (object)ASI.GetBooleanString(linearBarcode.HumanReadableData.JustifyText)));
            // The four margins come from TextMargin, which must also be non-null, and are written
            // top, bottom, left, right.
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "LinearTopMargin={0},{1}\n", (object)variableName, (object)linearBarcode.HumanReadableData.TextMargin.TopMargin));
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "LinearBottomMargin={0},{1}\n", (object)variableName, (object)linearBarcode.HumanReadableData.TextMargin.BottomMargin));
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "LinearLeftMargin={0},{1}\n", (object)variableName, (object)linearBarcode.HumanReadableData.TextMargin.LeftMargin));
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "LinearRightMargin={0},{1}\n", (object)variableName, (object)linearBarcode.HumanReadableData.TextMargin.RightMargin));
        }

        /// <summary>
        /// Appends the MATRIX block for a DataMatrixBarcode command. Like the QR writers it writes
        /// Height but no Width. It places AutoExpand straight after the independent hatch lines and
        /// before Invert, and ends with the split hatch lines also used by the PDF and QR writers.
        /// </summary>
        private void WriteDataMatrixBarcodeScanCommand(ScanCommand barcodeScanCommand, StringBuilder stringBuilder)
        {
            DataMatrixBarcodeScanCommand barcode = barcodeScanCommand as DataMatrixBarcodeScanCommand;
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "SelectSymbol=MATRIX\n\n"));
            string variableName = barcode.VariableName;
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "Position={0}\n", (object)variableName));
            if(string.IsNullOrEmpty((barcode.SerialNumberVariableName)))
                stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "Data={0},'{1}'\n", (object)variableName, (object)ASI.WrapData(barcode.Text)));
            else
                stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "SerialNumber={0}\n", (object)variableName));
            // Only Height is written for this symbol; there is no Width line.
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "Height={0},{1}\n", (object)variableName, (object)(barcode.Height)));
            this.WriteIndependentHatchPattern(barcode.HatchPattern, variableName, stringBuilder);
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "AutoExpand={0},{1}\n", (object)variableName, (object)ASI.GetBooleanString(barcode.AutoExpand)));
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "Invert={0},{1}\n", (object)variableName, (object)ASI.GetBooleanString(barcode.InvertImage)));
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "QuietZone={0},{1}\n", (object)variableName, (object)ASI.GetBooleanString(barcode.QuietZone)));
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "Left={0},{1}\n", (object)variableName, (object)barcode.Location.X));
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "Top={0},{1}\n", (object)variableName, (object)barcode.Location.Y));
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "ZDistance={0},{1}\n", (object)variableName, (object)barcode.Location.Z));
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "Angle={0},{1}\n", (object)variableName, (object)(barcode.Angle * 180f / 3.1415927f)));
            // DataMatrixSize is written under the DMFmtType key and DataMatrixFormat under
            // DMEncodeScheme; keep this pairing when editing.
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "DMFmtType={0},{1}\n", (object)variableName, (object)ScriptFieldAttribute.GetName((Enum)barcode.DataMatrixSize)));
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "DMEncodeScheme={0},{1}\n", (object)variableName, (object)ScriptFieldAttribute.GetName((Enum)barcode.DataMatrixFormat)));
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "MarkingOrder={0},{1}\n", (object)variableName, (object)ASI.GetBooleanString(barcode.MarkingOrder)));
            // The split hatch lines come after MarkingOrder, as in the other 2D writers.
            this.WriteSplitPdfAndDataMatrixHatchPattern(barcode.HatchPattern, barcode.HatchingDirection, barcode.HatchLineDirection, variableName, stringBuilder);
        }
    }
}
