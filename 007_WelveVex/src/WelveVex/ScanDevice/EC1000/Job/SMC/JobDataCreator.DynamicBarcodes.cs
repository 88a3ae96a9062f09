/*
 * Builds script text that declares one dynamic marking object per variable name, either a barcode
 * (PDF417, Micro QR, QR, linear or Data Matrix) or arc text, and sets its properties one
 * assignment per line in a caller-supplied StringBuilder. Every method casts the generic
 * ScanCommand to its own command type, checks the shared dynamicShapes dictionary, and emits a
 * block only when that variable name is absent. It then records the name so later calls for the
 * same name add nothing. Numbers are formatted with the invariant culture, so the script text does
 * not depend on the machine's regional settings.
 */
using System;
using System.Globalization;
using System.Text;
using WelveVex.ScanDevice.Base;
using WelveVex.ScanDevice.ScanInterface.Command;

namespace WelveVex.ScanDevice.EC1000.Job.SMC
{
    partial class JobDataCreator
    {
        /// <summary>
        /// Emits the block for a PDF417 barcode. The sequence is a constructor line, the text,
        /// size, hatch pattern, flags, position, angle, enum-named options, row and column counts,
        /// and finally the scan direction. Each line comes from String.Format with the variable
        /// name as {0}, so every assignment reads "name.property = value".
        /// </summary>
        private void InitializePdf417(ScanCommand scanCommand, StringBuilder scriptBuilder)
        {
            // The caller must pass a Pdf417BarcodeScanCommand. With any other type the as cast
            // yields null, and reading VariableName on the next line throws.
            Pdf417BarcodeScanCommand pdf417 = scanCommand as Pdf417BarcodeScanCommand;
            
            String variableName = pdf417.VariableName;

            // The dictionary is keyed by script variable name. A second command that shares a name
            // leaves the builder unchanged, which keeps the object from being redeclared in the
            // same script.
            if (!this.dynamicShapes.ContainsKey(variableName))
            {
                // Writes a leading newline that separates this object's block from whatever the
                // builder already holds.
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "\n"));
                // Creates the script object, for example "bc1 = barcodes.pdf417()" when
                // VariableName is "bc1".
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "{0} = barcodes.pdf417()\n", variableName));

                // Without a serial-number variable, the fixed text is written as a delimited
                // string literal produced by GenerateLuaDelimitString.
                if (string.IsNullOrEmpty(pdf417.SerialNumberVariableName))
                {
                    scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "{0}.text = {1}\n", variableName, GenerateLuaDelimitString(pdf417.Text)));
                }
                else
                {
                    // With a serial-number variable, the text starts as an empty string literal
                    // instead of the command's Text.
                    scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "{0}.text = ''\n", variableName));
                }

                // Height and width are written as raw numbers under the invariant culture, so a
                // height of 2.5 appears as "2.5" and not "2,5".
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "{0}.height = {1}\n", variableName, pdf417.Height));
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "{0}.width = {1}\n", variableName, pdf417.Width));
                // The hatch pattern helper appends its own lines for this variable, so they land
                // between the size lines and the flags.
                AppendBarcodeHatchPattern(pdf417.HatchPattern, variableName, scriptBuilder);
                // Boolean flags pass through the class's ToString helper rather than being
                // formatted directly by String.Format.
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "{0}.invert = {1}\n", variableName, ToString(pdf417.InvertImage)));
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "{0}.quietzone = {1}\n", variableName, ToString(pdf417.QuietZone)));
                // The location's X, Y and Z map to the script fields x, y and elevation.
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "{0}.x = {1}\n", variableName, pdf417.Location.X));
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "{0}.y = {1}\n", variableName, pdf417.Location.Y));
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "{0}.elevation = {1}\n", variableName, pdf417.Location.Z));
                // Angle is held in radians and written in degrees: an angle of about 1.5708 (π/2)
                // becomes about 90. Math.PI is converted to float, so the result is a float with
                // single-precision rounding.
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "{0}.angle = {1}\n", variableName, (pdf417.Angle * 180.0f / Convert.ToSingle(Math.PI))));
                // Enum options are written as the name that ScriptFieldAttribute.GetName returns
                // for the value, not as the C# enum member name or number.
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "{0}.errorcorrectionlevel = {1}\n", variableName, ScriptFieldAttribute.GetName(pdf417.ErrorCorrectionLevel)));
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "{0}.compactionmode = {1}\n", variableName, ScriptFieldAttribute.GetName(pdf417.CompactionMode)));
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "{0}.autoexpand = {1}\n", variableName, ToString(pdf417.AutoExpand)));
                // Marking order is turned into script text by GetMarkingOrder.
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "{0}.markingorder = {1}\n", variableName, GetMarkingOrder(pdf417.MarkingOrder)));
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "{0}.printratio = {1}\n", variableName, pdf417.PrintRatio));
                // The row and column counts are written unchanged.
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "{0}.numberofrows = {1}\n", variableName, pdf417.NumberOfRows));
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "{0}.numberofcolumns = {1}\n", variableName, pdf417.NumberOfColumns));
                // The scan direction helper gets the hatch pattern along with both direction
                // values and runs after every other property. The dictionary entry is added only
                // once the whole block is in the builder.
                AppendBarcodeScanDirection(pdf417.HatchPattern, pdf417.HatchingDirection, pdf417.HatchLineDirection, variableName, scriptBuilder);
                // Only the key is read elsewhere in this file; the empty-string value carries no
                // data here.
                this.dynamicShapes.Add(variableName, "");
            }
        }

        /// <summary>
        /// Emits the block for a Micro QR code. Unlike PDF417, only a single height is written,
        /// with no width, print ratio, compaction mode or row and column counts. Encoding mode,
        /// mask pattern and code size are written instead.
        /// </summary>
        private void InitializeDynamicMicroQrCode(ScanCommand scanCommand, StringBuilder scriptBuilder)
        {
            // The caller must pass a MicroQRCodeBarcodeScanCommand; any other type makes the cast
            // null and the next line throws.
            MicroQRCodeBarcodeScanCommand microQrCode = scanCommand as MicroQRCodeBarcodeScanCommand;
            
            String variableName = microQrCode.VariableName;


            // The same per-name guard as the other methods, so repeated names produce no second
            // declaration.
            if (!this.dynamicShapes.ContainsKey(variableName))
            {
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "\n"));
                // Creates the object, for example "qr1 = barcodes.microqrcode()".
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "{0} = barcodes.microqrcode()\n", variableName));

                // The text is a literal only when no serial-number variable is set; otherwise an
                // empty string literal is written.
                if (string.IsNullOrEmpty(microQrCode.SerialNumberVariableName))
                {
                    scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "{0}.text = {1}\n", variableName, GenerateLuaDelimitString(microQrCode.Text)));
                }
                else
                {
                    scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "{0}.text = ''\n", variableName));
                }

                // Only height is emitted for this symbol, since the method writes no width line.
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "{0}.height = {1}\n", variableName, microQrCode.Height));
                AppendBarcodeHatchPattern(microQrCode.HatchPattern, variableName, scriptBuilder);
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "{0}.invert = {1}\n", variableName, ToString(microQrCode.InvertImage)));
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "{0}.quietzone = {1}\n", variableName, ToString(microQrCode.QuietZone)));
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "{0}.x = {1}\n", variableName, microQrCode.Location.X));
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "{0}.y = {1}\n", variableName, microQrCode.Location.Y));
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "{0}.elevation = {1}\n", variableName, microQrCode.Location.Z));
                // Converts radians to degrees, the same as for PDF417: an angle of π (about
                // 3.1416) is written as about 180.
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "{0}.angle = {1}\n", variableName, (microQrCode.Angle * 180.0f / Convert.ToSingle(Math.PI))));
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "{0}.errorcorrectionlevel = {1}\n", variableName, ScriptFieldAttribute.GetName(microQrCode.ErrorCorrectionLevel)));
                // The command's Mode property is written under the script field name encodingmode.
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "{0}.encodingmode = {1}\n", variableName, ScriptFieldAttribute.GetName(microQrCode.Mode)));
                // Mask and CodeSize are enum values written through ScriptFieldAttribute.GetName,
                // like the error correction level.
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "{0}.maskpattern = {1}\n", variableName, ScriptFieldAttribute.GetName(microQrCode.Mask)));
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "{0}.codesize = {1}\n", variableName, ScriptFieldAttribute.GetName(microQrCode.CodeSize)));
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "{0}.autoexpand = {1}\n", variableName, ToString(microQrCode.AutoExpand)));
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "{0}.markingorder = {1}\n", variableName, GetMarkingOrder(microQrCode.MarkingOrder)));
                // The scan direction is appended last, after marking order.
                AppendBarcodeScanDirection(microQrCode.HatchPattern, microQrCode.HatchingDirection, microQrCode.HatchLineDirection, variableName, scriptBuilder);
                // Marks the name as declared so later commands with this name are skipped.
                this.dynamicShapes.Add(variableName, "");
            }
        }

        /// <summary>
        /// Emits the block for a QR code. Its property lines match the Micro QR method one for one;
        /// only the constructor call and the command type differ.
        /// </summary>
        private void InitializeDynamicQrCode(ScanCommand scanCommand, StringBuilder scriptBuilder)
        {
            // The caller must pass a QRCodeBarcodeScanCommand; a mismatched type gives null here
            // and the next line throws.
            QRCodeBarcodeScanCommand QrCode = scanCommand as QRCodeBarcodeScanCommand;
           
            String variableName = QrCode.VariableName;

            // Skips the whole block when this variable name was already declared by any method
            // sharing dynamicShapes.
            if (!this.dynamicShapes.ContainsKey(variableName))
            {
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "\n"));
                // Creates the object, for example "qr2 = barcodes.qrcode()".
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "{0} = barcodes.qrcode()\n", variableName));

                // A serial-number variable swaps the literal text for an empty string literal.
                if (string.IsNullOrEmpty(QrCode.SerialNumberVariableName))
                {
                    scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "{0}.text = {1}\n", variableName, GenerateLuaDelimitString(QrCode.Text)));
                }
                else
                {
                    scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "{0}.text = ''\n", variableName));
                }

                // Only height is written, and no width line follows.
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "{0}.height = {1}\n", variableName, QrCode.Height));
                AppendBarcodeHatchPattern(QrCode.HatchPattern, variableName, scriptBuilder);
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "{0}.invert = {1}\n", variableName, ToString(QrCode.InvertImage)));
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "{0}.quietzone = {1}\n", variableName, ToString(QrCode.QuietZone)));
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "{0}.x = {1}\n", variableName, QrCode.Location.X));
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "{0}.y = {1}\n", variableName, QrCode.Location.Y));
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "{0}.elevation = {1}\n", variableName, QrCode.Location.Z));
                // Radians to degrees: an angle of π/4 (about 0.7854) is written as about 45.
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "{0}.angle = {1}\n", variableName, (QrCode.Angle * 180.0f / Convert.ToSingle(Math.PI))));
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "{0}.errorcorrectionlevel = {1}\n", variableName, ScriptFieldAttribute.GetName(QrCode.ErrorCorrectionLevel)));
                // Encoding mode, mask pattern and code size use the attribute-supplied script
                // names of the enum values.
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "{0}.encodingmode = {1}\n", variableName, ScriptFieldAttribute.GetName(QrCode.Mode)));
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "{0}.maskpattern = {1}\n", variableName, ScriptFieldAttribute.GetName(QrCode.Mask)));
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "{0}.codesize = {1}\n", variableName, ScriptFieldAttribute.GetName(QrCode.CodeSize)));
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "{0}.autoexpand = {1}\n", variableName, ToString(QrCode.AutoExpand)));
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "{0}.markingorder = {1}\n", variableName, GetMarkingOrder(QrCode.MarkingOrder)));
                // The scan direction follows marking order as the final property.
                AppendBarcodeScanDirection(QrCode.HatchPattern, QrCode.HatchingDirection, QrCode.HatchLineDirection, variableName, scriptBuilder);
                // Records the name so the block is emitted once per builder session of this
                // instance.
                this.dynamicShapes.Add(variableName, "");
            }
        }

        /// <summary>
        /// Emits the block for a one-dimensional barcode. The constructor name and its arguments
        /// come from the barcode subtype. There is no scan direction step. A human-readable text
        /// section covering font, hatching, height, margins and justification follows the barcode
        /// properties.
        /// </summary>
        private void InitializeDynamicLinearBarcode(ScanCommand scanCommand, StringBuilder scriptBuilder)
        {
            // The caller must pass a LinearBarcodeScanCommand; any other type makes the cast null
            // and the next line throws.
            LinearBarcodeScanCommand linearBarcode = scanCommand as LinearBarcodeScanCommand;
           
            String variableName = linearBarcode.VariableName;

            // The per-name guard prevents a second declaration of the same variable.
            if (!this.dynamicShapes.ContainsKey(variableName))
            {
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "\n"));

                // One subtype enum value yields both a main type, which names the constructor, and
                // a sub type, which GetBarcodeArgs combines with the main type into the
                // constructor argument text.
                string mainBarcodeType = GetMainBarcodeTypeFromSubtypeEnum(linearBarcode.BarcodeType);
                string subBarcodeType = GetSubBarcodeTypeFromSubtypeEnum(linearBarcode.BarcodeType);
                // If the main type came back as M and the arguments as A, this writes "name =
                // barcodes.M(A)". An empty argument string gives "barcodes.M()".
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "{0} = barcodes.{1}({2})\n", variableName, mainBarcodeType, GetBarcodeArgs(mainBarcodeType, subBarcodeType)));

                // A literal text is written only when no serial-number variable is set.
                if (string.IsNullOrEmpty(linearBarcode.SerialNumberVariableName))
                {
                    scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "{0}.text = {1}\n", variableName, GenerateLuaDelimitString(linearBarcode.Text)));
                }
                else
                {
                    scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "{0}.text = ''\n", variableName));
                }

                // Height and width are both written for linear barcodes.
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "{0}.height = {1}\n", variableName, linearBarcode.Height));
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "{0}.width = {1}\n", variableName, linearBarcode.Width));
                AppendBarcodeHatchPattern(linearBarcode.HatchPattern, variableName, scriptBuilder);
                // Position is written before the invert and quiet-zone flags in this method,
                // unlike the two-dimensional barcode methods.
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "{0}.x = {1}\n", variableName, linearBarcode.Location.X));
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "{0}.y = {1}\n", variableName, linearBarcode.Location.Y));
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "{0}.elevation = {1}\n", variableName, linearBarcode.Location.Z));
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "{0}.invert = {1}\n", variableName, ToString(linearBarcode.InvertImage)));
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "{0}.quietzone = {1}\n", variableName, ToString(linearBarcode.QuietZone)));
                // Radians to degrees: an angle of π (about 3.1416) is written as about 180.
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "{0}.angle = {1}\n", variableName, (linearBarcode.Angle * 180.0f / Convert.ToSingle(Math.PI))));
                // The print ratio is written as a raw number under the invariant culture.
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "{0}.printratio = {1}\n", variableName, linearBarcode.PrintRatio));
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "{0}.markingorder = {1}\n", variableName, GetMarkingOrder(linearBarcode.MarkingOrder)));
                // The human-readable text has its own visibility flag and its own marking order,
                // separate from the barcode's.
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "{0}.showhumanreadabletext = {1}\n", variableName, ToString(linearBarcode.HumanReadableData.ShowHumanReadableText)));
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "{0}.humanreadablemarkingorder = {1}\n", variableName, GetMarkingOrder(linearBarcode.HumanReadableData.MarkingOrder)));
                // The font name is placed directly between single quotes without passing through
                // GenerateLuaDelimitString.
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "{0}.humanreadabletext.fontface = '{1}'\n", variableName, linearBarcode.HumanReadableData.FontName));
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "{0}.humanreadabletext.hatchlinespace = {1}\n", variableName, linearBarcode.HumanReadableData.HatchLineGap));
                // The hatch line angle of the human-readable text is also converted from radians
                // to degrees; π/2 becomes about 90.
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "{0}.humanreadabletext.Hatchlineangle = {1}\n", variableName, (linearBarcode.HumanReadableData.HatchLineAngle * 180.0f / Convert.ToSingle(Math.PI))));
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "{0}.humanreadabletext.textheight = {1}\n", variableName, linearBarcode.HumanReadableData.TextHeight));
                // The script fields mean "override the default", so the auto-calculate flags are
                // negated: AutoCalculateTextHeight true writes an override of false, and false
                // writes true. Text margin uses the same inversion.
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "{0}.humanreadabletext.overridedefaulttextheight = {1}\n", variableName, ToString((!linearBarcode.HumanReadableData.AutoCalculateTextHeight))));
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "{0}.humanreadabletext.overridedefaulttextmargin = {1}\n", variableName, ToString((!linearBarcode.HumanReadableData.AutoCalculateTextMargin))));
                // Justification is a boolean flag passed through the ToString helper.
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "{0}.humanreadabletext.justifytext = {1}\n", variableName, ToString(linearBarcode.HumanReadableData.JustifyText)));
                // The four margins are written one per line as top, bottom, left and right.
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "{0}.humanreadabletext.textmargin.top = {1}\n", variableName, linearBarcode.HumanReadableData.TextMargin.TopMargin));
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "{0}.humanreadabletext.textmargin.bottom = {1}\n", variableName, linearBarcode.HumanReadableData.TextMargin.BottomMargin));
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "{0}.humanreadabletext.textmargin.left = {1}\n", variableName, linearBarcode.HumanReadableData.TextMargin.LeftMargin));
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "{0}.humanreadabletext.textmargin.right = {1}\n", variableName, linearBarcode.HumanReadableData.TextMargin.RightMargin));
                // Records the name after the complete block, including all human-readable fields,
                // has been appended.
                this.dynamicShapes.Add(variableName, "");
            }
        }

        /// <summary>
        /// Emits the block for a Data Matrix barcode. It writes a single height, the hatch pattern,
        /// flags, position and angle, then matrix size and format as enum script names. The scan
        /// direction follows at the end.
        /// </summary>
        private void InitializeDynamicDatamatrixBarcode(ScanCommand scanCommand, StringBuilder scriptBuilder)
        {
            // The caller must pass a DataMatrixBarcodeScanCommand; any other type makes the cast
            // null and the next line throws.
            DataMatrixBarcodeScanCommand datamatrixBarcodeScanCommand = scanCommand as DataMatrixBarcodeScanCommand;
            
            String variableName = datamatrixBarcodeScanCommand.VariableName;
            
            // The block is skipped for a variable name that dynamicShapes already contains.
            if (!this.dynamicShapes.ContainsKey(variableName))
            {
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "\n"));
                // Creates the object, for example "dm1 = barcodes.datamatrix()".
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "{0} = barcodes.datamatrix()\n", variableName));

                // A serial-number variable replaces the literal text with an empty string literal.
                if (string.IsNullOrEmpty(datamatrixBarcodeScanCommand.SerialNumberVariableName))
                {
                    scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "{0}.text = {1}\n", variableName, GenerateLuaDelimitString(datamatrixBarcodeScanCommand.Text)));
                }
                else
                {
                    scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "{0}.text = ''\n", variableName));
                }

                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "{0}.height = {1}\n", variableName, datamatrixBarcodeScanCommand.Height));
                AppendBarcodeHatchPattern(datamatrixBarcodeScanCommand.HatchPattern, variableName, scriptBuilder);
                // Auto-expand is written right after the hatch pattern here, ahead of invert and
                // quiet zone, while the QR methods write it near the end.
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "{0}.autoexpand = {1}\n", variableName, ToString(datamatrixBarcodeScanCommand.AutoExpand)));
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "{0}.invert = {1}\n", variableName, ToString(datamatrixBarcodeScanCommand.InvertImage)));
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "{0}.quietzone = {1}\n", variableName, ToString(datamatrixBarcodeScanCommand.QuietZone)));
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "{0}.x = {1}\n", variableName, datamatrixBarcodeScanCommand.Location.X));
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "{0}.y = {1}\n", variableName, datamatrixBarcodeScanCommand.Location.Y));
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "{0}.elevation = {1}\n", variableName, datamatrixBarcodeScanCommand.Location.Z));
                // Radians to degrees: an angle of 3π/2 (about 4.7124) is written as about 270.
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "{0}.angle = {1}\n", variableName, (datamatrixBarcodeScanCommand.Angle * 180.0f / Convert.ToSingle(Math.PI))));
                // Matrix size and format use the names supplied by ScriptFieldAttribute.GetName
                // for their enum values.
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "{0}.matrixsize = {1}\n", variableName, ScriptFieldAttribute.GetName(datamatrixBarcodeScanCommand.DataMatrixSize)));
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "{0}.format = {1}\n", variableName, ScriptFieldAttribute.GetName(datamatrixBarcodeScanCommand.DataMatrixFormat)));
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "{0}.markingorder = {1}\n", variableName, GetMarkingOrder(datamatrixBarcodeScanCommand.MarkingOrder)));
                // The scan direction is appended last, taking the hatch pattern together with both
                // direction values.
                AppendBarcodeScanDirection(datamatrixBarcodeScanCommand.HatchPattern, datamatrixBarcodeScanCommand.HatchingDirection, datamatrixBarcodeScanCommand.HatchLineDirection, variableName, scriptBuilder);
                this.dynamicShapes.Add(variableName, "");
            }
        }


        /// <summary>
        /// Emits the block for arc-shaped text. Nothing is written unless DefaultText is non-empty.
        /// Property names are capitalized and the "=" is unspaced, except for markingorder, the
        /// transformation matrix and the empty-text placeholder line. The method ends with either a
        /// single hatch pattern or a hatch pattern list.
        /// </summary>
        private void InitializeDynamicArcText(ScanCommand scanCommand, StringBuilder scriptBuilder)
        {
            // The caller must pass a DynamicArcTextScanCommand; a mismatched type gives null and
            // the DefaultText check throws.
            DynamicArcTextScanCommand serviceMarkerArcTextScanCommand = scanCommand as DynamicArcTextScanCommand;

            // With empty or null default text, the method emits nothing and does not record the
            // name, so a later command with the same name and non-empty text can still declare it.
            if (!string.IsNullOrEmpty(serviceMarkerArcTextScanCommand.DefaultText))
            {
                String variableName = serviceMarkerArcTextScanCommand.VariableName;
                
                // The name guard sits inside the text check, so it applies only to commands that
                // carry default text.
                if (!this.dynamicShapes.ContainsKey(variableName))
                {
                    scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "\n"));
                    // Creates the object with Text.Arc(), for example "arc1=Text.Arc()".
                    scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "{0}=Text.Arc()\n", serviceMarkerArcTextScanCommand.VariableName));

                    if (string.IsNullOrEmpty(serviceMarkerArcTextScanCommand.SerialNumberVariableName))
                    {
                        // The default text becomes a delimited literal when there is no
                        // serial-number variable; otherwise an empty string literal is written.
                        scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "{0}.Text={1}\n", variableName, GenerateLuaDelimitString(serviceMarkerArcTextScanCommand.DefaultText)));
                    }
                    else
                    {
                        scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "{0}.Text = ''\n", variableName));
                    }

                    scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "{0}.Font='{1}'\n", variableName, serviceMarkerArcTextScanCommand.FontName));
                    // The arc centre is written as separate CenterX and CenterY fields.
                    scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "{0}.CenterX={1}\n", variableName, serviceMarkerArcTextScanCommand.Center.X));
                    scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "{0}.CenterY={1}\n", variableName, serviceMarkerArcTextScanCommand.Center.Y));
                    // Elevation comes from its own property rather than from a Z coordinate of a
                    // location.
                    scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "{0}.Elevation={1}\n", variableName, serviceMarkerArcTextScanCommand.Elevation));
                    scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "{0}.Clockwise={1}\n", variableName, ToString(serviceMarkerArcTextScanCommand.Clockwise)));
                    scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "{0}.EvaluateVariableTags={1}\n", variableName, ToString(serviceMarkerArcTextScanCommand.EvaluateVariableTags)));
                    // The inter-character gap and the radius are written as raw numbers under the
                    // invariant culture.
                    scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "{0}.CharacterGap={1}\n", variableName, serviceMarkerArcTextScanCommand.InterCharacterGap));
                    scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "{0}.Radius={1}\n", variableName, serviceMarkerArcTextScanCommand.Radius));
                    // Alignment uses the attribute-supplied script name of the TextAlign enum
                    // value.
                    scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "{0}.Align={1}\n", variableName, ScriptFieldAttribute.GetName(serviceMarkerArcTextScanCommand.TextAlign)));
                    // Start angle is converted from radians to degrees: π/6 (about 0.5236) is
                    // written as about 30.
                    scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "{0}.StartAngle={1}\n", variableName, (serviceMarkerArcTextScanCommand.StartAngle * 180.0f / Convert.ToSingle(Math.PI))));
                    scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "{0}.Height={1}\n", variableName, serviceMarkerArcTextScanCommand.TextHeight));
                    // The dot duration is passed through unchanged from the microsecond-valued
                    // property.
                    scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "{0}.dotduration={1}\n", variableName, serviceMarkerArcTextScanCommand.DotDurationInMicroseconds));
                    scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "{0}.markingorder = {1}\n", variableName, GetMarkingOrder(serviceMarkerArcTextScanCommand.MarkingOrder)));
                    // The first six entries of the matrix's element array are read, so the array
                    // must hold at least six values.
                    float[] matrix = serviceMarkerArcTextScanCommand.TransformationMatrix.Elements;
                    // Each element is converted with an explicit invariant-culture ToString
                    // because string concatenation would otherwise use the current culture. An
                    // identity matrix shifted by 10.5 and 20, for example, gives
                    // "{1,0,1,0,10.5,20}" in the element order stored.
                    scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "{0}.transformationmatrix = {1}\n", variableName, "{" + matrix[0].ToString(CultureInfo.InvariantCulture) + "," + matrix[1].ToString(CultureInfo.InvariantCulture) + "," + matrix[2].ToString(CultureInfo.InvariantCulture) + "," + matrix[3].ToString(CultureInfo.InvariantCulture) + "," + matrix[4].ToString(CultureInfo.InvariantCulture) + "," + matrix[5].ToString(CultureInfo.InvariantCulture) + "}"));
                    // ScaleX is written between single quotes as text, with its number formatted
                    // under the invariant culture.
                    scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "{0}.ScaleX='{1}'\n", variableName, serviceMarkerArcTextScanCommand.ScaleX));

                    // The IsPrimitiveLineHatchPatternSet flag chooses between a single hatch
                    // pattern and the hatch pattern list, so exactly one of the two is emitted.
                    if(serviceMarkerArcTextScanCommand.IsPrimitiveLineHatchPatternSet)
                    {
                        AppendTextHatchPattern(serviceMarkerArcTextScanCommand.HatchPattern, variableName, scriptBuilder);
                    }
                    else
                    {
                        AppendTextHatchPatternList(serviceMarkerArcTextScanCommand.HatchPatternList, variableName, scriptBuilder);
                    }
                    
                    // Records the name only after the hatch lines are appended, so a declared name
                    // always has its complete block in the builder.
                    this.dynamicShapes.Add(variableName, "");
                }
            }
        }
    }
}
