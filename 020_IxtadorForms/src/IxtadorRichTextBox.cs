/*
 * Adapts a TextEditorEngine to a WinForms control made of a ruler, a drawing canvas and two scroll
 * bars, so that keystrokes, IME input and canvas mouse events reach the editor in document units.
 * Pixel positions are converted through the canvas, using ViewLeft for x and ViewTop for y, with
 * document y growing upward. The editor calls back through ITextEditorHost to redraw, to report
 * content bounds, which sets the scroll bar ranges and pins the view, and to bring regions into
 * view. Ruler drags edit tab stops or the frame width and record one undo action on mouse up. Most
 * ITextEditor members forward to the editor, first writing a SendKeys-style replay line to
 * logWriter when logging is on.
 */
using A;
using Ixtador.Framework;
using Ixtador.Framework.Hatch;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Text;
using Ixtador.Framework.UndoRedo;
using Ixtador.Framework.Util;
using Ixtador.Forms.Cad;
using Ixtador.Forms.Cad.TextEditor;
using Ixtador.Forms.Editors;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

namespace Ixtador.Forms
{
    public sealed partial class IxtadorRichTextBox : System.Windows.Forms.UserControl, ITextEditor, ITextEditorHost
    {
        /// <summary>
        /// When true, key handlers, property setters and many interface methods write a replay line
        /// to logWriter before acting; it is set by EnableLogging or by the Ctrl+Shift+Alt+F12
        /// chord.
        /// </summary>
        private bool loggingEnabled;

        /// <summary>
        /// Receives the replay lines; it is the caller's writer from EnableLogging or the temp file
        /// opened by the key chord.
        /// </summary>
        private TextWriter logWriter;

        /// <summary>
        /// The text engine this control hosts; it receives this control as its host, so its layout
        /// and scrolling requests come back through the ITextEditorHost members below.
        /// </summary>
        private TextEditorEngine editor;

        /// <summary>
        /// Set by a left press on the frame-width marker; OnRulerMouseMove then resizes the frame,
        /// and OnRulerMouseUp records the undo action and clears it.
        /// </summary>
        private bool isDraggingWidthMarker;

        /// <summary>
        /// Frame width at the start of a width drag, used as the old value of the undo command, so
        /// one drag undoes as a single step however many moves it had.
        /// </summary>
        private float dragStartWidth;

        /// <summary>
        /// True while a ruler tab stop follows the mouse; cleared by mouse up after the tab undo
        /// action is recorded, or right away when a right-click removes a stop.
        /// </summary>
        private bool isDraggingTab;

        /// <summary>
        /// Copy of the tab stop list taken on every ruler press before any change, used as the old
        /// value of the "change tick" undo command.
        /// </summary>
        private List<float> previousTabStops;

        /// <summary>
        /// Index in editor.TabPositions of the stop being dragged, or -1 when the press found none;
        /// it is looked up again after each sort because sorting can move the stop.
        /// </summary>
        private int draggedTabIndex;

        /// <summary>
        /// Document-unit width used for scroll mapping: the larger of the width last reported by
        /// the editor and the frame width; the scroll handlers divide by this minus the visible
        /// width.
        /// </summary>
        private float contentWidth;

        /// <summary>
        /// Document-unit height used for scroll mapping, the larger of the reported height and the
        /// frame height, set in UpdateScrollBars.
        /// </summary>
        private float contentHeight;

        private bool showScrollBars;

        private bool multilineEnabled;

        private bool showRuler = false;

        private bool showTextBoxBoundary;

        /// <summary>
        /// Last canvas mouse move passed on or skipped, compared against the next move so repeated
        /// identical moves do not reach the editor.
        /// </summary>
        private TextEditorMouseEventArgs lastMouseMoveArgs;

        /// <summary>
        /// The top passed to the last UpdateScrollBars; ScrollIntoView measures the vertical scroll
        /// value from it when scrolling down.
        /// </summary>
        private float originTop;

        private IContainer components;

        /// <summary>
        /// Drawing surface that also owns the view state (ViewLeft, ViewTop, ZoomFactor, UnitScale)
        /// and the pixel/unit conversions that every handler here relies on.
        /// </summary>
        private RichTextBoxCanvas canvas;

        private PictureBox ruler;

        private HScrollBar hScrollBar;

        private VScrollBar vScrollBar;

        /// <summary>
        /// Fixed 0.75, returned as ITextEditorHost.Zoom; it is separate from the live canvas zoom
        /// returned by Scale.
        /// </summary>
        private static float defaultScale = 75f / 100f;

        /// <summary>
        /// Private backing event for the explicit ITextEditor.CursorSettingChangedEventHandler,
        /// raised when the editor reports a cursor setting change.
        /// </summary>
        private event EventHandler<CursorSettingChangedEventArgs> CursorSettingChanged;

        /// <summary>
        /// Builds the ruler, scroll bars and drawing surface, and the editor that this control hosts.
        /// The last mouse move starts as a move to the origin with no button.
        /// </summary>
        public IxtadorRichTextBox()
        {
            InitializeComponent();
            // Host members such as ViewLeft, Redraw and UnitsToPixels read canvas and ruler, which
            // exist only after InitializeComponent has run, so the editor is built after it.
            editor = new TextEditorEngine(this);
            // Seeded with a still, button-less move so the first OnCanvasMouseMove has something
            // to compare with and lastMouseMoveArgs is never null.
            lastMouseMoveArgs = new TextEditorMouseEventArgs(MouseButtons.None, 0, 0, new IxtadorPoint());
        }

        /// <summary>
        /// Handles the control's KeyPress: logs the character as a SendKeys token, forwards it to
        /// the editor, copies the editor's Handled flag back, then logs the whole text.
        /// </summary>
        private void OnControlKeyPress(object sender, KeyPressEventArgs e)
        {
            if (loggingEnabled)
            {
                string value = string.Empty;
                // These characters have special meaning in SendKeys, so they are logged inside
                // braces; for example '+' is written as {+}.
                if (e.KeyChar == '+' || e.KeyChar == '^' || e.KeyChar == '%' || e.KeyChar == '~' || e.KeyChar == '(' || e.KeyChar == ')' || e.KeyChar == '[' || e.KeyChar == ']' || e.KeyChar == '{' || e.KeyChar == '}')
                {
                    string prefix = "{";
                    char keyChar = e.KeyChar;
                    value = prefix + keyChar.ToString() + "}";
                }
                else if (e.KeyChar == '\n' || e.KeyChar == '\r')
                {
                    // Both line feed and carriage return are logged as {ENTER}, whatever the
                    // multiline setting.
                    value = "{ENTER}";
                }
                else
                {
                    // Any other character is logged unchanged.
                    string text = value;
                    char keyChar = e.KeyChar;
                    value = text + keyChar.ToString();
                }
                logWriter.WriteLine("TextBox.SendKeys(\"{0}\");", value);
                logWriter.Flush();
            }
            // A carriage return reaches the editor only in multiline mode; in single-line mode
            // Enter is not forwarded and e.Handled keeps its incoming value.
            if (e.KeyChar != '\r' || multilineEnabled)
            {
                TextEditorKeyPressEventArgs args = new TextEditorKeyPressEventArgs(e.KeyChar);
                editor.OnKeyPress(args);
                e.Handled = args.Handled;
            }
            // Runs even when nothing was forwarded, so the log gets a text snapshot after every
            // key press.
            LogCurrentText();
        }

        /// <summary>
        /// Handles the control's KeyDown: logs navigation keys, checks for the logging chord, then
        /// lets the editor decide Handled and SuppressKeyPress.
        /// </summary>
        private void OnControlKeyDown(object sender, KeyEventArgs e)
        {
            LogKey(e);
            // The Ctrl+Shift+Alt+F12 chord turns logging on and opens keydown.cs in the temp
            // folder; the F12 key itself still goes on to the editor.
            if ((ModifierKeys & Keys.Control) == Keys.Control)
            {
                Keys modifierKeys = ModifierKeys;
                if ((modifierKeys & Keys.Shift) == Keys.Shift)
                {
                    modifierKeys = ModifierKeys;
                    if ((modifierKeys & Keys.Alt) == Keys.Alt && e.KeyCode == Keys.F12)
                    {
                        loggingEnabled = true;
                        // File.CreateText overwrites an existing keydown.cs rather than appending
                        // to it.
                        logWriter = File.CreateText(Path.GetTempPath() + "keydown.cs");
                    }
                }
            }
            TextEditorKeyEventArgs args = new TextEditorKeyEventArgs(e.KeyCode, e.Alt, e.Control, e.Shift);
            editor.OnKeyDown(args);
            // When the editor sets SuppressKeyPress, WinForms raises no KeyPress for this key, so
            // OnControlKeyPress never sees it.
            e.SuppressKeyPress = args.SuppressKeyPress;
            e.Handled = args.Handled;
            LogCurrentText();
        }

