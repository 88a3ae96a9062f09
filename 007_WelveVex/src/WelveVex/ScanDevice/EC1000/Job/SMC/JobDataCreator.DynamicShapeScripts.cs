/*
 * Turns a scan command set that holds a single dynamic shape (text, arc text, one of six barcode
 * kinds, or a raster image) into device script text appended to a shared StringBuilder.
 * CreateVectorImageForDynamicShapes is the entry point: it creates the initial vector image and
 * hands it to the Add or CreateAndAdd method for the command's type. Each of those methods emits a
 * block that selects the image by id, may save and override the shape's position, may wrap the
 * drawing in a repeat loop, may bind serial-number text, draws the shape and restores the
 * position. Serial-number variable names are collected in the caller's list, and raster image
 * objects are registered in the JobData. The remaining static helpers test a command list for a
 * type, map barcode and enum values to lowercase script tokens, and emit energy profile and
 * skipping color range statements.
 */
using WelveVex.ScanDevice.Base;
using WelveVex.ScanDevice.LightningII.Job;
using WelveVex.ScanDevice.ScanInterface;
using WelveVex.ScanDevice.ScanInterface.Command;

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text;

namespace WelveVex.ScanDevice.EC1000.Job.SMC
{
  internal partial class JobDataCreator
  {
    #region Methods

