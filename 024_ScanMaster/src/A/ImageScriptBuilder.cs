/*
 * Turns a shape document into the text of a laser scan script. GenerateScript walks every layer
 * and shape in order. It pushes each shape's laser settings into a builder through the Set
 * methods, then hands the shape to AddShape, which picks one Add method by shape type. Set methods
 * only record which settings changed, and the Add methods go through AddItem, which writes those
 * pending settings and closes or opens repeat blocks before appending the item. Definitions are
 * inserted at a moving index near the head of the item list, while the lines that call them are
 * appended, and the Script property finally renders every item's lines with indentation.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

using WelveVex.ScanDevice.Base;

using Ixtador.Framework;
using Ixtador.Framework.Barcode;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Util;

using ScanMaster.Data.Laser;
using ScanMaster.Data.Shapes;
using ScanMasterDesigner.Framework.Extensions;

using ScanMaster.Data.Image2D;
using ScanMaster.Data.LILO;
using ScanMaster.PropertyViewer;

namespace A
{
  using ScriptStrings = MJJ;
  using BarcodeType = Ixtador.Framework.Barcode.BarcodeType;
  using ManipulatorType = Ixtador.Framework.Shapes.Manipulator.IxtadorManipulatorType;
  using TextLocation = DynamicTextConverter;

  /// <summary>
  /// Keeps one ordered list of script items, the settings the script currently stands at, and a
  /// written flag per setting. Reading Items or Script closes any open repeat block as a side
  /// effect, so items added after such a read come after that block's closing text.
  /// </summary>
  internal class ImageScriptBuilder
  {
    /// <summary>
    /// The script in output order. Definition items are inserted at _insertIndex near the head;
    /// everything else is appended at the end. Script renders the list front to back.
    /// </summary>
    private IList<ScriptItem> _items;

    /// <summary>
    /// Settings the script currently stands at. Each Set method compares against it and overwrites
    /// it on a change, and WritePendingProperties reads its values when writing parameter lines.
    /// SetImageLaserProperties replaces it with the result of Clone on the image's settings.
    /// </summary>
    private LaserProperties _laserProperties;

    /// <summary>
    /// Fast-path flag for AddItem: while true, items are appended with no settings or repeat
    /// handling. Any Set call that changes a value clears it, and AddItem sets it again after
    /// writing.
    /// </summary>
    private bool _allPropertiesWritten = false;

    /// <summary>
    /// Per-setting flags. A false flag means WritePendingProperties emits that setting at the next
    /// AddItem call that leaves the fast path. Each Set method clears only its own flag, so after a
    /// change to power alone only the Power parameter is written.
    /// </summary>
    private bool _powerWritten = false;

    private bool _markingSpeedWritten = false;

    private bool _jumpSpeedWritten = false;

    private bool _jumpDelayWritten = false;

    private bool _laserOnDelayWritten = false;

    private bool _laserOffDelayWritten = false;

    private bool _markDelayWritten = false;

    private bool _polyDelayWritten = false;

    private bool _pipelineDelayWritten = false;

    private bool _wobbleOverlapWritten = false;

    private bool _wobbleThicknessWritten = false;

    private bool _modulationFrequencyWritten = false;

    private bool _dutyCycleTwoWritten = false;

    private bool _dutyCycleOneWritten = false;

    private bool _velocityCompensationWritten = false;

    private bool _repeatCountWritten = false;

    private bool _maxRadialErrorWritten = false;

    private bool _breakAngleWritten = false;

    /// <summary>
    /// Repeat blocks opened and not yet closed. AddItem closes one before it opens another and
    /// opens at most one per call, so the count stays at 0 or 1; reading Items closes the last one.
    /// </summary>
    private int _openRepeatCount = 0;

    /// <summary>
    /// Where the next definition item is inserted. It starts at 0, and every Add method that
    /// inserts a definition raises it by one after inserting, so definitions stay at the head in
    /// creation order. Example: two exploded paths give the first definition, the second
    /// definition, the units lines, and then the two call lines at the end.
    /// </summary>
    private int _insertIndex = 0;

    /// <summary>
    /// Per-type counters passed as the index to each new exploded item, and for groups to
    /// GroupItem. The first hatch gets 0 and the second 1, however many other shapes came between.
    /// Each counter rises only after its item was added.
    /// </summary>
    private int _arcCount = 0;

    private int _bezierPathCount = 0;

    private int _hatchCount = 0;

    private int _textCount = 0;

    private int _pathTextCount = 0;

    private int _barcodeCount = 0;

    private int _logoCount = 0;

    private int _pathCount = 0;

    private int _spiralCount = 0;

    private int _rectangularArrayCount = 0;

    private int _polarArrayCount = 0;

    private int _groupCount = 0;

    /// <summary>
    /// Starts with default settings and every flag set, so items added before any changing Set call
    /// go straight to the list with no settings lines.
    /// </summary>
    internal ImageScriptBuilder()
    {
      _laserProperties = new LaserProperties();
      _items = new List<ScriptItem>();
      SetAllWritten(true);
    }

    /// <summary>
    /// Returns the live list itself after closing an open repeat block. The close happens at most
    /// once per open block because the count drops to zero, so when Script reads Items three times
    /// in a row, only the first read appends the closing text.
    /// </summary>
    public IList<ScriptItem> Items
    {
      get
      {
        ScriptText repeatEnd = null;
        try
        {
          if (_openRepeatCount > 0)
          {
            // The closing text is a single item whose content spans two lines, joined by
            // Environment.NewLine.
            repeatEnd = new ScriptText("#Next repeat script" + System.Environment.NewLine + "$Repeat");
            _items.Add(repeatEnd);
            _openRepeatCount -= 1;
          }
          return _items;
        }
        catch (Exception paramException)
        {
          ErrorReport.D(paramException, this, repeatEnd);
          throw;
        }
      }
    }

    /// <summary>
    /// Renders every line of every item, each ending in a newline, with a running indent counted in
    /// spaces that carries across items. A line whose IndentChange is zero or positive is written
    /// at the current indent and then shifts it. A negative one shifts first, is clamped at zero,
    /// and is written at the new indent. Example: changes of +2, 0 and -2 come out at 0, 2 and 0
    /// spaces.
    /// </summary>
    public string Script
    {
      get
      {
        StringBuilder stringBuilder = null;
        int indent = 0;
        IEnumerator<ScriptItem> itemEnumerator = null;
        IEnumerator<ScriptLine> lineEnumerator = null;
        ScriptLine line = null;
        string padding = null;
        string text = null;
        string closingPadding = null;
        string closingText = null;
        try
        {
          stringBuilder = new StringBuilder();
          // Items is read here and twice more below. The first read closes any open repeat block,
          // so the closing text is part of the output.
          if (Items != null)
          {
            if (Items.Count > 0)
            {
              indent = 0;
              itemEnumerator = Items.GetEnumerator();
              try
              {
                while (itemEnumerator.MoveNext())
                {
                  lineEnumerator = itemEnumerator.Current.ScriptLines.GetEnumerator();
                  try
                  {
                    while (lineEnumerator.MoveNext())
                    {
                      line = lineEnumerator.Current;
                      if (line.IndentChange() >= 0)
                      {
                        padding = new string(' ', indent);
                        text = string.Format(CultureInfo.InvariantCulture, "{0}{1}{2}", (object)padding, (object)line.A, (object)Environment.NewLine);
                        indent += line.IndentChange();
                        stringBuilder.Append(text);
                      }
                      else
                      {
                        indent += line.IndentChange();
                        // The clamp keeps an unbalanced closing line from giving a negative width,
                        // which new string(' ', n) would reject with an exception.
                        if (indent < 0)
                        {
                          indent = 0;
                        }
                        closingPadding = new string(' ', indent);
                        closingText = string.Format(CultureInfo.InvariantCulture, "{0}{1}{2}", (object)closingPadding, (object)line.A, (object)Environment.NewLine);
                        stringBuilder.Append(closingText);
                      }
                    }
                  }
                  finally
                  {
                    if (lineEnumerator != null)
                    {
                      lineEnumerator.Dispose();
                    }
                  }
                }
              }
              finally
              {
                if (itemEnumerator != null)
                {
                  itemEnumerator.Dispose();
                }
              }
            }
          }
          return stringBuilder.ToString();
        }
        catch (Exception paramException)
        {
          ErrorReport.H(paramException, this, stringBuilder, indent, itemEnumerator, lineEnumerator, line, padding, text, closingPadding, closingText);
          throw;
        }
      }
    }

    /// <summary>
    /// Change detection shared by every Set method. An equal value, compared exactly, changes
    /// nothing, so consecutive shapes with power 50 emit only one Power line. A different value is
    /// stored and clears both the overall flag and this setting's own flag.
    /// </summary>
    internal void SetPower(float power)
    {
      try
      {
        if (_laserProperties.Power != power)
        {
          _laserProperties.Power = power;
          _allPropertiesWritten = false;
          _powerWritten = false;
        }
      }
      catch (Exception paramException)
      {
        ErrorReport.D(paramException, this, power);
        throw;
      }
    }

    internal void SetMarkingSpeed(float markingSpeed)
    {
      try
      {
        if (_laserProperties.MarkingSpeed != markingSpeed)
        {
          _laserProperties.MarkingSpeed = markingSpeed;
          _allPropertiesWritten = false;
          _markingSpeedWritten = false;
        }
      }
      catch (Exception paramException)
      {
        ErrorReport.D(paramException, this, markingSpeed);
        throw;
      }
    }

    internal void SetJumpSpeed(float jumpSpeed)
    {
      try
      {
        if (_laserProperties.JumpSpeed != jumpSpeed)
        {
          _laserProperties.JumpSpeed = jumpSpeed;
          _allPropertiesWritten = false;
          _jumpSpeedWritten = false;
        }
      }
      catch (Exception paramException)
      {
        ErrorReport.D(paramException, this, jumpSpeed);
        throw;
      }
    }

    internal void SetJumpDelay(int jumpDelay)
    {
      try
      {
        if (_laserProperties.JumpDelay != jumpDelay)
        {
          _laserProperties.JumpDelay = jumpDelay;
          _allPropertiesWritten = false;
          _jumpDelayWritten = false;
        }
      }
      catch (Exception paramException)
      {
        ErrorReport.D(paramException, this, jumpDelay);
        throw;
      }
    }

    internal void SetLaserOnDelay(int laserOnDelay)
    {
      try
      {
        if (_laserProperties.LaserOnDelay != laserOnDelay)
        {
          _laserProperties.LaserOnDelay = laserOnDelay;
          _allPropertiesWritten = false;
          _laserOnDelayWritten = false;
        }
      }
      catch (Exception paramException)
      {
        ErrorReport.D(paramException, this, laserOnDelay);
        throw;
      }
    }

    internal void SetLaserOffDelay(int laserOffDelay)
    {
      try
      {
        if (_laserProperties.LaserOffDelay != laserOffDelay)
        {
          _laserProperties.LaserOffDelay = laserOffDelay;
          _allPropertiesWritten = false;
          _laserOffDelayWritten = false;
        }
      }
      catch (Exception paramException)
      {
        ErrorReport.D(paramException, this, laserOffDelay);
        throw;
      }
    }

    internal void SetMarkDelay(int markDelay)
    {
      try
      {
        if (_laserProperties.MarkDelay != markDelay)
        {
          _laserProperties.MarkDelay = markDelay;
          _allPropertiesWritten = false;
          _markDelayWritten = false;
        }
      }
      catch (Exception paramException)
      {
        ErrorReport.D(paramException, this, markDelay);
        throw;
      }
    }

    internal void SetPolyDelay(int polyDelay)
    {
      try
      {
        if (_laserProperties.PolyDelay != polyDelay)
        {
          _laserProperties.PolyDelay = polyDelay;
          _allPropertiesWritten = false;
          _polyDelayWritten = false;
        }
      }
      catch (Exception paramException)
      {
        ErrorReport.D(paramException, this, polyDelay);
        throw;
      }
    }

    internal void SetPipelineDelay(float pipelineDelay)
    {
      try
      {
        if (_laserProperties.PipelineDelay != pipelineDelay)
        {
          _laserProperties.PipelineDelay = pipelineDelay;
          _allPropertiesWritten = false;
          _pipelineDelayWritten = false;
        }
      }
      catch (Exception paramException)
      {
        ErrorReport.D(paramException, this, pipelineDelay);
        throw;
      }
    }

    /// <summary>
    /// The three values are written together as one text line, so a change to any one marks the
    /// whole group pending. Example: if only the limit changes, mode, limit and aggressiveness are
    /// all written again.
    /// </summary>
    internal void SetVelocityCompensation(VelocityCompensationMode mode, float limit, float aggressiveness)
    {
      try
      {
        if (!(_laserProperties.VelocityCompensationMode == mode) || !(_laserProperties.VelocityCompensationLimit == limit) || !(_laserProperties.VelocityCompensationAggressiveness == aggressiveness))
        {
          _allPropertiesWritten = false;
          _velocityCompensationWritten = false;
          _laserProperties.VelocityCompensationMode = mode;
          _laserProperties.VelocityCompensationLimit = limit;
          _laserProperties.VelocityCompensationAggressiveness = aggressiveness;
        }
      }
      catch (Exception paramException)
      {
        ErrorReport.E(paramException, this, mode, limit, aggressiveness);
        throw;
      }
    }

    internal void SetMaxRadialError(float maxRadialError)
    {
      try
      {
        if (_laserProperties.MaxRadialError != maxRadialError)
        {
          _laserProperties.MaxRadialError = maxRadialError;
          _allPropertiesWritten = false;
          _maxRadialErrorWritten = false;
        }
      }
      catch (Exception paramException)
      {
        ErrorReport.D(paramException, this, maxRadialError);
        throw;
      }
    }

    internal void SetBreakAngle(float breakAngle)
    {
      try
      {
        if (_laserProperties.BreakAngle != breakAngle)
        {
          _laserProperties.BreakAngle = breakAngle;
          _allPropertiesWritten = false;
          _breakAngleWritten = false;
        }
      }
      catch (Exception paramException)
      {
        ErrorReport.D(paramException, this, breakAngle);
        throw;
      }
    }

    internal void SetWobbleOverlapPercentage(float wobbleOverlapPercentage)
    {
      try
      {
        if (_laserProperties.WobbleOverlapPercentage != wobbleOverlapPercentage)
        {
          _laserProperties.WobbleOverlapPercentage = wobbleOverlapPercentage;
          _allPropertiesWritten = false;
          _wobbleOverlapWritten = false;
        }
      }
      catch (Exception paramException)
      {
        ErrorReport.D(paramException, this, wobbleOverlapPercentage);
        throw;
      }
    }

    internal void SetWobbleThickness(float wobbleThickness)
    {
      try
      {
        if (_laserProperties.WobbleThickness != wobbleThickness)
        {
          _laserProperties.WobbleThickness = wobbleThickness;
          _allPropertiesWritten = false;
          _wobbleThicknessWritten = false;
        }
      }
      catch (Exception paramException)
      {
        ErrorReport.D(paramException, this, wobbleThickness);
        throw;
      }
    }

    internal void SetModulationFrequency(float modulationFrequency)
    {
      try
      {
        if (_laserProperties.ModulationFrequency != modulationFrequency)
        {
          _laserProperties.ModulationFrequency = modulationFrequency;
          _allPropertiesWritten = false;
          _modulationFrequencyWritten = false;
        }
      }
      catch (Exception paramException)
      {
        ErrorReport.D(paramException, this, modulationFrequency);
        throw;
      }
    }

    internal void SetDutyCycleOne(float dutyCycleOne)
    {
      try
      {
        if (_laserProperties.DutyCycleOne != dutyCycleOne)
        {
          _laserProperties.DutyCycleOne = dutyCycleOne;
          _allPropertiesWritten = false;
          _dutyCycleOneWritten = false;
        }
      }
      catch (Exception paramException)
      {
        ErrorReport.D(paramException, this, dutyCycleOne);
        throw;
      }
    }

    internal void SetDutyCycleTwo(float dutyCycleTwo)
    {
      try
      {
        if (_laserProperties.DutyCycleTwo != dutyCycleTwo)
        {
          _laserProperties.DutyCycleTwo = dutyCycleTwo;
          _allPropertiesWritten = false;
          _dutyCycleTwoWritten = false;
        }
      }
      catch (Exception paramException)
      {
        ErrorReport.D(paramException, this, dutyCycleTwo);
        throw;
      }
    }

    /// <summary>
    /// A change clears only the overall flag, so the next item goes through the full AddItem path.
    /// </summary>
    internal void SetPulseWaveform(int pulseWaveform)
    {
      try
      {
        if (_laserProperties.PulseWaveform != pulseWaveform)
        {
          _laserProperties.PulseWaveform = pulseWaveform;
          _allPropertiesWritten = false;
        }
      }
      catch (Exception paramException)
      {
        ErrorReport.D(paramException, this, pulseWaveform);
        throw;
      }
    }

    /// <summary>
    /// AddItem reads RepeatCount to decide whether to open a repeat block. A change clears the
    /// overall flag, so the next item closes the open block and, for a count above zero, opens a
    /// new one. A change to any other setting does the same, since every slow-path item closes and
    /// reopens the block.
    /// </summary>
    internal void SetRepeatCount(int repeatCount)
    {
      try
      {
        if (_laserProperties.RepeatCount != repeatCount)
        {
          _laserProperties.RepeatCount = repeatCount;
          _allPropertiesWritten = false;
          _repeatCountWritten = false;
        }
      }
      catch (Exception paramException)
      {
        ErrorReport.D(paramException, this, repeatCount);
        throw;
      }
    }

    /// <summary>
    /// Appends a hash sign plus the command straight to the list, bypassing AddItem. No pending
    /// settings are written and no repeat block is opened or closed. Example: "$Beep" becomes
    /// "#$Beep".
    /// </summary>
    internal void AddCommand(string command)
    {
      ScriptText commandLine = null;
      try
      {
        commandLine = new ScriptText("#" + command);
        _items.Add(commandLine);
      }
      catch (Exception paramException)
      {
        ErrorReport.B(paramException, this, command, commandLine);
        throw;
      }
    }

    /// <summary>
    /// A sleep item carrying the delay's parameter value, preceded by a fixed "#SLEEP" line. Both
    /// go through AddItem, so any changed settings land ahead of them.
    /// </summary>
    internal void AddDelay(IxtadorDelay delay)
    {
      SleepItem item = null;
      ScriptText comment = null;
      try
      {
        item = new SleepItem(delay.SleepParameterValue);
        comment = new ScriptText("#SLEEP");
        AddItem(item, comment);
      }
      catch (Exception paramException)
      {
        ErrorReport.E(paramException, this, delay, item, comment);
        throw;
      }
    }

    /// <summary>
    /// Passes pin, trigger, wait time and debounce time into the item in that order. The "#WaitIO"
    /// line goes just ahead of it through AddItem.
    /// </summary>
    internal void AddWaitForIO(IxtadorWaitForIO waitForIO)
    {
      WaitForIOItem item = null;
      ScriptText comment = null;
      try
      {
        item = new WaitForIOItem(waitForIO.SelectedPin, waitForIO.SelectedTrigger, waitForIO.WaitTime, waitForIO.DebounceTime);
        comment = new ScriptText("#WaitIO");
        AddItem(item, comment);
      }
      catch (Exception paramException)
      {
        ErrorReport.E(paramException, this, waitForIO, item, comment);
        throw;
      }
    }

    /// <summary>
    /// The port style and status list go into the item unchanged, and the "#WritePort" line
    /// precedes it through AddItem.
    /// </summary>
    internal void AddWritePort(IxtadorWritePort writePort)
    {
      WritePortItem item = null;
      ScriptText comment = null;
      try
      {
        item = new WritePortItem(writePort.WritePortStyle, writePort.StausList);
        comment = new ScriptText("#WritePort");
        AddItem(item, comment);
      }
      catch (Exception paramException)
      {
        ErrorReport.E(paramException, this, writePort, item, comment);
        throw;
      }
    }

    /// <summary>
    /// A line item takes the start and end points in full, X, Y and Z each. No definition is
    /// inserted, so _insertIndex does not move.
    /// </summary>
    internal void AddLine(IxtadorLine line)
    {
      LineItem item = null;
      ScriptText comment = null;
      try
      {
        item = new LineItem(line.StartPoint.X, line.StartPoint.Y, line.StartPoint.Z, line.EndPoint.X, line.EndPoint.Y, line.EndPoint.Z);
        comment = new ScriptText(ScriptStrings.DynamicUIData_Comment_ScanLine);
        AddItem(item, comment);
      }
      catch (Exception paramException)
      {
        ErrorReport.E(paramException, this, line, item, comment);
        throw;
      }
    }

    /// <summary>
    /// Built from the centre's X and Y, MajorLength and then the centre's Z. Circles are written
    /// directly, not exploded, so the wobble thickness chosen in AddShape does not reach them.
    /// </summary>
    internal void AddCircle(IxtadorEllipticalArc circle)
    {
      CircleItem item = null;
      ScriptText comment = null;
      try
      {
        item = new CircleItem(circle.CenterPoint.X, circle.CenterPoint.Y, circle.MajorLength, circle.CenterPoint.Z);
        comment = new ScriptText(ScriptStrings.DynamicUIData_Comment_ScanCircle);
        AddItem(item, comment);
      }
      catch (Exception paramException)
      {
        ErrorReport.E(paramException, this, circle, item, comment);
        throw;
      }
    }

    /// <summary>
    /// Duration defaults to 0 and offset to null. Each is read from the Extender only when that
    /// property is registered, so a dot with no Extender still produces an item with those
    /// defaults.
    /// </summary>
    internal void AddDot(IxtadorDot dot)
    {
      float? dotOffset = null;
      int dotDuration = 0;
      DotItem item = null;
      ScriptText comment = null;
      try
      {
        dotOffset = null;
        dotDuration = 0;
        if (dot.Extender != null)
        {
          if (dot.Extender.IsPropertyRegistered(ExtendedPropertyNames.DotDurationName))
          {
            dotDuration = dot.Extender.GetProperty<int>(ExtendedPropertyNames.DotDurationName);
          }
          if (dot.Extender.IsPropertyRegistered("DotOffset"))
          {
            dotOffset = dot.Extender.GetProperty<float>("DotOffset");
          }
        }
        item = new DotItem(dot.X, dot.Y, dotDuration, dotOffset);
        comment = new ScriptText(ScriptStrings.DynamicUIData_Comment_ScanDot);
        AddItem(item, comment);
      }
      catch (Exception paramException)
      {
        ErrorReport.F(paramException, this, dot, dotOffset, dotDuration, item, comment);
        throw;
      }
    }

    /// <summary>
    /// Repeated consecutive points are removed from the shape's own Vertices list before the item
    /// is built. The document's polyline is therefore changed in place, and any later pass sees the
    /// shortened list.
    /// </summary>
    internal void AddPolyline(IxtadorPolyline polyline)
    {
      PolylineItem item = null;
      ScriptText comment = null;
      try
      {
        RemoveDuplicatePoints(polyline.Vertices);
        item = new PolylineItem(polyline.Vertices, polyline.Closed);
        comment = new ScriptText(ScriptStrings.DynamicUIData_Comment_ScanPolyline);
        AddItem(item, comment);
      }
      catch (Exception paramException)
      {
        ErrorReport.E(paramException, this, polyline, item, comment);
        throw;
      }
    }

    /// <summary>
    /// An arc whose sweep is exactly 359 adds nothing and leaves its counter and _insertIndex
    /// untouched. Any other sweep becomes an exploded definition plus its call line.
    /// </summary>
    internal void AddExplodedArc(IxtadorEllipticalArc arc, float wobbleThickness)
    {
      try
      {
        if (arc.SweepAngle != 359f)
        {
          AddExplodedShape(arc, wobbleThickness, _arcCount);
          _arcCount++;
          _insertIndex++;
        }
      }
      catch (Exception paramException)
      {
        ErrorReport.B(paramException, this, arc, wobbleThickness);
        throw;
      }
    }

    /// <summary>
    /// Pattern shared by each exploded shape type: AddExplodedShape inserts the definition at
    /// _insertIndex, then the type counter and _insertIndex each rise by one. Raising _insertIndex
    /// afterwards is what places the next definition behind this one rather than in front of it.
    /// </summary>
    internal void AddExplodedBezierPath(IxtadorBezierPath bezierPath, float wobbleThickness)
    {
      try
      {
        AddExplodedShape(bezierPath, wobbleThickness, _bezierPathCount);
        _bezierPathCount++;
        _insertIndex++;
      }
      catch (Exception paramException)
      {
        ErrorReport.B(paramException, this, bezierPath, wobbleThickness);
        throw;
      }
    }

    /// <summary>
    /// Hatches always use the wobble thickness AddShape passes in, which for them is the scaled
    /// default.
    /// </summary>
    internal void AddExplodedHatch(IxtadorHatch hatch, float wobbleThickness)
    {
      try
      {
        AddExplodedShape(hatch, wobbleThickness, _hatchCount);
        _hatchCount++;
        _insertIndex++;
      }
      catch (Exception paramException)
      {
        ErrorReport.B(paramException, this, hatch, wobbleThickness);
        throw;
      }
    }

    internal void AddExplodedText(IxtadorText text, float wobbleThickness)
    {
      try
      {
        AddExplodedShape(text, wobbleThickness, _textCount);
        _textCount++;
        _insertIndex++;
      }
      catch (Exception paramException)
      {
        ErrorReport.B(paramException, this, text, wobbleThickness);
        throw;
      }
    }

    internal void AddExplodedPathText(IxtadorPathText pathText, float wobbleThickness)
    {
      try
      {
        AddExplodedShape(pathText, wobbleThickness, _pathTextCount);
        _pathTextCount++;
        _insertIndex++;
      }
      catch (Exception paramException)
      {
        ErrorReport.B(paramException, this, pathText, wobbleThickness);
        throw;
      }
    }

    /// <summary>
    /// Reached only for barcodes that are not dynamic; dynamic ones go to the AddDynamic methods
    /// instead.
    /// </summary>
    internal void AddExplodedBarcode(IxtadorBarcode barcode, float wobbleThickness)
    {
      try
      {
        AddExplodedShape(barcode, wobbleThickness, _barcodeCount);
        _barcodeCount++;
        _insertIndex++;
      }
      catch (Exception paramException)
      {
        ErrorReport.B(paramException, this, barcode, wobbleThickness);
        throw;
      }
    }

    internal void AddExplodedLogo(IxtadorLogo logo, float wobbleThickness)
    {
      try
      {
        AddExplodedShape(logo, wobbleThickness, _logoCount);
        _logoCount++;
        _insertIndex++;
      }
      catch (Exception paramException)
      {
        ErrorReport.B(paramException, this, logo, wobbleThickness);
        throw;
      }
    }

    internal void AddExplodedPath(IxtadorPath path, float wobbleThickness)
    {
      try
      {
        AddExplodedShape(path, wobbleThickness, _pathCount);
        _pathCount++;
        _insertIndex++;
      }
      catch (Exception paramException)
      {
        ErrorReport.B(paramException, this, path, wobbleThickness);
        throw;
      }
    }

    internal void AddExplodedSpiral(IxtadorSpiral spiral, float wobbleThickness)
    {
      try
      {
        AddExplodedShape(spiral, wobbleThickness, _spiralCount);
        _spiralCount++;
        _insertIndex++;
      }
      catch (Exception paramException)
      {
        ErrorReport.B(paramException, this, spiral, wobbleThickness);
        throw;
      }
    }

    /// <summary>
    /// Adds something only when the text has registered TextProperties that are non-null and
    /// dynamic; otherwise it returns without change. The item takes the reference point from
    /// GetReferencePoint, the X and Y scales, and the text angle multiplied by 2, so 45 is passed
    /// as 90.
    /// </summary>
    internal void AddDynamicText(IxtadorText text)
    {
      IxtadorPoint location = null;
      DynamicTextItem item = null;
      ScriptText comment = null;
      ScriptText commandLine = null;
      try
      {
        if (text.Extender != null)
        {
          if (text.Extender.IsPropertyRegistered(TextProperties.PropertyName) && text.Extender.GetProperty<TextProperties>(TextProperties.PropertyName) != null && text.Extender.GetProperty<TextProperties>(TextProperties.PropertyName).IsDynamic)
          {
            TextProperties property = text.Extender.GetProperty<TextProperties>(TextProperties.PropertyName);
            location = TextLocation.GetReferencePoint(text);
            item = new DynamicTextItem(property, text.ScaleX, text.ScaleY, text.TextAngle * 360f / 180f, location.X, location.Y, location.Z);
            // The definition goes in at _insertIndex. The line that runs it, "#" plus item.FunctionName, is
            // appended through AddItem so it follows any pending settings and repeat block.
            _items.Insert(_insertIndex, item);
            comment = new ScriptText(ScriptStrings.DynamicUIData_Comment_ScanDynamicText);
            commandLine = new ScriptText(string.Format(CultureInfo.InvariantCulture, "#{0}", (object)item.FunctionName));
            AddItem(commandLine, comment);
            _insertIndex++;
          }
        }
      }
      catch (Exception paramException)
      {
        ErrorReport.F(paramException, this, text, location, item, comment, commandLine);
        throw;
      }
    }

    /// <summary>
    /// Places dynamic text along an elliptical arc. StartOffset / MajorLength gives an offset
    /// angle, and TextDirection together with the sign of the sweep picks the start angle and the
    /// reversed flag. Example: StartAngle 1, SweepAngle 2, StartOffset 10 and MajorLength 20 give
    /// an offset of 0.5. StartToEnd then yields start 1.5, not reversed, and the other direction
    /// yields 1 + (2 - 0.5) = 2.5, reversed. The start angle is multiplied by 2 when passed to the
    /// item.
    /// </summary>
    internal void AddDynamicPathText(IxtadorPathText pathText)
    {
      IxtadorEllipticalArc arc = null;
      float offsetAngle = 0f;
      float startAngle = 0f;
      bool reversed = false;
      ArcTextAlign textAlign = default(ArcTextAlign);
      DynamicPathTextItem item = null;
      ScriptText comment = null;
      ScriptText commandLine = null;
      float remainingSweep = 0f;
      float reverseSweep = 0f;
      try
      {
        if (pathText.Extender != null)
        {
          if (pathText.Extender.IsPropertyRegistered(TextProperties.PropertyName))
          {
            TextProperties property = pathText.Extender.GetProperty<TextProperties>(TextProperties.PropertyName);
            if (property != null && property.IsDynamic)
            {
              TextProperties textProperties = pathText.Extender.GetProperty<TextProperties>(TextProperties.PropertyName);
              arc = pathText.Path as IxtadorEllipticalArc;
              // Example: an offset of 10 along an arc with MajorLength 20 gives 0.5.
              offsetAngle = pathText.StartOffset / arc.MajorLength;
              PathTextDirection textDirection = pathText.TextDirection;
              if (textDirection == PathTextDirection.StartToEnd)
              {
                if (arc.SweepAngle >= 0f)
                {
                  startAngle = arc.StartAngle + offsetAngle;
                  reversed = false;
                }
                else
                {
                  // A negative sweep runs the other way, so the offset is subtracted and the text
                  // is marked reversed. Example: start 1 and offset 0.5 give 0.5.
                  startAngle = arc.StartAngle - offsetAngle;
                  reversed = true;
                }
              }
              else
              {
                if (arc.SweepAngle >= 0f)
                {
                  // Text running the other way starts from the far end minus the offset: with
                  // sweep 2 and offset 0.5 the start is StartAngle + 1.5.
                  remainingSweep = arc.SweepAngle - offsetAngle;
                  startAngle = arc.StartAngle + remainingSweep;
                  reversed = true;
                }
                else
                {
                  // With a negative sweep, sweep + offset backs off from the far end. Example:
                  // sweep -2 and offset 0.5 give StartAngle - 1.5, not reversed.
                  reverseSweep = arc.SweepAngle + offsetAngle;
                  startAngle = arc.StartAngle + reverseSweep;
                  reversed = false;
                }
              }
              PathTextAlign pathTextAlign = pathText.TextAlign;
              // The enum is converted by its underlying value, so PathTextAlign and ArcTextAlign
              // must keep their members at the same numeric values.
              textAlign = (ArcTextAlign)pathTextAlign;
              item = new DynamicPathTextItem(textProperties, arc.CenterPoint.X, arc.CenterPoint.Y, arc.CenterPoint.Z, arc.MajorLength, startAngle * 360f / 180f, reversed, textAlign);
              _items.Insert(_insertIndex, item);
              comment = new ScriptText(ScriptStrings.DynamicUIData_Comment_ScanDynamicPathText);
              commandLine = new ScriptText(string.Format(CultureInfo.InvariantCulture, "#{0}", (object)item.FunctionName));
              AddItem(commandLine, comment);
              _insertIndex++;
            }
          }
        }
      }
      catch (Exception paramException)
      {
        ErrorReport.A(paramException, new object[] { this, pathText, arc, offsetAngle, startAngle, reversed, textAlign, item, comment, commandLine, remainingSweep, reverseSweep });
        throw;
      }
    }

    /// <summary>
    /// Builds a DataMatrix item from the barcode's registered properties and its
    /// DataMatrixSettings. The format and size enums are converted by underlying value to the scan
    /// device types, and the barcode angle is multiplied by 2, as for text. The only difference
    /// from AddDynamicGs1Barcode is the true passed where that method passes false.
    /// </summary>
    internal void AddDynamicDataMatrix(IxtadorBarcode barcode)
    {
      BarcodeProperties barcodeProperties = null;
      DataMatrixSettings dataMatrixSettings = null;
      DynamicDataMatrixItem item = null;
      ScriptText comment = null;
      ScriptText commandLine = null;
      try
      {
        if (barcode.Extender != null && barcode.Extender.IsPropertyRegistered(BarcodeProperties.PropertyName) && barcode.Extender.GetProperty<BarcodeProperties>(BarcodeProperties.PropertyName) != null && barcode.Extender.GetProperty<BarcodeProperties>(BarcodeProperties.PropertyName).IsDynamic)
        {
          barcodeProperties = barcode.Extender.GetProperty<BarcodeProperties>(BarcodeProperties.PropertyName);
          dataMatrixSettings = barcode.BarcodeSettings as DataMatrixSettings;
          item = new DynamicDataMatrixItem(barcodeProperties.VariableName, barcode.Angle * 360f / 180f, dataMatrixSettings.AutoExpand, barcodeProperties.DotDuration, barcode.Location.Z, (WelveVex.ScanDevice.Base.DataMatrixFormat)dataMatrixSettings.DataFormat, dataMatrixSettings.HatchPattern, dataMatrixSettings.Height, dataMatrixSettings.InvertImage, (WelveVex.ScanDevice.Base.DataMatrixSize)dataMatrixSettings.Size, dataMatrixSettings.QuietZone, dataMatrixSettings.Text, true, barcode.Location.X, barcode.Location.Y);
          _items.Insert(_insertIndex, item);
          comment = new ScriptText(ScriptStrings.DynamicUIData_Comment_ScanDynamicDatamatrixBarcode);
          commandLine = new ScriptText(string.Format(CultureInfo.InvariantCulture, "#{0}", (object)item.FunctionName));
          AddItem(commandLine, comment);
          _insertIndex++;
        }
      }
      catch (Exception paramException)
      {
        ErrorReport.D(paramException, this, barcode, barcodeProperties, dataMatrixSettings, item, comment, commandLine);
        throw;
      }
    }

    /// <summary>
    /// Same checks and item type as AddDynamicDataMatrix: settings are read as DataMatrixSettings
    /// and the angle is doubled. The only difference is false in place of true for the flag that
    /// follows the text.
    /// </summary>
    internal void AddDynamicGs1Barcode(IxtadorBarcode barcode)
    {
      BarcodeProperties barcodeProperties = null;
      DataMatrixSettings dataMatrixSettings = null;
      DynamicDataMatrixItem item = null;
      ScriptText comment = null;
      ScriptText commandLine = null;
      try
      {
        if (barcode.Extender != null)
        {
          if (barcode.Extender.IsPropertyRegistered(BarcodeProperties.PropertyName) && barcode.Extender.GetProperty<BarcodeProperties>(BarcodeProperties.PropertyName) != null && barcode.Extender.GetProperty<BarcodeProperties>(BarcodeProperties.PropertyName).IsDynamic)
          {
            barcodeProperties = barcode.Extender.GetProperty<BarcodeProperties>(BarcodeProperties.PropertyName);
            dataMatrixSettings = barcode.BarcodeSettings as DataMatrixSettings;
            item = new DynamicDataMatrixItem(barcodeProperties.VariableName, barcode.Angle * 360f / 180f, dataMatrixSettings.AutoExpand, barcodeProperties.DotDuration, barcode.Location.Z, (WelveVex.ScanDevice.Base.DataMatrixFormat)dataMatrixSettings.DataFormat, dataMatrixSettings.HatchPattern, dataMatrixSettings.Height, dataMatrixSettings.InvertImage, (WelveVex.ScanDevice.Base.DataMatrixSize)dataMatrixSettings.Size, dataMatrixSettings.QuietZone, dataMatrixSettings.Text, false, barcode.Location.X, barcode.Location.Y);
            _items.Insert(_insertIndex, item);
            comment = new ScriptText(ScriptStrings.DynamicUIData_Comment_ScanDynamicDatamatrixBarcode);
            commandLine = new ScriptText(string.Format(CultureInfo.InvariantCulture, "#{0}", (object)item.FunctionName));
            AddItem(commandLine, comment);
            _insertIndex++;
          }
        }
      }
      catch (Exception paramException)
      {
        ErrorReport.D(paramException, this, barcode, barcodeProperties, dataMatrixSettings, item, comment, commandLine);
        throw;
      }
    }

    /// <summary>
    /// Linear barcodes keep their type, print ratio and width from LinearBarcodeSettings and pass
    /// no dot duration. AddShape sends here every dynamic barcode that is not DataMatrix, QR code,
    /// PDF417 or GS1 DataMatrix.
    /// </summary>
    internal void AddDynamicLinearBarcode(IxtadorBarcode barcode)
    {
      LinearBarcodeSettings linearBarcodeSettings = null;
      DynamicLinearBarcodeItem item = null;
      ScriptText comment = null;
      ScriptText commandLine = null;
      try
      {
        if (barcode.Extender != null)
        {
          if (barcode.Extender.IsPropertyRegistered(BarcodeProperties.PropertyName) && barcode.Extender.GetProperty<BarcodeProperties>(BarcodeProperties.PropertyName) != null && barcode.Extender.GetProperty<BarcodeProperties>(BarcodeProperties.PropertyName).IsDynamic)
          {
            BarcodeProperties property = barcode.Extender.GetProperty<BarcodeProperties>(BarcodeProperties.PropertyName);
            linearBarcodeSettings = barcode.BarcodeSettings as LinearBarcodeSettings;
            item = new DynamicLinearBarcodeItem(property.VariableName, linearBarcodeSettings.BarcodeType, barcode.Angle * 360f / 180f, barcode.Location.Z, linearBarcodeSettings.HatchPattern, linearBarcodeSettings.Height, linearBarcodeSettings.InvertImage, linearBarcodeSettings.PrintRatio, linearBarcodeSettings.QuietZone, linearBarcodeSettings.Text, linearBarcodeSettings.Width, barcode.Location.X, barcode.Location.Y);
            _items.Insert(_insertIndex, item);
            comment = new ScriptText(ScriptStrings.DynamicUIData_Comment_ScanDynamicLinearBarcode);
            commandLine = new ScriptText(string.Format(CultureInfo.InvariantCulture, "#{0}", (object)item.FunctionName));
            AddItem(commandLine, comment);
            _insertIndex++;
          }
        }
      }
      catch (Exception paramException)
      {
        ErrorReport.F(paramException, this, barcode, linearBarcodeSettings, item, comment, commandLine);
        throw;
      }
    }

    /// <summary>
    /// Beyond the shared barcode values, QR codes carry error correction level, size, encoding mode
    /// and mask pattern from QRCodeSettings. The angle is doubled, as elsewhere.
    /// </summary>
    internal void AddDynamicQRCode(IxtadorBarcode barcode)
    {
      BarcodeProperties barcodeProperties = null;
      QRCodeSettings qrCodeSettings = null;
      DynamicQRCodeItem item = null;
      ScriptText comment = null;
      ScriptText commandLine = null;
      try
      {
        if (barcode.Extender != null)
        {
          if (barcode.Extender.IsPropertyRegistered(BarcodeProperties.PropertyName) && barcode.Extender.GetProperty<BarcodeProperties>(BarcodeProperties.PropertyName) != null && barcode.Extender.GetProperty<BarcodeProperties>(BarcodeProperties.PropertyName).IsDynamic)
          {
            barcodeProperties = barcode.Extender.GetProperty<BarcodeProperties>(BarcodeProperties.PropertyName);
            qrCodeSettings = barcode.BarcodeSettings as QRCodeSettings;
            item = new DynamicQRCodeItem(barcodeProperties.VariableName, barcode.Angle * 360f / 180f, qrCodeSettings.AutoExpand, barcodeProperties.DotDuration, barcode.Location.Z, qrCodeSettings.HatchPattern, qrCodeSettings.Height, qrCodeSettings.InvertImage, qrCodeSettings.QuietZone, qrCodeSettings.Text, barcode.Location.X, barcode.Location.Y, qrCodeSettings.ErrorCorrectionLevel, qrCodeSettings.QRCodeSize, qrCodeSettings.EncodingMode, qrCodeSettings.MaskPattern);
            _items.Insert(_insertIndex, item);
            comment = new ScriptText(ScriptStrings.DynamicUIData_Comment_ScanDynamicDatamatrixBarcode);
            commandLine = new ScriptText(string.Format(CultureInfo.InvariantCulture, "#{0}", (object)item.FunctionName));
            AddItem(commandLine, comment);
            _insertIndex++;
          }
        }
      }
      catch (Exception paramException)
      {
        ErrorReport.D(paramException, this, barcode, barcodeProperties, qrCodeSettings, item, comment, commandLine);
        throw;
      }
    }

    /// <summary>
    /// Arrays are exploded with the default wobble thickness from AddShape and numbered by their
    /// own counter.
    /// </summary>
    internal void AddExplodedRectangularArray(IxtadorRectangularArray rectangularArray, float wobbleThickness)
    {
      try
      {
        AddExplodedShape(rectangularArray, wobbleThickness, _rectangularArrayCount);
        _rectangularArrayCount++;
        _insertIndex++;
      }
      catch (Exception paramException)
      {
        ErrorReport.B(paramException, this, rectangularArray, wobbleThickness);
        throw;
      }
    }

    internal void AddExplodedPolarArray(IxtadorPolarArray polarArray, float wobbleThickness)
    {
      try
      {
        AddExplodedShape(polarArray, wobbleThickness, _polarArrayCount);
        _polarArrayCount++;
        _insertIndex++;
      }
      catch (Exception paramException)
      {
        ErrorReport.B(paramException, this, polarArray, wobbleThickness);
        throw;
      }
    }

    /// <summary>
    /// The group item is built from the whole group and its running count, then inserted as a
    /// definition. Its call line goes through AddItem with no comment. _groupCount and _insertIndex
    /// rise only after both steps succeed.
    /// </summary>
    internal void AddGroup(IxtadorGroup group)
    {
      GroupItem item = null;
      ScriptText commandLine = null;
      try
      {
        item = new GroupItem(group, _groupCount);
        _items.Insert(_insertIndex, item);
        commandLine = new ScriptText(string.Format(CultureInfo.InvariantCulture, "#{0}", (object)item.FunctionName));
        AddItem(commandLine);
        _groupCount++;
        _insertIndex++;
      }
      catch (Exception paramException)
      {
        ErrorReport.E(paramException, this, group, item, commandLine);
        throw;
      }
    }

    /// <summary>
    /// Appends a comment and then a "$SetImageUnits" line directly, without AddItem. Inch gives
    /// "$SetImageUnits Inches". Every other unit type, not only Millimeter, keeps the default
    /// "Millimeters" assigned first.
    /// </summary>
    internal void SetImageUnits(UnitType unitType)
    {
      string text = null;
      ScriptText unitsLine = null;
      ScriptText comment = null;
      try
      {
        text = "Millimeters";
        if (unitType != UnitType.Inch)
        {
          if (unitType == UnitType.Millimeter)
          {
            text = "Millimeters";
          }
        }
        else
        {
          text = "Inches";
        }
        unitsLine = new ScriptText(string.Format(CultureInfo.InvariantCulture, "{0} {1}", (object)"$SetImageUnits", (object)text));
        comment = new ScriptText(ScriptStrings.DynamicUIData_ImageScript_Comment_SetImageUnits);
        _items.Add(comment);
        _items.Add(unitsLine);
      }
      catch (Exception paramException)
      {
        ErrorReport.C(paramException, this, unitType, text, unitsLine, comment);
        throw;
      }
    }

    /// <summary>
    /// Replaces the cached settings with the image-level ones under a comment line, calls
    /// WritePendingProperties, and adds a blank line.
    /// </summary>
    internal void SetImageLaserProperties(LaserProperties laserProperties)
    {
      ScriptText comment = null;
      ScriptText emptyLine = null;
      try
      {
        _laserProperties = laserProperties.Clone();
        comment = new ScriptText(ScriptStrings.DynamicUIData_ImageScript_Comment_SetImageLaserProperties);
        _items.Add(comment);
        // Writes only settings whose flags are clear. Straight after the constructor, as
        // GenerateScript calls it, every flag is set and nothing is written.
        WritePendingProperties();
        emptyLine = new ScriptText(string.Empty);
        _items.Add(emptyLine);
        // Clearing these flags makes the first item that goes through AddItem write this full set
        // of settings from _laserProperties, together with whatever Set calls changed in between.
        _allPropertiesWritten = false;
        _powerWritten = false;
        _markingSpeedWritten = false;
        _jumpSpeedWritten = false;
        _jumpDelayWritten = false;
        _laserOnDelayWritten = false;
        _laserOffDelayWritten = false;
        _markDelayWritten = false;
        _polyDelayWritten = false;
        _pipelineDelayWritten = false;
        _wobbleOverlapWritten = false;
        _wobbleThicknessWritten = false;
        _modulationFrequencyWritten = false;
        _dutyCycleTwoWritten = false;
        _dutyCycleOneWritten = false;
        _velocityCompensationWritten = false;
        _maxRadialErrorWritten = false;
        _breakAngleWritten = false;
      }
      catch (Exception paramException)
      {
        ErrorReport.E(paramException, this, laserProperties, comment, emptyLine);
        throw;
      }
    }

    /// <summary>
    /// Overload for an item with no preceding comment; AddGroup is its only caller.
    /// </summary>
    private void AddItem(ScriptItem item)
    {
      ScriptText comment = null;
      try
      {
        comment = null;
        AddItem(item, comment);
      }
      catch (Exception paramException)
      {
        ErrorReport.B(paramException, this, item, comment);
        throw;
      }
    }

    /// <summary>
    /// Central write path for every scanned item, and the order of its steps matters. If nothing
    /// has changed since the last item, only the optional comment and the item are added. Otherwise
    /// an open repeat block is closed first. Then the changed settings are written, and a new
    /// repeat block is opened when the count is above zero. The comment and item come last, so
    /// they sit inside that block and after their own settings.
    /// </summary>
    private void AddItem(ScriptItem item, ScriptItem comment)
    {
      ScriptText repeatEnd = null;
      ScriptText repeatStart = null;
      try
      {
        if (_allPropertiesWritten)
        {
          if (comment != null)
          {
            _items.Add(comment);
          }
          _items.Add(item);
          return;
        }
        // The old block is closed before the new settings are written, so the settings lines come
        // after the closing text instead of inside the repeated part.
        if (_openRepeatCount > 0)
        {
          repeatEnd = new ScriptText("#Next repeat script" + System.Environment.NewLine + "$Repeat");
          _items.Add(repeatEnd);
          _openRepeatCount--;
        }
        WritePendingProperties();
        // Example: RepeatCount 3 adds the formatted repeat comment and "$Repeat 0 3", and the item
        // then sits inside that block until the next slow-path item or a read of Items closes it.
        // A later power change with the count still 3 closes the block, writes Power, and opens a
        // new "$Repeat 0 3".
        if (_laserProperties.RepeatCount > 0)
        {
          string content = string.Format(CultureInfo.InvariantCulture, "${0} {1} {2}", "Repeat", 0, _laserProperties.RepeatCount);
          _items.Add(new ScriptText(string.Format(CultureInfo.InvariantCulture, ScriptStrings.DynamicUIData_ImageScript_Comment_RepeatSomeTimes, _laserProperties.RepeatCount)));
          repeatStart = new ScriptText(content);
          _items.Add(repeatStart);
          _openRepeatCount++;
        }
        if (comment != null)
        {
          _items.Add(comment);
        }
        _items.Add(item);
        // After any item that caused a settings write, every flag is set, including the overall
        // flag. The next item therefore takes the fast path unless a Set call changed a setting,
        // and then writes only the ones that differ.
        SetAllWritten(true);
      }
      catch (Exception paramException)
      {
        ErrorReport.C(paramException, this, item, comment, repeatEnd, repeatStart);
        throw;
      }
    }

    /// <summary>
    /// Gives the overall flag and every per-setting flag the same value. Its only callers are the
    /// constructor and AddItem, both passing true.
    /// </summary>
    private void SetAllWritten(bool written)
    {
      try
      {
        _allPropertiesWritten = written;
        _powerWritten = written;
        _markingSpeedWritten = written;
        _jumpSpeedWritten = written;
        _jumpDelayWritten = written;
        _laserOnDelayWritten = written;
        _laserOffDelayWritten = written;
        _markDelayWritten = written;
        _polyDelayWritten = written;
        _pipelineDelayWritten = written;
        _wobbleOverlapWritten = written;
        _wobbleThicknessWritten = written;
        _modulationFrequencyWritten = written;
        _dutyCycleTwoWritten = written;
        _dutyCycleOneWritten = written;
        _repeatCountWritten = written;
        _velocityCompensationWritten = written;
        _maxRadialErrorWritten = written;
        _breakAngleWritten = written;
      }
      catch (Exception paramException)
      {
        ErrorReport.D(paramException, this, written);
        throw;
      }
    }

    /// <summary>
    /// Appends one item per pending setting in a fixed order: power, marking and jump speeds, the
    /// delays, velocity compensation, wobble thickness, wobble overlap, modulation frequency, both
    /// duty cycles, radial error and break angle. It only writes and never changes a flag. AddItem
    /// sets them all afterwards, while SetImageLaserProperties clears them again right after
    /// calling it.
    /// </summary>
    private void WritePendingProperties()
    {
      ScriptParameter power = null;
      ScriptParameter markingSpeed = null;
      ScriptParameter jumpSpeed = null;
      ScriptParameter jumpDelay = null;
      ScriptParameter laserOnDelay = null;
      ScriptParameter laserOffDelay = null;
      ScriptParameter markDelay = null;
      ScriptParameter polyDelay = null;
      ScriptParameter pipelineDelay = null;
      ScriptText velocityCompensation = null;
      VelocityCompensationMode velocityCompensationMode = default(VelocityCompensationMode);
      ScriptText wobbleStart = null;
      ScriptParameter wobbleThickness = null;
      ScriptParameter wobbleOn = null;
      ScriptText wobbleEnd = null;
      ScriptText wobbleOffStart = null;
      ScriptParameter wobbleOff = null;
      ScriptText wobbleOffEnd = null;
      ScriptText overlapStart = null;
      ScriptParameter wobbleOverlap = null;
      ScriptText overlapEnd = null;
      ScriptParameter modulationFrequency = null;
      ScriptParameter dutyCycleOne = null;
      ScriptParameter dutyCycleTwo = null;
      ScriptParameter maxRadialError = null;
      ScriptParameter breakAngle = null;
      try
      {
        if (!_powerWritten)
        {
          power = new ScriptParameter("Power", _laserProperties.Power);
          _items.Add(power);
        }
        if (!_markingSpeedWritten)
        {
          markingSpeed = new ScriptParameter("Speed", _laserProperties.MarkingSpeed);
          _items.Add(markingSpeed);
        }
        if (!_jumpSpeedWritten)
        {
          jumpSpeed = new ScriptParameter("JumpSpeed", _laserProperties.JumpSpeed);
          _items.Add(jumpSpeed);
        }
        if (!_jumpDelayWritten)
        {
          // The integer delays are cast to float for their parameter items; any whole number of
          // delay units passes through exactly.
          jumpDelay = new ScriptParameter("JumpDelay", (float)_laserProperties.JumpDelay);
          _items.Add(jumpDelay);
        }
        if (!_laserOnDelayWritten)
        {
          laserOnDelay = new ScriptParameter("LaserOnDelay", (float)_laserProperties.LaserOnDelay);
          _items.Add(laserOnDelay);
        }
        if (!_laserOffDelayWritten)
        {
          laserOffDelay = new ScriptParameter("LaserOffDelay", (float)_laserProperties.LaserOffDelay);
          _items.Add(laserOffDelay);
        }
        if (!_markDelayWritten)
        {
          markDelay = new ScriptParameter("MarkDelay", (float)_laserProperties.MarkDelay);
          _items.Add(markDelay);
        }
        if (!_polyDelayWritten)
        {
          polyDelay = new ScriptParameter("PolyDelay", (float)_laserProperties.PolyDelay);
          _items.Add(polyDelay);
        }
        if (!_pipelineDelayWritten)
        {
          pipelineDelay = new ScriptParameter("PipelineDelay", _laserProperties.PipelineDelay);
          _items.Add(pipelineDelay);
        }
        if (!_velocityCompensationWritten)
        {
          // The mode goes in as its enum name, followed by limit and aggressiveness, filling the
          // three slots in order.
          string format = "$VelocityCompensation {0} {1} {2}";
          object[] values = new object[3];
          velocityCompensationMode = _laserProperties.VelocityCompensationMode;
          values[0] = velocityCompensationMode.ToString();
          values[1] = _laserProperties.VelocityCompensationLimit;
          values[2] = _laserProperties.VelocityCompensationAggressiveness;
          velocityCompensation = new ScriptText(format.FormatInvariant(values));
          _items.Add(velocityCompensation);
        }
        if (!_wobbleThicknessWritten)
        {
          // A non-zero thickness writes a "$Wobble" line, the thickness and the boolean parameter
          // set to true, closed by the same two-line text that ends repeat blocks. A thickness of
          // exactly 0 writes only the boolean set to false inside the same framing.
          if (_laserProperties.WobbleThickness != 0f)
          {
            wobbleStart = new ScriptText(string.Format(CultureInfo.InvariantCulture, "${0}", (object)"Wobble"));
            _items.Add(wobbleStart);
            wobbleThickness = new ScriptParameter("WobbleThickness", _laserProperties.WobbleThickness);
            _items.Add(wobbleThickness);
            wobbleOn = new ScriptParameter("UNREADABLE_STRING_3", true);
            _items.Add(wobbleOn);
            wobbleEnd = new ScriptText("#Next repeat script" + System.Environment.NewLine + "$Repeat");
            _items.Add(wobbleEnd);
          }
          else
          {
            wobbleOffStart = new ScriptText(string.Format(CultureInfo.InvariantCulture, "${0}", (object)"Wobble"));
            _items.Add(wobbleOffStart);
            wobbleOff = new ScriptParameter("UNREADABLE_STRING_3", false);
            _items.Add(wobbleOff);
            wobbleOffEnd = new ScriptText("#Next repeat script" + System.Environment.NewLine + "$Repeat");
            _items.Add(wobbleOffEnd);
          }
        }
        // The overlap percentage gets its own "$Wobble" framing, apart from the thickness, and is
        // written whether or not the thickness is zero.
        if (!_wobbleOverlapWritten)
        {
          overlapStart = new ScriptText(string.Format(CultureInfo.InvariantCulture, "${0}", (object)"Wobble"));
          _items.Add(overlapStart);
          wobbleOverlap = new ScriptParameter("WobbleOverlapPercentage", _laserProperties.WobbleOverlapPercentage);
          _items.Add(wobbleOverlap);
          overlapEnd = new ScriptText("#Next repeat script" + System.Environment.NewLine + "$Repeat");
          _items.Add(overlapEnd);
        }
        if (!_modulationFrequencyWritten)
        {
          modulationFrequency = new ScriptParameter("ModulationFrequency", _laserProperties.ModulationFrequency);
          _items.Add(modulationFrequency);
        }
        if (!_dutyCycleOneWritten)
        {
          dutyCycleOne = new ScriptParameter("DutyCycleOne", _laserProperties.DutyCycleOne);
          _items.Add(dutyCycleOne);
        }
        if (!_dutyCycleTwoWritten)
        {
          dutyCycleTwo = new ScriptParameter("DutyCycleTwo", _laserProperties.DutyCycleTwo);
          _items.Add(dutyCycleTwo);
        }
        if (!_maxRadialErrorWritten)
        {
          maxRadialError = new ScriptParameter("MaxRadialError", _laserProperties.MaxRadialError);
          _items.Add(maxRadialError);
        }
        if (!_breakAngleWritten)
        {
          breakAngle = new ScriptParameter("BreakAngle", _laserProperties.BreakAngle);
          _items.Add(breakAngle);
        }
      }
      catch (Exception paramException)
      {
        ErrorReport.A(paramException, new object[] { this, power, markingSpeed, jumpSpeed, jumpDelay, laserOnDelay, laserOffDelay, markDelay, polyDelay, pipelineDelay, velocityCompensation, velocityCompensationMode, wobbleStart, wobbleThickness, wobbleOn, wobbleEnd, wobbleOffStart, wobbleOff, wobbleOffEnd, overlapStart, wobbleOverlap, overlapEnd, modulationFrequency, dutyCycleOne, dutyCycleTwo, maxRadialError, breakAngle });
        throw;
      }
    }

    /// <summary>
    /// Inserts the definition at _insertIndex, then appends through AddItem a comment naming the
    /// shape type and a call line made of a hash sign plus the item's FunctionName. It raises
    /// neither _insertIndex nor any counter; each caller does both after this returns.
    /// </summary>
    private void AddExplodedShape(IxtadorShape shape, float wobbleThickness, int index)
    {
      ExplodedShapeItem item = null;
      ScriptText comment = null;
      ScriptText commandLine = null;
      try
      {
        item = new ExplodedShapeItem(shape, wobbleThickness, shape.ShapeType, index);
        _items.Insert(_insertIndex, item);
        comment = new ScriptText(string.Format(CultureInfo.InvariantCulture, ScriptStrings.DynamicUIData_Comment_ScanExplodedShape, (object)shape.ShapeType));
        commandLine = new ScriptText(string.Format(CultureInfo.InvariantCulture, "#{0}", (object)item.FunctionName));
        AddItem(commandLine, comment);
      }
      catch (Exception paramException)
      {
        ErrorReport.D(paramException, this, shape, wobbleThickness, index, item, comment, commandLine);
        throw;
      }
    }

    /// <summary>
    /// Each call uses a fresh builder: units and image-level settings come first, then layers and
    /// shapes in list order. For each shape, every setting is pushed through the Set methods, which
    /// drop unchanged values, before AddShape runs. Only settings that differ from the previous
    /// shape are written ahead of it.
    /// </summary>
    public static string GenerateScript(LaserSettings laserSettings, ScanImage scanImage)
    {
      ImageScriptBuilder builder = null;
      LaserProperties laserProperties = null;
      Unit unit = default(Unit);
      int layerIndex = 0;
      IxtadorLayer layer = null;
      int shapeIndex = 0;
      IxtadorShape shape = null;
      try
      {
        builder = new ImageScriptBuilder();
        unit = scanImage.ShapeDocument.Units;
        builder.SetImageUnits(unit.UnitType);
        builder.SetImageLaserProperties(scanImage.LaserProperties);
        laserProperties = null;
        layerIndex = 0;
        // Layers and shapes are visited by index, so the script follows the document's layer order
        // and each layer's shape order.
        while (layerIndex < scanImage.ShapeDocument.LayerList.Count)
        {
          layer = scanImage.ShapeDocument.LayerList[layerIndex];
          shapeIndex = 0;
          while (shapeIndex < layer.ShapeList.Count)
          {
            shape = layer.ShapeList[shapeIndex];
            // Shapes whose ShapeFlag has bit 0x20 set are skipped entirely: no settings are pushed
            // and nothing is added.
            if (((int)shape.ShapeFlag & 0x20) == 0)
            {
              // The settings for this shape come from GetShapeLaserProperties, given the shape,
              // its layer and the image.
              laserProperties = LaserPropertiesUtilityFunctions.GetShapeLaserProperties(shape, layer, scanImage);
              builder.SetMarkingSpeed(laserProperties.MarkingSpeed);
              builder.SetJumpSpeed(laserProperties.JumpSpeed);
              builder.SetPower(laserProperties.Power);
              builder.SetJumpDelay(laserProperties.JumpDelay);
              builder.SetLaserOnDelay(laserProperties.LaserOnDelay);
              builder.SetLaserOffDelay(laserProperties.LaserOffDelay);
              builder.SetMarkDelay(laserProperties.MarkDelay);
              builder.SetPolyDelay(laserProperties.PolyDelay);
              builder.SetPipelineDelay(laserProperties.PipelineDelay);
              builder.SetRepeatCount(laserProperties.RepeatCount);
              builder.SetWobbleThickness(laserProperties.WobbleThickness);
              builder.SetWobbleOverlapPercentage(laserProperties.WobbleOverlapPercentage);
              builder.SetVelocityCompensation(laserProperties.VelocityCompensationMode, laserProperties.VelocityCompensationLimit, laserProperties.VelocityCompensationAggressiveness);
              builder.SetMaxRadialError(laserProperties.MaxRadialError);
              builder.SetBreakAngle(laserProperties.BreakAngle);
              // When this display option is off, a fixed waveform 6 is used instead of the shape's
              // own. Modulation frequency is passed through in both branches.
              if (laserSettings.Config.Display.PulseWaveformVisibility)
              {
                builder.SetPulseWaveform(laserProperties.PulseWaveform);
                builder.SetModulationFrequency(laserProperties.ModulationFrequency);
              }
              else
              {
                builder.SetPulseWaveform(6);
                builder.SetModulationFrequency(laserProperties.ModulationFrequency);
              }
              // With this option, both duty cycles take the shape's power, so a power change also
              // marks both duty cycles pending.
              if (laserSettings.Config.PowerDependsOnDutyCycle)
              {
                builder.SetDutyCycleOne(laserProperties.Power);
                builder.SetDutyCycleTwo(laserProperties.Power);
              }
              else
              {
                builder.SetDutyCycleOne(laserProperties.DutyCycleOne);
                builder.SetDutyCycleTwo(laserProperties.DutyCycleTwo);
              }
              AddShape(shape, builder, scanImage);
            }
            shapeIndex++;
          }
          layerIndex++;
        }
        // Rendering reads Items, which closes any repeat block still open.
        return builder.Script;
      }
      catch (Exception paramException)
      {
        ErrorReport.E(paramException, laserSettings, scanImage, builder, laserProperties, unit, layerIndex, layer, shapeIndex, shape);
        throw;
      }
    }

    /// <summary>
    /// Sends one shape to the matching Add method and never touches settings. Shapes reached
    /// through the recursion for cutter-compensated and lead-in/lead-out shapes therefore all use
    /// the settings pushed for their parent. Shape types with no case add nothing.
    /// </summary>
    private static void AddShape(IxtadorShape shape, ImageScriptBuilder builder, ScanImage scanImage)
    {
      float wobbleThickness = 0f;
      Unit unit = default(Unit);
      IxtadorBarcode barcode = null;
      IxtadorBezierPath bezierPath = null;
      IxtadorDot dot = null;
      IxtadorDelay delay = null;
      IxtadorWaitForIO waitForIO = null;
      IxtadorWritePort writePort = null;
      IxtadorEllipticalArc ellipticalArc = null;
      IxtadorGroup ixtadorGroup = null;
      IxtadorHatch hatch = null;
      IxtadorLine line = null;
      IxtadorPath path = null;
      IxtadorPathText pathText = null;
      IxtadorPolarArray polarArray = null;
      IxtadorPolyline polyline = null;
      IxtadorRectangularArray rectangularArray = null;
      IxtadorSpiral spiral = null;
      IxtadorLogo logo = null;
      IxtadorText text = null;
      LeadInLeadOutShape leadInLeadOutShape = null;
      IxtadorShapeType shapeType = default(IxtadorShapeType);
      List<IxtadorShape>.Enumerator cutterEnumerator = default(List<IxtadorShape>.Enumerator);
      LILOProperties leadInOutProperties = null;
      IEnumerator<IxtadorShape> leadInOutEnumerator = null;
      try
      {
        // The default wobble thickness is 5 scaled by the document's CustomUnitsPerInch, so a
        // value of 2 gives 10. Bezier paths, non-circle arcs, paths, spirals and logos replace it
        // with their registered WobbleThickness property when present. Hatches, barcodes, text,
        // path text and arrays keep the default.
        wobbleThickness = 5f;
        unit = scanImage.ShapeDocument.Units;
        wobbleThickness *= unit.CustomUnitsPerInch;
        shapeType = shape.ShapeType;
        switch (shapeType)
        {
          case IxtadorShapeType.Barcode:
          {
            barcode = shape as IxtadorBarcode;
            if (barcode == null)
            {
              break;
            }
            // Dynamic barcodes are routed by barcode type; any other barcode is exploded with the
            // default wobble thickness.
            if (barcode.Extender != null && barcode.Extender.IsPropertyRegistered(BarcodeProperties.PropertyName) && barcode.Extender.GetProperty<BarcodeProperties>(BarcodeProperties.PropertyName).IsDynamic)
            {
              if (barcode.BarcodeSettings.BarcodeType == BarcodeType.DataMatrix)
              {
                builder.AddDynamicDataMatrix(barcode);
                break;
              }
              if (barcode.BarcodeSettings.BarcodeType == BarcodeType.QRCode)
              {
                builder.AddDynamicQRCode(barcode);
                break;
              }
              // Dynamic PDF417 barcodes produce nothing in the script.
              if (barcode.BarcodeSettings.BarcodeType == BarcodeType.PDF417)
              {
                break;
              }
              // GS1 DataMatrix has its own method, and every remaining dynamic type is treated as
              // linear.
              if (barcode.BarcodeSettings.BarcodeType == BarcodeType.GS1DataMatrix)
              {
                builder.AddDynamicGs1Barcode(barcode);
              }
              else
              {
                builder.AddDynamicLinearBarcode(barcode);
              }
            }
            else
            {
              builder.AddExplodedBarcode(barcode, wobbleThickness);
            }
            break;
          }
          case IxtadorShapeType.BezierPath:
          {
            bezierPath = shape as IxtadorBezierPath;
            if (bezierPath != null)
            {
              if (bezierPath.Extender != null && bezierPath.Extender.IsPropertyRegistered("ScanMaster.CommonProperties.WobbleThickness"))
              {
                wobbleThickness = bezierPath.Extender.GetProperty<float>("ScanMaster.CommonProperties.WobbleThickness");
              }
              builder.AddExplodedBezierPath(bezierPath, wobbleThickness);
            }
            break;
          }
          case IxtadorShapeType.Dot:
          {
            dot = shape as IxtadorDot;
            if (dot != null)
            {
              builder.AddDot(dot);
            }
            break;
          }
          case IxtadorShapeType.Delay:
          {
            delay = shape as IxtadorDelay;
            if (delay != null)
            {
              builder.AddDelay(delay);
            }
            break;
          }
          case IxtadorShapeType.WaitForIO:
          {
            waitForIO = shape as IxtadorWaitForIO;
            if (waitForIO != null)
            {
              builder.AddWaitForIO(waitForIO);
            }
            break;
          }
          case IxtadorShapeType.WritePort:
          {
            writePort = shape as IxtadorWritePort;
            if (writePort != null)
            {
              builder.AddWritePort(writePort);
            }
            break;
          }
          case IxtadorShapeType.EllipticalArc:
          {
            ellipticalArc = shape as IxtadorEllipticalArc;
            if (ellipticalArc != null)
            {
              // Arcs whose manipulator is a circle become circle items and skip the wobble lookup
              // altogether.
              if (ellipticalArc.Manipulator.ManipulatorType == ManipulatorType.Circle)
              {
                builder.AddCircle(ellipticalArc);
                break;
              }
              if (ellipticalArc.Extender != null && ellipticalArc.Extender.IsPropertyRegistered("ScanMaster.CommonProperties.WobbleThickness"))
              {
                wobbleThickness = ellipticalArc.Extender.GetProperty<float>("ScanMaster.CommonProperties.WobbleThickness");
              }
              builder.AddExplodedArc(ellipticalArc, wobbleThickness);
            }
            break;
          }
          case IxtadorShapeType.Group:
          {
            ixtadorGroup = shape as IxtadorGroup;
            if (ixtadorGroup != null)
            {
              builder.AddGroup(ixtadorGroup);
            }
            break;
          }
          case IxtadorShapeType.Hatch:
          {
            hatch = shape as IxtadorHatch;
            if (hatch != null)
            {
              builder.AddExplodedHatch(hatch, wobbleThickness);
            }
            break;
          }
          case IxtadorShapeType.Image:
          {
            // Images are not converted. Two command lines, "#$Beep" and "##Ignore", are appended
            // directly, which also skips any pending-settings write.
            builder.AddCommand("$Beep");
            builder.AddCommand("#Ignore");
            break;
          }
          case IxtadorShapeType.Line:
          {
            line = shape as IxtadorLine;
            if (line != null)
            {
              builder.AddLine(line);
            }
            break;
          }
          case IxtadorShapeType.Path:
          {
            path = shape as IxtadorPath;
            if (path != null)
            {
              if (path.Extender != null && path.Extender.IsPropertyRegistered("ScanMaster.CommonProperties.WobbleThickness"))
              {
                wobbleThickness = path.Extender.GetProperty<float>("ScanMaster.CommonProperties.WobbleThickness");
              }
              builder.AddExplodedPath(path, wobbleThickness);
            }
            break;
          }
          case IxtadorShapeType.PathText:
          {
            pathText = shape as IxtadorPathText;
            if (pathText != null)
            {
              // Dynamic path text is laid out on its arc; otherwise the path text is exploded like
              // any other shape.
              if (pathText.Extender != null && pathText.Extender.IsPropertyRegistered(TextProperties.PropertyName) && pathText.Extender.GetProperty<TextProperties>(TextProperties.PropertyName).IsDynamic)
              {
                builder.AddDynamicPathText(pathText);
                break;
              }
              builder.AddExplodedPathText(pathText, wobbleThickness);
            }
            break;
          }
          case IxtadorShapeType.PolarArray:
          {
            polarArray = shape as IxtadorPolarArray;
            if (polarArray != null)
            {
              builder.AddExplodedPolarArray(polarArray, wobbleThickness);
            }
            break;
          }
          case IxtadorShapeType.Polyline:
          {
            polyline = shape as IxtadorPolyline;
            if (polyline != null)
            {
              builder.AddPolyline(polyline);
            }
            break;
          }
          case IxtadorShapeType.RectangularArray:
          {
            rectangularArray = shape as IxtadorRectangularArray;
            if (rectangularArray != null)
            {
              builder.AddExplodedRectangularArray(rectangularArray, wobbleThickness);
            }
            break;
          }
          case IxtadorShapeType.Spiral:
          {
            spiral = shape as IxtadorSpiral;
            if (spiral != null)
            {
              if (spiral.Extender != null && spiral.Extender.IsPropertyRegistered("ScanMaster.CommonProperties.WobbleThickness"))
              {
                wobbleThickness = spiral.Extender.GetProperty<float>("ScanMaster.CommonProperties.WobbleThickness");
              }
              builder.AddExplodedSpiral(spiral, wobbleThickness);
            }
            break;
          }
          case IxtadorShapeType.Logo:
          {
            logo = shape as IxtadorLogo;
            if (logo != null)
            {
              if (logo.Extender != null && logo.Extender.IsPropertyRegistered("ScanMaster.CommonProperties.WobbleThickness"))
              {
                wobbleThickness = logo.Extender.GetProperty<float>("ScanMaster.CommonProperties.WobbleThickness");
              }
              builder.AddExplodedLogo(logo, wobbleThickness);
            }
            break;
          }
          case IxtadorShapeType.Text:
          {
            text = shape as IxtadorText;
            if (text != null)
            {
              // Dynamic text becomes a text definition plus its call; static text is exploded with
              // the default wobble thickness.
              if (text.Extender != null && text.Extender.IsPropertyRegistered(TextProperties.PropertyName) && text.Extender.GetProperty<TextProperties>(TextProperties.PropertyName).IsDynamic)
              {
                builder.AddDynamicText(text);
                break;
              }
              builder.AddExplodedText(text, wobbleThickness);
            }
            break;
          }
          case CutterCompensatedShape.CutterCompensatedShapeType:
          {
            // A cutter-compensated shape is replaced by its resulting shapes, each fed back
            // through AddShape in list order with the same builder.
            cutterEnumerator = (shape as CutterCompensatedShape).ResultedCutterShapeList.GetEnumerator();
            try
            {
              while (cutterEnumerator.MoveNext())
              {
                AddShape(cutterEnumerator.Current, builder, scanImage);
              }
            }
            finally
            {
              cutterEnumerator.Dispose();
            }
            break;
          }
          case LeadInLeadOutShape.LeadInLeadOutShapeType:
          {
            leadInLeadOutShape = shape as LeadInLeadOutShape;
            // Only polyline and path originals are expanded into resulting shapes, which are fed
            // back through AddShape. A null original or any other original type adds nothing. The
            // polyline branch leaves the switch from inside its try, and the finally still
            // disposes the enumerator first.
            if (leadInLeadOutShape.OriginalShape != null)
            {
              leadInOutProperties = leadInLeadOutShape.LeadInOutProperties;
              if (leadInLeadOutShape.OriginalShape.ShapeType == IxtadorShapeType.Polyline)
              {
                leadInOutEnumerator = LeadInOutUtil.CreateResultedShapes(leadInLeadOutShape.OriginalShape as IxtadorPolyline, leadInOutProperties, 2).GetEnumerator();
                try
                {
                  while (leadInOutEnumerator.MoveNext())
                  {
                    AddShape(leadInOutEnumerator.Current, builder, scanImage);
                  }
                  break;
                }
                finally
                {
                  if (leadInOutEnumerator != null)
                  {
                    leadInOutEnumerator.Dispose();
                  }
                }
              }
              if (leadInLeadOutShape.OriginalShape.ShapeType == IxtadorShapeType.Path)
              {
                leadInOutEnumerator = LeadInOutUtil.CreateResultedShapes(leadInLeadOutShape.OriginalShape as IxtadorPath, leadInOutProperties, 3).GetEnumerator();
                try
                {
                  while (leadInOutEnumerator.MoveNext())
                  {
                    AddShape(leadInOutEnumerator.Current, builder, scanImage);
                  }
                }
                finally
                {
                  if (leadInOutEnumerator != null)
                  {
                    leadInOutEnumerator.Dispose();
                  }
                }
              }
            }
            break;
          }
        }
      }
      catch (Exception paramException)
      {
        ErrorReport.A(paramException, new object[] { shape, builder, scanImage, wobbleThickness, unit, barcode, bezierPath, dot, delay, waitForIO, writePort, ellipticalArc, ixtadorGroup, hatch, line, path, pathText, polarArray, polyline, rectangularArray, spiral, logo, text, leadInLeadOutShape, shapeType, cutterEnumerator, leadInOutProperties, leadInOutEnumerator });
        throw;
      }
    }

    /// <summary>
    /// Drops points that compare equal by EqualXY to the point just before them, keeping the first
    /// point of each run, and rewrites the list in place. Example: (0,0), (0,0), (1,0), (1,0),
    /// (0,0) becomes (0,0), (1,0), (0,0); repeats that are not adjacent stay. An empty list stays
    /// empty.
    /// </summary>
    private void RemoveDuplicatePoints(List<IxtadorPoint> points)
    {
      IxtadorPoint previous = null;
      IList<IxtadorPoint> distinctPoints = null;
      List<IxtadorPoint>.Enumerator enumerator = default(List<IxtadorPoint>.Enumerator);
      IxtadorPoint current = null;
      try
      {
        previous = null;
        distinctPoints = new List<IxtadorPoint>();
        enumerator = points.GetEnumerator();
        try
        {
          while (enumerator.MoveNext())
          {
            current = enumerator.Current;
            // previous is null only for the first point, which is always kept. After that it is a
            // separate point object, updated through Copy from each point visited, whether or not
            // that point was kept.
            if (previous != null)
            {
              if (!previous.EqualXY(current))
              {
                distinctPoints.Add(current);
                previous.Copy(current.X, current.Y, current.Z);
                continue;
              }
            }
            if (previous == null)
            {
              distinctPoints.Add(current);
              previous = new IxtadorPoint();
            }
            previous.Copy(current.X, current.Y, current.Z);
          }
        }
        finally
        {
          enumerator.Dispose();
        }
        // The list is cleared and refilled rather than replaced, so the caller's own list object
        // is the one that changes; for polylines that is the shape's Vertices.
        points.Clear();
        points.AddRange(distinctPoints);
      }
      catch (Exception paramException)
      {
        ErrorReport.F(paramException, this, points, previous, distinctPoints, enumerator, current);
        throw;
      }
    }
  }
}
