/*
 * Keeps an editable run of formatted entries, each either one character or a whole variable token,
 * and turns it into a native text layout used for drawing, caret placement and hit testing. Caret
 * and anchor are counted in cursor units, where a variable takes as many units as its id has
 * characters, and small helpers convert between these units and list positions. Most edits follow
 * one order: open an undo action, snapshot the entries, change the list, rebuild the layout with
 * UpdateLayout, refresh the caret from the new cursor positions, then close the action with a
 * command holding the before and after snapshots. Undo and redo write back through the
 * ITextEditorState methods, and the stack's after-events then trigger a fresh layout. Keyboard,
 * mouse, clipboard and RTF loading all feed this same list and layout cycle.
 */
using Ixtador.Forms.Cad.TextEditor;
using Ixtador.Framework;
using Ixtador.Framework.Hatch;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Text;
using Ixtador.Framework.UndoRedo;
using Ixtador.Framework.Util;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Text;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace Ixtador.Forms.Editors
{
	/// <summary>
	/// Registers itself as the target of its own undo stack and implements ITextEditorState, whose
	/// Restore methods set entries, selection and paragraph state without laying out; OnUndoDone
	/// and OnRedoDone relayout afterwards.
	/// </summary>
	internal sealed class TextEditorEngine : ITextEditorState, IDisposable
	{
		/// <summary>
		/// Glyph data from the last layout pass, handed unchanged to DrawGlyphs; starts empty.
		/// </summary>
		private int[] glyphs;

		/// <summary>
		/// One entry per plain character or per whole variable token, in text order; each entry
		/// carries its own formatting and, created on first use, a TypingSetting that text typed
		/// right after it copies.
		/// </summary>
		private List<CharacterSetting> characters;

		/// <summary>
		/// Fixed end of the selection while Shift extends it, in cursor units like caretIndex;
		/// equal to caretIndex when nothing is selected.
		/// </summary>
		private int selectionAnchor;

		/// <summary>
		/// Caret in cursor units: a plain character counts 1 and a variable counts its VariableId
		/// length, so it indexes cursorPositions, not characters. Moves keep it between 0 and
		/// cursorPositions.Length - 1.
		/// </summary>
		private int caretIndex;

		/// <summary>
		/// Sixteen floats filled by GetGlyphs; the first eight are treated as four x,y pairs
		/// describing the text extent and are replaced with caret points when any of them is NaN.
		/// </summary>
		private float[] bounds;

		/// <summary>
		/// One entry per cursor unit from the last layout, each with its X1/Y1/X2/Y2 segment,
		/// baseline and line-start flag; empty until the first layout.
		/// </summary>
		private CursorPosition[] cursorPositions;

		/// <summary>
		/// Formatting used at caret 0 and in empty text. GetCurrentSetting returns this very
		/// object, so formatting applied at the start edits it in place.
		/// </summary>
		private CharacterSetting defaultSetting;

		/// <summary>
		/// Copy of cursorPositions[caretIndex], or a default caret when that index is out of range;
		/// only UpdateCaret refreshes it.
		/// </summary>
		private CursorPosition caret;

		/// <summary>
		/// Blink phase flipped by the blink timer; DrawCaret draws nothing while it is false.
		/// </summary>
		private bool caretVisible;

		private Timer blinkTimer;

		private float frameWidth;

		private float frameHeight;

		private TextHorizontalAlign horizontalAlign;

		private TextVerticalAlign verticalAlign;

		private bool wordWrap;

		private List<float> tabPositions;

		private float lineSpaceFactor;

		private TextLineSpaceStyle lineSpaceStyle;

		private bool includeHatch;

		/// <summary>
		/// True from OnMouseDown until OnMouseUp; OnMouseMove moves the caret only while it is set
		/// and the left button is down.
		/// </summary>
		private bool dragging;

		private IxtadorPoint dragStart;

		private ITextEditorHost host;

		/// <summary>
		/// Filled by reference from the native Layout call; its negation, clamped to zero or more,
		/// becomes the content top passed to the host.
		/// </summary>
		private float layoutHeight;

		/// <summary>
		/// Ascent and descent per laid-out line, indexed by a line number counted from the
		/// line-start flags in cursorPositions.
		/// </summary>
		private CharacterLineGapInfo[] lineGaps;

		/// <summary>
		/// Layout-space point that the scroll timer brings into view while a drag runs past the
		/// view edges.
		/// </summary>
		private IxtadorPoint scrollTarget = new IxtadorPoint();

		/// <summary>
		/// Acts as a one-shot: OnMouseMove enables it, and each tick scrolls once and disables it
		/// again.
		/// </summary>
		private Timer scrollTimer = new Timer();

		private UndoRedoStack undoStack;

		/// <summary>
		/// Groups this editor's changes in the undo stack; passed to every BeginChangeAction call.
		/// </summary>
		private int actionId;

		/// <summary>
		/// Value the undo stack returned when this instance registered; every recorded command
		/// carries it.
		/// </summary>
		private int targetId;

		private bool showFrame;

		/// <summary>
		/// List index of the '&lt;' matched by the last DetectVariable run; -1 from construction
		/// and reset before each detection after typing. ConvertToVariable reads it.
		/// </summary>
		private int variableStart;

		private int highlightColor;

		private bool multiline;

		/// <summary>
		/// True between BeginStyleAction and EndStyleAction; Paste then skips opening its own outer
		/// undo action.
		/// </summary>
		private bool styleActionOpen;

		private bool disposed;

		public bool IncludeHatch
		{
			get
			{
				return includeHatch;
			}
			set
			{
				// Relayouts because ApplySettingChanges sends hatch patterns to the native layout
				// only while this flag is set; no undo step is recorded.
				includeHatch = value;
				RefreshLayout();
			}
		}

		public TextHorizontalAlign HorizontalAlign
		{
			get
			{
				return horizontalAlign;
			}
			set
			{
				// The equality check means re-setting the same value records nothing. The field
				// changes before RefreshLayout so the new layout reads it, and the command stores
				// old and new values so undo can restore the old one through RestoreState.
				if (horizontalAlign != value)
				{
					ActionToken actionToken = undoStack.BeginChangeAction(ActionId, "Horizontal Alignment");
					ICommand command = new TextStateCommand(TargetId, TextStateProperty.TextInitHorizontalAlign, horizontalAlign, value);
					horizontalAlign = value;
					RefreshLayout();
					EnsureVisible(caret.X1, caret.Y1, caret.X2, caret.Y2);
					actionToken.AddCommand(command);
					undoStack.EndAction(actionToken);
				}
			}
		}

		public TextVerticalAlign VerticalAlign
		{
			get
			{
				return verticalAlign;
			}
			set
			{
				// Same steps as the horizontal setter: one undo step per real change, with the
				// layout rebuilt before the caret is scrolled into view.
				if (verticalAlign != value)
				{
					ActionToken actionToken = undoStack.BeginChangeAction(ActionId, "Vertical Alignment");
					ICommand command = new TextStateCommand(TargetId, TextStateProperty.TextInitVerticalAlign, verticalAlign, value);
					verticalAlign = value;
					RefreshLayout();
					EnsureVisible(caret.X1, caret.Y1, caret.X2, caret.Y2);
					actionToken.AddCommand(command);
					undoStack.EndAction(actionToken);
				}
			}
		}

		/// <summary>
		/// Returns the live list, so a caller that edits it changes the layout only at the next
		/// UpdateLayout, which reads it each time.
		/// </summary>
		public List<float> TabPositions => tabPositions;

		public TextLineSpaceStyle LineSpaceStyle
		{
			get
			{
				return lineSpaceStyle;
			}
			set
			{
				// Besides the undo step, the caret is refreshed again after the action closes and
				// then scrolled into view.
				if (lineSpaceStyle != value)
				{
					ActionToken actionToken = undoStack.BeginChangeAction(ActionId, "Line Space Style");
					ICommand command = new TextStateCommand(TargetId, TextStateProperty.TextInitLineSpaceStyle, lineSpaceStyle, value);
					lineSpaceStyle = value;
					RefreshLayout();
					actionToken.AddCommand(command);
					undoStack.EndAction(actionToken);
					UpdateCaret();
					EnsureVisible(caret.X1, caret.Y1, caret.X2, caret.Y2);
				}
			}
		}

		public float LineSpaceFactor
		{
			get
			{
				return lineSpaceFactor;
			}
			set
			{
				// Compared with exact float equality; unlike the style setter it does not scroll
				// the caret into view afterwards.
				if (lineSpaceFactor != value)
				{
					ActionToken actionToken = undoStack.BeginChangeAction(ActionId, "Line Space Factor");
					ICommand command = new TextStateCommand(TargetId, TextStateProperty.TextInitLineSpaceFactor, lineSpaceFactor, value);
					lineSpaceFactor = value;
					RefreshLayout();
					actionToken.AddCommand(command);
					undoStack.EndAction(actionToken);
				}
			}
		}

		public float FrameWidth
		{
			get
			{
				return frameWidth;
			}
			set
			{
				// Frame size changes relayout at once but record no undo step; RestoreState can
				// still set them through TextInitWidth and TextInitHeight.
				frameWidth = value;
				RefreshLayout();
			}
		}

		public float FrameHeight
		{
			get
			{
				return frameHeight;
			}
			set
			{
				frameHeight = value;
				RefreshLayout();
			}
		}

		public bool WordWrap
		{
			get
			{
				return wordWrap;
			}
			set
			{
				// Has no equality check, so assigning the current value still records an undo step
				// and rebuilds the layout.
				ActionToken actionToken = undoStack.BeginChangeAction(ActionId, "Word Wrap");
				ICommand command = new TextStateCommand(TargetId, TextStateProperty.TextInitWordWrap, wordWrap, value);
				wordWrap = value;
				RefreshLayout();
				actionToken.AddCommand(command);
				undoStack.EndAction(actionToken);
			}
		}

		public UndoRedoStack UndoStack => undoStack;

		public int ActionId => actionId;

		public int TargetId => targetId;

		public bool ShowFrame
		{
			get
			{
				return showFrame;
			}
			set
			{
				// Read only by Draw; a change triggers no relayout or redraw by itself.
				showFrame = value;
			}
		}

		public int HighlightColor
		{
			get
			{
				return highlightColor;
			}
			set
			{
				// Fill colour for variable tokens in DrawVariables; used from the next redraw on.
				highlightColor = value;
			}
		}

		public bool Multiline
		{
			set
			{
				// Write-only. Turning it off strips every stored '\n' entry; turning it on
				// restores nothing and only lets later input keep line breaks.
				multiline = value;
				if (!multiline)
				{
					// Walks backward so RemoveAt never shifts an index still to be visited; caret
					// and anchor are pulled left by one for each removed break at or before them.
					for (int num = characters.Count - 1; num >= 0; num--)
					{
						if (characters[num].Character == '\n')
						{
							if (caretIndex >= num)
							{
								caretIndex--;
							}
							if (selectionAnchor >= num)
							{
								selectionAnchor--;
							}
							characters.RemoveAt(num);
						}
					}
				}
				// Relayout, scroll and notification run even when the value did not change.
				RefreshLayout();
				EnsureVisible(caret.X1, caret.Y1, caret.X2, caret.Y2);
				NotifyCursorSetting();
				host.Redraw();
			}
		}

		public int SelectionAnchor => selectionAnchor;

		public int CaretIndex => caretIndex;

		public TextEditorEngine(ITextEditorHost host)
		{
			// The blink timer starts at once with a 500 ms period; the scroll timer is set to 100
			// ms but stays off until a drag needs it.
			this.host = host;
			bounds = new float[16];
			characters = new List<CharacterSetting>();
			glyphs = new int[0];
			cursorPositions = new CursorPosition[0];
			defaultSetting = new CharacterSetting();
			caret = default(CursorPosition);
			blinkTimer = new Timer();
			blinkTimer.Interval = 500;
			blinkTimer.Tick += OnBlinkTimerTick;
			blinkTimer.Enabled = true;
			frameWidth = 2f;
			frameHeight = 1.5f;
			tabPositions = new List<float>();
			wordWrap = true;
			lineSpaceStyle = TextLineSpaceStyle.Factor;
			lineSpaceFactor = 1f;
			dragStart = new IxtadorPoint();
			scrollTimer.Interval = 100;
			scrollTimer.Tick += OnScrollTimerTick;
			undoStack = new UndoRedoStack();
			// Keeps up to 10000 undo entries, and both after-events relayout because restoring
			// does not.
			undoStack.MaximumUndoEntriesInMemory = 10000;
			undoStack.AfterUndoAction += OnUndoDone;
			undoStack.AfterRedoAction += OnRedoDone;
			actionId = UndoRedoManager.GenerateId();
			targetId = undoStack.RegisterTarget(this);
			showFrame = true;
			// -1 means no '<'...'>' pair has been matched yet.
			variableStart = -1;
			highlightColor = EditorColors.Highlight;
			multiline = true;
		}

		/// <summary>
		/// Returns the formatting that new text at the caret should copy. At caret 0 or in empty
		/// text this is defaultSetting itself; otherwise it is the TypingSetting of the entry just
		/// left of the caret, created on first use as a clone of that entry. Because the live
		/// object comes back, the format setters change pending typing format by mutating the
		/// result.
		/// </summary>
		private CharacterSetting GetCurrentSetting()
		{
			if (characters.Count == 0)
			{
				return defaultSetting;
			}
			if (caretIndex == 0)
			{
				return defaultSetting;
			}
			// Caret at the end: the left neighbour is the last entry, so no index mapping is
			// needed.
			if (caretIndex == characters.Count)
			{
				CharacterSetting characterSetting = characters[characters.Count - 1];
				if (characterSetting.TypingSetting == null)
				{
					characterSetting.TypingSetting = characterSetting.Clone();
				}
				return characterSetting.TypingSetting;
			}
			// For plain text, caret k maps to entry k - 1, the one to its left; e.g. in "abc"
			// caret 2 gives 'b'.
			int num = GetCharacterIndex(caretIndex);
			CharacterSetting characterSetting2 = characters[num];
			if (characterSetting2.TypingSetting == null)
			{
				characterSetting2.TypingSetting = characterSetting2.Clone();
			}
			return characterSetting2.TypingSetting;
		}

		/// <summary>
		/// Backspace. With a selection it removes the selected range; otherwise it removes the
		/// whole entry left of the caret, so a variable goes in one keystroke. Either way the
		/// snapshots and the old and new selection are recorded as one Delete undo step.
		/// </summary>
		private void DeleteBackward()
		{
			if (selectionAnchor != caretIndex)
			{
				ActionToken actionToken = undoStack.BeginChangeAction(actionId, "Delete");
				List<CharacterSetting> before = CloneCharacters();
				int num = selectionAnchor;
				int num2 = caretIndex;
				DeleteSelection();
				UpdateLayout();
				UpdateCaret();
				RestartCaretBlink();
				EnsureVisible(caret.X1, caret.Y1, caret.X2, caret.Y2);
				List<CharacterSetting> after = CloneCharacters();
				ICommand command = new TextDeleteCommand(before, after, targetId, num, num2, selectionAnchor, caretIndex);
				actionToken.AddCommand(command);
				undoStack.EndAction(actionToken);
			}
			else
			{
				// Nothing lies left of caret 0.
				if (caretIndex <= 0)
				{
					return;
				}
				int num3 = GetCharacterIndex(caretIndex);
				if (num3 >= 0 && num3 < characters.Count)
				{
					ActionToken actionToken2 = undoStack.BeginChangeAction(actionId, "Delete");
					List<CharacterSetting> before2 = CloneCharacters();
					int num4 = selectionAnchor;
					int num5 = caretIndex;
					// The caret moves to where the removed entry began, computed before RemoveAt
					// while the entry still counts. E.g. with 'a' then a 4-unit variable and caret
					// 5, the variable is entry 1, starting at unit 1, so the caret becomes 1.
					caretIndex = GetCursorIndex(num3);
					characters.RemoveAt(num3);
					selectionAnchor = caretIndex;
					// Layout comes before the caret because UpdateCaret reads cursorPositions,
					// which reflect the removal only after UpdateLayout.
					UpdateLayout();
					UpdateCaret();
					RestartCaretBlink();
					EnsureVisible(caret.X1, caret.Y1, caret.X2, caret.Y2);
					List<CharacterSetting> after2 = CloneCharacters();
					ICommand command2 = new TextDeleteCommand(before2, after2, targetId, num4, num5, selectionAnchor, caretIndex);
					actionToken2.AddCommand(command2);
					undoStack.EndAction(actionToken2);
				}
			}
		}

		/// <summary>
		/// Delete key. With a selection it behaves like Backspace; otherwise it removes the entry
		/// right of the caret and leaves caretIndex where it is.
		/// </summary>
		private void DeleteForward()
		{
			if (selectionAnchor != caretIndex)
			{
				ActionToken actionToken = undoStack.BeginChangeAction(actionId, "Delete");
				List<CharacterSetting> before = CloneCharacters();
				int num = selectionAnchor;
				int num2 = caretIndex;
				DeleteSelection();
				UpdateLayout();
				UpdateCaret();
				RestartCaretBlink();
				EnsureVisible(caret.X1, caret.Y1, caret.X2, caret.Y2);
				List<CharacterSetting> after = CloneCharacters();
				ICommand command = new TextDeleteCommand(before, after, targetId, num, num2, selectionAnchor, caretIndex);
				actionToken.AddCommand(command);
				undoStack.EndAction(actionToken);
				return;
			}
			// The right-hand entry is the one after the caret's left neighbour, or entry 0 at the
			// start. E.g. in "abc" caret 1 gives GetCharacterIndex(1) + 1 = 1, the 'b'. At the end
			// it equals characters.Count and nothing is deleted.
			int num3 = 0;
			if (caretIndex != 0)
			{
				num3 = GetCharacterIndex(caretIndex) + 1;
			}
			if (num3 >= 0 && num3 < characters.Count)
			{
				ActionToken actionToken2 = undoStack.BeginChangeAction(actionId, "Delete");
				List<CharacterSetting> before2 = CloneCharacters();
				int num4 = selectionAnchor;
				int num5 = caretIndex;
				characters.RemoveAt(num3);
				selectionAnchor = caretIndex;
				UpdateLayout();
				UpdateCaret();
				RestartCaretBlink();
				EnsureVisible(caret.X1, caret.Y1, caret.X2, caret.Y2);
				List<CharacterSetting> after2 = CloneCharacters();
				ICommand command2 = new TextDeleteCommand(before2, after2, targetId, num4, num5, selectionAnchor, caretIndex);
				actionToken2.AddCommand(command2);
				undoStack.EndAction(actionToken2);
			}
		}

		/// <summary>
		/// Pushes every property of a fresh CharacterSetting.CreateDefault into the native layout,
		/// not the editor's defaultSetting. UpdateLayout then diffs entries against another
		/// CreateDefault instance, so only properties where an entry differs from these values are
		/// sent again.
		/// </summary>
		private static void ApplyDefaultSetting(IntPtr layout)
		{
			CharacterSetting characterSetting = CharacterSetting.CreateDefault();
			NativeTextLayout.ResetCharacterState(layout);
			NativeTextLayout.ClearHatchPatterns(layout);
			NativeTextLayout.SetFontName(layout, characterSetting.FontName);
			NativeTextLayout.SetFontStyle(layout, characterSetting.FontStyle);
			// The native side takes marking order only as on or off; every value except None is
			// sent as true.
			if (characterSetting.MarkingOrder != MarkingOrder.None)
			{
				NativeTextLayout.SetMarkingOrder(layout, true);
			}
			else
			{
				NativeTextLayout.SetMarkingOrder(layout, false);
			}
			NativeTextLayout.SetUnderscored(layout, characterSetting.IsUnderscored);
			if (characterSetting.IsVertical)
			{
				NativeTextLayout.EnableVertical(layout);
			}
			else
			{
				NativeTextLayout.DisableVertical(layout);
			}
			NativeTextLayout.SetPitch(layout, characterSetting.Pitch);
			NativeTextLayout.SetWidthFactor(layout, characterSetting.WidthFactor);
			NativeTextLayout.SetSlantRotation(layout, characterSetting.Slant, characterSetting.Rotation);
			NativeTextLayout.SetLineSpaceFactor(layout, characterSetting.LineSpaceFactor);
			if (characterSetting.Script == TextScript.NoScript)
			{
				NativeTextLayout.SetNormalScript(layout);
			}
			else if (characterSetting.Script == TextScript.Superscript)
			{
				NativeTextLayout.SetSuperScript(layout);
			}
			else if (characterSetting.Script == TextScript.Subscript)
			{
				NativeTextLayout.SetSubScript(layout);
			}
			NativeTextLayout.SetSuperScriptFactors(layout, characterSetting.SuperScriptHeightFactor, characterSetting.SuperScriptLengthFactor);
			NativeTextLayout.SetSubScriptFactors(layout, characterSetting.SubScriptHeightFactor, characterSetting.SubScriptLengthFactor);
			NativeTextLayout.SetHeight(layout, characterSetting.Height);
			if (characterSetting.IsMirrored)
			{
				NativeTextLayout.EnableMirror(layout);
			}
			else
			{
				NativeTextLayout.DisableMirror(layout);
			}
		}

		/// <summary>
		/// Moves the native layout's current formatting from applied to setting one property at a
		/// time. Before each change the pending text is flushed so it is laid out under the
		/// formatting it was collected with, and applied is updated alongside, so the next call
		/// only sends what differs from the previous entry. Returns true when any non-hatch
		/// property changed. E.g. for "ab" in one font then "c" in another, "ab" is flushed when
		/// "c" arrives and "c" waits in pending.
		/// </summary>
		private bool ApplySettingChanges(IntPtr layout, CharacterSetting applied, CharacterSetting setting, StringBuilder pending)
		{
			bool result = false;
			if (applied.FontName != setting.FontName)
			{
				FlushText(layout, pending);
				NativeTextLayout.SetFontName(layout, setting.FontName);
				applied.FontName = setting.FontName;
				result = true;
			}
			if (applied.Height != setting.Height)
			{
				FlushText(layout, pending);
				NativeTextLayout.AppendText(layout, pending.ToString());
				NativeTextLayout.SetHeight(layout, setting.Height);
				applied.Height = setting.Height;
				result = true;
			}
			if (applied.FontStyle != setting.FontStyle)
			{
				FlushText(layout, pending);
				NativeTextLayout.SetFontStyle(layout, setting.FontStyle);
				applied.FontStyle = setting.FontStyle;
				result = true;
			}
			if (applied.IsUnderscored != setting.IsUnderscored)
			{
				FlushText(layout, pending);
				NativeTextLayout.SetUnderscored(layout, setting.IsUnderscored);
				applied.IsUnderscored = setting.IsUnderscored;
				result = true;
			}
			if (applied.MarkingOrder != setting.MarkingOrder)
			{
				FlushText(layout, pending);
				if (setting.MarkingOrder != MarkingOrder.None)
				{
					NativeTextLayout.SetMarkingOrder(layout, true);
				}
				else
				{
					NativeTextLayout.SetMarkingOrder(layout, false);
				}
				applied.MarkingOrder = setting.MarkingOrder;
				result = true;
			}
			if (applied.IsVertical != setting.IsVertical)
			{
				FlushText(layout, pending);
				if (setting.IsVertical)
				{
					NativeTextLayout.EnableVertical(layout);
				}
				else
				{
					NativeTextLayout.DisableVertical(layout);
				}
				applied.IsVertical = setting.IsVertical;
				result = true;
			}
			if (applied.Pitch != setting.Pitch)
			{
				FlushText(layout, pending);
				NativeTextLayout.SetPitch(layout, setting.Pitch);
				applied.Pitch = setting.Pitch;
				result = true;
			}
			if (applied.WidthFactor != setting.WidthFactor)
			{
				FlushText(layout, pending);
				NativeTextLayout.SetWidthFactor(layout, setting.WidthFactor);
				applied.WidthFactor = setting.WidthFactor;
				result = true;
			}
			// Slant and rotation share one native call, so either branch sends both values from
			// setting.
			if (applied.Slant != setting.Slant)
			{
				FlushText(layout, pending);
				NativeTextLayout.SetSlantRotation(layout, setting.Slant, setting.Rotation);
				applied.Slant = setting.Slant;
				result = true;
			}
			if (applied.Rotation != setting.Rotation)
			{
				FlushText(layout, pending);
				NativeTextLayout.SetSlantRotation(layout, setting.Slant, setting.Rotation);
				applied.Rotation = setting.Rotation;
				result = true;
			}
			if (applied.LineSpaceFactor != setting.LineSpaceFactor)
			{
				FlushText(layout, pending);
				NativeTextLayout.SetLineSpaceFactor(layout, setting.LineSpaceFactor);
				applied.LineSpaceFactor = setting.LineSpaceFactor;
				result = true;
			}
			if (applied.Script != setting.Script)
			{
				FlushText(layout, pending);
				if (setting.Script == TextScript.NoScript)
				{
					NativeTextLayout.SetNormalScript(layout);
				}
				else if (setting.Script == TextScript.Superscript)
				{
					NativeTextLayout.SetSuperScript(layout);
				}
				else if (setting.Script == TextScript.Subscript)
				{
					NativeTextLayout.SetSubScript(layout);
				}
				applied.Script = setting.Script;
				result = true;
			}
			// The superscript and subscript factors also travel in pairs; a change to either
			// member resends its pair.
			if (applied.SuperScriptLengthFactor != setting.SuperScriptLengthFactor)
			{
				FlushText(layout, pending);
				NativeTextLayout.SetSuperScriptFactors(layout, setting.SuperScriptHeightFactor, setting.SuperScriptLengthFactor);
				applied.SuperScriptLengthFactor = setting.SuperScriptLengthFactor;
				result = true;
			}
			if (applied.SuperScriptHeightFactor != setting.SuperScriptHeightFactor)
			{
				FlushText(layout, pending);
				NativeTextLayout.SetSuperScriptFactors(layout, setting.SuperScriptHeightFactor, setting.SuperScriptLengthFactor);
				applied.SuperScriptHeightFactor = setting.SuperScriptHeightFactor;
				result = true;
			}
			if (applied.SubScriptLengthFactor != setting.SubScriptLengthFactor)
			{
				FlushText(layout, pending);
				NativeTextLayout.SetSubScriptFactors(layout, setting.SubScriptHeightFactor, setting.SubScriptLengthFactor);
				applied.SubScriptLengthFactor = setting.SubScriptLengthFactor;
				result = true;
			}
			if (applied.SubScriptHeightFactor != setting.SubScriptHeightFactor)
			{
				FlushText(layout, pending);
				NativeTextLayout.SetSubScriptFactors(layout, setting.SubScriptHeightFactor, setting.SubScriptLengthFactor);
				applied.SubScriptHeightFactor = setting.SubScriptHeightFactor;
				result = true;
			}
			if (applied.IsMirrored != setting.IsMirrored)
			{
				FlushText(layout, pending);
				if (setting.IsMirrored)
				{
					NativeTextLayout.EnableMirror(layout);
				}
				else
				{
					NativeTextLayout.DisableMirror(layout);
				}
				applied.IsMirrored = setting.IsMirrored;
				result = true;
			}
			// Hatch patterns take part only while includeHatch is set, are compared as lists by
			// HatchUtil and leave the returned flag alone; applied then holds the list reference
			// from setting.
			if (includeHatch)
			{
				List<HatchPattern> appliedPatterns = applied.HatchPatterns;
				List<HatchPattern> patterns = setting.HatchPatterns;
				if (!HatchUtil.IsPatternListsEqual(appliedPatterns, patterns))
				{
					FlushText(layout, pending);
					NativeTextLayout.ClearHatchPatterns(layout);
					NativeTextLayout.SetHatchPatterns(layout, setting.HatchPatterns);
					applied.HatchPatterns = setting.HatchPatterns;
				}
			}
			return result;
		}

		/// <summary>
		/// Sends any collected text to the native layout and empties the builder; an empty builder
		/// sends nothing.
		/// </summary>
		private static void FlushText(IntPtr layout, StringBuilder pending)
		{
			if (pending.Length > 0)
			{
				string text = pending.ToString();
				NativeTextLayout.AppendText(layout, text);
				pending.Remove(0, pending.Length);
			}
		}

		/// <summary>
		/// Shows the caret at once and restarts the timer, so the next blink toggle comes a full
		/// interval after a keystroke or click.
		/// </summary>
		private void RestartCaretBlink()
		{
			caretVisible = true;
			blinkTimer.Enabled = false;
			blinkTimer.Enabled = true;
		}

		/// <summary>
		/// Left arrow. Without Shift an existing selection collapses to its left end instead of
		/// moving one unit; with Shift the caret moves one unit and the anchor stays.
		/// Control.ModifierKeys reads the live keyboard state, not modifiers stored in an event.
		/// </summary>
		private void MoveLeft()
		{
			if ((Control.ModifierKeys & Keys.Shift) == 0 && selectionAnchor != caretIndex)
			{
				caretIndex = Math.Min(selectionAnchor, caretIndex);
			}
			else
			{
				caretIndex--;
			}
			if (caretIndex < 0)
			{
				caretIndex = 0;
			}
			// Keeps the caret off a variable's inner units: with 'a' followed by a 4-unit
			// variable, caret 4 snaps back to 1.
			caretIndex = SnapBackward(caretIndex);
			if ((Control.ModifierKeys & Keys.Shift) == 0)
			{
				selectionAnchor = caretIndex;
			}
			UpdateCaret();
			RestartCaretBlink();
			// Scrolls with the baseline rather than Y1 as the second coordinate, as the
			// right-arrow move does too.
			EnsureVisible(caret.X1, caret.Baseline, caret.X2, caret.Y2);
		}

		/// <summary>
		/// Right arrow, mirroring the left move: collapses to the right end without Shift,
		/// otherwise moves one unit. The caret is clamped to the last cursor position and then
		/// pushed to the end of any variable it landed inside.
		/// </summary>
		private void MoveRight()
		{
			if ((Control.ModifierKeys & Keys.Shift) == 0 && selectionAnchor != caretIndex)
			{
				caretIndex = Math.Max(selectionAnchor, caretIndex);
			}
			else
			{
				caretIndex++;
			}
			if (caretIndex > cursorPositions.Length - 1)
			{
				caretIndex = cursorPositions.Length - 1;
			}
			// Covers an empty layout, where cursorPositions.Length - 1 is -1.
			if (caretIndex < 0)
			{
				caretIndex = 0;
			}
			caretIndex = SnapForward(caretIndex);
			if ((Control.ModifierKeys & Keys.Shift) == 0)
			{
				selectionAnchor = caretIndex;
			}
			UpdateCaret();
			RestartCaretBlink();
			EnsureVisible(caret.X1, caret.Baseline, caret.X2, caret.Y2);
		}

		private void EnsureVisible(float left, float top, float right, float bottom)
		{
			// Takes layout coordinates and hands the host view coordinates, each divided by zoom.
			host.EnsureVisible(ToView(left), ToView(top), ToView(right), ToView(bottom));
		}

		/// <summary>
		/// Up arrow. Starts from the left end of the selection, keeps its x and looks for the
		/// position on the line above whose x is nearest. On the first line nothing is found and
		/// the caret stays.
		/// </summary>
		private void MoveUp()
		{
			if (cursorPositions.Length == 0)
			{
				return;
			}
			int num = Math.Min(selectionAnchor, caretIndex);
			float x = cursorPositions[num].X1;
			bool flag = false;
			float num2 = float.PositiveInfinity;
			int num3 = -1;
			// Walking backward, the first line start seen ends the current line; only positions
			// after that, on the line above, are candidates, and that line's own start is checked
			// before the scan stops.
			for (int num4 = num; num4 >= 0; num4--)
			{
				if (flag)
				{
					if (Math.Abs(cursorPositions[num4].X1 - x) < num2)
					{
						num3 = num4;
						num2 = Math.Abs(cursorPositions[num4].X1 - x);
					}
					if (cursorPositions[num4].IsLineStart)
					{
						break;
					}
				}
				if (cursorPositions[num4].IsLineStart)
				{
					flag = true;
				}
			}
			// The nearest position may lie inside a variable, so both neighbouring boundaries are
			// tried and the closer x wins; a tie picks the forward one.
			if (num3 != -1)
			{
				int num5 = SnapBackward(num3);
				int num6 = SnapForward(num3);
				num3 = ((!(Math.Abs(cursorPositions[num5].X1 - x) < Math.Abs(cursorPositions[num6].X1 - x))) ? num6 : num5);
				caretIndex = num3;
				if ((Control.ModifierKeys & Keys.Shift) == 0)
				{
					selectionAnchor = num3;
				}
				UpdateCaret();
				EnsureVisible(caret.X1, caret.Y1, caret.X2, caret.Y2);
				RestartCaretBlink();
			}
		}

		/// <summary>
		/// Down arrow. From the right end of the selection, finds the position on the next line
		/// whose x is nearest, that line's first position included; on the last line nothing
		/// happens.
		/// </summary>
		private void MoveDown()
		{
			if (cursorPositions.Length == 0)
			{
				return;
			}
			int num = Math.Max(selectionAnchor, caretIndex);
			float x = cursorPositions[num].X1;
			bool flag = false;
			float num2 = float.PositiveInfinity;
			int num3 = -1;
			// The first line start met begins the line below and is itself a candidate; the next
			// line start ends the scan.
			for (int i = num + 1; i < cursorPositions.Length; i++)
			{
				if (flag)
				{
					if (cursorPositions[i].IsLineStart)
					{
						break;
					}
					if (Math.Abs(cursorPositions[i].X1 - x) < num2)
					{
						num3 = i;
						num2 = Math.Abs(cursorPositions[i].X1 - x);
					}
				}
				if (!flag && cursorPositions[i].IsLineStart)
				{
					if (Math.Abs(cursorPositions[i].X1 - x) < num2)
					{
						num3 = i;
						num2 = Math.Abs(cursorPositions[i].X1 - x);
					}
					flag = true;
				}
			}
			if (num3 != -1)
			{
				int num4 = SnapBackward(num3);
				int num5 = SnapForward(num3);
				num3 = ((!(Math.Abs(cursorPositions[num4].X1 - x) < Math.Abs(cursorPositions[num5].X1 - x))) ? num5 : num4);
				caretIndex = num3;
				if ((Control.ModifierKeys & Keys.Shift) == 0)
				{
					selectionAnchor = num3;
				}
				UpdateCaret();
				EnsureVisible(caret.X1, caret.Y1, caret.X2, caret.Y2);
				RestartCaretBlink();
			}
		}

		/// <summary>
		/// Home. Finds the last line start at or before the left end of the selection, then snaps
		/// forward so the caret does not stop inside a variable.
		/// </summary>
		private void MoveHome()
		{
			if (cursorPositions.Length == 0)
			{
				return;
			}
			int num = Math.Min(selectionAnchor, caretIndex);
			int num2 = 0;
			// num falls by one per position, so the loop covers positions 0 through the start
			// index; e.g. start 3 checks 0 to 3.
			for (int i = 0; i < cursorPositions.Length; i++)
			{
				if (num <= -1)
				{
					break;
				}
				num--;
				if (cursorPositions[i].IsLineStart)
				{
					num2 = i;
				}
			}
			num2 = SnapForward(num2);
			caretIndex = num2;
			if ((Control.ModifierKeys & Keys.Shift) == 0)
			{
				selectionAnchor = num2;
			}
			UpdateCaret();
			RestartCaretBlink();
			EnsureVisible(caret.X1, caret.Y1, caret.X2, caret.Y2);
		}

		/// <summary>
		/// End. Scans the positions after the right end of the selection from the back; the lowest
		/// line start found there begins the next line, and the caret goes one position before it.
		/// With no later line start it goes to the last position.
		/// </summary>
		private void MoveEnd()
		{
			if (cursorPositions.Length == 0)
			{
				return;
			}
			int num = Math.Max(selectionAnchor, caretIndex);
			int num2 = cursorPositions.Length - 1;
			// num rises by one per step, so the loop visits Length - 1 down to start + 1; e.g.
			// Length 10 and start 3 visits 9 through 4.
			for (int num3 = cursorPositions.Length - 1; num3 >= 0; num3--)
			{
				if (num > cursorPositions.Length - 2)
				{
					break;
				}
				num++;
				if (cursorPositions[num3].IsLineStart)
				{
					num2 = num3 - 1;
				}
			}
			num2 = SnapBackward(num2);
			caretIndex = num2;
			if ((Control.ModifierKeys & Keys.Shift) == 0)
			{
				selectionAnchor = num2;
			}
			UpdateCaret();
			RestartCaretBlink();
			EnsureVisible(caret.X1, caret.Y1, caret.X2, caret.Y2);
		}

		/// <summary>
		/// Returns the first entry boundary at or after index, in cursor units. Every unit is a
		/// boundary for plain characters, while a variable's inner units are skipped. E.g. 'a', a
		/// 4-unit variable and 'b' give boundaries 0, 1, 5 and 6, so 3 maps to 5; past the end the
		/// total length comes back.
		/// </summary>
		private int SnapForward(int index)
		{
			int num = 0;
			for (int i = 0; i < characters.Count && num < index; i++)
			{
				if (characters[i].IsVariable)
				{
					num += characters[i].VariableId.Length;
				}
				else
				{
					num++;
				}
			}
			return num;
		}

		/// <summary>
		/// Returns the last entry boundary at or before index: with the same entries 3 maps to 1,
		/// because the loop stops before adding a variable that would reach past index.
		/// </summary>
		private int SnapBackward(int index)
		{
			int num = 0;
			for (int i = 0; i < characters.Count && num < index; i++)
			{
				if (characters[i].IsVariable)
				{
					if (num + characters[i].VariableId.Length > index)
					{
						break;
					}
					num += characters[i].VariableId.Length;
				}
				else
				{
					num++;
				}
			}
			return num;
		}

		/// <summary>
		/// Maps a cursor position to the list index of the entry that ends at or past it, i.e. the
		/// entry to its left. Position 0 gives 0, which callers handle separately because no entry
		/// lies left of it, and a position past the text gives characters.Count. E.g. 'a', a 4-unit
		/// variable and 'b': positions 2 through 5 all give 1.
		/// </summary>
		private int GetCharacterIndex(int index)
		{
			if (index == 0)
			{
				return 0;
			}
			int num = 0;
			int i;
			for (i = 0; i < characters.Count; i++)
			{
				if (characters[i].IsVariable)
				{
					num += characters[i].VariableId.Length;
				}
				else
				{
					num++;
				}
				if (num >= index)
				{
					break;
				}
			}
			return i;
		}

		/// <summary>
		/// Copies the layout position for caretIndex into caret. When the layout is empty or the
		/// index lies past it, builds a vertical caret at the host's line start, running from y 0
		/// to minus 1.4 times the default height and marked as a line start.
		/// </summary>
		private void UpdateCaret()
		{
			if (cursorPositions.Length != 0 && caretIndex < cursorPositions.Length)
			{
				caret = cursorPositions[caretIndex];
				return;
			}
			float num = host.GetLineStart(1);
			caret.X1 = num;
			caret.Y1 = (0f - defaultSetting.Height) * 1.4f;
			caret.X2 = num;
			caret.Y2 = 0f;
			caret.IsLineStart = true;
		}

		private void OnBlinkTimerTick(object sender, EventArgs e)
		{
			// Each tick flips the blink phase and asks the host to repaint.
			caretVisible = !caretVisible;
			host.Redraw();
		}

		/// <summary>
		/// Rebuilds every layout result from scratch in a native layout created and destroyed
		/// within this call. Paragraph settings go in first, then the entries stream in as runs of
		/// equal formatting, and finally cursor positions, glyphs, bounds, line gaps and content
		/// size are read back and passed to the host. caretIndex and caret are left alone, so
		/// callers refresh the caret afterwards.
		/// </summary>
		private void UpdateLayout()
		{
			IntPtr layout = NativeTextLayout.Create();
			NativeTextLayout.Reset(layout);
			ApplyDefaultSetting(layout);
			NativeTextLayout.ResetCharacterState(layout);
			NativeTextLayout.SetWordWrap(layout, wordWrap);
			NativeTextLayout.SetFrameWidth(layout, frameWidth);
			NativeTextLayout.SetFrameHeight(layout, frameHeight);
			NativeTextLayout.SetTabPositions(layout, tabPositions.Count, tabPositions.ToArray());
			NativeTextLayout.SetHorizontalAlign(layout, horizontalAlign);
			NativeTextLayout.SetVerticalAlign(layout, verticalAlign);
			NativeTextLayout.SetLineSpaceStyle(layout, lineSpaceStyle);
			NativeTextLayout.SetLineSpaceFactor(layout, lineSpaceFactor);
			// Starts the diff from the same CreateDefault values the layout was just given.
			CharacterSetting applied = CharacterSetting.CreateDefault();
			StringBuilder pending = new StringBuilder();
			// One holder per entry with its text and marking order; a variable gives one holder
			// with its whole id.
			List<CharacterMarkingOrderHolder> markingOrders = new List<CharacterMarkingOrderHolder>();
			for (int j = 0; j < characters.Count; j++)
			{
				ApplySettingChanges(layout, applied, characters[j], pending);
				string text = string.Empty;
				// A variable is sent as the literal text of its id, so the layout treats it as
				// that many characters.
				if (characters[j].IsVariable)
				{
					text = characters[j].VariableId;
					pending.Append(characters[j].VariableId);
				}
				else
				{
					char character = characters[j].Character;
					text = character.ToString();
					pending.Append(characters[j].Character);
				}
				markingOrders.Add(new CharacterMarkingOrderHolder(text, characters[j].MarkingOrder));
			}
			// The last run has no later format change to flush it.
			FlushText(layout, pending);
			cursorPositions = NativeTextLayout.Layout(layout, ref layoutHeight);
			bounds = new float[16];
			glyphs = NativeTextLayout.GetGlyphs(layout, bounds, markingOrders);
			// Runs before any caret refresh, so NaN bounds fall back to whichever caret was
			// computed last.
			FixInvalidBounds();
			lineGaps = NativeTextLayout.GetLineGaps(layout);
			// Width spans from the first pair's x to the third pair's x; the left edge is clamped
			// to at most 0 and the top, the negated layout height, to at least 0, both in view
			// units.
			float num3 = bounds[4] - bounds[0];
			float num5 = ToView(bounds[0]);
			if (num5 > 0f)
			{
				num5 = 0f;
			}
			float num6 = ToView(0f - layoutHeight);
			if (num6 < 0f)
			{
				num6 = 0f;
			}
			float num4 = GetContentHeight();
			host.SetContentBounds(num5, num6, ToView(num3), ToView(num4));
			// Passes the host's own current scale and offsets back to it once the content bounds
			// have changed.
			host.UpdateOrigin(host.Scale, host.OffsetX, host.OffsetY);
			// Drawing and hit testing from here on use only the arrays and values read back above.
			NativeTextLayout.Reset(layout);
			NativeTextLayout.Destroy(layout);
		}

		private void FixInvalidBounds()
		{
			// When any of the first eight values is NaN, all eight become caret points: the first
			// two pairs take the caret's X2,Y2 end and the last two its X1,Y1 end, so the mouse
			// clamping that reads these slots has finite values.
			if (float.IsNaN(bounds[0]) || float.IsNaN(bounds[1]) || float.IsNaN(bounds[2]) || float.IsNaN(bounds[3]) || float.IsNaN(bounds[4]) || float.IsNaN(bounds[5]) || float.IsNaN(bounds[6]) || float.IsNaN(bounds[7]))
			{
				bounds[0] = caret.X2;
				bounds[1] = caret.Y2;
				bounds[2] = caret.X2;
				bounds[3] = caret.Y2;
				bounds[4] = caret.X1;
				bounds[5] = caret.Y1;
				bounds[6] = caret.X1;
				bounds[7] = caret.Y1;
			}
		}

		/// <summary>
		/// Returns the largest Y1 minus the smallest Y2 over all cursor positions, or 0 when there
		/// are none.
		/// </summary>
		private float GetContentHeight()
		{
			if (cursorPositions.Length != 0)
			{
				float num = float.PositiveInfinity;
				float num2 = float.NegativeInfinity;
				for (int i = 0; i < cursorPositions.Length; i++)
				{
					if (num > cursorPositions[i].Y2)
					{
						num = cursorPositions[i].Y2;
					}
					if (num2 < cursorPositions[i].Y1)
					{
						num2 = cursorPositions[i].Y1;
					}
				}
				return num2 - num;
			}
			return 0f;
		}

		private void NotifyCursorSetting()
		{
			// Pushes the formatting under the caret or across the selection to the host.
			CursorSetting cursorSetting = GetCursorSetting();
			host.OnCursorSettingChanged(cursorSetting);
		}

		/// <summary>
		/// Copies one entry's formatting into every cursor property. Bold and italic come from
		/// FontStyle flags, and the script modes from testing Script as flags. The hatch list is
		/// copied with ToList so the cursor setting does not share the entry's list.
		/// </summary>
		private static void FillCursorSetting(CursorSetting cursorSetting, CharacterSetting setting)
		{
			cursorSetting.FontFace = new CursorSettingFontFaceProperty(setting.FontName);
			cursorSetting.IsUnderscored = new CursorSettingProperty<bool>(setting.IsUnderscored);
			cursorSetting.IsVertical = new CursorSettingProperty<bool>(setting.IsVertical);
			cursorSetting.HorizontalCharGap = new CursorSettingProperty<float>(setting.Pitch);
			cursorSetting.CharacterScaleX = new CursorSettingProperty<float>(setting.WidthFactor);
			cursorSetting.CharacterObliqueAngle = new CursorSettingProperty<float>(setting.Slant);
			cursorSetting.CharacterRotation = new CursorSettingProperty<float>(setting.Rotation);
			cursorSetting.LineSpaceFactor = new CursorSettingProperty<float>(setting.LineSpaceFactor);
			cursorSetting.SuperscriptOffsetScale = new CursorSettingProperty<float>(setting.SuperScriptLengthFactor);
			cursorSetting.SuperscriptScale = new CursorSettingProperty<float>(setting.SuperScriptHeightFactor);
			cursorSetting.SubscriptOffsetScale = new CursorSettingProperty<float>(setting.SubScriptLengthFactor);
			cursorSetting.SubscriptScale = new CursorSettingProperty<float>(setting.SubScriptHeightFactor);
			cursorSetting.TextHeight = new CursorSettingProperty<float>(setting.Height);
			cursorSetting.BackwardCharacter = new CursorSettingProperty<bool>(setting.IsMirrored);
			cursorSetting.MarkingOrder = new CursorSettingProperty<MarkingOrder>(setting.MarkingOrder);
			cursorSetting.HatchPatternList = new CursorHatchSettingProperty(setting.HatchPatterns.ToList());
			cursorSetting.Extender = new CursorExtendedProperty(setting.PropertyExtender);
			cursorSetting.BoldCharacter = new CursorSettingProperty<bool>((setting.FontStyle & FontStyle.Bold) != 0);
			cursorSetting.ItalicCharacter = new CursorSettingProperty<bool>((setting.FontStyle & FontStyle.Italic) != 0);
			cursorSetting.SubscriptMode = new CursorSettingProperty<bool>((setting.Script & TextScript.Subscript) != 0);
			cursorSetting.SuperscriptMode = new CursorSettingProperty<bool>((setting.Script & TextScript.Superscript) != 0);
		}

		/// <summary>
		/// Sum of the cursor widths of the entries before index, i.e. where that entry starts;
		/// characters.Count gives the total length and a negative index gives 0. E.g. 'a', a 4-unit
		/// variable and 'b': entry 2 starts at 5.
		/// </summary>
		private int GetCursorIndex(int index)
		{
			int num = 0;
			for (int i = 0; i < index; i++)
			{
				if (characters[i].IsVariable)
				{
					num += characters[i].VariableId.Length;
				}
				else
				{
					num++;
				}
			}
			return num;
		}

		/// <summary>
		/// Tab key. Replaces the selection with a tab entry formatted like the caret position,
		/// inserted at list position caretIndex, as one Typing undo step. The layout is rebuilt
		/// before MoveRight because that move clamps against cursorPositions, which must already
		/// include the tab.
		/// </summary>
		private void InsertTab()
		{
			ActionToken actionToken = undoStack.BeginChangeAction(actionId, "Typing");
			List<CharacterSetting> before = CloneCharacters();
			int num = selectionAnchor;
			int num2 = caretIndex;
			DeleteSelection();
			CharacterSetting characterSetting = GetCurrentSetting().Clone();
			characterSetting.Character = '\t';
			int num3 = caretIndex;
			characters.Insert(num3, characterSetting);
			UpdateLayout();
			MoveRight();
			List<CharacterSetting> after = CloneCharacters();
			ICommand command = new TextEditCommand(before, after, targetId, num, num2, selectionAnchor, caretIndex);
			actionToken.AddCommand(command);
			undoStack.EndAction(actionToken);
		}

		/// <summary>
		/// Fills one rectangle per cursor step inside the selection, from a position's x to the
		/// next position's x, with the height of that line from GetLineExtent. A step whose next
		/// position starts a new line is skipped, so no band joins the end of one line to the start
		/// of the next.
		/// </summary>
		private void DrawSelection(ITextEditorGraphics graphics)
		{
			int num = selectionAnchor;
			int num2 = caretIndex;
			if (selectionAnchor > caretIndex)
			{
				num = caretIndex;
				num2 = selectionAnchor;
			}
			// Starts at -1 so the first line start makes it 0; it is updated before the skip below
			// so it is already right at the first selected step.
			int num3 = -1;
			for (int i = 0; i < cursorPositions.Length; i++)
			{
				if (cursorPositions[i].IsLineStart)
				{
					num3++;
				}
				// Both counters fall by one per position: num reaches 0 at the selection start and
				// num2 reaches -1 at its end. E.g. a selection from 1 to 3 fills steps 1-2 and 2-3
				// and returns at position 3.
				num2--;
				if (num != 0)
				{
					num--;
					continue;
				}
				if (num2 == -1)
				{
					return;
				}
				if (cursorPositions.Length > i + 1 && !cursorPositions[i + 1].IsLineStart)
				{
					CursorPosition cursorPosition = cursorPositions[i];
					CursorPosition cursorPosition2 = cursorPositions[i + 1];
					GetLineExtent(num3, cursorPosition.Baseline, out var top, out var bottom);
					// Corners go in as x1, bottom, x2, top, each converted to view units.
					graphics.FillRectangle(EditorColors.Foreground, ToView(cursorPosition.X1), ToView(bottom), ToView(cursorPosition2.X1), ToView(top));
				}
			}
		}

		/// <summary>
		/// Finds the top and bottom of a line around its baseline for hit testing and selection.
		/// With Factor, the bottom blends the next line's ascent and this line's descent by
		/// lineSpaceFactor. For example, with factor 1 the bottom is baseline + Descent. With
		/// Exactly (a fixed distance), the bottom is the baseline minus the zoomed factor plus the
		/// next line's ascent. Any other style gives a zero extent, so no hit can match.
		/// </summary>
		private void GetLineExtent(int line, float baseline, out float top, out float bottom)
		{
			if (lineSpaceStyle == TextLineSpaceStyle.Factor)
			{
				top = baseline + lineGaps[line].Ascent;
				// The last line has no following line to borrow an ascent from, so only its own
				// descent, still scaled by the factor, sets the bottom.
				if (line < lineGaps.Length - 1)
				{
					bottom = baseline + lineGaps[line + 1].Ascent * (1f - lineSpaceFactor) + lineGaps[line].Descent * lineSpaceFactor;
				}
				else
				{
					bottom = baseline + lineGaps[line].Descent * lineSpaceFactor;
				}
			}
			else if (lineSpaceStyle == TextLineSpaceStyle.Exactly)
			{
				top = baseline + lineGaps[line].Ascent;
				if (line < lineGaps.Length - 1)
				{
					bottom = baseline - FromView(lineSpaceFactor) + lineGaps[line + 1].Ascent;
				}
				else
				{
					bottom = baseline + lineGaps[line].Descent;
				}
			}
			else
			{
				bottom = 0f;
				top = 0f;
			}
		}

		private void DrawCaret(ITextEditorGraphics graphics)
		{
			// Draws only in the visible blink phase and only without a selection, at width 2, then
			// restores width 1.
			if (!caretVisible || selectionAnchor != caretIndex)
			{
				return;
			}
			float num = host.GetLineStart(1);
			graphics.SetLineWidth(2);
			if (cursorPositions.Length != 0)
			{
				// A caret at x 0 is offset by the host's line start; any other x is drawn as laid
				// out.
				if (caret.X1 == 0f)
				{
					graphics.DrawLine(EditorColors.Foreground, num + ToView(caret.X1), ToView(caret.Y1), num + ToView(caret.X2), ToView(caret.Y2));
				}
				else
				{
					graphics.DrawLine(EditorColors.Foreground, ToView(caret.X1), ToView(caret.Y1), ToView(caret.X2), ToView(caret.Y2));
				}
			}
			else
			{
				// Empty layout: the same default caret shape UpdateCaret builds, placed at the
				// host's line start.
				graphics.DrawLine(EditorColors.Foreground, num, (0f - defaultSetting.Height) * 1.4f, num, 0f);
			}
			graphics.SetLineWidth(1);
		}

		/// <summary>
		/// Handles formatting events from RtfParser. Per-character properties go into the live
		/// object from GetCurrentSetting, so the next appended run clones them; paragraph
		/// properties set fields directly, with no undo step and no relayout. Keys without a case
		/// are ignored.
		/// </summary>
		private void OnTextStateChanged(object sender, TextStateChangeEventArgs e)
		{
			TextStateProperty property = e.Property;
			object value = e.Value;
			CharacterSetting characterSetting = GetCurrentSetting();
			switch (property)
			{
			case TextStateProperty.TextCurrentFont:
				characterSetting.FontName = (string)value;
				break;
			case TextStateProperty.TextCurrentFontStyle:
				characterSetting.FontStyle = (FontStyle)value;
				break;
			case TextStateProperty.TextCurrentIsUnderscored:
				characterSetting.IsUnderscored = (bool)value;
				break;
			case TextStateProperty.TextCurrentMarkingOrder:
				characterSetting.MarkingOrder = (MarkingOrder)value;
				break;
			case TextStateProperty.TextCurrentIsVertical:
				characterSetting.IsVertical = (bool)value;
				break;
			case TextStateProperty.TextCurrentPitch:
				characterSetting.Pitch = (float)value;
				break;
			case TextStateProperty.TextCurrentWidthFactor:
				characterSetting.WidthFactor = (float)value;
				break;
			case TextStateProperty.TextCurrentSlant:
				characterSetting.Slant = (float)value;
				break;
			case TextStateProperty.TextCurrentRotation:
				characterSetting.Rotation = (float)value;
				break;
			case TextStateProperty.TextCurrentScript:
				characterSetting.Script = (TextScript)value;
				break;
			case TextStateProperty.TextCurrentSuperScriptLengthFactor:
				characterSetting.SuperScriptLengthFactor = (float)value;
				break;
			case TextStateProperty.TextCurrentSuperScriptHeightFactor:
				characterSetting.SuperScriptHeightFactor = (float)value;
				break;
			case TextStateProperty.TextCurrentSubScriptLengthFactor:
				characterSetting.SubScriptLengthFactor = (float)value;
				break;
			case TextStateProperty.TextCurrentSubScriptHeightFactor:
				characterSetting.SubScriptHeightFactor = (float)value;
				break;
			case TextStateProperty.TextCurrentHeight:
				characterSetting.Height = (float)value;
				break;
			case TextStateProperty.TextCurrentIsMirrored:
				characterSetting.IsMirrored = (bool)value;
				break;
			case TextStateProperty.TextInitTabPosition:
				// Tab stops are kept sorted as they arrive; the clear key empties them.
				tabPositions.Add((float)value);
				tabPositions.Sort();
				break;
			case TextStateProperty.TextInitTabPositionClear:
				tabPositions.Clear();
				break;
			case TextStateProperty.TextInitHorizontalAlign:
				horizontalAlign = (TextHorizontalAlign)value;
				break;
			case TextStateProperty.TextInitVerticalAlign:
				verticalAlign = (TextVerticalAlign)value;
				break;
			case TextStateProperty.TextInitWordWrap:
				wordWrap = (bool)value;
				break;
			case TextStateProperty.TextCurrentLineSpaceFactor:
				characterSetting.LineSpaceFactor = (float)value;
				break;
			case TextStateProperty.TextCurrentHatchClear:
				characterSetting.HatchPatterns.Clear();
				break;
			case TextStateProperty.TextCurrentHatch:
				// Patterns are appended, so only a preceding clear event makes them replace the
				// list instead of extending it.
				characterSetting.HatchPatterns.AddRange((List<HatchPattern>)value);
				break;
			case TextStateProperty.TextCurrentPropertyExtender:
				characterSetting.PropertyExtender = (IPropertyExtender)value;
				break;
			}
		}

		/// <summary>
		/// Inserts a parsed run after the caret's left neighbour, each entry cloned from the
		/// current setting. caretIndex moves only after the loop, so every character of one run
		/// gets the same formatting. The caret then sits just past the last inserted entry, so the
		/// parser's next run follows on.
		/// </summary>
		private void OnTextAppended(object sender, TextAppendEventArgs e)
		{
			string c = e.Text;
			int num = 0;
			if (caretIndex != 0)
			{
				num = GetCharacterIndex(caretIndex) + 1;
			}
			for (int i = 0; i < c.Length; i++)
			{
				CharacterSetting characterSetting = GetCurrentSetting().Clone();
				// With multiline on, CR and CRLF both become one '\n' entry. With it off, '\n' is
				// dropped, while a lone '\r' reaches the else branch and is stored unchanged.
				if (c[i] == '\r' && multiline)
				{
					if (i + 1 < c.Length && c[i + 1] == '\n')
					{
						i++;
					}
					characterSetting.Character = '\n';
					characters.Insert(num, characterSetting);
					num++;
				}
				else if (c[i] != '\n' || multiline)
				{
					characterSetting.Character = c[i];
					characters.Insert(num, characterSetting);
					num++;
				}
			}
			// GetCursorIndex gives the start of the last inserted entry and adding 1 gives its
			// end. E.g. inserting "xy" into empty text leaves num at 2; entry 1 starts at unit 1,
			// so the caret becomes 2.
			caretIndex = GetCursorIndex(num - 1) + 1;
			selectionAnchor = caretIndex;
		}

		/// <summary>
		/// Inserts a parsed variable as one entry after the caret's left neighbour and advances the
		/// caret by the length of its id.
		/// </summary>
		private void OnVariableAppended(object sender, VariableAppendEventArgs e)
		{
			string text = e.VariableName;
			int num = 0;
			if (caretIndex != 0)
			{
				num = GetCharacterIndex(caretIndex) + 1;
			}
			CharacterSetting characterSetting = GetCurrentSetting().Clone();
			characterSetting.IsVariable = true;
			characterSetting.VariableId = text;
			characters.Insert(num, characterSetting);
			caretIndex += text.Length;
			selectionAnchor = caretIndex;
		}

		/// <summary>
		/// Shared path for single-value format setters. With a selection the value goes to each
		/// selected entry and its TypingSetting, so typing after a reformatted entry continues the
		/// new format, and the layout is rebuilt. Without one, only the typing format at the caret
		/// changes and nothing is laid out again.
		/// </summary>
		private void ApplyProperty(TextStateProperty property, object value)
		{
			ActionToken actionToken = undoStack.BeginChangeAction(actionId, "Format");
			List<CharacterSetting> before = CloneCharacters();
			CharacterSetting characterSetting = defaultSetting.Clone();
			ICommand command;
			if (selectionAnchor != caretIndex)
			{
				// Cursor range to list range: the start is the entry after the left neighbour and
				// the end is one past the entry left of the right end. E.g. "abc" with anchor 1
				// and caret 3 gives entries 1 and 2, 'b' and 'c'.
				int num = Math.Min(selectionAnchor, caretIndex);
				int num2 = Math.Max(selectionAnchor, caretIndex);
				if (num != 0)
				{
					num = GetCharacterIndex(num) + 1;
				}
				num2 = GetCharacterIndex(num2) + 1;
				for (int i = num; i < num2; i++)
				{
					characters[i].SetValue(property, value);
					if (characters[i].TypingSetting == null)
					{
						characters[i].TypingSetting = characters[i].Clone();
					}
					characters[i].TypingSetting.SetValue(property, value);
				}
				RefreshLayout();
				UpdateCaret();
				EnsureVisible(caret.X1, caret.Y1, caret.X2, caret.Y2);
			}
			else
			{
				GetCurrentSetting().SetValue(property, value);
			}
			// An end at 0 also updates defaultSetting, because text typed at the start copies it.
			if (selectionAnchor == 0 || caretIndex == 0)
			{
				defaultSetting.SetValue(property, value);
			}
			// With both ends at 0 only the default setting is recorded, as old and new clones;
			// otherwise the entry snapshots are recorded.
			if (selectionAnchor == 0 && caretIndex == 0)
			{
				command = new DefaultSettingCommand(characterSetting, defaultSetting.Clone(), targetId);
			}
			else
			{
				List<CharacterSetting> after = CloneCharacters();
				command = new CharacterFormatCommand(before, after, targetId, selectionAnchor, caretIndex);
			}
			actionToken.AddCommand(command);
			undoStack.EndAction(actionToken);
		}

		private void OnScrollTimerTick(object sender, EventArgs e)
		{
			// Fires once per enable: brings the stored target into view and switches itself off
			// until OnMouseMove arms it again.
			EnsureVisible(scrollTarget.X, scrollTarget.Y, scrollTarget.X, scrollTarget.Y);
			scrollTimer.Enabled = false;
		}

		/// <summary>
		/// Deep copy through Clone for each entry, so undo snapshots stay unchanged when live
		/// entries are later mutated in place.
		/// </summary>
		private List<CharacterSetting> CloneCharacters()
		{
			List<CharacterSetting> list = new List<CharacterSetting>();
			int num = 0;
			while (num < characters.Count)
			{
				list.Add(characters[num].Clone());
				num++;
			}
			return list;
		}

		private void OnRedoDone(object sender, UndoRedoEventArgs e)
		{
			// Restore calls only set state, so the layout is rebuilt once the stack finishes a
			// redo.
			RefreshLayout();
		}

		private void OnUndoDone(object sender, UndoRedoEventArgs e)
		{
			// Same rebuild after an undo.
			RefreshLayout();
		}

		/// <summary>
		/// Highlights each variable token with a rectangle from its start position's x to its end
		/// position's x, spanning the line's descent to ascent around the start baseline. num2
		/// tracks the cursor unit at each entry's start and num the line, raised whenever that unit
		/// is a line start.
		/// </summary>
		private void DrawVariables(ITextEditorGraphics graphics)
		{
			int num = -1;
			int num2 = 0;
			for (int i = 0; i < characters.Count; i++)
			{
				if (cursorPositions[num2].IsLineStart)
				{
					num++;
				}
				if (characters[i].IsVariable)
				{
					int num3 = GetCursorIndex(i);
					int num4 = GetCursorIndex(i + 1);
					float num5 = lineGaps[num].Ascent;
					float num6 = lineGaps[num].Descent;
					CursorPosition cursorPosition = cursorPositions[num3];
					CursorPosition cursorPosition2 = cursorPositions[num4];
					graphics.FillRectangle(highlightColor, ToView(cursorPosition.X1), ToView(cursorPosition.Baseline + num6), ToView(cursorPosition2.X1), ToView(cursorPosition.Baseline + num5));
					num2 += characters[i].VariableId.Length;
				}
				else
				{
					num2++;
				}
			}
		}

		/// <summary>
		/// Removes the selected entries and collapses caret and anchor to where the range began. No
		/// layout or undo work happens here; callers do both. Without a selection nothing changes.
		/// </summary>
		private void DeleteSelection()
		{
			if (selectionAnchor != caretIndex)
			{
				int num = Math.Min(caretIndex, selectionAnchor);
				int num2 = Math.Max(caretIndex, selectionAnchor);
				if (num != 0)
				{
					num = GetCharacterIndex(num) + 1;
				}
				num2 = GetCharacterIndex(num2) + 1;
				characters.RemoveRange(num, Math.Abs(num2 - num));
				selectionAnchor = GetCursorIndex(num);
				caretIndex = GetCursorIndex(num);
			}
		}

		/// <summary>
		/// Checks whether the '&lt;' or '&gt;' just typed at list index closes a pair around an
		/// identifier. From '&lt;' it scans right and from '&gt;' it scans left, over letters,
		/// digits and '_' only, stopping at any other character or at a variable entry. On a match
		/// variableStart points at the '&lt;', and the host is told if the enclosed name starts
		/// with a letter. E.g. typing '&gt;' after "&lt;ab1" scans back to index 0 and reports
		/// "ab1".
		/// </summary>
		private void DetectVariable(int index)
		{
			string text = string.Empty;
			bool flag = false;
			int num = 0;
			CharacterSetting characterSetting = characters[index];
			if (characters[index].IsVariable)
			{
				return;
			}
			if (characterSetting.Character == '<' || characterSetting.Character == '>')
			{
				if (characterSetting.Character == '<')
				{
					for (int i = index + 1; i < characters.Count && !characters[i].IsVariable; i++)
					{
						if (characters[i].Character == '>')
						{
							variableStart = index;
							num = i;
							flag = true;
							break;
						}
						if (!char.IsLetterOrDigit(characters[i].Character) && characters[i].Character != '_')
						{
							break;
						}
					}
				}
				else if (characterSetting.Character == '>')
				{
					for (int num2 = index - 1; num2 >= 0; num2--)
					{
						if (characters[num2].IsVariable)
						{
							break;
						}
						if (characters[num2].Character == '<')
						{
							variableStart = num2;
							num = index;
							flag = true;
							break;
						}
						if (!char.IsLetterOrDigit(characters[num2].Character) && characters[num2].Character != '_')
						{
							break;
						}
					}
				}
			}
			// variableStart stays set even when the name is empty or starts with a digit; only the
			// host notification is skipped.
			if (flag)
			{
				for (int k = variableStart + 1; k < num; k++)
				{
					string text2 = text;
					char character = characters[k].Character;
					text = text2 + character.ToString();
				}
				if (text.Length > 0 && char.IsLetter(text[0]))
				{
					host.OnVariableDetected(new VariableSetting(text));
				}
			}
		}

		/// <summary>
		/// Adds angle brackets unless the id both starts with '&lt;' and ends with '&gt;'; an empty
		/// id is left as is. E.g. "x1" becomes "&lt;x1&gt;".
		/// </summary>
		private static void WrapVariableId(ref string id)
		{
			if (id.Length > 0 && (id[0] != '<' || id[id.Length - 1] != '>'))
			{
				id = string.Concat("<", id, ">");
			}
		}

		/// <summary>
		/// Expects the wrapped form: the character after the first must be a letter, and every
		/// character between the first and the last must be a letter, digit or '_'. The brackets
		/// themselves are not checked, and ids of length 0 or 1 fail. E.g. "&lt;a_1&gt;" passes and
		/// "&lt;1a&gt;" fails.
		/// </summary>
		private static bool IsValidVariableId(string id)
		{
			bool result = true;
			if (id.Length > 1)
			{
				if (!char.IsLetter(id[1]))
				{
					result = false;
				}
				if (result)
				{
					for (int i = 1; i < id.Length - 1; i++)
					{
						if (!char.IsLetterOrDigit(id[i]) && id[i] != '_')
						{
							result = false;
							break;
						}
					}
				}
			}
			else
			{
				result = false;
			}
			return result;
		}

		/// <summary>
		/// Same sum as GetCursorIndex, but an index at or past the end gives 0 instead of the total
		/// length.
		/// </summary>
		private int CursorIndexOf(int index)
		{
			int num = 0;
			if (index < characters.Count)
			{
				for (int i = 0; i < index; i++)
				{
					if (characters[i].IsVariable)
					{
						num += characters[i].VariableId.Length;
					}
					else
					{
						num++;
					}
				}
			}
			return num;
		}

		/// <summary>
		/// Picks the font for pasted Unicode text from the installed families: the first of the two
		/// names below if installed, else the second, else the first installed family, else an
		/// empty string. The scan stops as soon as the first name is seen.
		/// </summary>
		private string GetPasteFontName()
		{
			string result = string.Empty;
			FontFamily[] families = new InstalledFontCollection().Families;
			bool flag = false;
			bool flag2 = false;
			for (int i = 0; i < families.Length; i++)
			{
				if (families[i].Name == "Arial")
				{
					flag = true;
				}
				if (families[i].Name == "simhei")
				{
					flag2 = true;
				}
				if (flag || flag & flag2)
				{
					break;
				}
			}
			if (flag)
			{
				result = "Arial";
			}
			else if (flag2)
			{
				result = "simhei";
			}
			else if (families.Length != 0)
			{
				result = families[0].Name;
			}
			return result;
		}

		/// <summary>
		/// Drag handling. The first block stores a scroll target clamped to the text bounds and
		/// arms the scroll timer; the second hit-tests the pointer like OnMouseDown but moves only
		/// the caret, so the anchor set on mouse down stays and the selection grows.
		/// </summary>
		public void OnMouseMove(TextEditorMouseEventArgs args)
		{
			if (dragging && args.Button == MouseButtons.Left)
			{
				float num = 0f;
				float num2 = 0f;
				// Outside the view horizontally, the target x is clamped to the text's x extent
				// and auto-scroll is armed.
				if (args.X < host.ViewLeft)
				{
					num = Math.Max(args.X, ToView(bounds[0]));
					scrollTimer.Enabled = true;
				}
				else if (args.X > host.ViewRight)
				{
					num = Math.Min(args.X, ToView(bounds[2]));
					scrollTimer.Enabled = true;
				}
				else
				{
					num = Math.Min(Math.Max(args.X, ToView(bounds[0])), ToView(bounds[2]));
				}
				// All three vertical branches clamp y between bounds[1] and bounds[5] and arm the
				// timer.
				if (ToView(args.Y) > host.ViewTop)
				{
					num2 = Math.Max(Math.Min(args.Y, ToView(bounds[5])), ToView(bounds[1]));
					scrollTimer.Enabled = true;
				}
				else if (ToView(args.Y) < host.ViewBottom)
				{
					num2 = Math.Max(Math.Min(args.Y, ToView(bounds[5])), ToView(bounds[1]));
					scrollTimer.Enabled = true;
				}
				else
				{
					num2 = Math.Max(Math.Min(args.Y, ToView(bounds[5])), ToView(bounds[1]));
					scrollTimer.Enabled = true;
				}
				scrollTarget.Set(FromView(num), FromView(num2));
			}
			if (!dragging || cursorPositions.Length == 0 || args.Button != MouseButtons.Left)
			{
				return;
			}
			// Clamps the pointer into the text area so a pointer past the edges still hits the
			// nearest first or last line.
			args.X = Math.Max(Math.Min(args.X, ToView(bounds[4])), ToView(bounds[0]));
			args.Y = Math.Max(Math.Min(args.Y, ToView(cursorPositions[0].Baseline + lineGaps[0].Ascent)), ToView(cursorPositions[cursorPositions.Length - 1].Baseline));
			int position = 0;
			float num3 = float.PositiveInfinity;
			int target = 0;
			int line = -1;
			float x1;
			float top;
			float bottom;
			// For each entry start, keeps the position nearest in x among those whose line band
			// holds the pointer's y; line starts at -1 and the first line start makes it 0.
			for (int i = 0; i < characters.Count; i++)
			{
				x1 = ToView(cursorPositions[position].X1);
				if (cursorPositions[position].IsLineStart)
				{
					line++;
				}
				GetLineExtent(line, cursorPositions[position].Baseline, out top, out bottom);
				if (MathUtil.ValueInsideRange(args.Y, ToView(top), ToView(bottom)) && Math.Abs(x1 - args.X) < num3)
				{
					num3 = Math.Abs(x1 - args.X);
					target = position;
				}
				if (characters[i].IsVariable)
				{
					position += characters[i].VariableId.Length;
				}
				else
				{
					position++;
				}
			}
			// The end of the text lies one position past the last entry start, so it is tested on
			// its own.
			x1 = ToView(cursorPositions[position].X1);
			if (cursorPositions[position].IsLineStart && position != 0)
			{
				line++;
			}
			GetLineExtent(line, cursorPositions[position].Baseline, out top, out bottom);
			if (MathUtil.ValueInsideRange(args.Y, ToView(bottom), ToView(top)) && Math.Abs(x1 - args.X) < num3)
			{
				num3 = Math.Abs(x1 - args.X);
				target = position;
			}
			// Snaps back so the caret never lands inside a variable.
			target = SnapBackward(target);
			caretIndex = target;
			UpdateCaret();
			RestartCaretBlink();
			NotifyCursorSetting();
			host.Redraw();
		}

		/// <summary>
		/// Starts a drag and places caret and anchor at the nearest position, with the same
		/// band-and-nearest-x search as OnMouseMove. Ignored while a drag is running or when the
		/// layout is empty.
		/// </summary>
		public void OnMouseDown(TextEditorMouseEventArgs args)
		{
			if (dragging || cursorPositions.Length == 0)
			{
				return;
			}
			args.X = Math.Max(Math.Min(args.X, ToView(bounds[4])), ToView(bounds[0]));
			args.Y = Math.Max(Math.Min(args.Y, ToView(cursorPositions[0].Baseline + lineGaps[0].Ascent)), ToView(cursorPositions[cursorPositions.Length - 1].Baseline));
			dragging = true;
			dragStart.Set(args.X, args.Y);
			int position = 0;
			float num = float.PositiveInfinity;
			// Here the line counter starts at 0 and skips the line start at position 0, which
			// numbers lines the same way as OnMouseMove.
			int line = 0;
			int target = 0;
			float x1;
			float top;
			float bottom;
			for (int i = 0; i < characters.Count; i++)
			{
				x1 = ToView(cursorPositions[position].X1);
				if (cursorPositions[position].IsLineStart && position != 0)
				{
					line++;
				}
				GetLineExtent(line, cursorPositions[position].Baseline, out top, out bottom);
				if (MathUtil.ValueInsideRange(args.Y, ToView(top), ToView(bottom)) && Math.Abs(x1 - dragStart.X) < num)
				{
					num = Math.Abs(x1 - dragStart.X);
					target = position;
				}
				if (characters[i].IsVariable)
				{
					position += characters[i].VariableId.Length;
				}
				else
				{
					position++;
				}
			}
			x1 = ToView(cursorPositions[position].X1);
			if (cursorPositions[position].IsLineStart && position != 0)
			{
				line++;
			}
			GetLineExtent(line, cursorPositions[position].Baseline, out top, out bottom);
			if (MathUtil.ValueInsideRange(args.Y, ToView(top), ToView(bottom)) && Math.Abs(x1 - dragStart.X) < num)
			{
				num = Math.Abs(x1 - dragStart.X);
				target = position;
			}
			target = SnapBackward(target);
			caretIndex = target;
			// The anchor stays, extending the selection, only when Shift is the sole modifier;
			// Shift with Ctrl or Alt resets it.
			if (Control.ModifierKeys != Keys.Shift)
			{
				selectionAnchor = target;
			}
			UpdateCaret();
			RestartCaretBlink();
			NotifyCursorSetting();
			host.Redraw();
		}

		public void OnMouseUp(TextEditorMouseEventArgs args)
		{
			// The scroll timer is not stopped here; it disables itself after its next tick.
			dragging = false;
		}

		/// <summary>
		/// Escape collapses the selection onto the anchor. Printable characters and Enter replace
		/// the selection with one new entry formatted like the caret position, as one Typing undo
		/// step; other control characters are ignored, and Tab arrives through OnKeyDown.
		/// </summary>
		public void OnKeyPress(TextEditorKeyPressEventArgs args)
		{
			if (args.KeyChar == '\u001b')
			{
				caretIndex = selectionAnchor;
				UpdateCaret();
				RestartCaretBlink();
				host.Redraw();
			}
			else if (args.KeyChar > '\u001f' || args.KeyChar == '\r')
			{
				ActionToken actionToken = undoStack.BeginChangeAction(actionId, "Typing");
				List<CharacterSetting> before = CloneCharacters();
				int num = selectionAnchor;
				int num2 = caretIndex;
				DeleteSelection();
				CharacterSetting characterSetting = GetCurrentSetting().Clone();
				// Enter is stored as '\n' whatever the multiline setting.
				if (args.KeyChar == '\r')
				{
					characterSetting.Character = '\n';
				}
				else
				{
					characterSetting.Character = args.KeyChar;
				}
				int num3 = 0;
				if (caretIndex != 0)
				{
					num3 = GetCharacterIndex(caretIndex) + 1;
				}
				characters.Insert(num3, characterSetting);
				// Layout before MoveRight, which clamps against the new cursor positions.
				UpdateLayout();
				MoveRight();
				// MoveRight leaves the anchor behind while Shift is held, as when typing capitals,
				// so the selection is collapsed here.
				selectionAnchor = caretIndex;
				host.Redraw();
				NotifyCursorSetting();
				List<CharacterSetting> after = CloneCharacters();
				ICommand command = new TextEditCommand(before, after, targetId, num, num2, selectionAnchor, caretIndex);
				actionToken.AddCommand(command);
				undoStack.EndAction(actionToken);
				// Detection runs after the undo step is closed; variableStart is reset first so a
				// failed match leaves it at -1.
				if (characterSetting.Character == '<' || characterSetting.Character == '>')
				{
					variableStart = -1;
					DetectVariable(num3);
				}
			}
		}

		public void OnKeyDown(TextEditorKeyEventArgs args)
		{
			if (args.KeyCode == Keys.Left)
			{
				MoveLeft();
				args.Handled = true;
				args.SuppressKeyPress = true;
			}
			else if (args.KeyCode == Keys.Right)
			{
				MoveRight();
				args.Handled = true;
				args.SuppressKeyPress = true;
			}
			else if (args.KeyCode == Keys.Up)
			{
				MoveUp();
				args.Handled = true;
				args.SuppressKeyPress = true;
			}
			else if (args.KeyCode == Keys.Down)
			{
				MoveDown();
				args.Handled = true;
				args.SuppressKeyPress = true;
			}
			else if (args.KeyCode == Keys.Back)
			{
				DeleteBackward();
				args.Handled = true;
				args.SuppressKeyPress = true;
			}
			else if (args.KeyCode == Keys.Delete)
			{
				DeleteForward();
				args.Handled = true;
				args.SuppressKeyPress = true;
			}
			else if (args.KeyCode == Keys.Tab)
			{
				InsertTab();
				args.Handled = true;
				args.SuppressKeyPress = true;
			}
			else if (args.KeyCode == Keys.Home)
			{
				MoveHome();
				args.Handled = true;
				args.SuppressKeyPress = true;
			}
			else if (args.KeyCode == Keys.End)
			{
				MoveEnd();
				args.Handled = true;
				args.SuppressKeyPress = true;
			}
			else if (args.KeyCode == Keys.C && args.Control)
			{
				Copy();
				args.Handled = true;
				args.SuppressKeyPress = true;
			}
			else if (args.KeyCode == Keys.X && args.Control)
			{
				Cut();
				args.Handled = true;
				args.SuppressKeyPress = true;
			}
			else if (args.KeyCode == Keys.V && args.Control)
			{
				Paste();
				args.Handled = true;
				args.SuppressKeyPress = true;
			}
			else if (args.KeyCode == Keys.B && args.Control)
			{
				if (GetCursorSetting().BoldCharacter.PropertyValue)
				{
					ClearBold();
				}
				else
				{
					SetBold();
				}
				args.Handled = true;
				args.SuppressKeyPress = true;
			}
			else if (args.KeyCode == Keys.I && args.Control)
			{
				if (GetCursorSetting().ItalicCharacter.PropertyValue)
				{
					ClearItalic();
				}
				else
				{
					SetItalic();
				}
				args.Handled = true;
				args.SuppressKeyPress = true;
			}
			else if (args.KeyCode == Keys.Z && args.Control)
			{
				Undo();
				args.Handled = true;
				args.SuppressKeyPress = true;
			}
			else if (args.KeyCode == Keys.Y && args.Control)
			{
				Redo();
				args.Handled = true;
				args.SuppressKeyPress = true;
			}
			else if (args.KeyCode == Keys.A && args.Control)
			{
				SelectAll();
				args.Handled = true;
				args.SuppressKeyPress = true;
			}
			if (args.Handled)
			{
				host.Redraw();
				NotifyCursorSetting();
			}
		}

		/// <summary>
		/// Paint order: frame guides, variable highlights, caret, glyphs, then the selection inside
		/// its own begin and end pair. The frame is two horizontal lines at y 0 and minus
		/// frameHeight across the view and two vertical lines at x 0 and frameWidth.
		/// </summary>
		public void Draw(ITextEditorGraphics graphics)
		{
			graphics.BeginGuides();
			if (ShowFrame)
			{
				graphics.DrawLine(EditorColors.Foreground, host.ViewLeft, 0f - frameHeight, host.ViewRight, 0f - frameHeight);
				graphics.DrawLine(EditorColors.Foreground, host.ViewLeft, 0f, host.ViewRight, 0f);
				graphics.DrawLine(EditorColors.Foreground, frameWidth, host.ViewTop, frameWidth, host.ViewBottom);
				graphics.DrawLine(EditorColors.Foreground, 0f, host.ViewTop, 0f, host.ViewBottom);
			}
			graphics.EndGuides();
			DrawVariables(graphics);
			DrawCaret(graphics);
			graphics.DrawGlyphs(EditorColors.Foreground, glyphs, host.Zoom);
			graphics.BeginSelection();
			DrawSelection(graphics);
			graphics.EndSelection();
		}

		public void SetCaretVisible(bool visible)
		{
			// Hiding also stops the blink timer, so the caret stays hidden until it is shown
			// again.
			caretVisible = visible;
			blinkTimer.Enabled = visible;
		}

		/// <summary>
		/// Standard refresh after a change: layout, then the caret from the new positions, a blink
		/// restart and a repaint. It does not scroll.
		/// </summary>
		public void RefreshLayout()
		{
			UpdateLayout();
			UpdateCaret();
			RestartCaretBlink();
			host.Redraw();
		}

		public string GetRtf()
		{
			// Serialises all entries with RtfGenerator, honouring IncludeHatch.
			RtfGenerator rtfGenerator = new RtfGenerator();
			rtfGenerator.IncludeHatch = IncludeHatch;
			return rtfGenerator.Generate(characters);
		}

		/// <summary>
		/// Replaces the content from a saved text object. Box size, alignment and word wrap are set
		/// on the fields directly, while line spacing goes through the properties, which record an
		/// undo step and relayout when the value changes. The RTF is then parsed through the same
		/// handlers InsertRtf uses, and the caret ends at the start.
		/// </summary>
		public void Load(IxtadorText text)
		{
			characters.Clear();
			tabPositions.Clear();
			frameWidth = text.TextBoxWidth;
			frameHeight = text.TextBoxHeight;
			horizontalAlign = text.HorizontalAlign;
			verticalAlign = text.VerticalAlign;
			wordWrap = text.WordWrap;
			LineSpaceStyle = text.LineSpaceStyle;
			LineSpaceFactor = text.LineSpace;
			RtfParser rtfParser = new RtfParser();
			rtfParser.TextAppended += OnTextAppended;
			rtfParser.TextStateChanged += OnTextStateChanged;
			rtfParser.VariableAppended += OnVariableAppended;
			rtfParser.Parse(text.Text);
			UpdateLayout();
			caretIndex = 0;
			selectionAnchor = 0;
			UpdateCaret();
			EnsureVisible(caret.X1, caret.Y1, caret.X2, caret.Y2);
			host.Redraw();
		}

		/// <summary>
		/// Variant for text on a path: fixed 1 by 1 frame, no word wrap, and verticalAlign left
		/// unchanged.
		/// </summary>
		public void Load(IxtadorPathText text)
		{
			characters.Clear();
			tabPositions.Clear();
			frameWidth = 1f;
			frameHeight = 1f;
			horizontalAlign = text.HorizontalAlign;
			wordWrap = false;
			LineSpaceStyle = text.LineSpaceStyle;
			LineSpaceFactor = text.LineSpace;
			RtfParser rtfParser = new RtfParser();
			rtfParser.TextAppended += OnTextAppended;
			rtfParser.TextStateChanged += OnTextStateChanged;
			rtfParser.VariableAppended += OnVariableAppended;
			rtfParser.Parse(text.Text);
			UpdateLayout();
			caretIndex = 0;
			selectionAnchor = 0;
			UpdateCaret();
			EnsureVisible(caret.X1, caret.Y1, caret.X2, caret.Y2);
			host.Redraw();
		}

		/// <summary>
		/// Inserts plain text at list position caretIndex after deleting the selection, cloning the
		/// current setting per character and converting line breaks as OnTextAppended does. Caret
		/// and anchor end at caretIndex plus the number of inserted entries, all as one Insert Text
		/// undo step.
		/// </summary>
		public void InsertText(string text)
		{
			ActionToken actionToken = undoStack.BeginChangeAction(actionId, "Insert Text");
			List<CharacterSetting> before = CloneCharacters();
			int num = selectionAnchor;
			int num2 = caretIndex;
			DeleteSelection();
			int num3 = caretIndex;
			for (int i = 0; i < text.Length; i++)
			{
				CharacterSetting characterSetting = GetCurrentSetting().Clone();
				if (text[i] == '\r' && multiline)
				{
					if (i + 1 < text.Length && text[i + 1] == '\n')
					{
						i++;
					}
					characterSetting.Character = '\n';
					characters.Insert(num3, characterSetting);
					num3++;
				}
				else if (text[i] != '\n' || multiline)
				{
					characterSetting.Character = text[i];
					characters.Insert(num3, characterSetting);
					num3++;
				}
			}
			selectionAnchor = num3;
			caretIndex = num3;
			UpdateLayout();
			UpdateCaret();
			RestartCaretBlink();
			EnsureVisible(caret.X1, caret.Y1, caret.X2, caret.Y2);
			host.Redraw();
			List<CharacterSetting> after = CloneCharacters();
			ICommand command = new TextEditCommand(before, after, targetId, num, num2, selectionAnchor, caretIndex);
			actionToken.AddCommand(command);
			undoStack.EndAction(actionToken);
		}

		/// <summary>
		/// Parses RTF into the text at the caret through the parser handlers, which move the caret
		/// after each run so runs follow one another, and records the whole insert as one undo
		/// step.
		/// </summary>
		public void InsertRtf(string rtf)
		{
			ActionToken actionToken = undoStack.BeginChangeAction(actionId, "Insert Rich Text");
			List<CharacterSetting> before = CloneCharacters();
			int num = selectionAnchor;
			int num2 = caretIndex;
			DeleteSelection();
			RtfParser rtfParser = new RtfParser();
			rtfParser.TextAppended += OnTextAppended;
			rtfParser.TextStateChanged += OnTextStateChanged;
			rtfParser.VariableAppended += OnVariableAppended;
			rtfParser.Parse(rtf);
			selectionAnchor = caretIndex;
			UpdateLayout();
			UpdateCaret();
			RestartCaretBlink();
			EnsureVisible(caret.X1, caret.Y1, caret.X2, caret.Y2);
			host.Redraw();
			List<CharacterSetting> after = CloneCharacters();
			ICommand command = new TextEditCommand(before, after, targetId, num, num2, selectionAnchor, caretIndex);
			actionToken.AddCommand(command);
			undoStack.EndAction(actionToken);
		}

		/// <summary>
		/// Puts the selected entries on the clipboard as plain text, Unicode text and RTF. The RTF
		/// is rescaled by 1 / UnitScale when UnitScale is non-zero, the check keeping ScaleToUnits
		/// from dividing by zero. copy: true keeps the data on the clipboard after the application
		/// exits.
		/// </summary>
		public void Copy()
		{
			if (selectionAnchor != caretIndex)
			{
				List<CharacterSetting> list = new List<CharacterSetting>();
				string text = string.Empty;
				int num = Math.Min(caretIndex, selectionAnchor);
				int num2 = Math.Max(caretIndex, selectionAnchor);
				if (num != 0)
				{
					num = GetCharacterIndex(num) + 1;
				}
				num2 = GetCharacterIndex(num2) + 1;
				for (int i = num; i < num2; i++)
				{
					list.Add(characters[i]);
					string text2 = text;
					char character = characters[i].Character;
					text = text2 + character.ToString();
				}
				RtfGenerator rtfGenerator = new RtfGenerator();
				rtfGenerator.IncludeHatch = IncludeHatch;
				string text3 = rtfGenerator.Generate(list);
				string text4 = text3;
				if (host.UnitScale != 0f)
				{
					text4 = TextUtil.ScaleRtfText(text3, ScaleToUnits(1f), false);
				}
				DataObject dataObject = new DataObject();
				dataObject.SetText(text, TextDataFormat.Text);
				dataObject.SetText(text4, TextDataFormat.Rtf);
				dataObject.SetText(text, TextDataFormat.UnicodeText);
				Clipboard.SetDataObject(dataObject, copy: true);
			}
		}

		/// <summary>
		/// Same clipboard content as Copy, then deletes the selection and relayouts inside one undo
		/// step. Does nothing without a selection.
		/// </summary>
		public void Cut()
		{
			if (selectionAnchor == caretIndex)
			{
				return;
			}
			ActionToken actionToken = undoStack.BeginChangeAction(actionId, "&Paste");
			List<CharacterSetting> before = CloneCharacters();
			int num = selectionAnchor;
			int num2 = caretIndex;
			List<CharacterSetting> list = new List<CharacterSetting>();
			string text = string.Empty;
			int num3 = Math.Min(caretIndex, selectionAnchor);
			int num4 = Math.Max(caretIndex, selectionAnchor);
			if (num3 != 0)
			{
				num3 = GetCharacterIndex(num3) + 1;
			}
			num4 = GetCharacterIndex(num4) + 1;
			for (int i = num3; i < num4; i++)
			{
				list.Add(characters[i]);
				string text2 = text;
				char character = characters[i].Character;
				text = text2 + character.ToString();
			}
			RtfGenerator rtfGenerator = new RtfGenerator();
			rtfGenerator.IncludeHatch = IncludeHatch;
			string text3 = rtfGenerator.Generate(list);
			string text4 = text3;
			if (host.UnitScale != 0f)
			{
				text4 = TextUtil.ScaleRtfText(text3, ScaleToUnits(1f), false);
			}
			DataObject dataObject = new DataObject();
			dataObject.SetText(text, TextDataFormat.Text);
			dataObject.SetText(text4, TextDataFormat.Rtf);
			dataObject.SetText(text, TextDataFormat.UnicodeText);
			Clipboard.SetDataObject(dataObject, copy: true);
			DeleteSelection();
			RefreshLayout();
			List<CharacterSetting> after = CloneCharacters();
			ICommand command = new TextEditCommand(before, after, targetId, num, num2, selectionAnchor, caretIndex);
			actionToken.AddCommand(command);
			undoStack.EndAction(actionToken);
		}

		/// <summary>
		/// Prefers Unicode text and falls back to plain text. In the Unicode path the pasted text
		/// gets the font from GetPasteFontName, and unless a style action is already open an outer
		/// undo action groups that font change with the insertion. Both paths convert line breaks
		/// like OnTextAppended, clear every TypingSetting afterwards and record one Tool Paste step
		/// against the snapshot taken before anything changed.
		/// </summary>
		public void Paste()
		{
			bool flag = false;
			List<CharacterSetting> list = CloneCharacters();
			int num = selectionAnchor;
			int num2 = caretIndex;
			ActionToken actionToken = null;
			bool flag2 = false;
			string text3 = Clipboard.GetText(TextDataFormat.UnicodeText);
			if (!string.IsNullOrEmpty(text3))
			{
				if (!styleActionOpen)
				{
					undoStack.BeginAction("Init TextStyle");
					flag2 = true;
				}
				DeleteSelection();
				// Set after the selection is gone, so the font lands on the typing format at the
				// caret, which every pasted character then clones.
				SetFontName(GetPasteFontName());
				actionToken = undoStack.BeginChangeAction(actionId, "&Tool Paste");
				string text4 = text3;
				int num3 = 0;
				if (caretIndex != 0)
				{
					num3 = GetCharacterIndex(caretIndex) + 1;
				}
				for (int i = 0; i < text4.Length; i++)
				{
					CharacterSetting characterSetting = GetCurrentSetting().Clone();
					if (text4[i] == '\r' && multiline)
					{
						if (i + 1 < text4.Length && text4[i + 1] == '\n')
						{
							i++;
						}
						characterSetting.Character = '\n';
						characters.Insert(num3, characterSetting);
						num3++;
					}
					else if (text4[i] != '\n' || multiline)
					{
						characterSetting.Character = text4[i];
						characters.Insert(num3, characterSetting);
						num3++;
					}
				}
				caretIndex = GetCursorIndex(num3 - 1) + 1;
				selectionAnchor = caretIndex;
				flag = true;
			}
			else
			{
				string text5 = Clipboard.GetText(TextDataFormat.Text);
				if (!string.IsNullOrEmpty(text5))
				{
					actionToken = undoStack.BeginChangeAction(actionId, "&Tool Paste");
					DeleteSelection();
					string text6 = text5;
					int num4 = 0;
					if (caretIndex != 0)
					{
						num4 = GetCharacterIndex(caretIndex) + 1;
					}
					for (int j = 0; j < text6.Length; j++)
					{
						CharacterSetting characterSetting2 = GetCurrentSetting().Clone();
						if (text6[j] == '\r' && multiline)
						{
							if (j + 1 < text6.Length && text6[j + 1] == '\n')
							{
								j++;
							}
							characterSetting2.Character = '\n';
							characters.Insert(num4, characterSetting2);
							num4++;
						}
						else if (text6[j] != '\n' || multiline)
						{
							characterSetting2.Character = text6[j];
							characters.Insert(num4, characterSetting2);
							num4++;
						}
					}
					caretIndex = GetCursorIndex(num4 - 1) + 1;
					selectionAnchor = caretIndex;
					flag = true;
				}
			}
			if (flag && actionToken != null)
			{
				// Clears all typing formats so formatting typed later is cloned fresh from the
				// neighbouring entry.
				ResetTypingSettings();
				selectionAnchor = caretIndex;
				UpdateLayout();
				UpdateCaret();
				RestartCaretBlink();
				EnsureVisible(caret.X1, caret.Y1, caret.X2, caret.Y2);
				host.Redraw();
				List<CharacterSetting> after = CloneCharacters();
				ICommand command = new TextEditCommand(list, after, targetId, num, num2, selectionAnchor, caretIndex);
				actionToken.AddCommand(command);
				undoStack.EndAction(actionToken);
				// Closes the outer action only if this call opened it.
				if (flag2)
				{
					undoStack.EndAction();
				}
			}
		}

		public void DeleteSelectedText()
		{
			// Public delete of the selection with its own undo step; without a selection nothing
			// happens.
			if (selectionAnchor != caretIndex)
			{
				ActionToken actionToken = undoStack.BeginChangeAction(actionId, "Delete Text");
				List<CharacterSetting> before = CloneCharacters();
				int num = selectionAnchor;
				int num2 = caretIndex;
				DeleteSelection();
				RefreshLayout();
				List<CharacterSetting> after = CloneCharacters();
				ICommand command = new TextEditCommand(before, after, targetId, num, num2, selectionAnchor, caretIndex);
				actionToken.AddCommand(command);
				undoStack.EndAction(actionToken);
			}
		}

		/// <summary>
		/// Validates a bare id, wraps it in angle brackets and inserts it as one variable entry in
		/// place of the selection, advancing the caret by the wrapped length. Throws a plain
		/// Exception when the id is empty, starts with a non-letter, contains a space, tab or line
		/// break, or fails IsValidVariableId. E.g. "x1" is stored as "&lt;x1&gt;" and moves the
		/// caret 4 units.
		/// </summary>
		public void InsertVariable(string variableId)
		{
			if (variableId.Length == 0)
			{
				throw new Exception("No valid VariableID");
			}
			if (!char.IsLetter(variableId[0]))
			{
				throw new Exception("VariableID first character must be letter");
			}
			if (variableId.IndexOf(' ') >= 0 || variableId.IndexOf('\t') >= 0 || variableId.IndexOf('\n') >= 0 || variableId.IndexOf('\r') >= 0)
			{
				throw new Exception("VariableID contains White Space");
			}
			WrapVariableId(ref variableId);
			if (IsValidVariableId(variableId))
			{
				ActionToken actionToken = undoStack.BeginChangeAction(actionId, "Append Variable");
				List<CharacterSetting> before = CloneCharacters();
				int num = selectionAnchor;
				int num2 = caretIndex;
				DeleteSelection();
				CharacterSetting characterSetting = GetCurrentSetting().Clone();
				characterSetting.IsVariable = true;
				characterSetting.VariableId = variableId;
				int num3 = 0;
				if (caretIndex != 0)
				{
					num3 = GetCharacterIndex(caretIndex) + 1;
				}
				characters.Insert(num3, characterSetting);
				caretIndex += variableId.Length;
				selectionAnchor = caretIndex;
				UpdateLayout();
				UpdateCaret();
				RestartCaretBlink();
				EnsureVisible(caret.X1, caret.Y1, caret.X2, caret.Y2);
				host.Redraw();
				List<CharacterSetting> after = CloneCharacters();
				ICommand command = new TextEditCommand(before, after, targetId, num, num2, selectionAnchor, caretIndex);
				actionToken.AddCommand(command);
				undoStack.EndAction(actionToken);
				return;
			}
			throw new Exception("VariableID constructor is non valid see Variable Naming");
		}

		/// <summary>
		/// Turns the '&lt;'...'&gt;' span matched by DetectVariable into a variable token. It needs
		/// variableStart to index the '&lt;'; at -1 the list access throws
		/// ArgumentOutOfRangeException. The span from the '&lt;' through the first '&gt;' after it
		/// is selected, and InsertVariable replaces that selection.
		/// </summary>
		public void ConvertToVariable()
		{
			CharacterSetting characterSetting = characters[variableStart];
			// num counts entries from '<' through '>' inclusive; e.g. "<ab>" gives 4, so the
			// selection covers 4 cursor units and the name is entries 1 to 2, "ab".
			int num = 1;
			bool flag = false;
			if (characterSetting.Character == '<')
			{
				for (int i = variableStart + 1; i < characters.Count; i++)
				{
					num++;
					if (characters[i].Character == '>')
					{
						flag = true;
						break;
					}
				}
			}
			if (flag)
			{
				selectionAnchor = CursorIndexOf(variableStart);
				caretIndex = selectionAnchor + num;
				int num2 = variableStart + num - 2;
				string text = string.Empty;
				for (int j = variableStart + 1; j <= num2; j++)
				{
					string text2 = text;
					char character = characters[j].Character;
					text = text2 + character.ToString();
				}
				InsertVariable(text);
			}
		}

		/// <summary>
		/// Empties the text and puts the caret at the start without recording an undo step.
		/// </summary>
		public void Clear()
		{
			characters.Clear();
			selectionAnchor = 0;
			caretIndex = 0;
			UpdateLayout();
			UpdateCaret();
			RestartCaretBlink();
			EnsureVisible(caret.X1, caret.Y1, caret.X2, caret.Y2);
			host.Redraw();
		}

		/// <summary>
		/// Selects from position 0 to the last cursor position; does nothing when the layout is
		/// empty.
		/// </summary>
		public void SelectAll()
		{
			if (cursorPositions.Length != 0)
			{
				selectionAnchor = 0;
				caretIndex = cursorPositions.Length - 1;
				UpdateCaret();
				EnsureVisible(caret.X1, caret.Y1, caret.X2, caret.Y2);
				RestartCaretBlink();
				NotifyCursorSetting();
			}
		}

		/// <summary>
		/// Collapses the selection at position 0 and notifies the host, leaving the text as is.
		/// </summary>
		public void MoveToStart()
		{
			selectionAnchor = 0;
			caretIndex = 0;
			UpdateCaret();
			EnsureVisible(caret.X1, caret.Y1, caret.X2, caret.Y2);
			RestartCaretBlink();
			NotifyCursorSetting();
		}

		/// <summary>
		/// Plain text of all entries, with each variable written as its full id.
		/// </summary>
		public string GetText()
		{
			StringBuilder stringBuilder = new StringBuilder();
			for (int i = 0; i < characters.Count; i++)
			{
				if (characters[i].IsVariable)
				{
					stringBuilder.Append(characters[i].VariableId);
				}
				else
				{
					stringBuilder.Append(characters[i].Character);
				}
			}
			return stringBuilder.ToString();
		}

		/// <summary>
		/// Like GetText but over the selected list range, mapped as in ApplyProperty; empty without
		/// a selection.
		/// </summary>
		public string GetSelectedText()
		{
			StringBuilder stringBuilder = new StringBuilder();
			if (selectionAnchor != caretIndex)
			{
				int num = Math.Min(caretIndex, selectionAnchor);
				int num2 = Math.Max(caretIndex, selectionAnchor);
				if (num != 0)
				{
					num = GetCharacterIndex(num) + 1;
				}
				num2 = GetCharacterIndex(num2) + 1;
				int num3 = Math.Abs(num2 - num);
				int num5 = Math.Min(num2, num);
				for (int i = num5; i < num5 + num3; i++)
				{
					if (characters[i].IsVariable)
					{
						stringBuilder.Append(characters[i].VariableId);
					}
					else
					{
						stringBuilder.Append(characters[i].Character);
					}
				}
			}
			return stringBuilder.ToString();
		}

		/// <summary>
		/// Drops every typing format created so far; the next GetCurrentSetting call clones a new
		/// one from the entry.
		/// </summary>
		public void ResetTypingSettings()
		{
			for (int i = 0; i < characters.Count; i++)
			{
				characters[i].TypingSetting = null;
			}
		}

		/// <summary>
		/// Without a selection, describes the typing format at the caret. With one, starts from the
		/// first selected entry and passes each later entry's values to CheckPropertyForCommon for
		/// every property. The end index here is the entry left of the right end, used inclusively,
		/// which covers the same range as the exclusive end used elsewhere.
		/// </summary>
		public CursorSetting GetCursorSetting()
		{
			CursorSetting cursorSetting = new CursorSetting();
			if (selectionAnchor == caretIndex)
			{
				CharacterSetting characterSetting = GetCurrentSetting();
				FillCursorSetting(cursorSetting, characterSetting);
			}
			else
			{
				int num = Math.Min(selectionAnchor, caretIndex);
				int num2 = Math.Max(selectionAnchor, caretIndex);
				if (num != 0)
				{
					num = GetCharacterIndex(num) + 1;
				}
				num2 = GetCharacterIndex(num2);
				FillCursorSetting(cursorSetting, characters[num]);
				for (int i = num + 1; i <= num2; i++)
				{
					CharacterSetting characterSetting2 = characters[i];
					cursorSetting.FontFace.CheckPropertyForCommon(characterSetting2.FontName);
					cursorSetting.TextHeight.CheckPropertyForCommon(characterSetting2.Height);
					cursorSetting.MarkingOrder.CheckPropertyForCommon(characterSetting2.MarkingOrder);
					cursorSetting.IsUnderscored.CheckPropertyForCommon(characterSetting2.IsUnderscored);
					cursorSetting.IsVertical.CheckPropertyForCommon(characterSetting2.IsVertical);
					cursorSetting.HorizontalCharGap.CheckPropertyForCommon(characterSetting2.Pitch);
					cursorSetting.CharacterScaleX.CheckPropertyForCommon(characterSetting2.WidthFactor);
					cursorSetting.CharacterObliqueAngle.CheckPropertyForCommon(characterSetting2.Slant);
					cursorSetting.CharacterRotation.CheckPropertyForCommon(characterSetting2.Rotation);
					cursorSetting.LineSpaceFactor.CheckPropertyForCommon(characterSetting2.LineSpaceFactor);
					cursorSetting.SuperscriptOffsetScale.CheckPropertyForCommon(characterSetting2.SuperScriptLengthFactor);
					cursorSetting.SuperscriptScale.CheckPropertyForCommon(characterSetting2.SuperScriptHeightFactor);
					cursorSetting.SubscriptOffsetScale.CheckPropertyForCommon(characterSetting2.SubScriptLengthFactor);
					cursorSetting.SubscriptScale.CheckPropertyForCommon(characterSetting2.SubScriptHeightFactor);
					cursorSetting.BackwardCharacter.CheckPropertyForCommon(characterSetting2.IsMirrored);
					cursorSetting.HatchPatternList.CheckPropertyForCommon(characterSetting2.HatchPatterns);
					cursorSetting.Extender.CheckPropertyForCommon(characterSetting2.PropertyExtender);
					cursorSetting.BoldCharacter.CheckPropertyForCommon((characterSetting2.FontStyle & FontStyle.Bold) != 0);
					cursorSetting.ItalicCharacter.CheckPropertyForCommon((characterSetting2.FontStyle & FontStyle.Italic) != 0);
					cursorSetting.SubscriptMode.CheckPropertyForCommon((characterSetting2.Script & TextScript.Subscript) != 0);
					cursorSetting.SuperscriptMode.CheckPropertyForCommon((characterSetting2.Script & TextScript.Superscript) != 0);
				}
			}
			return cursorSetting;
		}

		public ReadOnlyCollection<CharacterSetting> GetCharacters()
		{
			// Read-only wrapper over the live list, so it reflects later edits.
			return characters.AsReadOnly();
		}

		public void Undo()
		{
			// The stack raises AfterUndoAction afterwards, and OnUndoDone rebuilds the layout.
			undoStack.Undo();
		}

		public void Redo()
		{
			undoStack.Redo();
		}

		/// <summary>
		/// Opens an undo action that groups the format changes made until EndStyleAction, and tells
		/// Paste not to open its own.
		/// </summary>
		public void BeginStyleAction(string name)
		{
			undoStack.BeginAction(name);
			styleActionOpen = true;
		}

		public void EndStyleAction()
		{
			undoStack.EndAction();
			styleActionOpen = false;
		}

		/// <summary>
		/// Layout to view units by dividing by zoom; e.g. zoom 2 turns 10 into 5. FromView is its
		/// inverse.
		/// </summary>
		public float ToView(float value)
		{
			return value / host.Zoom;
		}

		public float FromView(float value)
		{
			return value * host.Zoom;
		}

		/// <summary>
		/// Divides by the host's unit scale; Copy and Cut compare it with zero first.
		/// </summary>
		public float ScaleToUnits(float value)
		{
			return value / host.UnitScale;
		}

		/// <summary>
		/// Places the IME composition window at the caret. Layout values become pixels as units
		/// divided by zoom times PixelScale, minus the host offset in pixels, and y is negated for
		/// the window point. E.g. caret X2 10 with unit scale 1, zoom 2, pixel scale 4 and offset 3
		/// gives 10 / 2 * 4 - 12 = 8.
		/// </summary>
		public void UpdateImeCompositionWindow(IntPtr context)
		{
			EnsureVisible(caret.X1, caret.Y1, caret.X2, caret.Y2);
			int num = (int)(ScaleToUnits(caret.X2) / host.Zoom * host.PixelScale);
			// Empty layout: x comes from the pixel scale and host scale instead of the caret.
			if (cursorPositions.Length == 0)
			{
				num = (int)(1f / host.PixelScale / host.Scale);
			}
			int num2 = (int)(ScaleToUnits(caret.Y1) / host.Zoom * host.PixelScale);
			int num3 = num;
			int num4 = num2;
			int num5 = (int)(host.OffsetX * host.PixelScale);
			int num6 = (int)(host.OffsetY * host.PixelScale);
			num3 -= num5;
			num4 -= num6;
			ImeNativeMethods.SetCompositionWindow(context, new Point(num3, -num4));
		}

		/// <summary>
		/// Same mapping without scrolling, moved right by size.Width and clamped from 0 up to the
		/// right and bottom edges of the given area.
		/// </summary>
		public void UpdateImeCompositionWindow(IntPtr context, Size size, Rectangle area)
		{
			int num = (int)(ScaleToUnits(caret.X2) / host.Zoom * host.PixelScale);
			if (cursorPositions.Length == 0)
			{
				num = (int)(1f / host.PixelScale / host.Scale);
			}
			int num2 = (int)(ScaleToUnits(caret.Y1) / host.Zoom * host.PixelScale);
			int num3 = num;
			int num4 = num2;
			num3 += size.Width;
			int num5 = (int)(host.OffsetX * host.PixelScale);
			int num6 = (int)(host.OffsetY * host.PixelScale);
			num3 -= num5;
			num4 -= num6;
			num3 = Math.Min(Math.Max(0, num3), area.X + area.Width);
			num4 = Math.Min(Math.Max(0, num4), area.Y + area.Height);
			ImeNativeMethods.SetCompositionWindow(context, new Point(num3, -num4));
		}

		/// <summary>
		/// Sets the IME composition font from the typing format's height and style, using the face
		/// of the passed font. Height becomes pixels as units times PixelScale times 96 / 72; width
		/// and escapement are 0. It then repositions the composition window and finally passes the
		/// window and context to ReleaseContext.
		/// </summary>
		public void UpdateImeFont(IntPtr window, IntPtr context, Font font, byte charSet)
		{
			CharacterSetting characterSetting = GetCurrentSetting();
			float num = ScaleToUnits(characterSetting.Height);
			num *= host.PixelScale * 96f / 72f;
			float width = 0f;
			float escapement = 0f;
			bool bold = (characterSetting.FontStyle & FontStyle.Bold) != 0;
			bool italic = (characterSetting.FontStyle & FontStyle.Italic) != 0;
			bool underline = (characterSetting.FontStyle & FontStyle.Underline) != 0;
			bool strikeout = (characterSetting.FontStyle & FontStyle.Strikeout) != 0;
			string faceName = font.Name;
			ImeNativeMethods.SetCompositionFont(context, (int)num, (int)width, (int)escapement, bold, italic, underline, strikeout, charSet, faceName);
			UpdateImeCompositionWindow(context);
			ImeNativeMethods.ReleaseContext(window, context);
		}

		/// <summary>
		/// Adds the Bold flag the way ApplyProperty sets a value: to each selected entry and its
		/// TypingSetting, or to the caret's typing format without a selection. Unlike
		/// ApplyProperty, defaultSetting is changed only when both anchor and caret are 0, and no
		/// scroll follows the relayout.
		/// </summary>
		public void SetBold()
		{
			ActionToken actionToken = undoStack.BeginChangeAction(actionId, "Format");
			List<CharacterSetting> before = CloneCharacters();
			CharacterSetting characterSetting = defaultSetting.Clone();
			ICommand command;
			if (selectionAnchor != caretIndex)
			{
				int num = Math.Min(selectionAnchor, caretIndex);
				int num2 = Math.Max(selectionAnchor, caretIndex);
				if (num != 0)
				{
					num = GetCharacterIndex(num) + 1;
				}
				num2 = GetCharacterIndex(num2) + 1;
				while (num < num2)
				{
					CharacterSetting characterSetting2 = characters[num];
					characterSetting2.FontStyle = characterSetting2.FontStyle | FontStyle.Bold;
					if (characters[num].TypingSetting == null)
					{
						characters[num].TypingSetting = characters[num].Clone();
					}
					CharacterSetting characterSetting3 = characters[num].TypingSetting;
					characterSetting3.FontStyle = characterSetting3.FontStyle | FontStyle.Bold;
					num++;
				}
				RefreshLayout();
			}
			else
			{
				CharacterSetting characterSetting4 = GetCurrentSetting();
				characterSetting4.FontStyle = characterSetting4.FontStyle | FontStyle.Bold;
			}
			if (selectionAnchor == 0 && caretIndex == 0)
			{
				CharacterSetting characterSetting5 = defaultSetting;
				characterSetting5.FontStyle = characterSetting5.FontStyle | FontStyle.Bold;
				command = new DefaultSettingCommand(characterSetting, defaultSetting.Clone(), targetId);
			}
			else
			{
				List<CharacterSetting> after = CloneCharacters();
				command = new CharacterFormatCommand(before, after, targetId, selectionAnchor, caretIndex);
			}
			actionToken.AddCommand(command);
			undoStack.EndAction(actionToken);
		}

		/// <summary>
		/// Same steps as SetBold with the Italic flag.
		/// </summary>
		public void SetItalic()
		{
			ActionToken actionToken = undoStack.BeginChangeAction(actionId, "Format");
			List<CharacterSetting> before = CloneCharacters();
			CharacterSetting characterSetting = defaultSetting.Clone();
			ICommand command;
			if (selectionAnchor != caretIndex)
			{
				int num = Math.Min(selectionAnchor, caretIndex);
				int num2 = Math.Max(selectionAnchor, caretIndex);
				if (num != 0)
				{
					num = GetCharacterIndex(num) + 1;
				}
				num2 = GetCharacterIndex(num2) + 1;
				while (num < num2)
				{
					CharacterSetting characterSetting2 = characters[num];
					characterSetting2.FontStyle = characterSetting2.FontStyle | FontStyle.Italic;
					if (characters[num].TypingSetting == null)
					{
						characters[num].TypingSetting = characters[num].Clone();
					}
					CharacterSetting characterSetting3 = characters[num].TypingSetting;
					characterSetting3.FontStyle = characterSetting3.FontStyle | FontStyle.Italic;
					num++;
				}
				RefreshLayout();
			}
			else
			{
				CharacterSetting characterSetting4 = GetCurrentSetting();
				characterSetting4.FontStyle = characterSetting4.FontStyle | FontStyle.Italic;
			}
			if (selectionAnchor == 0 && caretIndex == 0)
			{
				CharacterSetting characterSetting5 = defaultSetting;
				characterSetting5.FontStyle = characterSetting5.FontStyle | FontStyle.Italic;
				command = new DefaultSettingCommand(characterSetting, defaultSetting.Clone(), targetId);
			}
			else
			{
				List<CharacterSetting> after = CloneCharacters();
				command = new CharacterFormatCommand(before, after, targetId, selectionAnchor, caretIndex);
			}
			actionToken.AddCommand(command);
			undoStack.EndAction(actionToken);
		}

		/// <summary>
		/// Counterpart of SetBold: removes the Bold flag with AND NOT, so entries already without
		/// it stay unchanged.
		/// </summary>
		public void ClearBold()
		{
			ActionToken actionToken = undoStack.BeginChangeAction(actionId, "Format");
			List<CharacterSetting> before = CloneCharacters();
			CharacterSetting characterSetting = defaultSetting.Clone();
			ICommand command;
			if (selectionAnchor != caretIndex)
			{
				int num = Math.Min(selectionAnchor, caretIndex);
				int num2 = Math.Max(selectionAnchor, caretIndex);
				if (num != 0)
				{
					num = GetCharacterIndex(num) + 1;
				}
				num2 = GetCharacterIndex(num2) + 1;
				while (num < num2)
				{
					CharacterSetting characterSetting2 = characters[num];
					characterSetting2.FontStyle = characterSetting2.FontStyle & ~FontStyle.Bold;
					if (characters[num].TypingSetting == null)
					{
						characters[num].TypingSetting = characters[num].Clone();
					}
					CharacterSetting characterSetting3 = characters[num].TypingSetting;
					characterSetting3.FontStyle = characterSetting3.FontStyle & ~FontStyle.Bold;
					num++;
				}
				RefreshLayout();
			}
			else
			{
				CharacterSetting characterSetting4 = GetCurrentSetting();
				characterSetting4.FontStyle = characterSetting4.FontStyle & ~FontStyle.Bold;
			}
			if (selectionAnchor == 0 && caretIndex == 0)
			{
				CharacterSetting characterSetting5 = defaultSetting;
				characterSetting5.FontStyle = characterSetting5.FontStyle & ~FontStyle.Bold;
				command = new DefaultSettingCommand(characterSetting, defaultSetting.Clone(), targetId);
			}
			else
			{
				List<CharacterSetting> after = CloneCharacters();
				command = new CharacterFormatCommand(before, after, targetId, selectionAnchor, caretIndex);
			}
			actionToken.AddCommand(command);
			undoStack.EndAction(actionToken);
		}

		/// <summary>
		/// Removes the Italic flag along the same path as ClearBold.
		/// </summary>
		public void ClearItalic()
		{
			ActionToken actionToken = undoStack.BeginChangeAction(actionId, "Format");
			List<CharacterSetting> before = CloneCharacters();
			CharacterSetting characterSetting = defaultSetting.Clone();
			ICommand command;
			if (selectionAnchor != caretIndex)
			{
				int num = Math.Min(selectionAnchor, caretIndex);
				int num2 = Math.Max(selectionAnchor, caretIndex);
				if (num != 0)
				{
					num = GetCharacterIndex(num) + 1;
				}
				num2 = GetCharacterIndex(num2) + 1;
				while (num < num2)
				{
					CharacterSetting characterSetting2 = characters[num];
					characterSetting2.FontStyle = characterSetting2.FontStyle & ~FontStyle.Italic;
					if (characters[num].TypingSetting == null)
					{
						characters[num].TypingSetting = characters[num].Clone();
					}
					CharacterSetting characterSetting3 = characters[num].TypingSetting;
					characterSetting3.FontStyle = characterSetting3.FontStyle & ~FontStyle.Italic;
					num++;
				}
				RefreshLayout();
			}
			else
			{
				CharacterSetting characterSetting4 = GetCurrentSetting();
				characterSetting4.FontStyle = characterSetting4.FontStyle & ~FontStyle.Italic;
			}
			if (selectionAnchor == 0 && caretIndex == 0)
			{
				CharacterSetting characterSetting5 = defaultSetting;
				characterSetting5.FontStyle = characterSetting5.FontStyle & ~FontStyle.Italic;
				command = new DefaultSettingCommand(characterSetting, defaultSetting.Clone(), targetId);
			}
			else
			{
				List<CharacterSetting> after = CloneCharacters();
				command = new CharacterFormatCommand(before, after, targetId, selectionAnchor, caretIndex);
			}
			actionToken.AddCommand(command);
			undoStack.EndAction(actionToken);
		}

		/// <summary>
		/// This and the single-value setters below pass one TextStateProperty key and value to
		/// ApplyProperty, so each call is one Format undo step.
		/// </summary>
		public void SetFontName(string fontName)
		{
			ApplyProperty(TextStateProperty.TextCurrentFont, fontName);
		}

		public void SetHeight(float height)
		{
			ApplyProperty(TextStateProperty.TextCurrentHeight, height);
		}

		public void SetScript(TextScript script)
		{
			ApplyProperty(TextStateProperty.TextCurrentScript, script);
		}

		public void SetSubScriptHeightFactor(float factor)
		{
			ApplyProperty(TextStateProperty.TextCurrentSubScriptHeightFactor, factor);
		}

		public void SetSubScriptLengthFactor(float factor)
		{
			ApplyProperty(TextStateProperty.TextCurrentSubScriptLengthFactor, factor);
		}

		public void SetSuperScriptHeightFactor(float factor)
		{
			ApplyProperty(TextStateProperty.TextCurrentSuperScriptHeightFactor, factor);
		}

		public void SetSuperScriptLengthFactor(float factor)
		{
			ApplyProperty(TextStateProperty.TextCurrentSuperScriptLengthFactor, factor);
		}

		public void SetWidthFactor(float factor)
		{
			ApplyProperty(TextStateProperty.TextCurrentWidthFactor, factor);
		}

		public void SetSlant(float slant)
		{
			ApplyProperty(TextStateProperty.TextCurrentSlant, slant);
		}

		public void SetRotation(float rotation)
		{
			ApplyProperty(TextStateProperty.TextCurrentRotation, rotation);
		}

		public void SetPitch(float pitch)
		{
			ApplyProperty(TextStateProperty.TextCurrentPitch, pitch);
		}

		public void SetCharacterLineSpaceFactor(float factor)
		{
			ApplyProperty(TextStateProperty.TextCurrentLineSpaceFactor, factor);
		}

		public void SetVertical(bool vertical)
		{
			ApplyProperty(TextStateProperty.TextCurrentIsVertical, vertical);
		}

		public void SetMirrored(bool mirrored)
		{
			ApplyProperty(TextStateProperty.TextCurrentIsMirrored, mirrored);
		}

		public void SetUnderscored(bool underscored)
		{
			ApplyProperty(TextStateProperty.TextCurrentIsUnderscored, underscored);
		}

		public void SetLightWeight(bool lightWeight)
		{
			ApplyProperty(TextStateProperty.TextCurrentIsLightWeight, lightWeight);
		}

		public void SetScaleY(float scale)
		{
			ApplyProperty(TextStateProperty.CharacterScaleY, scale);
		}

		public void SetUpsideDown(bool upsideDown)
		{
			ApplyProperty(TextStateProperty.UpsideDownCharacter, upsideDown);
		}

		public void SetAutoKerning(bool autoKerning)
		{
			ApplyProperty(TextStateProperty.AutoKerning, autoKerning);
		}

		public void SetIncludeBorder(bool includeBorder)
		{
			ApplyProperty(TextStateProperty.IncludeBorder, includeBorder);
		}

		public void SetMarkingOrder(MarkingOrder markingOrder)
		{
			ApplyProperty(TextStateProperty.TextCurrentMarkingOrder, markingOrder);
		}

		public void AddHatchPatterns(IEnumerable<HatchPattern> patterns)
		{
			ApplyProperty(TextStateProperty.TextCurrentHatch, patterns);
		}

		/// <summary>
		/// Appends the patterns to the hatch lists of the selected entries and their typing
		/// formats, or of the caret's typing format, rather than replacing them, with a fresh
		/// ToList for each append. Only the selection branch relayouts, and the new patterns reach
		/// the native layout only while includeHatch is set.
		/// </summary>
		public void SetHatchPatterns(IEnumerable<HatchPattern> patterns)
		{
			ActionToken actionToken = undoStack.BeginChangeAction(actionId, "Format");
			List<CharacterSetting> before = CloneCharacters();
			CharacterSetting characterSetting = defaultSetting.Clone();
			ICommand command;
			if (selectionAnchor != caretIndex)
			{
				int num = Math.Min(selectionAnchor, caretIndex);
				int num2 = Math.Max(selectionAnchor, caretIndex);
				if (num != 0)
				{
					num = GetCharacterIndex(num) + 1;
				}
				num2 = GetCharacterIndex(num2) + 1;
				for (int i = num; i < num2; i++)
				{
					characters[i].HatchPatterns.AddRange(patterns.ToList());
					if (characters[i].TypingSetting == null)
					{
						characters[i].TypingSetting = characters[i].Clone();
					}
					characters[i].TypingSetting.HatchPatterns.AddRange(patterns.ToList());
				}
				RefreshLayout();
			}
			else
			{
				GetCurrentSetting().HatchPatterns.AddRange(patterns.ToList());
			}
			if (selectionAnchor == 0 && caretIndex == 0)
			{
				defaultSetting.HatchPatterns.AddRange(patterns.ToList());
				command = new DefaultSettingCommand(characterSetting, defaultSetting.Clone(), targetId);
			}
			else
			{
				List<CharacterSetting> after = CloneCharacters();
				command = new CharacterFormatCommand(before, after, targetId, selectionAnchor, caretIndex);
			}
			actionToken.AddCommand(command);
			undoStack.EndAction(actionToken);
		}

		/// <summary>
		/// Writes one keyed value into the PropertyExtender of the selected entries and their
		/// typing formats, or of the caret's typing format, registering the key where it is
		/// missing. No relayout follows, since UpdateLayout reads no extender values.
		/// </summary>
		public void SetExtendedProperty(string key, object value)
		{
			ActionToken actionToken = undoStack.BeginChangeAction(actionId, "Format");
			List<CharacterSetting> before = CloneCharacters();
			CharacterSetting characterSetting = defaultSetting.Clone();
			ICommand command;
			if (selectionAnchor != caretIndex)
			{
				int num = Math.Min(selectionAnchor, caretIndex);
				int num2 = Math.Max(selectionAnchor, caretIndex);
				if (num != 0)
				{
					num = GetCharacterIndex(num) + 1;
				}
				num2 = GetCharacterIndex(num2) + 1;
				for (int i = num; i < num2; i++)
				{
					if (characters[i].PropertyExtender.IsPropertyRegistered(key))
					{
						characters[i].PropertyExtender.SetProperty(key, value);
					}
					else
					{
						characters[i].PropertyExtender.RegisterProperty(key, value);
					}
					if (characters[i].TypingSetting == null)
					{
						characters[i].TypingSetting = characters[i].Clone();
					}
					if (characters[i].TypingSetting.PropertyExtender.IsPropertyRegistered(key))
					{
						characters[i].TypingSetting.PropertyExtender.SetProperty(key, value);
					}
					else
					{
						characters[i].TypingSetting.PropertyExtender.RegisterProperty(key, value);
					}
				}
			}
			else
			{
				CharacterSetting characterSetting2 = GetCurrentSetting();
				if (characterSetting2.PropertyExtender.IsPropertyRegistered(key))
				{
					characterSetting2.PropertyExtender.SetProperty(key, value);
				}
				else
				{
					characterSetting2.PropertyExtender.RegisterProperty(key, value);
				}
			}
			if (selectionAnchor == 0 && caretIndex == 0)
			{
				defaultSetting.PropertyExtender.RegisterProperty(key, value);
				command = new DefaultSettingCommand(characterSetting, defaultSetting.Clone(), targetId);
			}
			else
			{
				List<CharacterSetting> after = CloneCharacters();
				command = new CharacterFormatCommand(before, after, targetId, selectionAnchor, caretIndex);
			}
			actionToken.AddCommand(command);
			undoStack.EndAction(actionToken);
		}

		/// <summary>
		/// Replaces the list with clones of settings, so later in-place edits leave the caller's
		/// list untouched; no relayout happens here.
		/// </summary>
		void ITextEditorState.RestoreCharacters(List<CharacterSetting> settings)
		{
			characters.Clear();
			int num = 0;
			while (num < settings.Count)
			{
				characters.Add(settings[num].Clone());
				num++;
			}
		}

		/// <summary>
		/// Sets both ends directly and refreshes the caret from whatever cursorPositions currently
		/// holds.
		/// </summary>
		void ITextEditorState.RestoreSelection(int anchor, int caretPosition)
		{
			selectionAnchor = anchor;
			caretIndex = caretPosition;
			UpdateCaret();
			EnsureVisible(caret.X1, caret.Y1, caret.X2, caret.Y2);
			RestartCaretBlink();
			NotifyCursorSetting();
		}

		/// <summary>
		/// Writes paragraph values straight into the fields without undo or relayout; tab positions
		/// become a new list copied from the value. Other keys are ignored.
		/// </summary>
		void ITextEditorState.RestoreState(TextStateProperty property, object value)
		{
			switch (property)
			{
			case TextStateProperty.TextInitWidth:
				frameWidth = (float)value;
				break;
			case TextStateProperty.TextInitHeight:
				frameHeight = (float)value;
				break;
			case TextStateProperty.TextInitTabPosition:
				tabPositions = new List<float>();
				tabPositions.AddRange((List<float>)value);
				break;
			case TextStateProperty.TextInitWordWrap:
				wordWrap = (bool)value;
				break;
			case TextStateProperty.TextInitHorizontalAlign:
				horizontalAlign = (TextHorizontalAlign)value;
				break;
			case TextStateProperty.TextInitVerticalAlign:
				verticalAlign = (TextVerticalAlign)value;
				break;
			case TextStateProperty.TextInitLineSpaceFactor:
				lineSpaceFactor = (float)value;
				break;
			case TextStateProperty.TextInitLineSpaceStyle:
				lineSpaceStyle = (TextLineSpaceStyle)value;
				break;
			}
		}

		/// <summary>
		/// Takes the given object itself as the live default, so later edits at the start mutate
		/// it.
		/// </summary>
		void ITextEditorState.RestoreDefaultSetting(CharacterSetting setting)
		{
			defaultSetting = setting;
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Disposes both timers and the undo stack once; the flag is set even when called with
		/// disposing false.
		/// </summary>
		private void Dispose(bool disposing)
		{
			if (!disposed && disposing)
			{
				if (blinkTimer != null)
				{
					blinkTimer.Dispose();
				}
				if (scrollTimer != null)
				{
					scrollTimer.Dispose();
				}
				if (undoStack != null)
				{
					undoStack.Dispose();
				}
			}
			disposed = true;
		}
	}
}