    /// <summary>
    /// Every DynamicText command in the set gets its own block, so a set with two such commands
    /// yields two blocks that each reselect the same vector image. A block runs in this order:
    /// select the image, save and override the position, open the loop, bind the serial text, draw,
    /// restore the position, close the loop.
    /// </summary>
    private static void AddDynamicTextToScript(ScanCommandSet scanCommandSet, StringBuilder scriptBuilder, BinaryVectorImage vectorImage, IEnumerable<LaserVariable> laserVariables, 
      IList<string> serializationVariableNameList, bool isProcessedImage)
    {
      foreach (var command in scanCommandSet.ScanCommands)
      {
        if (command.ScanCommandType == ScanCommandType.DynamicText)
        {
          // The cast relies on the type check above; a command that reports DynamicText but is
          // another class would become null and throw when its properties are read.
          var dynamicTextCommand = command as DynamicTextScanCommand;
          var serialNumberVariableName = (command as DynamicTextScanCommand).SerialNumberVariableName;
          // Selecting the vector image by id first makes the statements that follow act on that
          // image.
          scriptBuilder.Append("scanvectorimage(");
          scriptBuilder.Append(vectorImage.Id);
          scriptBuilder.Append(")\n");
          var textVariable = dynamicTextCommand.VariableName;
          // For processed images the variable's current x/y go into script locals old_<var>_x/_y
          // and are replaced by the command's Location. For example, variable t1 at (10.5, 2)
          // yields "local old_t1_x = t1.x" and "t1.x = 10.5". InvariantCulture keeps '.' as the
          // decimal separator on any machine locale.
          if (isProcessedImage)
          {
            scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "local old_{0}_x = {0}.x\nlocal old_{0}_y = {0}.y\n",textVariable));
            scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.x = {1}\n{0}.y = {2}\n", textVariable, dynamicTextCommand.Location.X, dynamicTextCommand.Location.Y));
          }
          // The loop header and the "end" further down use the same check, so they stay paired.
          // The position override above sits before the loop and is emitted once.
          if (HasRepeatCountGreaterThanOne(scanCommandSet, laserVariables))
          {
            scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "for index=1,{0} do\n", GetRepeatCountString(scanCommandSet, laserVariables)));
          }
          // The text is filled from the serial variable's Text(...) call, with
          // IgnoreNewLineCharacter written as "true" or "false". The name is added once per
          // command, so the list can hold the same name more than once.
          if (!string.IsNullOrEmpty(serialNumberVariableName))
          {
            scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.Text = {1}.Text({2})\n", textVariable, serialNumberVariableName, ToString(dynamicTextCommand.IgnoreNewLineCharacter)));
            serializationVariableNameList.Add(serialNumberVariableName);
          }
          scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "Image.Text({0})\n", textVariable));
          // The restore follows the draw, so when a loop is open it sits inside the loop body,
          // ahead of its "end".
          if (isProcessedImage)
          {
            scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.x = old_{0}_x\n{0}.y = old_{0}_y\n", textVariable));
          }
          if (HasRepeatCountGreaterThanOne(scanCommandSet, laserVariables))
          {
            scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "end\n"));
          }
        }
      }
    }

    /// <summary>
    /// Works like the DynamicText method, except that the saved and overridden position is
    /// centerx/centery, taken from the command's Center instead of a Location. The saved values
    /// still go into locals named old_&lt;var&gt;_x and old_&lt;var&gt;_y.
    /// </summary>
    private static void AddDynamicArcTextToScript(ScanCommandSet scanCommandSet, StringBuilder scriptBuilder, BinaryVectorImage vectorImage, IEnumerable<LaserVariable> laserVariables,
      IList<string> serializationVariableNameList, bool isProcessedImage)
    {
      foreach (var command in scanCommandSet.ScanCommands)
      {
        if (command.ScanCommandType == ScanCommandType.DynamicArcText)
        {
          var dynamicArcTextCommand = command as DynamicArcTextScanCommand;
          var serialNumberVariableName = (command as DynamicArcTextScanCommand).SerialNumberVariableName;
          scriptBuilder.Append("scanvectorimage(");
          scriptBuilder.Append(vectorImage.Id);
          scriptBuilder.Append(")\n");
          var textVariable = dynamicArcTextCommand.VariableName;
          // Uses the same save, override and restore order as the text method, applied to the
          // arc's centre.
          if (isProcessedImage)
          {
            scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "local old_{0}_x = {0}.centerx\nlocal old_{0}_y = {0}.centery\n", textVariable));
            scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.centerx = {1}\n{0}.centery = {2}\n", textVariable, dynamicArcTextCommand.Center.X, dynamicArcTextCommand.Center.Y));
          }
          if (HasRepeatCountGreaterThanOne(scanCommandSet, laserVariables))
          {
            scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "for index=1,{0} do\n", GetRepeatCountString(scanCommandSet, laserVariables)));
          }
          // The serial binding and its list entry follow the same rules as for plain dynamic text.
          if (!string.IsNullOrEmpty(serialNumberVariableName))
          {
            scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.Text = {1}.Text({2})\n", textVariable, serialNumberVariableName, ToString(dynamicArcTextCommand.IgnoreNewLineCharacter)));
            serializationVariableNameList.Add(serialNumberVariableName);
          }
          scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "Image.Text({0})\n", textVariable));
          if (isProcessedImage)
          {
            scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.centerx = old_{0}_x\n{0}.centery = old_{0}_y\n", textVariable));
          }

          if (HasRepeatCountGreaterThanOne(scanCommandSet, laserVariables))
          {
            scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "end\n"));
          }
        }
      }
    }

    /// <summary>
    /// The switch copies the per-type fields of six barcode command classes into shared locals, and
    /// one emitting path then serves all six. Any other command type leaves variableName empty, and
    /// that command is skipped. The script uses lowercase ".text" and "image.barcode" here, not the
    /// ".Text" and "Image.Text" of the text methods.
    /// </summary>
    private static void AddDynamicBarcodeToScript(ScanCommandSet scanCommandSet, StringBuilder scriptBuilder,  BinaryVectorImage vectorImage, IEnumerable<LaserVariable> laserVariables, 
      IList<string> serializationVariableNameList, bool isProcessedImage)
    {
      foreach (var command in scanCommandSet.ScanCommands)
      {
        // The locals are reset for every command, so values from an earlier barcode never carry
        // into a later command that the switch does not match.
        string variableName = string.Empty;
        string serialNumberVariableName = string.Empty;
        bool ignoreNewLineCharacter = false;
        float locationX = 0;
        float locationY = 0;
        switch (command.ScanCommandType)
        {
          case ScanCommandType.LinearBarcode:
            variableName = (command as LinearBarcodeScanCommand).VariableName;
            serialNumberVariableName = (command as LinearBarcodeScanCommand).SerialNumberVariableName;
            ignoreNewLineCharacter = (command as LinearBarcodeScanCommand).IgnoreNewLineCharacter;
            locationX = (command as LinearBarcodeScanCommand).Location.X;
            locationY = (command as LinearBarcodeScanCommand).Location.Y;
            break;
          case ScanCommandType.DataMatrix:
            variableName = (command as DataMatrixBarcodeScanCommand).VariableName;
            serialNumberVariableName = (command as DataMatrixBarcodeScanCommand).SerialNumberVariableName;
            ignoreNewLineCharacter = (command as DataMatrixBarcodeScanCommand).IgnoreNewLineCharacter;
            locationX = (command as DataMatrixBarcodeScanCommand).Location.X;
            locationY = (command as DataMatrixBarcodeScanCommand).Location.Y;
            break;
          case ScanCommandType.QRCode:
            variableName = (command as QRCodeBarcodeScanCommand).VariableName;
            serialNumberVariableName = (command as QRCodeBarcodeScanCommand).SerialNumberVariableName;
            ignoreNewLineCharacter = (command as QRCodeBarcodeScanCommand).IgnoreNewLineCharacter;
            locationX = (command as QRCodeBarcodeScanCommand).Location.X;
            locationY = (command as QRCodeBarcodeScanCommand).Location.Y;
            break;
          case ScanCommandType.MicroQRCode:
            variableName = (command as MicroQRCodeBarcodeScanCommand).VariableName;
            serialNumberVariableName = (command as MicroQRCodeBarcodeScanCommand).SerialNumberVariableName;
            ignoreNewLineCharacter = (command as MicroQRCodeBarcodeScanCommand).IgnoreNewLineCharacter;
            locationX = (command as MicroQRCodeBarcodeScanCommand).Location.X;
            locationY = (command as MicroQRCodeBarcodeScanCommand).Location.Y;
            break;
          case ScanCommandType.Pdf417:
            variableName = (command as Pdf417BarcodeScanCommand).VariableName;
            serialNumberVariableName = (command as Pdf417BarcodeScanCommand).SerialNumberVariableName;
            ignoreNewLineCharacter = (command as Pdf417BarcodeScanCommand).IgnoreNewLineCharacter;
            locationX = (command as Pdf417BarcodeScanCommand).Location.X;
            locationY = (command as Pdf417BarcodeScanCommand).Location.Y;
            break;
          case ScanCommandType.MacroPdf417:
            variableName = (command as MacroPdf417BarcodeScanCommand).VariableName;
            serialNumberVariableName = (command as MacroPdf417BarcodeScanCommand).SerialNumberVariableName;
            ignoreNewLineCharacter = (command as MacroPdf417BarcodeScanCommand).IgnoreNewLineCharacter;
            locationX = (command as MacroPdf417BarcodeScanCommand).Location.X;
            locationY = (command as MacroPdf417BarcodeScanCommand).Location.Y;
            break;
        }
        
        // A barcode command whose VariableName is null or empty also fails this test and produces
        // no script.
        if (!string.IsNullOrEmpty(variableName) )
        {
          scriptBuilder.Append("scanvectorimage(");
          scriptBuilder.Append(vectorImage.Id);
          scriptBuilder.Append(")\n");
          if (isProcessedImage)
          {
            // The position handling matches the text method: x/y are saved, set to the command's
            // Location, and restored after the draw.
            scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "local old_{0}_x = {0}.x\nlocal old_{0}_y = {0}.y\n", variableName));
            scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.x = {1}\n{0}.y = {2}\n", variableName, locationX, locationY));
          }
          if (HasRepeatCountGreaterThanOne(scanCommandSet, laserVariables))
          {
            scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "for index=1,{0} do\n", GetRepeatCountString(scanCommandSet, laserVariables)));
          }
          if (!string.IsNullOrEmpty(serialNumberVariableName))
          {
            // The barcode's own property is written as lowercase "text", while the serial
            // variable's "Text(...)" call keeps its capital letter.
            scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.text = {1}.Text({2})\n", variableName, serialNumberVariableName, ToString(ignoreNewLineCharacter)));
            serializationVariableNameList.Add(serialNumberVariableName);
          }
          scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "image.barcode({0})\n", variableName));
          if (isProcessedImage)
          {
            scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.x = old_{0}_x\n{0}.y = old_{0}_y\n", variableName));
          }
          if (HasRepeatCountGreaterThanOne(scanCommandSet, laserVariables))
          {
            scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "end\n"));
          }

        }
      }
    }

    /// <summary>
    /// For each RasterImage command this emits the image selection and an optional loop, creates a
    /// RasterImage with a new id from GetId(), adds it to jobData.RasterImages, and emits
    /// scanrasterimage with that id. The C# object is created once per command; when the loop is
    /// emitted, the script repeats the scan of that same id.
    /// </summary>
    private void CreateAndAddRasterImageToScript(ScanCommandSet scanCommandSet, StringBuilder scriptBuilder, BinaryVectorImage vectorImage, JobData jobData, IEnumerable<LaserVariable> laserVariables)
    {
      foreach (var command in scanCommandSet.ScanCommands)
      {
        if (command.ScanCommandType == ScanCommandType.RasterImage)
        {
          var rasterImageScanCommand = command as RasterScanCommand;
          scriptBuilder.Append("scanvectorimage(");
          scriptBuilder.Append(vectorImage.Id);
          scriptBuilder.Append(")\n");
          if (HasRepeatCountGreaterThanOne(scanCommandSet, laserVariables))
          {
            scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "for index = 1,{0} do\n", GetRepeatCountString(scanCommandSet, laserVariables)));
          }
          // The id given here is the one the scanrasterimage statement refers to, so the
          // registered object and the script must use the same instance's Id.
          var rasterImage = new RasterImage(rasterImageScanCommand, GetId(), scanCommandSet);
          jobData.RasterImages.Add(rasterImage);
          scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "scanrasterimage({0})\n", rasterImage.Id));
          if (HasRepeatCountGreaterThanOne(scanCommandSet, laserVariables))
          {
            scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "end\n"));
          }
        }
      }
    }

    /// <summary>
    /// Follows the raster image method, but builds a DynamicRasterImage and registers it in
    /// jobData.DynamicRasterImages. Each command again gets a new id from GetId().
    /// </summary>
    private void CreateAndAddDynamicRasterImageToScript(ScanCommandSet scanCommandSet, StringBuilder scriptBuilder, BinaryVectorImage vectorImage, JobData jobData, IEnumerable<LaserVariable> laserVariables, bool isProcessedImage)
    {
       foreach (var command in scanCommandSet.ScanCommands)
      {
        if (command.ScanCommandType == ScanCommandType.DynamicRasterImage)
        {
          var rasterImageScanCommand = command as DynamicRasterImageScanCommand;
          scriptBuilder.Append("scanvectorimage(");
          scriptBuilder.Append(vectorImage.Id);
          scriptBuilder.Append(")\n");
          if (HasRepeatCountGreaterThanOne(scanCommandSet, laserVariables))
          {
            scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "for index = 1,{0} do\n", GetRepeatCountString(scanCommandSet, laserVariables)));
          }
          var dynamicRasterImage = new DynamicRasterImage(rasterImageScanCommand, GetId(), scanCommandSet);
          jobData.DynamicRasterImages.Add(dynamicRasterImage);

          scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "scanrasterimage({0})\n", dynamicRasterImage.Id));
          if (HasRepeatCountGreaterThanOne(scanCommandSet, laserVariables))
          {
            scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "end\n"));
          }
        }
      }
    }

    /// <summary>
    /// Returns a vector image only when the set holds exactly one command of a type listed in the
    /// switch. Any other count or type returns null and appends nothing. For example, a set with
    /// only a QRCode command gets an image and a barcode block, while a set with a DynamicText
    /// command plus one more command returns null.
    /// </summary>
    private BinaryVectorImage CreateVectorImageForDynamicShapes(ScanningImage scanningImage, ScanCommandSet scanCommandSet, bool variPolyDelayEnabled, 
      StringBuilder scriptBuilder, JobData jobData, IEnumerable<LaserVariable> laserVariables, IList<string> serializationVariableNameList)
    {
      BinaryVectorImage onlyVarImage = null;
      // This flag tests only that there is exactly one command. The switch then decides whether
      // that command's type is handled.
      var containsDynamicCommand = scanCommandSet.ScanCommands.Count == 1;
      if(containsDynamicCommand)
      {
        switch (scanCommandSet.ScanCommands[0].ScanCommandType)
        {
          case ScanCommandType.DynamicText:
            // The image is created before each Add call because every emitted block begins by
            // selecting it by Id. With a single command in the set, each Add method's loop handles
            // just that command.
            onlyVarImage = CreateInitialBinaryVectorImage(scanningImage, scanCommandSet, laserVariables, variPolyDelayEnabled);
            AddDynamicTextToScript(scanCommandSet, scriptBuilder, onlyVarImage, laserVariables, serializationVariableNameList, scanningImage.IsProcessedImage);
            break;
          case ScanCommandType.DynamicArcText:
            onlyVarImage = CreateInitialBinaryVectorImage(scanningImage, scanCommandSet, laserVariables, variPolyDelayEnabled);
            AddDynamicArcTextToScript(scanCommandSet, scriptBuilder, onlyVarImage, laserVariables, serializationVariableNameList, scanningImage.IsProcessedImage);
            break;
          case ScanCommandType.LinearBarcode:
          case ScanCommandType.DataMatrix:
          case ScanCommandType.QRCode:
          case ScanCommandType.MicroQRCode:
          case ScanCommandType.Pdf417:
          case ScanCommandType.MacroPdf417:
            onlyVarImage = CreateInitialBinaryVectorImage(scanningImage, scanCommandSet, laserVariables, variPolyDelayEnabled);
            AddDynamicBarcodeToScript(scanCommandSet, scriptBuilder, onlyVarImage, laserVariables, serializationVariableNameList, scanningImage.IsProcessedImage);
            break;
          case ScanCommandType.DynamicRasterImage:
            onlyVarImage = CreateInitialBinaryVectorImage(scanningImage, scanCommandSet, laserVariables, variPolyDelayEnabled);
            CreateAndAddDynamicRasterImageToScript(scanCommandSet, scriptBuilder, onlyVarImage, jobData, laserVariables, scanningImage.IsProcessedImage);
            break;
          case ScanCommandType.RasterImage:
            onlyVarImage = CreateInitialBinaryVectorImage(scanningImage, scanCommandSet, laserVariables, variPolyDelayEnabled);
            CreateAndAddRasterImageToScript(scanCommandSet, scriptBuilder, onlyVarImage, jobData, laserVariables);
            break;
        }
      }
      return onlyVarImage;
    }

    /// <summary>
    /// Like the other Contain helpers, this returns true at the first matching command and false
    /// for an empty list.
    /// </summary>
    private static bool ContainDynamicText(IList<ScanCommand> scanCommands)
    {
      foreach (var scanCommand in scanCommands)
      {
        if (scanCommand.ScanCommandType == ScanCommandType.DynamicText)
        {
          return true;
        }
      }
      return false;
    }
    private static bool ContainDynamicArcText(IList<ScanCommand> scanCommands)
    {
      foreach (var scanCommand in scanCommands)
      {
        if (scanCommand.ScanCommandType == ScanCommandType.DynamicArcText)
        {
          return true;
        }
      }
      return false;
    }

    private static bool ContainRasterImage(IList<ScanCommand> scanCommands)
    {
      foreach (var scanCommand in scanCommands)
      {
        if (scanCommand.ScanCommandType == ScanCommandType.RasterImage)
        {
          return true;
        }
      }
      
      return false;
    }

    /// <summary>
    /// The six types tested here are the same set that the barcode cases in the dispatching switch
    /// and AddDynamicBarcodeToScript handle.
    /// </summary>
    private static bool ContainDynamicBarcode(IList<ScanCommand> scanCommands)
    {
      foreach (var scanCommand in scanCommands)
      {
        if (scanCommand.ScanCommandType == ScanCommandType.LinearBarcode || scanCommand.ScanCommandType == ScanCommandType.DataMatrix||
          scanCommand.ScanCommandType == ScanCommandType.QRCode || scanCommand.ScanCommandType == ScanCommandType.MicroQRCode ||
          scanCommand.ScanCommandType == ScanCommandType.Pdf417 || scanCommand.ScanCommandType == ScanCommandType.MacroPdf417)
        {
          return true;
        }
      }

      return false;
    }

    private static bool ContainDynamicRasterImage(IList<ScanCommand> scanCommands)
    {
      foreach (var scanCommand in scanCommands)
      {
        if (scanCommand.ScanCommandType == ScanCommandType.DynamicRasterImage)
        {
          return true;
        }
      }

      return false;
    }

    /// <summary>
    /// Collapses subtypes into a family token: Code128A, B and C give "code128", and Ean8 and Ean13
    /// give "ean". Any type not listed, including the default, gives "codabar".
    /// </summary>
    private static string GetMainBarcodeTypeFromSubtypeEnum(BarcodeType type)
    {
      switch (type)
      {
        case BarcodeType.Codabar:
          return "codabar";
        case BarcodeType.Code11:
          return "code11";
        case BarcodeType.Code128:
        case BarcodeType.Code128A:
        case BarcodeType.Code128B:
        case BarcodeType.Code128C:
          return "code128";
        case BarcodeType.Code2Of5Interleaved:
          return "code2of5";
        case BarcodeType.Code39:
          return "code39";
        case BarcodeType.Code93:
        case BarcodeType.Code93FullAscii:
          return "code93";
        case BarcodeType.Ean13:
        case BarcodeType.Ean8:
          return "ean";
        case BarcodeType.Upca:
        case BarcodeType.UpcaP5:
          return "upca";
        case BarcodeType.Upce:
        case BarcodeType.UpceP2:
        case BarcodeType.UpceP5:
          return "upce";
        case BarcodeType.Msi:
          return "msi";
        default:
          return "codabar";
      }
    }

    /// <summary>
    /// Returns the lowercased enum member name only for families that have variants, so Code128B
    /// gives "code128b". Code39, Codabar and the others give an empty string. Renaming these enum
    /// members changes the script text.
    /// </summary>
    private static string GetSubBarcodeTypeFromSubtypeEnum(BarcodeType type)
    {
      switch (type)
      {
        case BarcodeType.Code128:
        case BarcodeType.Code128A:
        case BarcodeType.Code128B:
        case BarcodeType.Code128C:
        case BarcodeType.Code93:
        case BarcodeType.Code93FullAscii:
        case BarcodeType.Ean13:
        case BarcodeType.Ean8:
        case BarcodeType.Upca:
        case BarcodeType.UpcaP5:
        case BarcodeType.Upce:
        case BarcodeType.UpceP2:
        case BarcodeType.UpceP5:
          return type.ToString().ToLower(CultureInfo.InvariantCulture);
        default:
          return string.Empty;
      }
    }

    /// <summary>
    /// The result is "main.sub" only when a subtype exists, for example ("code128", "code128b")
    /// gives "code128.code128b". When there is no subtype the whole result is empty, not the main
    /// type alone.
    /// </summary>
    private static string GetBarcodeArgs(string mainType, string subType)
    {
      if (!string.IsNullOrEmpty(subType))
      {
        return $"{mainType}.{subType}";
      }
      return string.Empty;
    }

    /// <summary>
    /// The token comes from the enum member name, lowercased and prefixed with "markingorder.", so
    /// renaming a member changes what the script receives.
    /// </summary>
    private static string GetMarkingOrder(MarkingOrder markingOrder)
    {
      return "markingorder." + markingOrder.ToString().ToLower(CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Writes explicit lowercase literals, because bool.ToString returns "True"/"False", and the
    /// generated script uses lowercase true/false.
    /// </summary>
    private static string ToString(bool val)
    {
      if (val)
      {
        return "true";
      }
      else
      {
        return "false";
      }
    }

    /// <summary>
    /// Like GetMarkingOrder, this depends on PowerPort member names and prefixes them with
    /// "powerport.".
    /// </summary>
    private static string GetPowerPort(PowerPort powerPort)
    {
      return "powerport."+ powerPort.ToString().ToLower(CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Allocates a script float array sized to the profile, then assigns each element with a
    /// 1-based index. For example, the profile [0.5, 1] yields "energyprofile[1] = 0.5" and
    /// "energyprofile[2] = 1". InvariantCulture keeps the decimal point stable.
    /// </summary>
    private static void SetEnergyProfile(StringBuilder scriptBuilder, DynamicRasterImageScanCommand rasterImageScanCommand)
    {
      var energyProfile = rasterImageScanCommand.GetEnergyProfile();
      scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "{0}.energyprofile = Array.FloatArray({1})\n", rasterImageScanCommand.VariableName, energyProfile.Length));
      for(int i = 0;i < energyProfile.Length; i++)
      {
        scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "{0}.energyprofile[{1}] = {2}\n", rasterImageScanCommand.VariableName, i+1, energyProfile[i]));
      }
    }
    /// <summary>
    /// Orders each range so the smaller bound comes first: Low 200 and High 50 yield
    /// "addSkippingColorRange(50, 200)". One statement is emitted per range, and an empty
    /// collection appends nothing.
    /// </summary>
    private static void SetSkippingColorRanges(StringBuilder scriptBuilder, DynamicRasterImageScanCommand rasterImageScanCommand)
    {
      foreach(var skippingColorRange in rasterImageScanCommand.SkippingColorRanges)
      {
        var token1 = Math.Min(skippingColorRange.LowValue, skippingColorRange.HighValue);
        var token2 = Math.Max(skippingColorRange.LowValue, skippingColorRange.HighValue);
        scriptBuilder.AppendFormat(CultureInfo.InvariantCulture, "{0}.addSkippingColorRange({1}, {2})\n", rasterImageScanCommand.VariableName, token1, token2);
      }
    }

    #endregion
  }
}
