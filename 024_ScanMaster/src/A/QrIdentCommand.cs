/*
 * Builds script text from command parameters. Each ScriptItem subclass stores its constructor
 * arguments and calls BuildLines once from the constructor. BuildLines fills a list of ScriptLine
 * objects by putting those values into format strings looked up through QOK.A, and ScriptLines
 * hands that list back. Every float goes into its text with the invariant culture. GUJ stands
 * apart: it holds one string and returns a code from ROK.A. Each member wraps its body in
 * try/catch, passes the exception with the object and its locals to a QPK method, and rethrows
 * with a bare throw so callers get the original exception and stack.
 */
using System.Collections.Generic;
using System.Globalization;
using Ixtador.Framework.Barcode;
using Ixtador.Framework.Shapes;
using DataMatrixSize = WelveVex.ScanDevice.Base.DataMatrixSize;
using DataMatrixFormat = WelveVex.ScanDevice.Base.DataMatrixFormat;
namespace A
{
    /// <summary>
    /// Emits exactly one script line, made by placing the stored float into a single looked-up
    /// format string.
    /// </summary>
    internal class SleepItem : ScriptItem
    {
        private IList<ScriptLine> lines;
        private float value;
        internal SleepItem(float value)
        {
            this.value = value;
            // Lines are built once when the object is made; ScriptLines returns that same list after that.
            BuildLines();
        }