        /// <summary>
        /// Writes the editor's full text as one SendKeys line, so the log records the result after
        /// each key.
        /// </summary>
        private void LogCurrentText()
        {
            if (loggingEnabled)
            {
                string text = editor.GetText();
                // Brace and SendKeys specials are escaped before writing; for example "a^b~" is
                // written as "a{^}b{~}".
                text = text.Replace("{", "{{");
                text = text.Replace("^", "{^}");
                text = text.Replace("~", "{~}");
                logWriter.WriteLine("TextBox.SendKeys(\"{0}\");", text);
                logWriter.Flush();
            }
        }

        /// <summary>
        /// Logs a navigation or edit key as its SendKeys token; other keys reach the log through
        /// the key press.
        /// </summary>
        private void LogKey(KeyEventArgs e)
        {
            // The token is looked up even when logging is off; an empty token means the key is
            // logged through the key press instead.
            string token = GetSendKeysToken(e.KeyCode);
            if (loggingEnabled && token.Length > 0)
            {
                logWriter.WriteLine("TextBox.SendKeys(\"{0}\");", token);
                logWriter.Flush();
            }
        }

        /// <summary>
        /// Maps the nine navigation and edit keys to their SendKeys tokens; any other key,
        /// including these keys combined with modifiers, returns an empty string, which LogKey
        /// treats as nothing to log.
        /// </summary>
        private static string GetSendKeysToken(Keys key)
        {
            switch (key)
            {
                case Keys.Back:
                    return "{BACKSPACE}";
                case Keys.Delete:
                    return "{DELETE}";
                case Keys.Home:
                    return "{HOME}";
                case Keys.End:
                    return "{END}";
                case Keys.Left:
                    return "{LEFT}";
                case Keys.Right:
                    return "{RIGHT}";
                case Keys.Up:
                    return "{UP}";
                case Keys.Down:
                    return "{DOWN}";
                case Keys.Tab:
                    return "{TAB}";
            }
            return string.Empty;
        }

        /// <summary>
        /// Arrow keys, Tab and Delete are normally taken by WinForms for focus navigation before
        /// KeyDown; intercepting them here sends them through OnKeyDown to the editor and returns
        /// true so the form does not move focus.
        /// </summary>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            Keys keys = keyData;
            // Only one modifier is stripped and Control is tested first: Ctrl+Left becomes Left
            // and is intercepted, but Ctrl+Shift+Left leaves Shift+Left, which matches no case and
            // goes to the base class. Alt is not stripped either.
            if ((keyData & Keys.Control) > Keys.None)
            {
                keys = (keyData ^ Keys.Control);
            }
            else if ((keyData & Keys.Shift) > Keys.None)
            {
                keys = (keyData ^ Keys.Shift);
            }
            switch (keys)
            {
                case Keys.Left:
                case Keys.Up:
                case Keys.Right:
                case Keys.Down:
                case Keys.Tab:
                case Keys.Delete:
                    {
                        // The args are built from the full keyData, so the modifiers still reach
                        // the editor.
                        KeyEventArgs e = new KeyEventArgs(keyData);
                        // OnKeyDown raises this control's KeyDown, which OnControlKeyDown handles;
                        // when focus is elsewhere the key is still swallowed by the return true.
                        if (ContainsFocus || canvas.ContainsFocus)
                        {
                            OnKeyDown(e);
                        }
                        return true;
                    }
                default:
                    return base.ProcessDialogKey(keyData);
            }
        }

        private void OnControlEnter(object sender, EventArgs e)
        {
            // The caret is shown only while focus is inside this control; the canvas repaints at
            // once so the change is visible.
            editor.SetCaretVisible(true);
            canvas.Refresh();
        }

        private void OnControlLeave(object sender, EventArgs e)
        {
            editor.SetCaretVisible(false);
            canvas.Refresh();
        }

        /// <summary>
        /// Draws the ruler labels and ticks for the visible x range, picking a major step from
        /// about a tenth of the ruler width and splitting each step into ten minor parts.
        /// </summary>
        private void DrawRulerScale(Graphics graphics)
        {
            // offset is minus ViewLeft, so position + offset is a position relative to the left
            // edge of the view; end is the document x at the view's right edge.
            double offset = 0.0 - canvas.ViewLeft;
            double end = (double)PixelsToUnits(canvas.Width) + canvas.ViewLeft;
            Font font = new Font("Arial", 8f, FontStyle.Regular);
            Pen pen = new Pen(Color.Black, 0f);
            pen.Width = 0f;
            double fraction = 0.1f;
            double step = (double)PixelsToUnits(ruler.Width) * fraction;
            double unit = 1.0;
            // A zero step means the ruler has no width; nothing is drawn, and the font and pen are
            // still disposed below.
            if (step != 0.0)
            {
                // Below one unit, unit steps down through 1, 0.5, 0.25, 0.1, 0.05, 0.025, 0.01 and
                // so on, and stops at the smallest value greater than step; for example 0.3
                // becomes 0.5 and 0.5 becomes 1.
                if (step < 1.0)
                {
                    int phase = 0;
                    float divisor;
                    while (step < unit / (double)(divisor = ((phase % 3 == 2) ? 2.5f : 2f)) || step >= unit)
                    {
                        unit /= (double)divisor;
                        phase = ((phase + 1) % 3);
                    }
                    step = unit;
                }
                else
                {
                    // From one unit upward, unit climbs through 1, 2.5, 5, 10, 25, 50 and so on,
                    // and stops at the smallest value not below step; for example 3 becomes 5 and
                    // 2.5 stays 2.5.
                    int phase = 0;
                    float multiplier;
                    while (step >= unit * (double)(multiplier = ((phase % 3 == 0) ? 2.5f : 2f)) || step > unit)
                    {
                        unit *= (double)multiplier;
                        phase = ((phase + 1) % 3);
                    }
                    step = unit;
                }
                // Each major interval is split into ten minor ticks, drawn by the tick loop below.
                double minorStep = step / 10.0;
                // first and last are the multiples of step that enclose the visible range; with
                // step 5, ViewLeft 12 and a view 30 units wide, first is 10 and last is 45.
                double first = step * Math.Floor(-offset / step);
                double last = step * Math.Ceiling(end / step);
                double position = first;
                // The first measurement is of label 0, which gives the starting width before the
                // loop finds the widest label.
                float label = (float)(position - first);
                SizeF labelSize = graphics.MeasureString(string.Format(CultureInfo.InvariantCulture, "{0:F3}", label), font);
                float maxLabelWidth = labelSize.Width;
                // First pass only measures every label so one bitmap can fit the widest one.
                while (position < last)
                {
                    label = (float)position;
                    labelSize = graphics.MeasureString(string.Format(CultureInfo.InvariantCulture, "{0:F3}", label), font);
                    if (labelSize.Width > maxLabelWidth)
                    {
                        maxLabelWidth = labelSize.Width;
                    }
                    position += step;
                    // Repeated float additions can leave the origin as a tiny nonzero value; it is
                    // snapped to exactly zero so that label reads as zero.
                    if (Math.Abs(position) < 1E-08f)
                    {
                        position = 0.0;
                    }
                }
                // One bitmap, sized to the widest label, is cleared and reused for every label;
                // each label is centred inside it, so centring the bitmap on the tick centres the
                // text too.
                Bitmap bitmap = new Bitmap((int)maxLabelWidth, (int)labelSize.Height);
                Graphics labelGraphics = Graphics.FromImage(bitmap);
                position = first;
                while (position < last)
                {
                    labelGraphics.Clear(Color.Transparent);
                    label = (float)position;
                    SizeF currentSize = graphics.MeasureString(string.Format(CultureInfo.InvariantCulture, "{0:F3}", label), font);
                    float x = (float)(maxLabelWidth - currentSize.Width) / 2f;
                    labelGraphics.DrawString(string.Format(CultureInfo.InvariantCulture, "{0:F3}", label), font, pen.Brush, x, 0f);
                    // Labels sit 12 pixels from the ruler top, with the bitmap shifted left by
                    // half its width so its centre lies on the major tick.
                    graphics.DrawImage(bitmap, UnitsToPixels((float)(position + offset)) - maxLabelWidth / 2f, 12f);
                    position += step;
                    if (Math.Abs(position) < 1E-08f)
                    {
                        position = 0.0;
                    }
                }
                labelGraphics.Dispose();
                bitmap.Dispose();
                // Before the ticks are drawn, the transform is shifted by UnitsToPixels(1) on both
                // axes.
                graphics.TranslateTransform(UnitsToPixels(1f), UnitsToPixels(1f), MatrixOrder.Append);
                // Starts one step before first so the minor ticks left of the first label are
                // drawn as well.
                position = first - step;
                while (position < last)
                {
                    // Major tick at the start of the interval, with length PixelsToUnits(8).
                    float tickX = (float)(position + offset);
                    graphics.DrawLine(pen, tickX, 0.0f, tickX, PixelsToUnits(8));
                    int i;
                    for (i = 1; i < 5; i++)
                    {
                        tickX = (float)(position + minorStep * i + offset);
                        graphics.DrawLine(pen, tickX, 0.0f, tickX, PixelsToUnits(2));
                    }
                    // After the loop i is 5, so this is the midpoint tick, with length
                    // PixelsToUnits(6) against PixelsToUnits(2) for the other minor ticks.
                    tickX = (float)(position + minorStep * i + offset);
                    graphics.DrawLine(pen, tickX, 0.0f, tickX, PixelsToUnits(6));
                    for (i = 6; i < 10; i++)
                    {
                        tickX = (float)(position + minorStep * i + offset);
                        graphics.DrawLine(pen, tickX, 0.0f, tickX, PixelsToUnits(2));
                    }
                    position += step;
                }
                // A second translation of PixelsToUnits(1) is appended after the ticks are drawn.
                graphics.TranslateTransform(PixelsToUnits(1), PixelsToUnits(1), MatrixOrder.Append);
            }
            font.Dispose();
            pen.Dispose();
        }

        /// <summary>
        /// Paints the scale, a baseline 3 pixels above the bottom, one marker per tab stop and the
        /// frame-width marker, all placed relative to the pixel position of document x = 0.
        /// </summary>
        private void OnRulerPaint(object sender, PaintEventArgs e)
        {
            float textBoxWidth = editor.FrameWidth;
            Pen pen = new Pen(Color.Black, 0f);
            Pen thickPen = new Pen(Color.Black, 2f);
            Graphics graphics = e.Graphics;
            PointF[] triangle = new PointF[3];
            DrawRulerScale(graphics);
            graphics.DrawLine(pen, 0, ruler.Height - 3, ruler.Width, ruler.Height - 3);
            // Pixel x of document x = 0 for the current scroll; tab stops and the frame width are
            // measured from it.
            float origin = UnitsToPixels(-canvas.ViewLeft);
            for (int i = 0; i < editor.TabPositions.Count; i++)
            {
                // Each tab stop is drawn as an L: a vertical stroke from 4 to 10 pixels above the
                // bottom and a 4-pixel foot to the right.
                float tabX = origin + UnitsToPixels(editor.TabPositions[i]);
                graphics.DrawLine(thickPen, tabX, ruler.Height - 4, tabX, ruler.Height - 10);
                graphics.DrawLine(thickPen, tabX, ruler.Height - 5, tabX + 4f, ruler.Height - 5);
            }
            // The frame-width marker is a full-height line with a filled triangle on each side
            // whose tips point away from it, one 8 pixels to the left and one 8 pixels to the
            // right.
            graphics.DrawLine(thickPen, origin + UnitsToPixels(textBoxWidth), 0f, origin + UnitsToPixels(textBoxWidth), ruler.Height - 3);
            triangle[0] = new PointF(origin + UnitsToPixels(textBoxWidth) - 8f, ruler.Height / 2f);
            triangle[1] = new PointF(origin + UnitsToPixels(textBoxWidth) - 3f, ruler.Height / 2f - 6f);
            triangle[2] = new PointF(origin + UnitsToPixels(textBoxWidth) - 3f, ruler.Height / 2f + 6f);
            graphics.FillPolygon(pen.Brush, triangle);
            triangle[0] = new PointF(origin + UnitsToPixels(textBoxWidth) + 8f, ruler.Height / 2f);
            triangle[1] = new PointF(origin + UnitsToPixels(textBoxWidth) + 3f, ruler.Height / 2f - 6f);
            triangle[2] = new PointF(origin + UnitsToPixels(textBoxWidth) + 3f, ruler.Height / 2f + 6f);
            graphics.FillPolygon(pen.Brush, triangle);
            pen.Dispose();
            thickPen.Dispose();
        }

        private void OnCanvasPaint(object sender, PaintEventArgs e)
        {
            RichTextBoxCanvas surface = canvas;
            // The editor draws only between BeginFrame and EndFrame, on a white background.
            surface.BeginFrame(Color.White);
            editor.Draw(surface);
            surface.EndFrame();
        }