        /// <summary>
        /// Returns the stored list itself, not a copy, so changes a caller makes to it show up in
        /// later reads.
        /// </summary>
        public override IList<ScriptLine> ScriptLines
        {
            get
            {
                try
                {
                    return lines;
                }
                catch (System.Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }

        public void BuildLines()
        {
            // Declared before the try so the catch block can pass it to QPK.D even when the
            // failure happens before or during its assignment.
            ScriptLine item = default(ScriptLine);
            try
            {
                // A fresh list replaces the old one on each call, so calling BuildLines again
                // resets the output rather than appending to it. A caller still holding the
                // earlier list keeps the old lines.
                lines = new List<ScriptLine>();
                item = new ScriptLine();
                // The value is formatted with float.ToString() and the invariant culture, so the
                // decimal separator is always a dot.
                item.A = string.Format(QOK.A(194475), value.ToString(CultureInfo.InvariantCulture));
                lines.Add(item);
            }
            catch (System.Exception ex)
            {
                QPK.D(ex, this, item);
                throw;
            }
        }
    }
    /// <summary>
    /// Holds one string in a private field exposed through A, with no checks on get or set, and has
    /// a method that returns a fixed code.
    /// </summary>
    internal class GUJ
    {
        private string text;

        internal GUJ()
        {
        }

        public string A
        {
            get
            {
                try
                {
                    return text;
                }
                catch (System.Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    text = value;
                }
                catch (System.Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }

        internal int GetCode()
        {
            try
            {
                // No state is read: each call returns whatever ROK.A gives for this constant.
                return ROK.A(47327);
            }
            catch (System.Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }
    }
    /// <summary>
    /// Emits one script line from a pin, a trigger and two floats. The enum-like arguments supply
    /// their text through PinName and TriggerName.
    /// </summary>
    internal class WaitForIOItem : ScriptItem
    {
        private IList<ScriptLine> lines;
        private WaitForIOPin pin;
        private WaitForIOTrigger trigger;
        private float firstValue;
        private float secondValue;
        internal WaitForIOItem(WaitForIOPin pin, WaitForIOTrigger trigger, float firstValue, float secondValue)
        {
            this.pin = pin;
            this.trigger = trigger;
            this.firstValue = firstValue;
            this.secondValue = secondValue;
            BuildLines();
        }

        public override IList<ScriptLine> ScriptLines
        {
            get
            {
                try
                {
                    return lines;
                }
                catch (System.Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }

        public void BuildLines()
        {
            ScriptLine item = default(ScriptLine);
            try
            {
                lines = new List<ScriptLine>();
                item = new ScriptLine();
                // The two floats are turned into strings with the invariant culture before
                // formatting, so the format string only receives ready-made text. A null pin or
                // trigger throws here, and the exception reaches QPK.D and is rethrown out of the
                // constructor.
                item.A = string.Format(QOK.A(194508), pin.PinName, trigger.TriggerName, firstValue.ToString(CultureInfo.InvariantCulture), secondValue.ToString(CultureInfo.InvariantCulture));
                lines.Add(item);
            }
            catch (System.Exception ex)
            {
                QPK.D(ex, this, item);
                throw;
            }
        }
    }
    /// <summary>
    /// Turns a list of pin states into script lines in one of three layouts chosen by the port
    /// style. The first two layouts give each pin its own line; the third packs all pins into one
    /// numeric value on a single line.
    /// </summary>
    internal class WritePortItem : ScriptItem
    {
        private IList<ScriptLine> lines;
        private WritePortStyle portStyle;
        private IList<WritePinStatus> pinStates;
        /// <summary>
        /// Keeps a reference to the caller's list. Lines are built right away, so later edits to
        /// that list change nothing unless BuildLines is called again.
        /// </summary>
        internal WritePortItem(WritePortStyle portStyle, IList<WritePinStatus> pinStates)
        {
            this.pinStates = pinStates;
            this.portStyle = portStyle;
            BuildLines();
        }

        public override IList<ScriptLine> ScriptLines
        {
            get
            {
                try
                {
                    return lines;
                }
                catch (System.Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }

        public void BuildLines()
        {
            string text = default(string);
            int num = default(int);
            WritePortStyle writePortStyle = default(WritePortStyle);
            int num2 = default(int);
            int num3 = default(int);
            int num4 = default(int);
            try
            {
                lines = new List<ScriptLine>();
                text = string.Empty;
                // Starting value for the packed port value. Only the third style uses it, and that
                // style sets it again before packing.
                num = ROK.A(47351);
                writePortStyle = portStyle;
                // A style outside the three handled cases returns at once, leaving ScriptLines as
                // an empty list; pinStates is not touched in that case.
                switch (writePortStyle)
                {
                    default:
                        return;
                    // First style: each list index maps to its own pin name for indices 0 to 7.
                    // Any index from 8 upward falls to the default and reuses the index-7 name.
                    // For example, with ten states, indices 7, 8 and 9 all write lines under the
                    // same name.
                    case (WritePortStyle)0:
                        num2 = ROK.A(47355);
                        while (num2 < pinStates.Count)
                        {
                            switch (num2)
                            {
                                case 0:
                                    text = QOK.A(194567);
                                    break;
                                case 1:
                                    text = QOK.A(194604);
                                    break;
                                case 2:
                                    text = QOK.A(194639);
                                    break;
                                case 3:
                                    text = QOK.A(194674);
                                    break;
                                case 4:
                                    text = QOK.A(194709);
                                    break;
                                case 5:
                                    text = QOK.A(194744);
                                    break;
                                case 6:
                                    text = QOK.A(194775);
                                    break;
                                case 7:
                                    text = QOK.A(194804);
                                    break;
                                default:
                                    text = QOK.A(194804);
                                    break;
                            }
                            // AddPin may write nothing for this pin, depending on its status, so
                            // the number of lines can be smaller than the number of pins.
                            AddPin(text, pinStates[num2]);
                            num2 += ROK.A(47359);
                        }
                        return;
                    // Second style: indices 0 to 15 each have their own pin name. Any index from
                    // 16 upward reuses the index-0 name, so a 17-entry list writes two lines under
                    // that first name when both states produce output.
                    case (WritePortStyle)1:
                        num3 = ROK.A(47363);
                        while (num3 < pinStates.Count)
                        {
                            switch (num3)
                            {
                                case 0:
                                    text = QOK.A(194831);
                                    break;
                                case 1:
                                    text = QOK.A(194878);
                                    break;
                                case 2:
                                    text = QOK.A(194925);
                                    break;
                                case 3:
                                    text = QOK.A(194972);
                                    break;
                                case 4:
                                    text = QOK.A(195019);
                                    break;
                                case 5:
                                    text = QOK.A(195066);
                                    break;
                                case 6:
                                    text = QOK.A(195113);
                                    break;
                                case 7:
                                    text = QOK.A(195160);
                                    break;
                                case 8:
                                    text = QOK.A(195207);
                                    break;
                                case 9:
                                    text = QOK.A(195254);
                                    break;
                                case 10:
                                    text = QOK.A(195301);
                                    break;
                                case 11:
                                    text = QOK.A(195350);
                                    break;
                                case 12:
                                    text = QOK.A(195399);
                                    break;
                                case 13:
                                    text = QOK.A(195448);
                                    break;
                                case 14:
                                    text = QOK.A(195497);
                                    break;
                                case 15:
                                    text = QOK.A(195546);
                                    break;
                                default:
                                    text = QOK.A(194831);
                                    break;
                            }
                            AddPin(text, pinStates[num3]);
                            num3 += ROK.A(47367);
                        }
                        break;
                    // Third style: all pin states are folded into a single integer that is written
                    // once under one fixed name.
                    case (WritePortStyle)2:
                        text = QOK.A(195595);
                        num = ROK.A(47371);
                        // Starts at the end of the list and walks toward the front. Each step
                        // shifts the accumulator left before a pin's contribution is added, so
                        // pins visited earlier (higher indices) are pushed further left by every
                        // later shift, and index 0 lands in the lowest position.
                        num4 = pinStates.Count - ROK.A(47375);
                        for (; num4 >= ROK.A(47395); num4 -= ROK.A(47391))
                        {
                            num = num << ROK.A(47379);
                            // The enum value is compared as an integer. Only pins whose state
                            // equals this one constant add to the packed value; every other state
                            // contributes nothing beyond the shift.
                            if ((int)pinStates[num4] == ROK.A(47383))
                            {
                                num = num + ROK.A(47387);
                            }
                        }
                        // Always adds exactly one line for this style, even for an empty list. In
                        // that case the loop body never runs and the value written is the one set
                        // just before the loop.
                        AddLine(text, num);
                        break;
                }
            }
            catch (System.Exception ex)
            {
                QPK.D(ex, this, text, num, writePortStyle, num2, num3, num4);
                throw;
            }
        }

        /// <summary>
        /// Maps one pin status to a numeric value and writes it as a line. The zero status writes
        /// nothing at all.
        /// </summary>
        private void AddPin(string name, WritePinStatus status)
        {
            int num = default(int);
            try
            {
                // Default value for a nonzero status that matches neither of the two compared
                // constants below; such a status is written with this value.
                num = ROK.A(47399);
                if (status != 0)
                {
                    if ((int)status == ROK.A(47403))
                    {
                        num = ROK.A(47407);
                    }
                    else if ((int)status == ROK.A(47411))
                    {
                        num = ROK.A(47415);
                    }
                    AddLine(name, num);
                }
            }
            catch (System.Exception ex)
            {
                QPK.E(ex, this, name, status, num);
                throw;
            }
        }

        /// <summary>
        /// Appends to the current lines field, so it may only run after BuildLines has created the
        /// list; calling it first would hit a null list. The int is written with plain ToString().
        /// </summary>
        private void AddLine(string name, int value)
        {
            ScriptLine item = default(ScriptLine);
            try
            {
                item = new ScriptLine();
                item.A = string.Format(QOK.A(195630), name, value.ToString());
                lines.Add(item);
            }
            catch (System.Exception ex)
            {
                QPK.E(ex, this, name, value, item);
                throw;
            }
        }
    }
    /// <summary>
    /// Wraps a ready-made string as a single script line, with no formatting or checking; a null
    /// text becomes a line whose A is null.
    /// </summary>
    internal class ScriptText : ScriptItem
    {
        private string text;
        private IList<ScriptLine> lines;
        internal ScriptText(string text)
        {
            this.text = text;
            BuildLines();
        }

        public override IList<ScriptLine> ScriptLines
        {
            get
            {
                try
                {
                    return lines;
                }
                catch (System.Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }

        public void BuildLines()
        {
            ScriptLine item = default(ScriptLine);
            try
            {
                lines = new List<ScriptLine>();
                item = new ScriptLine();
                item.A = text;
                lines.Add(item);
            }
            catch (System.Exception ex)
            {
                QPK.D(ex, this, item);
                throw;
            }
        }
    }
    /// <summary>
    /// Emits one script line from four floats plus two fixed looked-up strings that fill the first
    /// two placeholders.
    /// </summary>
    internal class CircleItem : ScriptItem
    {
        private IList<ScriptLine> lines;
        private float firstValue;
        private float secondValue;
        private float thirdValue;
        private float fourthValue;
        internal CircleItem(float firstValue, float secondValue, float thirdValue, float fourthValue)
        {
            this.firstValue = firstValue;
            this.secondValue = secondValue;
            this.thirdValue = thirdValue;
            this.fourthValue = fourthValue;
            this.BuildLines();
        }

        public override IList<ScriptLine> ScriptLines
        {
            get
            {
                try
                {
                    return lines;
                }
                catch (System.Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }

        public void BuildLines()
        {
            ScriptLine item = default(ScriptLine);
            try
            {
                lines = new List<ScriptLine>();
                item = new ScriptLine();
                // The invariant-culture provider passed to string.Format keeps the float
                // placeholders using a dot separator whatever the machine's culture.
                item.A = string.Format(CultureInfo.InvariantCulture, QOK.A(195679), QOK.A(91195), QOK.A(88722), firstValue, secondValue, thirdValue, fourthValue);
                lines.Add(item);
            }
            catch (System.Exception ex)
            {
                QPK.D(ex, this, item);
                throw;
            }
        }
    }
    /// <summary>
    /// Emits one script line from two floats, an int and an optional float. The optional value
    /// decides which of two format strings is used.
    /// </summary>
    internal class DotItem : ScriptItem
    {
        private float firstValue;
        private float secondValue;
        private int count;
        private float? optionalValue;
        private IList<ScriptLine> lines;
        internal DotItem(float firstValue, float secondValue, int count, float? optionalValue)
        {
            this.firstValue = firstValue;
            this.secondValue = secondValue;
            this.count = count;
            this.optionalValue = optionalValue;
            this.BuildLines();
        }

        public override IList<ScriptLine> ScriptLines
        {
            get
            {
                try
                {
                    return lines;
                }
                catch (System.Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }

        public void BuildLines()
        {
            ScriptLine item = default(ScriptLine);
            try
            {
                lines = new List<ScriptLine>();
                item = new ScriptLine();
                // With a value, this uses the same format string and first fixed argument as
                // CircleItem, with the int and the unwrapped float in the last two slots. A
                // nullable that has a value boxes as a plain float, so the invariant culture
                // applies to it as well.
                if (optionalValue.HasValue)
                {
                    item.A = string.Format(CultureInfo.InvariantCulture, QOK.A(195679), QOK.A(91195), QOK.A(142846), firstValue, secondValue, count, optionalValue);
                }
                else
                {
                    // Without a value, a separate format string with one slot fewer is used, so no
                    // empty placeholder is left in the line.
                    item.A = string.Format(CultureInfo.InvariantCulture, QOK.A(195734), QOK.A(91195), QOK.A(142846), firstValue, secondValue, count);
                }
                lines.Add(item);
            }
            catch (System.Exception ex)
            {
                QPK.D(ex, this, item);
                throw;
            }
        }
    }
    /// <summary>
    /// Emits a multi-line script block that declares a named code object, sets its properties one
    /// line at a time, and closes the block. A flag switches between two code types and decides
    /// whether the matrix-specific properties are written.
    /// </summary>
    internal class DynamicDataMatrixItem : ScriptItem
    {
        private List<ScriptLine> lines;
        private string header;
        private string name;
        private float sizeValue;
        private bool flagValue;
        private int countValue;
        private float spacingValue;
        private DataMatrixFormat format;
        private BarcodeHatchPattern hatchPattern;
        private float hatchValue;
        private bool firstOption;
        private DataMatrixSize matrixSize;
        private bool secondOption;
        private string textValue;
        private float extraValue1;
        private float extraValue2;
        private bool isQrCode;
        /// <summary>
        /// Every argument is copied into a field before the header is made and lines are built.
        /// Nothing is validated here; a null hatchPattern only fails later, during the build.
        /// </summary>
        internal DynamicDataMatrixItem(string name, float sizeValue, bool flagValue, int countValue, float spacingValue, DataMatrixFormat format, BarcodeHatchPattern hatchPattern, float hatchValue, bool firstOption, DataMatrixSize matrixSize, bool secondOption, string textValue, bool isQrCode, float extraValue1, float extraValue2)
        {
            this.name = name;
            this.sizeValue = sizeValue;
            this.flagValue = flagValue;
            this.countValue = countValue;
            this.spacingValue = spacingValue;
            this.format = format;
            this.hatchPattern = hatchPattern;
            this.hatchValue = hatchValue;
            this.firstOption = firstOption;
            this.matrixSize = matrixSize;
            this.secondOption = secondOption;
            this.textValue = textValue;
            this.extraValue1 = extraValue1;
            this.extraValue2 = extraValue2;
            this.isQrCode = isQrCode;
            // The header is built before BuildLines runs because BuildLines writes it as the first line.
            header = string.Format(CultureInfo.InvariantCulture, QOK.A(196358), name);
            BuildLines();
        }

        /// <summary>
        /// Exposes the header built from the name in the constructor, the same text BuildLines
        /// writes on the block's first line.
        /// </summary>
        public string FunctionName
        {
            get
            {
                try
                {
                    return header;
                }
                catch (System.Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }

        public override IList<ScriptLine> ScriptLines
        {
            get
            {
                try
                {
                    return lines;
                }
                catch (System.Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// Order matters: the opening line with the header comes first, then the object line, then
        /// the property lines, and finally the two closing lines. Lines are appended in exactly
        /// this order.
        /// </summary>
        public void BuildLines()
        {
            ScriptLine item = default(ScriptLine);
            string text = default(string);
            ScriptLine item2 = default(ScriptLine);
            try
            {
                lines = new List<ScriptLine>();
                item = new ScriptLine();
                item.A = string.Format(CultureInfo.InvariantCulture, QOK.A(195779), QOK.A(195798), header);
                lines.Add(item);
                string codeType;
                // The flag picks one of two looked-up type strings for the object line; the same
                // flag is checked again below to skip the matrix-only properties.
                if (!isQrCode)
                {
                    codeType = QOK.A(179883);
                }
                else
                {
                    codeType = QOK.A(161388);
                }
                text = codeType;
                lines.Add(new ScriptLine(string.Format(CultureInfo.InvariantCulture, QOK.A(195815), QOK.A(195854), name, QOK.A(195865), text)));
                // Every property line from here on shares one format string taking the object
                // name, a property key and the value, so all properties point at the same named
                // object.
                lines.Add(new ScriptLine(string.Format(CultureInfo.InvariantCulture, QOK.A(195882), name, QOK.A(195909), sizeValue)));
                lines.Add(new ScriptLine(string.Format(CultureInfo.InvariantCulture, QOK.A(195882), name, QOK.A(195920), countValue)));
                lines.Add(new ScriptLine(string.Format(CultureInfo.InvariantCulture, QOK.A(195882), name, QOK.A(82505), spacingValue)));
                // This bool is written as bool.ToString() gives it, capitalized, while the two
                // other bool properties are lowercased with ToLowerInvariant.
                lines.Add(new ScriptLine(string.Format(CultureInfo.InvariantCulture, QOK.A(195882), name, QOK.A(195943), firstOption.ToString())));
                lines.Add(new ScriptLine(string.Format(CultureInfo.InvariantCulture, QOK.A(195882), name, QOK.A(195956), secondOption.ToString().ToLowerInvariant())));
                lines.Add(new ScriptLine(string.Format(CultureInfo.InvariantCulture, QOK.A(195882), name, QOK.A(96258), textValue)));
                lines.Add(new ScriptLine(string.Format(CultureInfo.InvariantCulture, QOK.A(195882), name, QOK.A(195975), extraValue1)));
                lines.Add(new ScriptLine(string.Format(CultureInfo.InvariantCulture, QOK.A(195882), name, QOK.A(82824), extraValue2)));
                // The flag value, the format, the hatch pattern, the hatch value and the matrix
                // size are written only for the non-QR type. For a QR code these fields are stored
                // but never appear in the output.
                if (!isQrCode)
                {
                    lines.Add(new ScriptLine(string.Format(CultureInfo.InvariantCulture, QOK.A(195882), name, QOK.A(195978), flagValue.ToString().ToLowerInvariant())));
                    // The enum is passed as an object, so string.Format writes its name for
                    // defined values and its number otherwise.
                    lines.Add(new ScriptLine(string.Format(CultureInfo.InvariantCulture, QOK.A(195999), name, QOK.A(196034), QOK.A(196047), format)));
                    // The hatch lines are placed between the format line and the hatch value line.
                    // AddHatchPattern appends straight into lines, so its output keeps this
                    // position.
                    AddHatchPattern(hatchPattern);
                    lines.Add(new ScriptLine(string.Format(CultureInfo.InvariantCulture, QOK.A(195882), name, QOK.A(196080), hatchValue)));
                    lines.Add(new ScriptLine(string.Format(CultureInfo.InvariantCulture, QOK.A(195999), name, QOK.A(196093), QOK.A(196114), matrixSize)));
                }
                // Written after all property lines, and before the closing line, under the same
                // object name.
                lines.Add(new ScriptLine(string.Format(CultureInfo.InvariantCulture, QOK.A(196143), QOK.A(91195), QOK.A(142406), name)));
                item2 = new ScriptLine();
                item2.A = string.Format(CultureInfo.InvariantCulture, QOK.A(196168), QOK.A(110499));
                lines.Add(item2);
            }
            catch (System.Exception ex)
            {
                QPK.E(ex, this, item, text, item2);
                throw;
            }
        }

        /// <summary>
        /// Adds one line that selects the hatch variant, plus one numeric line for most variants.
        /// The variant's type number decides which concrete pattern class the object is cast to.
        /// </summary>
        private void AddHatchPattern(BarcodeHatchPattern pattern)
        {
            LineBarcodeHatchPattern lineBarcodeHatchPattern = default(LineBarcodeHatchPattern);
            BarcodeHatchPatternType barcodeHatchPatternType = default(BarcodeHatchPatternType);
            try
            {
                barcodeHatchPatternType = pattern.BarcodeHatchPatternType;
                // An unlisted type number adds no hatch lines and returns quietly. A null pattern
                // throws NullReferenceException here, which is logged and rethrown.
                switch (barcodeHatchPatternType)
                {
                    default:
                        return;
                    // This variant writes only the selection line, with no numeric setting after
                    // it.
                    case (BarcodeHatchPatternType)2:
                        lines.Add(new ScriptLine(string.Format(CultureInfo.InvariantCulture, QOK.A(195999), name, QOK.A(196177), QOK.A(196177), QOK.A(142846))));
                        return;
                    // The object is cast with as; if its real class is not
                    // HelixBarcodeHatchPattern, the cast gives null and reading Pitch throws, and
                    // the exception is logged and rethrown. The Pitch line uses the same property
                    // key that the line variant uses for Spacing.
                    case (BarcodeHatchPatternType)1:
                        lines.Add(new ScriptLine(string.Format(CultureInfo.InvariantCulture, QOK.A(195999), name, QOK.A(196177), QOK.A(196177), QOK.A(184270))));
                        lines.Add(new ScriptLine(string.Format(CultureInfo.InvariantCulture, QOK.A(195882), name, QOK.A(196198), (pattern as HelixBarcodeHatchPattern).Pitch)));
                        return;
                    // The line variant picks one of four selection strings from the two flags
                    // Vertical and Serpentine, then writes Spacing. For example, Vertical false
                    // and Serpentine true selects the third string.
                    case (BarcodeHatchPatternType)0:
                        lineBarcodeHatchPattern = pattern as LineBarcodeHatchPattern;
                        if (lineBarcodeHatchPattern.Vertical)
                        {
                            if (lineBarcodeHatchPattern.Serpentine)
                            {
                                lines.Add(new ScriptLine(string.Format(CultureInfo.InvariantCulture, QOK.A(195999), name, QOK.A(196177), QOK.A(196177), QOK.A(196217))));
                            }
                            else
                            {
                                lines.Add(new ScriptLine(string.Format(CultureInfo.InvariantCulture, QOK.A(195999), name, QOK.A(196177), QOK.A(196177), QOK.A(196254))));
                            }
                        }
                        else if (lineBarcodeHatchPattern.Serpentine)
                        {
                            lines.Add(new ScriptLine(string.Format(CultureInfo.InvariantCulture, QOK.A(195999), name, QOK.A(196177), QOK.A(196177), QOK.A(196271))));
                        }
                        else
                        {
                            lines.Add(new ScriptLine(string.Format(CultureInfo.InvariantCulture, QOK.A(195999), name, QOK.A(196177), QOK.A(196177), QOK.A(196312))));
                        }
                        // Written for all four line combinations, after whichever selection line
                        // was chosen.
                        lines.Add(new ScriptLine(string.Format(CultureInfo.InvariantCulture, QOK.A(195882), name, QOK.A(196198), lineBarcodeHatchPattern.Spacing)));
                        return;
                    // Writes the circle selection line, then the radius read from the cast
                    // CircleBarcodeHatchPattern. As with the other casts, a class mismatch gives
                    // null and throws when the radius is read.
                    case (BarcodeHatchPatternType)3:
                        lines.Add(new ScriptLine(string.Format(CultureInfo.InvariantCulture, QOK.A(195999), name, QOK.A(196177), QOK.A(196177), QOK.A(88722))));
                        lines.Add(new ScriptLine(string.Format(CultureInfo.InvariantCulture, QOK.A(195882), name, QOK.A(196333), (pattern as CircleBarcodeHatchPattern).CircleRadius)));
                        return;
                }
            }
            catch (System.Exception ex)
            {
                QPK.E(ex, this, pattern, lineBarcodeHatchPattern, barcodeHatchPatternType);
                throw;
            }
        }
    }
}