        /// <summary>
        /// A left press on the width marker starts a width drag and skips tab handling. Otherwise
        /// it looks for a tab stop within 4 pixels of the click: a right-click removes that stop,
        /// and a left-click away from any stop adds one and starts dragging it.
        /// </summary>
        private void OnRulerMouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && IsOverWidthMarker(e.X, e.Y))
            {
                isDraggingWidthMarker = true;
                dragStartWidth = editor.FrameWidth;
                return;
            }
            isDraggingWidthMarker = false;
            // Click position in document units, corrected for horizontal scroll.
            float position = PixelsToUnits(e.X) + canvas.ViewLeft;
            float tolerance = PixelsToUnits(4);
            // BinarySearch relies on TabPositions being sorted, which every add or move here keeps
            // by sorting straight after.
            int index = editor.TabPositions.BinarySearch(position);
            draggedTabIndex = -1;
            if (index < 0)
            {
                // ~index is the insertion point, so index - 1 is the nearest stop to the left; for
                // stops 10 and 20 and a click at 11, index is 1 and stop 10 is within tolerance if
                // 1 unit is under 4 pixels.
                index = ~index;
                if (index > 0 && Math.Abs((float)(editor.TabPositions[index - 1] - position)) < tolerance)
                {
                    isDraggingTab = true;
                    draggedTabIndex = index - 1;
                }
                // The stop just right of the click is at the insertion index itself.
                if (index < editor.TabPositions.Count && Math.Abs((float)(editor.TabPositions[index] - position)) < tolerance)
                {
                    isDraggingTab = true;
                    draggedTabIndex = index;
                }
            }
            else
            {
                // An exact hit selects that stop directly.
                isDraggingTab = true;
                draggedTabIndex = index;
            }
            // The snapshot is taken before any removal or addition, so it holds the pre-click list
            // for the undo command.
            previousTabStops = new List<float>();
            previousTabStops.AddRange(editor.TabPositions);
            if (e.Button == MouseButtons.Right && isDraggingTab)
            {
                // Removing a stop clears isDraggingTab, so mouse up records no tab undo action for
                // a removal.
                editor.TabPositions.RemoveAt(draggedTabIndex);
                isDraggingTab = false;
                editor.RefreshLayout();
                ruler.Refresh();
                canvas.Refresh();
            }
            else if (e.Button == MouseButtons.Left && !isDraggingTab)
            {
                // The new stop is added at the click position and dragged until mouse up;
                // RefreshLayout lets the text reflow around the changed stops.
                editor.TabPositions.Add(position);
                editor.TabPositions.Sort();
                isDraggingTab = true;
                draggedTabIndex = editor.TabPositions.BinarySearch(position);
                editor.RefreshLayout();
                ruler.Refresh();
                canvas.Refresh();
            }
            ruler.Refresh();
        }

        /// <summary>
        /// Ends a ruler drag by pushing one undo action: old and new frame width for a width drag,
        /// or the list before the press against a copy of the current list for a tab drag. An
        /// action is recorded even when nothing moved.
        /// </summary>
        private void OnRulerMouseUp(object sender, MouseEventArgs e)
        {
            if (isDraggingWidthMarker)
            {
                ActionToken token = editor.UndoStack.BeginAction(editor.ActionId, "change text box size");
                ICommand command = new TextStateCommand(editor.TargetId, TextStateProperty.TextBoxWidth, dragStartWidth, editor.FrameWidth);
                token.AddCommand(command);
                editor.UndoStack.EndAction(token);
                isDraggingWidthMarker = false;
            }
            if (isDraggingTab)
            {
                ActionToken token = editor.UndoStack.BeginAction(editor.ActionId, "change tick");
                // A copy is stored so later edits to TabPositions do not alter the new value held
                // by the command.
                List<float> tabStops = new List<float>();
                tabStops.AddRange(editor.TabPositions);
                ICommand command = new TextStateCommand(editor.TargetId, TextStateProperty.TabStops, previousTabStops, tabStops);
                token.AddCommand(command);
                editor.UndoStack.EndAction(token);
                isDraggingWidthMarker = false;
                isDraggingTab = false;
            }
        }

        /// <summary>
        /// Only x is tested. The test holds within 3 pixels of one pixel left of the marker; with
        /// the marker at pixel 200, x from 197 to 201 hits.
        /// </summary>
        private bool IsOverWidthMarker(int x, int y)
        {
            return Math.Abs(x - UnitsToPixels(editor.FrameWidth - canvas.ViewLeft) + 1f) < 3f;
        }

        /// <summary>
        /// Sets the resize cursor over the marker, and applies an active width drag or tab drag
        /// live while the button is held.
        /// </summary>
        private void OnRulerMouseMove(object sender, MouseEventArgs e)
        {
            ruler.Cursor = (IsOverWidthMarker(e.X, e.Y) ? Cursors.VSplit : Cursors.Default);
            if (isDraggingWidthMarker)
            {
                float position = PixelsToUnits(e.X) + canvas.ViewLeft;
                // Widths of zero or less are ignored, as are moves that do not change the width.
                if (position > 0f && editor.FrameWidth != position)
                {
                    editor.FrameWidth = position;
                    editor.RefreshLayout();
                    // If the frame's right edge is past the visible right edge, or the frame is
                    // simply wider than the view, the view scrolls so the right edge sits at the
                    // view's right; a narrower frame scrolls back to 0.
                    if (editor.FrameWidth > canvas.ViewLeft + PixelsToUnits(canvas.Width))
                    {
                        float left = editor.FrameWidth - PixelsToUnits(canvas.Width);
                        // Maps a document left to a scroll value: left over the scrollable width
                        // times the scroll range. With contentWidth 200, a 100-unit view and a
                        // range of 400, left 50 gives value 200, clamped to the bar's limits.
                        float value = left * (hScrollBar.Maximum - hScrollBar.LargeChange) / (contentWidth - PixelsToUnits(canvas.Width));
                        hScrollBar.Value = (int)Math.Min(Math.Max(value, hScrollBar.Minimum), hScrollBar.Maximum);
                        canvas.SetView(canvas.ZoomFactor, left, canvas.ViewTop);
                    }
                    else if (editor.FrameWidth > PixelsToUnits(canvas.Width))
                    {
                        float left = editor.FrameWidth - PixelsToUnits(canvas.Width);
                        float value = left * (hScrollBar.Maximum - hScrollBar.LargeChange) / (contentWidth - PixelsToUnits(canvas.Width));
                        hScrollBar.Value = (int)Math.Min(Math.Max(value, hScrollBar.Minimum), hScrollBar.Maximum);
                        canvas.SetView(canvas.ZoomFactor, left, canvas.ViewTop);
                    }
                    else if (editor.FrameWidth < PixelsToUnits(canvas.Width))
                    {
                        float left = 0f;
                        float value = left * (hScrollBar.Maximum - hScrollBar.LargeChange) / (contentWidth - PixelsToUnits(canvas.Width));
                        hScrollBar.Value = (int)Math.Min(Math.Max(value, hScrollBar.Minimum), hScrollBar.Maximum);
                        canvas.SetView(canvas.ZoomFactor, left, canvas.ViewTop);
                    }
                    ruler.Refresh();
                    canvas.Refresh();
                }
            }
            else if (isDraggingTab)
            {
                // The dragged stop follows the pointer; after sorting it may have passed a
                // neighbour, so its index is found again for the next move.
                float position = PixelsToUnits(e.X) + canvas.ViewLeft;
                editor.TabPositions[draggedTabIndex] = position;
                editor.TabPositions.Sort();
                draggedTabIndex = editor.TabPositions.BinarySearch(position);
                editor.RefreshLayout();
                ruler.Refresh();
                canvas.Refresh();
            }
        }

        private void OnCanvasVisibleChanged(object sender, EventArgs e)
        {
        }

        private void OnRulerVisibleChanged(object sender, EventArgs e)
        {
            bool containsFocus = ContainsFocus;
        }

        private void OnControlLoad(object sender, EventArgs e)
        {
        }

        private void OnScroll(object sender, ScrollEventArgs e)
        {
        }

        /// <summary>
        /// Pointer pixels become document coordinates: x grows rightward from ViewLeft, y falls
        /// downward from ViewTop, so a point 20 pixels below the top has y = ViewTop -
        /// PixelsToUnits(20).
        /// </summary>
        private void OnCanvasMouseUp(object sender, MouseEventArgs e)
        {
            float x = canvas.ViewLeft + PixelsToUnits(e.X);
            float y = canvas.ViewTop - PixelsToUnits(e.Y);
            editor.OnMouseUp(new TextEditorMouseEventArgs(e.Button, e.Clicks, e.Delta, new IxtadorPoint(x, y)));
        }

        private void OnCanvasMouseMove(object sender, MouseEventArgs e)
        {
            float x = canvas.ViewLeft + PixelsToUnits(e.X);
            float y = canvas.ViewTop - PixelsToUnits(e.Y);
            TextEditorMouseEventArgs args = new TextEditorMouseEventArgs(e.Button, e.Clicks, e.Delta, new IxtadorPoint(x, y));
            // Moves that IsMouseEventInformationSame reports as equal to the previous one are
            // dropped, but the newest args are still kept as the next comparison point.
            if (lastMouseMoveArgs.IsMouseEventInformationSame(args))
            {
                lastMouseMoveArgs = args;
                return;
            }
            lastMouseMoveArgs = args;
            editor.OnMouseMove(args);
        }

        private void OnCanvasMouseDown(object sender, MouseEventArgs e)
        {
            // A right press opens the context menu and raises this control's MouseDown instead of
            // reaching the editor; other buttons go to the editor in document units.
            if (e.Button == MouseButtons.Right)
            {
                ShowContextMenu(e);
                base.OnMouseDown(e);
            }
            else
            {
                float x = canvas.ViewLeft + PixelsToUnits(e.X);
                float y = canvas.ViewTop - PixelsToUnits(e.Y);
                editor.OnMouseDown(new TextEditorMouseEventArgs(e.Button, e.Clicks, e.Delta, new IxtadorPoint(x, y)));
            }
        }

        /// <summary>
        /// Turns a change in the scroll bar value into a change of ViewTop: the fraction of the
        /// scroll range moved, times the scrollable height. With 200 scrollable units and a range
        /// of 400, moving 40 lowers ViewTop by 20.
        /// </summary>
        private void OnVerticalScroll(object sender, ScrollEventArgs e)
        {
            float top = 0f;
            float currentTop = canvas.ViewTop;
            if (vScrollBar.Maximum - vScrollBar.LargeChange != 0)
            {
                // Subtracted because document y grows upward, so scrolling down lowers the view
                // top.
                top = currentTop - (contentHeight - PixelsToUnits(canvas.Height)) * (e.NewValue - e.OldValue) / (vScrollBar.Maximum - vScrollBar.LargeChange);
            }
            else
            {
                // When the range is zero the raw value change is used, which also avoids dividing
                // by zero.
                top = currentTop - (contentHeight - PixelsToUnits(canvas.Height)) * (e.NewValue - e.OldValue);
            }
            canvas.SetView(canvas.ZoomFactor, canvas.ViewLeft, top);
            canvas.Refresh();
        }

        /// <summary>
        /// Same mapping as the vertical handler, but added to ViewLeft; the ruler also repaints
        /// because its labels and markers depend on ViewLeft.
        /// </summary>
        private void OnHorizontalScroll(object sender, ScrollEventArgs e)
        {
            float left = 0f;
            float currentLeft = canvas.ViewLeft;
            if (hScrollBar.Maximum - hScrollBar.LargeChange != 0)
            {
                left = currentLeft + (contentWidth - PixelsToUnits(canvas.Width)) * (e.NewValue - e.OldValue) / (hScrollBar.Maximum - hScrollBar.LargeChange);
            }
            else
            {
                left = currentLeft + (contentWidth - PixelsToUnits(canvas.Width)) * (e.NewValue - e.OldValue);
            }
            canvas.SetView(canvas.ZoomFactor, left, canvas.ViewTop);
            canvas.Refresh();
            ruler.Refresh();
        }

        /// <summary>
        /// Scrolls the vertical bar by the wheel delta over 40 value steps, so a notch of -120
        /// gives +3, then moves ViewTop by the same mapping as OnVerticalScroll.
        /// </summary>
        private void OnCanvasMouseWheel(object sender, MouseEventArgs e)
        {
            if (e.Delta != 0)
            {
                float top = 0f;
                float currentTop = canvas.ViewTop;
                int change = -e.Delta / 40;
                int newValue = vScrollBar.Value + change;
                // Clamps to Maximum - LargeChange + 1, the highest value that user scrolling can
                // reach on a WinForms scroll bar.
                newValue = Math.Min(Math.Max(newValue, vScrollBar.Minimum), vScrollBar.Maximum - vScrollBar.LargeChange + 1);
                if (newValue >= vScrollBar.Minimum && newValue <= vScrollBar.Maximum)
                {
                    // The change is recomputed after clamping so ViewTop moves only as far as the
                    // bar did; nothing happens at either end.
                    change = newValue - vScrollBar.Value;
                    if (change != 0)
                    {
                        if (vScrollBar.Maximum - vScrollBar.LargeChange != 0)
                        {
                            top = currentTop - (contentHeight - PixelsToUnits(canvas.Height)) * change / (vScrollBar.Maximum - vScrollBar.LargeChange);
                        }
                        else
                        {
                            top = currentTop - (contentHeight - PixelsToUnits(canvas.Height)) * change;
                        }
                        vScrollBar.Value = newValue;
                        canvas.SetView(canvas.ZoomFactor, canvas.ViewLeft, top);
                        canvas.Refresh();
                    }
                }
            }
        }

        private void OnScrollBarVisibleChanged(object sender, EventArgs e)
        {
            // Only a bar becoming visible triggers a relayout; a docked bar that appears takes
            // space from the canvas.
            if (((ScrollBar)sender).Visible)
            {
                editor.RefreshLayout();
            }
        }

        /// <summary>
        /// Takes the editor's content extent in document units, grows it to at least the frame
        /// size, sets both scroll bar ranges in pixels, then pins the view origin inside the
        /// content.
        /// </summary>
        private void UpdateScrollBars(float left, float top, float width, float height)
        {
            originTop = top;
            float textBoxWidth = editor.FrameWidth;
            float textBoxHeight = editor.FrameHeight;
            contentWidth = Math.Max(width, textBoxWidth);
            contentHeight = Math.Max(height, textBoxHeight);
            float newLeft = 0f;
            float newTop = 0f;

            if (contentHeight != 0f)
            {
                // Vertical range: Maximum is content pixels minus the visible height, plus the
                // horizontal bar's height when shown, plus LargeChange. With 1000 content pixels,
                // a 400-pixel canvas, no horizontal bar and LargeChange 40, Maximum is 640 and
                // values 0 to 601 can be reached.
                int pixels = (int)UnitsToPixels(contentHeight);
                vScrollBar.Minimum = 0;
                vScrollBar.SmallChange = 1;
                vScrollBar.LargeChange = canvas.Height / 10;
                vScrollBar.Maximum = pixels - canvas.ClientSize.Height;
                if (hScrollBar.Visible)
                {
                    vScrollBar.Maximum += hScrollBar.Height;
                }
                vScrollBar.Maximum += vScrollBar.LargeChange;
            }
            if (contentWidth != 0f)
            {
                int pixels = (int)UnitsToPixels(contentWidth);
                hScrollBar.Minimum = 0;
                // Horizontal steps follow the canvas width: a twentieth per small step and a tenth
                // per large step.
                hScrollBar.SmallChange = canvas.Width / 20;
                hScrollBar.LargeChange = canvas.Width / 10;
                hScrollBar.Maximum = pixels - canvas.ClientSize.Width;
                if (vScrollBar.Visible)
                {
                    hScrollBar.Maximum += vScrollBar.Width;
                }
                hScrollBar.Maximum += hScrollBar.LargeChange;
            }
            // If the content is wider than the view and ViewLeft is past the last scrollable
            // position, the right content edge is pinned to the view's right edge; both other
            // branches set ViewLeft to left.
            if (contentWidth - PixelsToUnits(canvas.Width) > 0f && canvas.ViewLeft > left + contentWidth - PixelsToUnits(canvas.Width))
            {
                newLeft = contentWidth - PixelsToUnits(canvas.Width) + left;
                canvas.ViewLeft = newLeft;
            }
            else if (canvas.ViewLeft < left)
            {
                newLeft = left;
                canvas.ViewLeft = newLeft;
            }
            else
            {
                newLeft = left;
                canvas.ViewLeft = newLeft;
            }
            // If the content is taller than the view and ViewTop is below the lowest allowed top,
            // the bottom is pinned. With top 0, height 300 and a 100-unit view, the lowest ViewTop
            // is -200. In every other case ViewTop becomes top.
            if (contentHeight - PixelsToUnits(canvas.Height) > 0f)
            {
                if (canvas.ViewTop < top - contentHeight + PixelsToUnits(canvas.Height))
                {
                    newTop = (0f - contentHeight) + PixelsToUnits(canvas.Height) + top;
                    canvas.ViewTop = newTop;
                    return;
                }
            }
            if (canvas.ViewTop > top)
            {
                newTop = top;
                canvas.ViewTop = newTop;
            }
            else
            {
                newTop = top;
                canvas.ViewTop = newTop;
            }
        }

        /// <summary>
        /// Scrolls so the rectangle with corners (x1, y1) and (x2, y2) is inside the view, keeping
        /// a 5-pixel margin on the right and bottom edges, and sets the scroll bar values to match.
        /// </summary>
        private void ScrollIntoView(float x1, float y1, float x2, float y2)
        {
            float right = Math.Max(x1, x2);
            float leftEdge = Math.Min(x1, x2);
            float newLeft = canvas.ViewLeft;
            float newTop = canvas.ViewTop;
            // Past the right edge, the new left puts right plus 5 pixels at the view's right; the
            // scroll value is the shift from the current ViewLeft, scaled by the range over the
            // scrollable width, then rounded and clamped.
            if (right > canvas.ViewLeft + PixelsToUnits(canvas.Width))
            {
                right += PixelsToUnits(5);
                newLeft = right - PixelsToUnits(canvas.Width);
                float value = (newLeft - canvas.ViewLeft) * (hScrollBar.Maximum - hScrollBar.LargeChange) / (contentWidth - PixelsToUnits(canvas.Width));
                hScrollBar.Value = (int)Math.Round(Math.Min(Math.Max(value, hScrollBar.Minimum), hScrollBar.Maximum));
            }
            // This check comes after the right-edge check, so when the rectangle is wider than the
            // view its left edge wins.
            if (leftEdge < canvas.ViewLeft)
            {
                newLeft = leftEdge;
                float value = (newLeft - canvas.ViewLeft) * (hScrollBar.Maximum - hScrollBar.LargeChange) / (contentWidth - PixelsToUnits(canvas.Width));
                value = Math.Min(Math.Max(value, hScrollBar.Minimum), hScrollBar.Maximum);
                hScrollBar.Value = (int)Math.Round(value);
            }
            // With y growing upward, the larger y is the top edge and the smaller one the bottom
            // edge.
            float topEdge = Math.Max(y1, y2);
            float bottomEdge = Math.Min(y1, y2);
            if (topEdge > canvas.ViewTop)
            {
                newTop = topEdge;
                float value = -(newTop - canvas.ViewTop) * (vScrollBar.Maximum - vScrollBar.LargeChange) / (contentHeight - PixelsToUnits(canvas.Height));
                vScrollBar.Value = (int)Math.Min(Math.Max(value, vScrollBar.Minimum), vScrollBar.Maximum);
            }
            // Below the view bottom, the view top is placed so the bottom edge less 5 pixels sits
            // at the view's lower edge; this value is measured from originTop and, being checked
            // last, wins over the top check.
            if (bottomEdge < canvas.ViewTop - PixelsToUnits(canvas.Height))
            {
                bottomEdge -= PixelsToUnits(5);
                newTop = bottomEdge + PixelsToUnits(canvas.Height);
                float value = -(newTop - originTop) * (vScrollBar.Maximum - vScrollBar.LargeChange) / (contentHeight - PixelsToUnits(canvas.Height));
                vScrollBar.Value = (int)Math.Min(Math.Max(value, vScrollBar.Minimum), vScrollBar.Maximum);
            }
            // Both axes are applied at once and the canvas and ruler repaint even when nothing
            // moved.
            canvas.SetView(canvas.ZoomFactor, newLeft, newTop);
            canvas.Refresh();
            ruler.Refresh();
        }

        /// <summary>
        /// Recomputes the scroll ranges from the current origin and the last content size, then
        /// brings document point (0, 0) into view; used after frame size, word wrap or character
        /// gap changes.
        /// </summary>
        private void RefreshScrollLayout()
        {
            float left = canvas.ViewLeft;
            float top = canvas.ViewTop;
            UpdateScrollBars(left, top, contentWidth, contentHeight);
            ScrollIntoView(0f, 0f, 0f, 0f);
        }

        private void SynchronizeEditor()
        {
            // Called after loads, pastes and inserts, and before the undo history is cleared.
            editor.ResetTypingSettings();
        }

        /// <summary>
        /// Raises ContextMenuRequestedEventHandler with an empty list for subscribers to fill; if
        /// the list has entries and no subscriber set Handled, a menu built from args.Menus opens
        /// at the click point.
        /// </summary>
        private void ShowContextMenu(MouseEventArgs e)
        {
            List<ContextMenuItemInfo> items = new List<ContextMenuItemInfo>();
            ContextMenuRequestedEventArgs args = new ContextMenuRequestedEventArgs(items, this, new Point(e.X, e.Y));
            if (ContextMenuRequestedEventHandler != null)
            {
                ContextMenuRequestedEventHandler(this, args);
            }
            if (items != null && items.Count > 0 && !args.Handled)
            {
                List<System.Windows.Forms.MenuItem> menuItems = CreateMenuItems(args.Menus);
                ContextMenu contextMenu = new ContextMenu();
                contextMenu.MenuItems.AddRange(menuItems.ToArray());
                contextMenu.Show(this, new Point(e.X, e.Y));
            }
        }

        /// <summary>
        /// Builds WinForms menu items recursively, keeping each source item in Tag so a click can
        /// call its PerformClick; items with sub-items get the click handler too.
        /// </summary>
        private List<System.Windows.Forms.MenuItem> CreateMenuItems(IList<ContextMenuItemInfo> items)
        {
            List<System.Windows.Forms.MenuItem> list = new List<System.Windows.Forms.MenuItem>();
            for (int i = 0; i < items.Count; i++)
            {
                ContextMenuItemInfo contextMenuItemInfo = items[i];
                System.Windows.Forms.MenuItem menuItem = new System.Windows.Forms.MenuItem(contextMenuItemInfo.Text);
                menuItem.RadioCheck = contextMenuItemInfo.RadioCheck;
                menuItem.Checked = contextMenuItemInfo.Checked;
                menuItem.Click += OnMenuItemClick;
                if (contextMenuItemInfo.SubMenuItems != null)
                {
                    List<System.Windows.Forms.MenuItem> subItems = CreateMenuItems(contextMenuItemInfo.SubMenuItems);
                    menuItem.MenuItems.AddRange(subItems.ToArray());
                }
                menuItem.Tag = contextMenuItemInfo;
                list.Add(menuItem);
            }
            return list;
        }

        private void OnMenuItemClick(object sender, EventArgs e)
        {
            System.Windows.Forms.MenuItem menuItem = sender as System.Windows.Forms.MenuItem;
            if (menuItem != null)
            {
                (menuItem.Tag as ContextMenuItemInfo).PerformClick();
            }
        }

        /// <summary>
        /// Conversion is left to the canvas, so it follows the canvas's zoom and unit scale.
        /// </summary>
        private float PixelsToUnits(int pixels)
        {
            return canvas.ToUnits(pixels);
        }

        private float UnitsToPixels(float units)
        {
            return canvas.ToPixels(units);
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            bool containsFocus = canvas.ContainsFocus;
        }

        /// <summary>
        /// Forwards the IME context and composition size to the editor along with the canvas client
        /// area.
        /// </summary>
        private void OnImeCompositionStarted(object sender, ImeCompositionStartedEventArgs e)
        {
            // The composition window is kept inside the canvas.
            editor.UpdateImeCompositionWindow(e.Context, e.Size, canvas.ClientRectangle);
        }

        /// <summary>
        /// Feeds IME-inserted characters to the editor one at a time as key presses, with the same
        /// carriage-return rule as typing; the editor's Handled flag and logging are not used here.
        /// </summary>
        private void OnTextInserted(object sender, TextInsertedEventArgs e)
        {
            List<char> characters = e.Characters;
            for (int i = 0; i < characters.Count; i++)
            {
                char key = characters[i];
                if (key != '\r' || multilineEnabled)
                {
                    TextEditorKeyPressEventArgs args = new TextEditorKeyPressEventArgs(key);
                    editor.OnKeyPress(args);
                }
            }
        }

        private void OnImeLanguageChanged(object sender, ImeLanguageChangedEventArgs e)
        {
            // The editor's font switches to the IME's font before the IME window and context are
            // updated with it.
            editor.SetFontName(e.Font.Name);
            editor.UpdateImeFont(e.Window, e.Context, e.Font, e.CharSet);
        }

        /// <summary>
        /// Raises this control's KeyDown so canvas keys go through OnControlKeyDown, with its
        /// logging and modifier handling.
        /// </summary>
        private void OnCanvasKeyDown(object sender, KeyEventArgs e)
        {
            OnKeyDown(e);
        }

        /// <summary>
        /// Raises this control's KeyPress so canvas characters go through OnControlKeyPress.
        /// </summary>
        private void OnCanvasKeyPress(object sender, KeyPressEventArgs e)
        {
            OnKeyPress(e);
        }

        /// <summary>
        /// Turns on logging to a writer owned by the caller; this control does not close it.
        /// </summary>
        public void EnableLogging(TextWriter logStream)
        {
            loggingEnabled = true;
            logWriter = logStream;
        }

        public event EventHandler<ContextMenuRequestedEventArgs> ContextMenuRequestedEventHandler;

        public event EventHandler<VariableSettingEventArgs> VariableFoundEventHandler;

        /// <summary>
        /// Subscriptions go to the private CursorSettingChanged, which OnCursorSettingChanged
        /// raises.
        /// </summary>
        event EventHandler<CursorSettingChangedEventArgs> ITextEditor.CursorSettingChangedEventHandler
        {
            add
            {
                CursorSettingChanged += value;
            }
            remove
            {
                CursorSettingChanged -= value;
            }
        }

        /// <summary>
        /// The interface members write their log line without Flush, while the key handlers flush
        /// after each write.
        /// </summary>
        CursorSetting ITextEditor.GetCurrentCursorSetting()
        {
            if (loggingEnabled)
            {
                logWriter.WriteLine("TextBox.GetCurrentCursorSetting();");
            }
            return editor.GetCursorSetting();
        }

        UndoRedoStack ITextEditor.UndoRedoStack => editor.UndoStack;

        void ITextEditor.SetFontStyleBold()
        {
            if (loggingEnabled)
            {
                logWriter.WriteLine("TextBox.SetFontStyleBold();");
            }
            editor.SetBold();
        }

        void ITextEditor.SetFontStyleItalic()
        {
            if (loggingEnabled)
            {
                logWriter.WriteLine("TextBox.SetFontStyleItalic();");
            }
            editor.SetItalic();
        }

        void ITextEditor.ClearFontStyleBold()
        {
            if (loggingEnabled)
            {
                logWriter.WriteLine("TextBox.ClearFontStyleBold();");
            }
            editor.ClearBold();
        }

        void ITextEditor.ClearFontStyleItalic()
        {
            if (loggingEnabled)
            {
                logWriter.WriteLine("TextBox.ClearFontStyleItalic();");
            }
            editor.ClearItalic();
        }

        void ITextEditor.SetFontFaceName(string faceName)
        {
            if (loggingEnabled)
            {
                logWriter.WriteLine("TextBox.SetFontFaceName(\"{0}\");", faceName);
            }
            editor.SetFontName(faceName);
        }

        void ITextEditor.SetTextHeight(float height)
        {
            if (loggingEnabled)
            {
                logWriter.WriteLine("TextBox.SetTextHeight({0});", height);
            }
            editor.SetHeight(height);
        }

        void ITextEditor.SetScriptMode(TextScript script)
        {
            if (loggingEnabled)
            {
                logWriter.WriteLine("TextBox.SetScriptMode(SubscriptScale.{0});", script.ToString());
            }
            editor.SetScript(script);
        }

        void ITextEditor.SetSuperscriptScale(float scale)
        {
            if (loggingEnabled)
            {
                logWriter.WriteLine("TextBox.SetSuperscriptScale({0});", scale);
            }
            editor.SetSuperScriptHeightFactor(scale);
        }

        void ITextEditor.SetSuperscriptOffsetScale(float scale)
        {
            if (loggingEnabled)
            {
                logWriter.WriteLine("TextBox.SetSuperscriptOffsetScale({0});", scale);
            }
            editor.SetSuperScriptLengthFactor(scale);
        }

        void ITextEditor.SetSubscriptScale(float scale)
        {
            if (loggingEnabled)
            {
                logWriter.WriteLine("TextBox.SetSubscriptScale({0});", scale);
            }
            editor.SetSubScriptHeightFactor(scale);
        }

        void ITextEditor.SetSubscriptOffsetScale(float scale)
        {
            if (loggingEnabled)
            {
                logWriter.WriteLine("TextBox.SetSubscriptOffsetScale({0});", scale);
            }
            editor.SetSubScriptLengthFactor(scale);
        }

        void ITextEditor.SetCharacterRotation(float rotation)
        {
            if (loggingEnabled)
            {
                logWriter.WriteLine("TextBox.SetCharacterRotation({0});", rotation);
            }
            editor.SetRotation(rotation);
        }

        void ITextEditor.SetCharacterScaleX(float scale)
        {
            if (loggingEnabled)
            {
                logWriter.WriteLine("TextBox.SetCharacterScaleX({0});", scale);
            }
            editor.SetWidthFactor(scale);
        }

        void ITextEditor.SetCharacterScaleY(float scale)
        {
            if (loggingEnabled)
            {
                logWriter.WriteLine("TextBox.SetCharacterScaleY({0});", scale);
            }
            editor.SetScaleY(scale);
        }

        void ITextEditor.SetCharacterObliqueAngle(float angle)
        {
            if (loggingEnabled)
            {
                logWriter.WriteLine("TextBox.SetCharacterObliqueAngle({0});", angle);
            }
            editor.SetSlant(angle);
        }

        /// <summary>
        /// The character gap setter also runs RefreshScrollLayout afterwards, unlike the other
        /// character style setters.
        /// </summary>
        void ITextEditor.SetHorizontalCharGap(float gap)
        {
            if (loggingEnabled)
            {
                logWriter.WriteLine("TextBox.SetHorizontalCharGap({0});", gap);
            }
            editor.SetPitch(gap);
            RefreshScrollLayout();
        }

        void ITextEditor.SetBackwardCharacter(bool enabled)
        {
            if (loggingEnabled)
            {
                logWriter.WriteLine("TextBox.SetBackwardCharacter(String.{0}());", enabled.ToString().ToLower(CultureInfo.InvariantCulture));
            }
            editor.SetMirrored(enabled);
        }

        void ITextEditor.SetUpsideDownCharacter(bool enabled)
        {
            if (loggingEnabled)
            {
                logWriter.WriteLine("TextBox.SetUpsideDownCharacter(String.{0}());", enabled.ToString().ToLower(CultureInfo.InvariantCulture));
            }
            editor.SetUpsideDown(enabled);
        }

        void ITextEditor.SetAutoKerning(bool enabled)
        {
            if (loggingEnabled)
            {
                logWriter.WriteLine("TextBox.SetAutoKerning(String.{0}());", enabled.ToString().ToLower(CultureInfo.InvariantCulture));
            }
            editor.SetAutoKerning(enabled);
        }

        void ITextEditor.SetIncludeBorder(bool enabled)
        {
            if (loggingEnabled)
            {
                logWriter.WriteLine("TextBox.SetIncludeBorder(String.{0}());", enabled.ToString().ToLower(CultureInfo.InvariantCulture));
            }
            editor.SetIncludeBorder(enabled);
        }

        void ITextEditor.SetMarkingOrder(MarkingOrder order)
        {
            if (loggingEnabled)
            {
                logWriter.WriteLine("TextBox.SetMarkingOrder({0});", (int)order);
            }
            editor.SetMarkingOrder(order);
        }

        /// <summary>
        /// The setter is a no-op when the zoom is unchanged. Otherwise the view is re-set at the
        /// new zoom with the same origin, and the scroll ranges, which are in pixels, are
        /// recomputed from the last content size.
        /// </summary>
        float ITextEditor.ZoomFactor
        {
            get
            {
                return canvas.ZoomFactor;
            }
            set
            {
                if (canvas.ZoomFactor != value)
                {
                    if (loggingEnabled)
                    {
                        logWriter.WriteLine("TextBox.ZoomFactor= {0}F;", value);
                    }
                    float left = canvas.ViewLeft;
                    float top = canvas.ViewTop;
                    ((ITextEditorHost)this).UpdateOrigin(value, canvas.ViewLeft, canvas.ViewTop);
                    ((ITextEditorHost)this).SetContentBounds(left, top, contentWidth, contentHeight);
                    canvas.Refresh();
                    ruler.Refresh();
                }
            }
        }

        float ITextEditor.TextBoxWidth
        {
            get
            {
                return editor.FrameWidth;
            }
            set
            {
                if (loggingEnabled)
                {
                    logWriter.WriteLine("TextBox.TextBoxWidth= {0}F;", value);
                }
                // The content width used for scrolling is at least the frame width, so the scroll
                // layout is refreshed after the change.
                editor.FrameWidth = value;
                RefreshScrollLayout();
            }
        }

        float ITextEditor.TextBoxHeight
        {
            get
            {
                return editor.FrameHeight;
            }
            set
            {
                if (loggingEnabled)
                {
                    logWriter.WriteLine("TextBox.TextBoxHeight= {0}F;", value);
                }
                editor.FrameHeight = value;
                RefreshScrollLayout();
            }
        }

        bool ITextEditor.WordWrappingState
        {
            get
            {
                return editor.WordWrap;
            }
            set
            {
                if (loggingEnabled)
                {
                    logWriter.WriteLine("TextBox.WordWrappingState= String.{0}();", value.ToString().ToLower(CultureInfo.InvariantCulture));
                }
                editor.WordWrap = value;
                RefreshScrollLayout();
            }
        }

        TextLineSpaceStyle ITextEditor.LineSpaceStyle
        {
            get
            {
                return editor.LineSpaceStyle;
            }
            set
            {
                if (loggingEnabled)
                {
                    logWriter.WriteLine("TextBox.LineSpaceStyle= String.{0}();", value.ToString().ToLower(CultureInfo.InvariantCulture));
                }
                // Line spacing changes do not refresh the scroll layout here.
                editor.LineSpaceStyle = value;
            }
        }

        float ITextEditor.LineSpace
        {
            get
            {
                return editor.LineSpaceFactor;
            }
            set
            {
                if (loggingEnabled)
                {
                    logWriter.WriteLine("TextBox.LineSpace= String.{0}();", value.ToString(CultureInfo.InvariantCulture).ToLower(CultureInfo.InvariantCulture));
                }
                editor.LineSpaceFactor = value;
            }
        }

        bool ITextEditor.ShowHatch
        {
            get
            {
                return editor.IncludeHatch;
            }
            set
            {
                if (loggingEnabled)
                {
                    logWriter.WriteLine("TextBox.ShowHatch= String.{0}();", value.ToString().ToLower(CultureInfo.InvariantCulture));
                }
                editor.IncludeHatch = value;
            }
        }

        int ITextEditor.VariableHighlightColor
        {
            get
            {
                return editor.HighlightColor;
            }
            set
            {
                if (loggingEnabled)
                {
                    logWriter.WriteLine("TextBox.VariableHighlightColor= String.{0}();", value.ToString(CultureInfo.InvariantCulture).ToLower(CultureInfo.InvariantCulture));
                }
                editor.HighlightColor = value;
            }
        }

        /// <summary>
        /// Start reports the selection anchor and end the caret index, with no reordering here.
        /// </summary>
        int ITextEditor.SelectionStart => editor.SelectionAnchor;

        int ITextEditor.SelectionEnd => editor.CaretIndex;

        TextHorizontalAlign ITextEditor.TextHorizontalAlign
        {
            get
            {
                return editor.HorizontalAlign;
            }
            set
            {
                if (loggingEnabled)
                {
                    logWriter.WriteLine("TextBox.TextHorizontalAlign= {0};", value);
                }
                editor.HorizontalAlign = value;
            }
        }

        TextVerticalAlign ITextEditor.TextVerticalAlign
        {
            get
            {
                return editor.VerticalAlign;
            }
            set
            {
                if (loggingEnabled)
                {
                    logWriter.WriteLine("TextBox.TextVerticalAlign= {0};", value);
                }
                editor.VerticalAlign = value;
            }
        }

        void ITextEditor.SetHatchPatterns(IEnumerable<HatchPattern> patterns)
        {
            if (loggingEnabled)
            {
                logWriter.WriteLine("TextBox.SetHatchPatterns();");
            }
            editor.SetHatchPatterns(patterns);
        }

        void ITextEditor.AddHatchPatterns(IEnumerable<HatchPattern> patterns)
        {
            if (loggingEnabled)
            {
                logWriter.WriteLine("TextBox.AddHatchPatterns();");
            }
            editor.AddHatchPatterns(patterns);
        }

        string ITextEditor.GenerateRtf()
        {
            return editor.GetRtf();
        }

        void ITextEditor.SetTextShape(IxtadorText text)
        {
            // After loading a shape, the typing settings for the next character are reset through
            // SynchronizeEditor.
            editor.Load(text);
            SynchronizeEditor();
        }

        void ITextEditor.SetTextShape(IxtadorPathText text)
        {
            editor.Load(text);
            SynchronizeEditor();
        }

        void ITextEditor.CopyToClipboard()
        {
            editor.Copy();
        }

        void ITextEditor.CutToClipboard()
        {
            editor.Cut();
        }

        void ITextEditor.PasteFromClipboard()
        {
            // Pasting also resets the typing settings; copy and cut do not.
            editor.Paste();
            SynchronizeEditor();
        }

        void ITextEditor.DeleteSelectedText()
        {
            editor.DeleteSelectedText();
        }

        void ITextEditor.InsertText(string text)
        {
            if (loggingEnabled)
            {
                logWriter.WriteLine("WindowsFormsApplication1.SendKeys(\"{0}\");", text);
            }
            editor.InsertText(text);
            SynchronizeEditor();
        }

        void ITextEditor.InsertRtfText(string rtf)
        {
            if (loggingEnabled)
            {
                logWriter.WriteLine("TextBox.InsertRtfText(\"{0}\");", rtf);
            }
            editor.InsertRtf(rtf);
            SynchronizeEditor();
        }

        void ITextEditor.InsertVariable(string name)
        {
            if (loggingEnabled)
            {
                logWriter.WriteLine("TextBox.InsertVariable(\"{0}\");", name);
            }
            editor.InsertVariable(name);
        }

        void ITextEditor.ClearAll()
        {
            if (loggingEnabled)
            {
                logWriter.WriteLine("TextBox.ClearAll();");
            }
            editor.Clear();
        }

        string ITextEditor.GetText()
        {
            return editor.GetText();
        }

        void ITextEditor.SetExtendedProperty(string name, object value)
        {
            if (loggingEnabled)
            {
                logWriter.WriteLine("TextBox.SetExtendedProperty({0},{1});", name, value);
            }
            editor.SetExtendedProperty(name, value);
        }

        void ITextEditor.Undo()
        {
            editor.Undo();
        }

        void ITextEditor.Redo()
        {
            editor.Redo();
        }

        /// <summary>
        /// The same flag decides whether carriage returns reach the editor from typing and from IME
        /// inserts.
        /// </summary>
        bool ITextEditor.EnableMultilineSupport
        {
            get
            {
                return multilineEnabled;
            }
            set
            {
                multilineEnabled = value;
                editor.Multiline = multilineEnabled;
            }
        }

        /// <summary>
        /// Both scroll bars are shown or hidden together.
        /// </summary>
        bool ITextEditor.ShowScrollBars
        {
            get
            {
                return showScrollBars;
            }
            set
            {
                showScrollBars = value;
                if (showScrollBars)
                {
                    vScrollBar.Show();
                    hScrollBar.Show();
                    hScrollBar.Visible = true;
                    vScrollBar.Visible = true;
                }
                else
                {
                    hScrollBar.Visible = false;
                    vScrollBar.Visible = false;
                }
            }
        }

        bool ITextEditor.ShowRuler
        {
            get
            {
                return showRuler;
            }
            set
            {
                showRuler = value;
                if (showRuler)
                {
                    ruler.Show();
                    ruler.Visible = true;
                }
                else
                {
                    ruler.Visible = false;
                }
            }
        }

        bool ITextEditor.ShowTextBoxBoundary
        {
            get
            {
                return showTextBoxBoundary;
            }
            set
            {
                showTextBoxBoundary = value;
                editor.ShowFrame = showTextBoxBoundary;
            }
        }

        /// <summary>
        /// Only the canvas scale changes; nothing is repainted or relaid out here.
        /// </summary>
        void ITextEditor.SetUnitScaleFactor(float factor)
        {
            canvas.UnitScale = factor;
        }

        void ITextEditor.SelectAll()
        {
            if (loggingEnabled)
            {
                logWriter.WriteLine("TextBox.SelectAll();");
            }
            editor.SelectAll();
        }

        void ITextEditor.DeselectAll()
        {
            if (loggingEnabled)
            {
                logWriter.WriteLine("TextBox.DeselectAll();");
            }
            // Deselecting is done by moving the caret to the start of the text.
            editor.MoveToStart();
        }

        void ITextEditor.ClearUndoRedoStackAndNextCharacterSettings()
        {
            // Typing settings are reset before the undo and redo history is cleared.
            SynchronizeEditor();
            editor.UndoStack.ClearUndoRedoStack();
        }

        void ITextEditor.SetLastFoundVariableAsVariable()
        {
            editor.ConvertToVariable();
        }

        string ITextEditor.GetSelectedText()
        {
            if (loggingEnabled)
            {
                logWriter.WriteLine("TextBox.GetSelectedText();");
            }
            return editor.GetSelectedText();
        }

        ReadOnlyCollection<CharacterSetting> ITextEditor.GetCharacterList()
        {
            if (loggingEnabled)
            {
                logWriter.WriteLine("TextBox.GetCharacterList();");
            }
            return editor.GetCharacters();
        }

        /// <summary>
        /// Edits made until StopUndoRedoGrouping form one undo action named by name; the two calls
        /// are meant to be paired.
        /// </summary>
        void ITextEditor.StartUndoRedoGrouping(string name)
        {
            if (loggingEnabled)
            {
                logWriter.WriteLine("TextBox.StartUndoRedoGrouping();");
            }
            editor.BeginStyleAction(name);
        }

        void ITextEditor.StopUndoRedoGrouping()
        {
            if (loggingEnabled)
            {
                logWriter.WriteLine("TextBox.StopUndoRedoGrouping();");
            }
            editor.EndStyleAction();
        }

        void ITextEditorHost.Redraw()
        {
            canvas.Refresh();
        }

        /// <summary>
        /// Returns the fixed default, not the live canvas zoom, which Scale reports.
        /// </summary>
        float ITextEditorHost.Zoom => defaultScale;

        /// <summary>
        /// Moves the canvas view and repaints the ruler so its scale matches the new origin.
        /// </summary>
        void ITextEditorHost.UpdateOrigin(float zoomFactor, float left, float top)
        {
            canvas.SetView(zoomFactor, left, top);
            ruler.Refresh();
        }

        float ITextEditorHost.OffsetX => canvas.ViewLeft;

        float ITextEditorHost.OffsetY => canvas.ViewTop;

        float ITextEditorHost.Scale => canvas.ZoomFactor;

        float ITextEditorHost.ViewLeft => canvas.ViewLeft;

        float ITextEditorHost.ViewTop => canvas.ViewTop;

        /// <summary>
        /// The view bottom is below ViewTop because y grows upward; with ViewTop 0 and a canvas
        /// height of 100 units, ViewBottom is -100.
        /// </summary>
        float ITextEditorHost.ViewBottom => canvas.ViewTop - PixelsToUnits(canvas.Height);

        float ITextEditorHost.ViewRight => canvas.ViewLeft + PixelsToUnits(canvas.Width);

        /// <summary>
        /// The editor reports its content extent here; see UpdateScrollBars.
        /// </summary>
        void ITextEditorHost.SetContentBounds(float left, float top, float width, float height)
        {
            UpdateScrollBars(left, top, width, height);
        }

        void ITextEditorHost.EnsureVisible(float x1, float y1, float x2, float y2)
        {
            ScrollIntoView(x1, y1, x2, y2);
        }

        void ITextEditorHost.OnCursorSettingChanged(CursorSetting setting)
        {
            // Raised only when there are subscribers; the args wrap the setting reported by the
            // editor.
            if (CursorSettingChanged != null)
            {
                CursorSettingChangedEventArgs e = new CursorSettingChangedEventArgs(setting);
                CursorSettingChanged(this, e);
            }
        }

        void ITextEditorHost.OnVariableDetected(VariableSetting setting)
        {
            if (VariableFoundEventHandler != null)
            {
                VariableSettingEventArgs e = new VariableSettingEventArgs(setting);
                VariableFoundEventHandler(this, e);
            }
        }

        /// <summary>
        /// Converts a pixel count to document units through the canvas.
        /// </summary>
        float ITextEditorHost.GetLineStart(int pixels)
        {
            return PixelsToUnits(pixels);
        }

        float ITextEditorHost.UnitsToPixels(float units)
        {
            return UnitsToPixels(units);
        }

        float ITextEditorHost.UnitScale => canvas.UnitScale;

        float ITextEditorHost.PixelScale => 96f;

        /// <summary>
        /// Disposes the component container and the editor on explicit disposal only.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                if (editor != null)
                {
                    editor.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the ruler, scroll bars and canvas and wires their events. The scroll bars start
        /// with Maximum 0 and LargeChange 1 until UpdateScrollBars sets real ranges. WinForms docks
        /// the last-added control first, so the vertical bar, horizontal bar and ruler take their
        /// edges before the canvas fills the rest. Key, focus and load handlers are attached to the
        /// control itself.
        /// </summary>
        private void InitializeComponent()
        {
            ruler = new PictureBox();
            hScrollBar = new HScrollBar();
            vScrollBar = new VScrollBar();
            canvas = new RichTextBoxCanvas();
            ((ISupportInitialize)ruler).BeginInit();
            SuspendLayout();
            // 
            // ruler
            // 
            ruler.BackColor = Color.Transparent;
            ruler.Dock = DockStyle.Top;
            ruler.Location = new Point(0, 0);
            ruler.Name = "ruler";
            ruler.Size = new Size(533, 28);
            ruler.TabIndex = 1;
            ruler.TabStop = false;
            ruler.MouseMove += OnRulerMouseMove;
            ruler.VisibleChanged += OnRulerVisibleChanged;
            ruler.MouseDown += OnRulerMouseDown;
            ruler.Paint += OnRulerPaint;
            ruler.MouseUp += OnRulerMouseUp;
            // 
            // hScrollBar
            // 
            hScrollBar.Dock = DockStyle.Bottom;
            hScrollBar.LargeChange = 1;
            hScrollBar.Location = new Point(0, 410);
            hScrollBar.Maximum = 0;
            hScrollBar.Name = "hScrollBar";
            hScrollBar.Size = new Size(533, 16);
            hScrollBar.TabIndex = 3;
            hScrollBar.Scroll += OnHorizontalScroll;
            // 
            // vScrollBar
            // 
            vScrollBar.Dock = DockStyle.Right;
            vScrollBar.LargeChange = 1;
            vScrollBar.Location = new Point(533, 0);
            vScrollBar.Maximum = 0;
            vScrollBar.Name = "vScrollBar";
            vScrollBar.Size = new Size(16, 426);
            vScrollBar.TabIndex = 4;
            vScrollBar.Scroll += OnVerticalScroll;
            // 
            // canvas
            // 
            canvas.Cursor = Cursors.IBeam;
            canvas.Dock = DockStyle.Fill;
            canvas.Location = new Point(0, 28);
            canvas.Name = "vA";
            canvas.Size = new Size(533, 382);
            canvas.TabIndex = 0;
            canvas.TabStop = false;
            canvas.ViewLeft = 0f;
            canvas.ViewTop = 0f;
            canvas.ZoomFactor = 1f;
            canvas.Paint += OnCanvasPaint;
            canvas.VisibleChanged += OnCanvasVisibleChanged;
            canvas.MouseMove += OnCanvasMouseMove;
            canvas.MouseDown += OnCanvasMouseDown;
            canvas.MouseUp += OnCanvasMouseUp;
            // 
            // RichTextBox
            // 
            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            base.Controls.Add(canvas);
            base.Controls.Add(ruler);
            base.Controls.Add(hScrollBar);
            base.Controls.Add(vScrollBar);
            DoubleBuffered = true;
            Name = "RichTextBox";
            base.Size = new System.Drawing.Size(549, 426);
            Leave += OnControlLeave;
            KeyPress += OnControlKeyPress;
            Enter += OnControlEnter;
            Load += OnControlLoad;
            KeyDown += OnControlKeyDown;
            ((ISupportInitialize)ruler).EndInit();
            ResumeLayout(false);
        }

        /// <summary>
        /// A pair of integer coordinates; ToString writes them as "x,y" in the invariant culture,
        /// so X 3 and Y 4 give "3,4".
        /// </summary>
        private class Position
        {
            private int x;

            private int y;

            public int Y
            {
                get
                {
                    return y;
                }
                set
                {
                    y = value;
                }
            }

            public int X
            {
                get
                {
                    return x;
                }
                set
                {
                    x = value;
                }
            }

            public override string ToString()
            {
                object[] args = new object[2]
                {
                    x,
                    y
                };
                return string.Format(CultureInfo.InvariantCulture, "{0},{1}", args);
            }
        }
    }
}
