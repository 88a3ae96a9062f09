

/*
 * Builds one fixed table of named keyboard shortcuts for the editor when the type is first used,
 * and lets callers look up by name the gesture and what to run for it. The type initializer
 * creates two dictionaries keyed by the same string name and fills both through RegisterDefaults,
 * which calls Register once per entry. Register puts the gesture and enabled flag in one
 * dictionary and the command and optional argument in the other. After that, ShortcutKeys hands
 * out the gesture dictionary itself, while GetCommand and GetArgument read the private target
 * dictionary and return null for a null or unknown name. Commands and arguments are stored as
 * plain objects of several unrelated types, so callers must check the runtime type of what they
 * get back.
 */
using ScanMasterDesigner.Framework;

using ScanMasterDesigner.Framework.Wpf;

using System;

using System.Collections.Generic;



using System.Windows.Input;



namespace A
{
	/// <summary>
	/// Static and internal, so there is one shared registry for the whole assembly. Its content is
	/// set once by the type initializer, and nothing here rebuilds or clears it later. Apart from
	/// the two constructors, each member wraps its body in a try block whose catch passes the
	/// exception, with the member's inputs or instance, to a QPK member and then rethrows it.
	/// </summary>
	internal static class EditorShortcutKeyRegistry
	{
		/// <summary>
		/// Pairs what a shortcut runs with an optional extra value. Both fields are set only by the
		/// constructor and neither property has a setter, so once an entry is registered its pair
		/// can't be swapped. A different target for the same shortcut needs a new entry under
		/// another name.
		/// </summary>
		private class ShortcutTarget
		{
			/// <summary>
			/// Held as object because commands come from several unrelated types across the
			/// entries, such as EditorCommandType, ScanImageEditorCommand, CanvasOperation,
			/// InsertingAction and CustomInsertingType. It may also be null.
			/// </summary>
			private object command;

			/// <summary>
			/// Also object and null for most entries. When it is set, its type is chosen per entry
			/// in RegisterDefaults, for example KWJ, JWJ, Primitive3DShape, Canvas3DOperation,
			/// TilingCommand, EditorCommandType, EngravingMarkingOperation or
			/// SurfaceMarkingOperation.
			/// </summary>
			private object argument;

			/// <summary>
			/// Returns the command exactly as passed to the constructor, including null for entries
			/// registered without one.
			/// </summary>
			public object Command
			{
				get
				{
					try
					{
						return command;
					}
					catch(Exception ex)
					{
						// The exception and this instance go to QPK.A. The bare throw then
						// rethrows the same exception object with its original stack trace, so the
						// caller sees the failure unchanged.
						QPK.A(ex, this);
						throw;
					}
				}
			}

			/// <summary>
			/// Returns the stored argument unchanged. Null is a normal result that means the entry
			/// carries no extra value, not that the lookup failed.
			/// </summary>
			public object Argument
			{
				get
				{
					try
					{
						return argument;
					}
					catch(Exception ex)
					{
						// Same handling as the Command getter: the exception and this instance go
						// to QPK.A, and then it is rethrown with its original stack trace.
						QPK.A(ex, this);
						throw;
					}
				}
			}

			/// <summary>
			/// Stores both values as given, with no checks. Null is accepted for either one, and
			/// RegisterDefaults relies on this for entries with no command or no argument.
			/// </summary>
			public ShortcutTarget(object command, object argument)
			{
				this.command = command;
				this.argument = argument;
			}
		}

		/// <summary>
		/// Maps each name to its gesture entry. ShortcutKeys hands this same instance to callers,
		/// so it is the shared, live record of every shortcut's key, modifiers and enabled flag.
		/// </summary>
		private static Dictionary<string, ScanMasterDesigner.Framework.ShortcutKey> shortcutKeys;

		/// <summary>
		/// Maps each name to what the shortcut runs. Register fills it in step with shortcutKeys
		/// under the same names. It stays private, is written only while the type initializes, and
		/// after that is only read by GetCommand and GetArgument.
		/// </summary>
		private static Dictionary<string, ShortcutTarget> shortcutTargets;

		/// <summary>
		/// Returns the dictionary itself, not a copy, so a change one caller makes, such as
		/// rebinding a gesture or adding or removing a name, is seen by every other caller. Such
		/// changes never reach shortcutTargets. A name added here therefore has no command, and
		/// GetCommand returns null for it.
		/// </summary>
		public static Dictionary<string, ScanMasterDesigner.Framework.ShortcutKey> ShortcutKeys
		{
			get
			{
				try
				{
					return shortcutKeys;
				}
				catch(Exception ex)
				{
					// Only the exception is passed to QPK.C, since a static getter has no instance
					// or inputs to report. The throw keeps the original stack trace.
					QPK.C(ex);
					throw;
				}
			}
		}

		/// <summary>
		/// The runtime runs this once, on first use of the class, before any caller can read
		/// ShortcutKeys or call A or B. If any registration throws here, the type initializer fails
		/// and every later access to EditorShortcutKeyRegistry throws TypeInitializationException.
		/// </summary>
		static EditorShortcutKeyRegistry()
		{
			// Both dictionaries must exist before RegisterDefaults runs, because Register calls
			// Add on them and would throw NullReferenceException on a null field. They use the
			// default string comparer, which is ordinal and case-sensitive, so two names that
			// differ only in letter case become separate keys.
			shortcutKeys = new Dictionary<string, ScanMasterDesigner.Framework.ShortcutKey>();
			shortcutTargets = new Dictionary<string, ShortcutTarget>();
			// Runs last, once both fields are set. Nothing else here adds entries, so after this
			// call the set of names is fixed, apart from what callers later change in the gesture
			// dictionary through ShortcutKeys.
			RegisterDefaults();
		}

		/// <summary>
		/// Adds one shortcut under name to both dictionaries, writing the gesture dictionary first.
		/// If name is null, that first Add throws ArgumentNullException. If name is already
		/// present, it throws ArgumentException. Either way this happens before any target is
		/// stored, so a duplicate never overwrites the earlier entry and never leaves a target
		/// without a gesture.
		/// </summary>
		private static void Register(string name, ScanMasterDesigner.Framework.Wpf.CustomKeyGesture gesture, bool isEnabled, object command, object argument)
		{
			// Declared outside the try block so the catch can pass it along. It is still null
			// there if the failure came from the first Add or from building the ShortcutKey.
			ShortcutTarget target = default(ShortcutTarget);
			try
			{
				// The ShortcutKey is built from the same name that serves as the dictionary key,
				// so the key and the entry are created together from one value.
				shortcutKeys.Add(name, new ScanMasterDesigner.Framework.ShortcutKey(name, gesture, isEnabled));
				// The target is built only after the gesture entry has been stored, so the same
				// name always joins the two halves.
				target = new ShortcutTarget(command, argument);
				// Completes the pairing. From here on the name resolves in both dictionaries, and
				// GetCommand and GetArgument can find it.
				shortcutTargets.Add(name, target);
			}
			catch(Exception ex)
			{
				// QPK.F receives the exception together with every input and the target built so
				// far, so a failing entry can be identified by its name, gesture and command.
				QPK.F(ex, name, gesture, isEnabled, command, argument, target);
				// Rethrown to RegisterDefaults, which stops at this entry, so none of the later
				// entries is registered.
				throw;
			}
		}

		/// <summary>
		/// Fills the registry with its default shortcuts, one Register call per entry. Each call
		/// takes the shortcut name from QOK.A and the key, optional modifiers, enabled flag,
		/// command and sometimes an argument from ROK.A. Entries don't depend on each other except
		/// that their names must be unique. Their order doesn't affect lookups, but the first entry
		/// that fails stops every entry after it.
		/// </summary>
		private static void RegisterDefaults()
		{
			try
			{
				// A gesture made from a key and modifiers. The enabled flag is a number turned
				// into a bool: any nonzero value gives true and zero gives false. For example, 1
				// passes isEnabled as true, and 0 passes false while the entry is still registered
				// and can be found by name.
				Register(QOK.A(128305), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(52375), (ModifierKeys)ROK.A(52379)), ROK.A(52383) != 0, (EditorCommandType)ROK.A(52387), null);
				// A key-only gesture. The single-argument CustomKeyGesture constructor is used, so
				// this entry passes no modifiers.
				Register(QOK.A(128332), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(52391)), ROK.A(52395) != 0, (EditorCommandType)ROK.A(52399), null);
				// Registered with both command and argument null. GetCommand returns null for this
				// name, just as it does for an unknown name, so a caller that must tell the two
				// apart has to check ShortcutKeys for the name.
				Register(QOK.A(203006), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(52403), (ModifierKeys)ROK.A(52407)), ROK.A(52411) != 0, null, null);
				Register(QOK.A(128423), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(52415), (ModifierKeys)ROK.A(52419)), ROK.A(52423) != 0, (EditorCommandType)ROK.A(52427), null);
				Register(QOK.A(128448), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(52431), (ModifierKeys)ROK.A(52435)), ROK.A(52439) != 0, (EditorCommandType)ROK.A(52443), null);
				Register(QOK.A(128394), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(52447), (ModifierKeys)ROK.A(52451)), ROK.A(52455) != 0, (EditorCommandType)ROK.A(52459), null);
				// Another key-only EditorCommandType entry with no argument. Key-only and
				// key-plus-modifier entries are freely mixed, and each uses whichever
				// CustomKeyGesture constructor fits.
				Register(QOK.A(128475), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(52463)), ROK.A(52467) != 0, (EditorCommandType)ROK.A(52471), null);
				Register(QOK.A(128547), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(52475), (ModifierKeys)ROK.A(52479)), ROK.A(52483) != 0, (EditorCommandType)ROK.A(52487), null);
				Register(QOK.A(128574), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(52491), (ModifierKeys)ROK.A(52495)), ROK.A(52499) != 0, (EditorCommandType)ROK.A(52503), null);
				Register(QOK.A(128363), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(52507)), ROK.A(52511) != 0, (EditorCommandType)ROK.A(52515), null);
				// The command here is a ScanImageEditorCommand value, not an EditorCommandType value. Callers of A must not assume
				// every command has the same enum type.
				Register(QOK.A(128506), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(52519)), ROK.A(52523) != 0, (ScanImageEditorCommand)ROK.A(52527), null);
				Register(QOK.A(128601), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(52531), (ModifierKeys)ROK.A(52535)), ROK.A(52539) != 0, (EditorCommandType)ROK.A(52543), null);
				Register(QOK.A(128624), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(52547), (ModifierKeys)ROK.A(52551)), ROK.A(52555) != 0, (EditorCommandType)ROK.A(52559), null);
				Register(QOK.A(128749), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(52563)), ROK.A(52567) != 0, (EditorCommandType)ROK.A(52571), null);
				Register(QOK.A(128776), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(52575)), ROK.A(52579) != 0, (EditorCommandType)ROK.A(52583), null);
				Register(QOK.A(128689), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(52587)), ROK.A(52591) != 0, (EditorCommandType)ROK.A(52595), null);
				Register(QOK.A(128718), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(52599)), ROK.A(52603) != 0, (EditorCommandType)ROK.A(52607), null);
				Register(QOK.A(128649), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(52611)), ROK.A(52615) != 0, (EditorCommandType)ROK.A(52619), null);
				Register(QOK.A(128666), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(52623)), ROK.A(52627) != 0, (EditorCommandType)ROK.A(52631), null);
				Register(QOK.A(128813), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(52635)), ROK.A(52639) != 0, (EditorCommandType)ROK.A(52643), null);
				Register(QOK.A(128867), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(52647)), ROK.A(52651) != 0, (EditorCommandType)ROK.A(52655), null);
				Register(QOK.A(203035), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(52659)), ROK.A(52663) != 0, (EditorCommandType)ROK.A(52667), null);
				Register(QOK.A(128840), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(52671)), ROK.A(52675) != 0, (EditorCommandType)ROK.A(52679), null);
				Register(QOK.A(128919), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(52683)), ROK.A(52687) != 0, (EditorCommandType)ROK.A(52691), null);
				Register(QOK.A(128892), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(52695)), ROK.A(52699) != 0, (EditorCommandType)ROK.A(52703), null);
				Register(QOK.A(128946), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(52707)), ROK.A(52711) != 0, (EditorCommandType)ROK.A(52715), null);
				Register(QOK.A(128979), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(52719)), ROK.A(52723) != 0, (EditorCommandType)ROK.A(52727), null);
				Register(QOK.A(129055), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(52731)), ROK.A(52735) != 0, (EditorCommandType)ROK.A(52739), null);
				Register(QOK.A(129070), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(52743)), ROK.A(52747) != 0, (EditorCommandType)ROK.A(52751), null);
				Register(QOK.A(129115), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(52755)), ROK.A(52759) != 0, (EditorCommandType)ROK.A(52763), null);
				// From here the command is a CanvasOperation value from Ixtador.Forms.Cad, stored
				// as object like every other command.
				Register(QOK.A(131448), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(52767)), ROK.A(52771) != 0, (global::Ixtador.Forms.Cad.CanvasOperation)ROK.A(52775), null);
				Register(QOK.A(131481), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(52779)), ROK.A(52783) != 0, (global::Ixtador.Forms.Cad.CanvasOperation)ROK.A(52787), null);
				Register(QOK.A(131512), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(52791)), ROK.A(52795) != 0, (global::Ixtador.Forms.Cad.CanvasOperation)ROK.A(52799), null);
				Register(QOK.A(131541), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(52803)), ROK.A(52807) != 0, (global::Ixtador.Forms.Cad.CanvasOperation)ROK.A(52811), null);
				Register(QOK.A(131370), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(52815)), ROK.A(52819) != 0, (global::Ixtador.Forms.Cad.CanvasOperation)ROK.A(52823), null);
				Register(QOK.A(131415), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(52827)), ROK.A(52831) != 0, (global::Ixtador.Forms.Cad.CanvasOperation)ROK.A(52835), null);
				Register(QOK.A(130905), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(52839)), ROK.A(52843) != 0, (global::Ixtador.Forms.Cad.CanvasOperation)ROK.A(52847), null);
				Register(QOK.A(130928), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(52851)), ROK.A(52855) != 0, (global::Ixtador.Forms.Cad.CanvasOperation)ROK.A(52859), null);
				Register(QOK.A(130955), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(52863)), ROK.A(52867) != 0, (global::Ixtador.Forms.Cad.CanvasOperation)ROK.A(52871), null);
				Register(QOK.A(130978), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(52875)), ROK.A(52879) != 0, (global::Ixtador.Forms.Cad.CanvasOperation)ROK.A(52883), null);
				Register(QOK.A(131287), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(52887)), ROK.A(52891) != 0, (global::Ixtador.Forms.Cad.CanvasOperation)ROK.A(52895), null);
				Register(QOK.A(131314), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(52899)), ROK.A(52903) != 0, (global::Ixtador.Forms.Cad.CanvasOperation)ROK.A(52907), null);
				Register(QOK.A(131343), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(52911)), ROK.A(52915) != 0, (global::Ixtador.Forms.Cad.CanvasOperation)ROK.A(52919), null);
				Register(QOK.A(131932), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(52923)), ROK.A(52927) != 0, (global::Ixtador.Forms.Cad.CanvasOperation)ROK.A(52931), null);
				Register(QOK.A(131961), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(52935)), ROK.A(52939) != 0, (global::Ixtador.Forms.Cad.CanvasOperation)ROK.A(52943), null);
				Register(QOK.A(131030), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(52947)), ROK.A(52951) != 0, (global::Ixtador.Forms.Cad.CanvasOperation)ROK.A(52955), null);
				Register(QOK.A(131003), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(52959)), ROK.A(52963) != 0, (global::Ixtador.Forms.Cad.CanvasOperation)ROK.A(52967), null);
				Register(QOK.A(131098), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(52971)), ROK.A(52975) != 0, (global::Ixtador.Forms.Cad.CanvasOperation)ROK.A(52979), null);
				Register(QOK.A(131167), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(52983)), ROK.A(52987) != 0, (global::Ixtador.Forms.Cad.CanvasOperation)ROK.A(52991), null);
				Register(QOK.A(131222), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(52995)), ROK.A(52999) != 0, (global::Ixtador.Forms.Cad.CanvasOperation)ROK.A(53003), null);
				// An EditorCommandType entry with modifiers that sits among the CanvasOperation
				// entries. Lookup is by name, so its place in the list has no effect on any
				// result.
				Register(QOK.A(203082), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(53007), (ModifierKeys)ROK.A(53011)), ROK.A(53015) != 0, (EditorCommandType)ROK.A(53019), null);
				Register(QOK.A(130771), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(53023)), ROK.A(53027) != 0, (global::Ixtador.Forms.Cad.CanvasOperation)ROK.A(53031), null);
				Register(QOK.A(130802), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(53035)), ROK.A(53039) != 0, (global::Ixtador.Forms.Cad.CanvasOperation)ROK.A(53043), null);
				Register(QOK.A(130837), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(53047)), ROK.A(53051) != 0, (global::Ixtador.Forms.Cad.CanvasOperation)ROK.A(53055), null);
				Register(QOK.A(130872), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(53059)), ROK.A(53063) != 0, (global::Ixtador.Forms.Cad.CanvasOperation)ROK.A(53067), null);
				Register(QOK.A(130317), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(53071)), ROK.A(53075) != 0, (global::Ixtador.Forms.Cad.CanvasOperation)ROK.A(53079), null);
				// ScanImageEditorCommand commands start here, with a single EditorCommandType
				// entry mixed in among them.
				Register(QOK.A(130636), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(53083)), ROK.A(53087) != 0, (ScanImageEditorCommand)ROK.A(53091), null);
				Register(QOK.A(130364), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(53095)), ROK.A(53099) != 0, (ScanImageEditorCommand)ROK.A(53103), null);
				Register(QOK.A(130493), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(53107)), ROK.A(53111) != 0, (ScanImageEditorCommand)ROK.A(53115), null);
				Register(QOK.A(130456), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(53119)), ROK.A(53123) != 0, (EditorCommandType)ROK.A(53127), null);
				Register(QOK.A(130536), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(53131)), ROK.A(53135) != 0, (ScanImageEditorCommand)ROK.A(53139), null);
				Register(QOK.A(130262), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(53143)), ROK.A(53147) != 0, (ScanImageEditorCommand)ROK.A(53151), null);
				Register(QOK.A(130579), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(53155)), ROK.A(53159) != 0, (ScanImageEditorCommand)ROK.A(53163), null);
				Register(QOK.A(130411), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(53167)), ROK.A(53171) != 0, (ScanImageEditorCommand)ROK.A(53175), null);
				Register(QOK.A(130689), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(53179)), ROK.A(53183) != 0, (ScanImageEditorCommand)ROK.A(53187), null);
				Register(QOK.A(130730), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(53191)), ROK.A(53195) != 0, (ScanImageEditorCommand)ROK.A(53199), null);
				// InsertingAction commands follow, each with a key-only gesture and no argument.
				Register(QOK.A(203115), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(53203)), ROK.A(53207) != 0, (global::Ixtador.Forms.Cad.InsertingAction)ROK.A(53211), null);
				Register(QOK.A(203136), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(53215)), ROK.A(53219) != 0, (global::Ixtador.Forms.Cad.InsertingAction)ROK.A(53223), null);
				Register(QOK.A(203159), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(53227)), ROK.A(53231) != 0, (global::Ixtador.Forms.Cad.InsertingAction)ROK.A(53235), null);
				Register(QOK.A(203190), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(53239)), ROK.A(53243) != 0, (global::Ixtador.Forms.Cad.InsertingAction)ROK.A(53247), null);
				Register(QOK.A(203223), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(53251)), ROK.A(53255) != 0, (global::Ixtador.Forms.Cad.InsertingAction)ROK.A(53259), null);
				Register(QOK.A(203252), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(53263)), ROK.A(53267) != 0, (global::Ixtador.Forms.Cad.InsertingAction)ROK.A(53271), null);
				Register(QOK.A(203273), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(53275)), ROK.A(53279) != 0, (global::Ixtador.Forms.Cad.InsertingAction)ROK.A(53283), null);
				Register(QOK.A(203300), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(53287)), ROK.A(53291) != 0, (global::Ixtador.Forms.Cad.InsertingAction)ROK.A(53295), null);
				Register(QOK.A(203329), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(53299)), ROK.A(53303) != 0, (global::Ixtador.Forms.Cad.InsertingAction)ROK.A(53307), null);
				Register(QOK.A(203370), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(53311)), ROK.A(53315) != 0, (global::Ixtador.Forms.Cad.InsertingAction)ROK.A(53319), null);
				Register(QOK.A(203397), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(53323)), ROK.A(53327) != 0, (global::Ixtador.Forms.Cad.InsertingAction)ROK.A(53331), null);
				Register(QOK.A(203420), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(53335)), ROK.A(53339) != 0, (global::Ixtador.Forms.Cad.InsertingAction)ROK.A(53343), null);
				Register(QOK.A(203455), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(53347)), ROK.A(53351) != 0, (global::Ixtador.Forms.Cad.InsertingAction)ROK.A(53355), null);
				Register(QOK.A(203478), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(53359)), ROK.A(53363) != 0, (global::Ixtador.Forms.Cad.InsertingAction)ROK.A(53367), null);
				Register(QOK.A(203509), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(53371)), ROK.A(53375) != 0, (global::Ixtador.Forms.Cad.InsertingAction)ROK.A(53379), null);
				Register(QOK.A(203532), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(53383)), ROK.A(53387) != 0, (global::Ixtador.Forms.Cad.InsertingAction)ROK.A(53391), null);
				Register(QOK.A(203561), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(53395)), ROK.A(53399) != 0, (global::Ixtador.Forms.Cad.InsertingAction)ROK.A(53403), null);
				// The command is a ScanMaster.Customize.CustomInsertingType value, the only entry
				// in the list with that type.
				Register(QOK.A(203586), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(53407)), ROK.A(53411) != 0, (ScanMaster.Customize.CustomInsertingType)ROK.A(53415), null);
				// These entries pair an EditorCommandType command with a sub-operation. B returns that
				// sub-operation, boxed as KWJ here and as other enum types further down.
				Register(QOK.A(127478), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(53419)), ROK.A(53423) != 0, (EditorCommandType)ROK.A(53427), (KWJ)ROK.A(53431));
				Register(QOK.A(127525), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(53435)), ROK.A(53439) != 0, (EditorCommandType)ROK.A(53443), (KWJ)ROK.A(53447));
				Register(QOK.A(127568), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(53451)), ROK.A(53455) != 0, (EditorCommandType)ROK.A(53459), (KWJ)ROK.A(53463));
				Register(QOK.A(127650), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(53467)), ROK.A(53471) != 0, (EditorCommandType)ROK.A(53475), (KWJ)ROK.A(53479));
				Register(QOK.A(127760), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(53483)), ROK.A(53487) != 0, (EditorCommandType)ROK.A(53491), (KWJ)ROK.A(53495));
				Register(QOK.A(127705), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(53499)), ROK.A(53503) != 0, (EditorCommandType)ROK.A(53507), (KWJ)ROK.A(53511));
				// Same command-plus-argument form, but the argument is now a JWJ value instead of
				// KWJ, so the argument's type differs even though the command type is the same.
				Register(QOK.A(127813), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(53515)), ROK.A(53519) != 0, (EditorCommandType)ROK.A(53523), (JWJ)ROK.A(53527));
				Register(QOK.A(127848), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(53531)), ROK.A(53535) != 0, (EditorCommandType)ROK.A(53539), (JWJ)ROK.A(53543));
				Register(QOK.A(127893), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(53547)), ROK.A(53551) != 0, (EditorCommandType)ROK.A(53555), (JWJ)ROK.A(53559));
				Register(QOK.A(127956), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(53563)), ROK.A(53567) != 0, (EditorCommandType)ROK.A(53571), (JWJ)ROK.A(53575));
				// Back to EditorCommandType commands without an argument, so GetArgument returns
				// null for these names.
				Register(QOK.A(128058), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(53579)), ROK.A(53583) != 0, (EditorCommandType)ROK.A(53587), null);
				Register(QOK.A(128101), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(53591)), ROK.A(53595) != 0, (EditorCommandType)ROK.A(53599), null);
				// Another run of CanvasOperation commands, all with key-only gestures and no
				// argument.
				Register(QOK.A(131586), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(53603)), ROK.A(53607) != 0, (global::Ixtador.Forms.Cad.CanvasOperation)ROK.A(53611), null);
				Register(QOK.A(131619), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(53615)), ROK.A(53619) != 0, (global::Ixtador.Forms.Cad.CanvasOperation)ROK.A(53623), null);
				Register(QOK.A(131680), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(53627)), ROK.A(53631) != 0, (global::Ixtador.Forms.Cad.CanvasOperation)ROK.A(53635), null);
				Register(QOK.A(131741), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(53639)), ROK.A(53643) != 0, (global::Ixtador.Forms.Cad.CanvasOperation)ROK.A(53647), null);
				Register(QOK.A(131810), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(53651)), ROK.A(53655) != 0, (global::Ixtador.Forms.Cad.CanvasOperation)ROK.A(53659), null);
				Register(QOK.A(131873), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(53663)), ROK.A(53667) != 0, (global::Ixtador.Forms.Cad.CanvasOperation)ROK.A(53671), null);
				Register(QOK.A(129959), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(53675)), ROK.A(53679) != 0, (global::Ixtador.Forms.Cad.CanvasOperation)ROK.A(53683), null);
				Register(QOK.A(129998), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(53687)), ROK.A(53691) != 0, (global::Ixtador.Forms.Cad.CanvasOperation)ROK.A(53695), null);
				Register(QOK.A(130039), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(53699)), ROK.A(53703) != 0, (global::Ixtador.Forms.Cad.CanvasOperation)ROK.A(53707), null);
				Register(QOK.A(130082), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(53711)), ROK.A(53715) != 0, (global::Ixtador.Forms.Cad.CanvasOperation)ROK.A(53719), null);
				Register(QOK.A(130127), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(53723)), ROK.A(53727) != 0, (global::Ixtador.Forms.Cad.CanvasOperation)ROK.A(53731), null);
				Register(QOK.A(130164), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(53735)), ROK.A(53739) != 0, (global::Ixtador.Forms.Cad.CanvasOperation)ROK.A(53743), null);
				Register(QOK.A(130215), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(53747)), ROK.A(53751) != 0, (global::Ixtador.Forms.Cad.CanvasOperation)ROK.A(53755), null);
				Register(QOK.A(129824), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(53759)), ROK.A(53763) != 0, (global::Ixtador.Forms.Cad.CanvasOperation)ROK.A(53767), null);
				Register(QOK.A(129869), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(53771)), ROK.A(53775) != 0, (global::Ixtador.Forms.Cad.CanvasOperation)ROK.A(53779), null);
				Register(QOK.A(129916), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(53783)), ROK.A(53787) != 0, (global::Ixtador.Forms.Cad.CanvasOperation)ROK.A(53791), null);
				Register(QOK.A(129631), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(53795)), ROK.A(53799) != 0, (global::Ixtador.Forms.Cad.CanvasOperation)ROK.A(53803), null);
				Register(QOK.A(129696), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(53807)), ROK.A(53811) != 0, (global::Ixtador.Forms.Cad.CanvasOperation)ROK.A(53815), null);
				Register(QOK.A(129757), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(53819)), ROK.A(53823) != 0, (global::Ixtador.Forms.Cad.CanvasOperation)ROK.A(53827), null);
				Register(QOK.A(129450), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(53831)), ROK.A(53835) != 0, (global::Ixtador.Forms.Cad.CanvasOperation)ROK.A(53839), null);
				Register(QOK.A(129509), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(53843)), ROK.A(53847) != 0, (global::Ixtador.Forms.Cad.CanvasOperation)ROK.A(53851), null);
				Register(QOK.A(129566), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(53855)), ROK.A(53859) != 0, (global::Ixtador.Forms.Cad.CanvasOperation)ROK.A(53863), null);
				Register(QOK.A(129348), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(53867)), ROK.A(53871) != 0, (global::Ixtador.Forms.Cad.CanvasOperation)ROK.A(53875), null);
				Register(QOK.A(129401), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(53879)), ROK.A(53883) != 0, (global::Ixtador.Forms.Cad.CanvasOperation)ROK.A(53887), null);
				Register(QOK.A(129319), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(53891)), ROK.A(53895) != 0, (global::Ixtador.Forms.Cad.CanvasOperation)ROK.A(53899), null);
				// EditorCommandType commands without an argument. Some of the entries just after
				// this one add modifiers to the key.
				Register(QOK.A(129182), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(53903)), ROK.A(53907) != 0, (EditorCommandType)ROK.A(53911), null);
				Register(QOK.A(129211), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(53915)), ROK.A(53919) != 0, (EditorCommandType)ROK.A(53923), null);
				Register(QOK.A(129244), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(53927), (ModifierKeys)ROK.A(53931)), ROK.A(53935) != 0, (EditorCommandType)ROK.A(53939), null);
				Register(QOK.A(129267), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(53943), (ModifierKeys)ROK.A(53947)), ROK.A(53951) != 0, (EditorCommandType)ROK.A(53955), null);
				Register(QOK.A(129296), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(53959), (ModifierKeys)ROK.A(53963)), ROK.A(53967) != 0, (EditorCommandType)ROK.A(53971), null);
				// A single key-only EditorCommandType entry with no argument, placed just before
				// the entries that do carry one.
				Register(QOK.A(126716), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(53975)), ROK.A(53979) != 0, (EditorCommandType)ROK.A(53983), null);
				// The argument here is a Primitive3DShape value from ScanMaster.Scan3D.Misc. For
				// these names GetArgument returns that type while GetCommand returns an
				// EditorCommandType value.
				Register(QOK.A(203621), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(53987)), ROK.A(53991) != 0, (EditorCommandType)ROK.A(53995), (ScanMaster.Scan3D.Misc.Primitive3DShape)ROK.A(53999));
				Register(QOK.A(203650), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(54003)), ROK.A(54007) != 0, (EditorCommandType)ROK.A(54011), (ScanMaster.Scan3D.Misc.Primitive3DShape)ROK.A(54015));
				Register(QOK.A(203689), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(54019)), ROK.A(54023) != 0, (EditorCommandType)ROK.A(54027), (ScanMaster.Scan3D.Misc.Primitive3DShape)ROK.A(54031));
				Register(QOK.A(203720), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(54035)), ROK.A(54039) != 0, (EditorCommandType)ROK.A(54043), (ScanMaster.Scan3D.Misc.Primitive3DShape)ROK.A(54047));
				// Canvas3DOperation arguments begin here. Because one command type is paired with
				// many argument types across the list, callers should test the argument's runtime
				// type before using it as any particular type.
				Register(QOK.A(126204), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(54051)), ROK.A(54055) != 0, (EditorCommandType)ROK.A(54059), (ScanMaster.Scan3D.Misc.Canvas3DOperation)ROK.A(54063));
				Register(QOK.A(126259), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(54067)), ROK.A(54071) != 0, (EditorCommandType)ROK.A(54075), (ScanMaster.Scan3D.Misc.Canvas3DOperation)ROK.A(54079));
				Register(QOK.A(126318), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(54083)), ROK.A(54087) != 0, (EditorCommandType)ROK.A(54091), (ScanMaster.Scan3D.Misc.Canvas3DOperation)ROK.A(54095));
				Register(QOK.A(126422), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(54099)), ROK.A(54103) != 0, (EditorCommandType)ROK.A(54107), (ScanMaster.Scan3D.Misc.Canvas3DOperation)ROK.A(54111));
				Register(QOK.A(126499), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(54115)), ROK.A(54119) != 0, (EditorCommandType)ROK.A(54123), (ScanMaster.Scan3D.Misc.Canvas3DOperation)ROK.A(54127));
				Register(QOK.A(126570), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(54131)), ROK.A(54135) != 0, (EditorCommandType)ROK.A(54139), (ScanMaster.Scan3D.Misc.Canvas3DOperation)ROK.A(54143));
				Register(QOK.A(126641), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(54147)), ROK.A(54151) != 0, (EditorCommandType)ROK.A(54155), (ScanMaster.Scan3D.Misc.Canvas3DOperation)ROK.A(54159));
				Register(QOK.A(124575), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(54163)), ROK.A(54167) != 0, (EditorCommandType)ROK.A(54171), (ScanMaster.Scan3D.Misc.Canvas3DOperation)ROK.A(54175));
				Register(QOK.A(124620), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(54179)), ROK.A(54183) != 0, (EditorCommandType)ROK.A(54187), (ScanMaster.Scan3D.Misc.Canvas3DOperation)ROK.A(54191));
				Register(QOK.A(124681), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(54195)), ROK.A(54199) != 0, (EditorCommandType)ROK.A(54203), (ScanMaster.Scan3D.Misc.Canvas3DOperation)ROK.A(54207));
				Register(QOK.A(124724), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(54211)), ROK.A(54215) != 0, (EditorCommandType)ROK.A(54219), (ScanMaster.Scan3D.Misc.Canvas3DOperation)ROK.A(54223));
				Register(QOK.A(124769), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(54227)), ROK.A(54231) != 0, (EditorCommandType)ROK.A(54235), (ScanMaster.Scan3D.Misc.Canvas3DOperation)ROK.A(54239));
				Register(QOK.A(124810), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(54243)), ROK.A(54247) != 0, (EditorCommandType)ROK.A(54251), (ScanMaster.Scan3D.Misc.Canvas3DOperation)ROK.A(54255));
				Register(QOK.A(124924), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(54259)), ROK.A(54263) != 0, (EditorCommandType)ROK.A(54267), (ScanMaster.Scan3D.Misc.Canvas3DOperation)ROK.A(54271));
				Register(QOK.A(125021), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(54275)), ROK.A(54279) != 0, (EditorCommandType)ROK.A(54283), (ScanMaster.Scan3D.Misc.Canvas3DOperation)ROK.A(54287));
				Register(QOK.A(125106), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(54291)), ROK.A(54295) != 0, (EditorCommandType)ROK.A(54299), (ScanMaster.Scan3D.Misc.Canvas3DOperation)ROK.A(54303));
				Register(QOK.A(125189), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(54307)), ROK.A(54311) != 0, (EditorCommandType)ROK.A(54315), (ScanMaster.Scan3D.Misc.Canvas3DOperation)ROK.A(54319));
				Register(QOK.A(125274), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(54323)), ROK.A(54327) != 0, (EditorCommandType)ROK.A(54331), (ScanMaster.Scan3D.Misc.Canvas3DOperation)ROK.A(54335));
				Register(QOK.A(125357), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(54339)), ROK.A(54343) != 0, (EditorCommandType)ROK.A(54347), (ScanMaster.Scan3D.Misc.Canvas3DOperation)ROK.A(54351));
				Register(QOK.A(125438), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(54355)), ROK.A(54359) != 0, (EditorCommandType)ROK.A(54363), (ScanMaster.Scan3D.Misc.Canvas3DOperation)ROK.A(54367));
				Register(QOK.A(126129), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(54371)), ROK.A(54375) != 0, (EditorCommandType)ROK.A(54379), (ScanMaster.Scan3D.Misc.Canvas3DOperation)ROK.A(54383));
				Register(QOK.A(125574), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(54387)), ROK.A(54391) != 0, (EditorCommandType)ROK.A(54395), (ScanMaster.Scan3D.Misc.Canvas3DOperation)ROK.A(54399));
				Register(QOK.A(125631), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(54403)), ROK.A(54407) != 0, (EditorCommandType)ROK.A(54411), (ScanMaster.Scan3D.Misc.Canvas3DOperation)ROK.A(54415));
				Register(QOK.A(125694), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(54419)), ROK.A(54423) != 0, (EditorCommandType)ROK.A(54427), (ScanMaster.Scan3D.Misc.Canvas3DOperation)ROK.A(54431));
				Register(QOK.A(125753), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(54435)), ROK.A(54439) != 0, (EditorCommandType)ROK.A(54443), (ScanMaster.Scan3D.Misc.Canvas3DOperation)ROK.A(54447));
				Register(QOK.A(125814), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(54451)), ROK.A(54455) != 0, (EditorCommandType)ROK.A(54459), (ScanMaster.Scan3D.Misc.Canvas3DOperation)ROK.A(54463));
				Register(QOK.A(125875), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(54467)), ROK.A(54471) != 0, (EditorCommandType)ROK.A(54475), (ScanMaster.Scan3D.Misc.Canvas3DOperation)ROK.A(54479));
				Register(QOK.A(125934), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(54483)), ROK.A(54487) != 0, (EditorCommandType)ROK.A(54491), (ScanMaster.Scan3D.Misc.Canvas3DOperation)ROK.A(54495));
				Register(QOK.A(125999), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(54499)), ROK.A(54503) != 0, (EditorCommandType)ROK.A(54507), (ScanMaster.Scan3D.Misc.Canvas3DOperation)ROK.A(54511));
				Register(QOK.A(126064), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(54515)), ROK.A(54519) != 0, (EditorCommandType)ROK.A(54523), (ScanMaster.Scan3D.Misc.Canvas3DOperation)ROK.A(54527));
				Register(QOK.A(124468), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(54531)), ROK.A(54535) != 0, (EditorCommandType)ROK.A(54539), (ScanMaster.Scan3D.Misc.Canvas3DOperation)ROK.A(54543));
				Register(QOK.A(124501), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(54547)), ROK.A(54551) != 0, (EditorCommandType)ROK.A(54555), (ScanMaster.Scan3D.Misc.Canvas3DOperation)ROK.A(54559));
				Register(QOK.A(124536), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(54563)), ROK.A(54567) != 0, (EditorCommandType)ROK.A(54571), (ScanMaster.Scan3D.Misc.Canvas3DOperation)ROK.A(54575));
				// TilingCommand arguments, again paired with EditorCommandType commands and
				// key-only gestures.
				Register(QOK.A(124018), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(54579)), ROK.A(54583) != 0, (EditorCommandType)ROK.A(54587), (TilingCommand)ROK.A(54591));
				Register(QOK.A(124329), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(54595)), ROK.A(54599) != 0, (EditorCommandType)ROK.A(54603), (TilingCommand)ROK.A(54607));
				Register(QOK.A(123971), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(54611)), ROK.A(54615) != 0, (EditorCommandType)ROK.A(54619), (TilingCommand)ROK.A(54623));
				Register(QOK.A(123930), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(54627)), ROK.A(54631) != 0, (EditorCommandType)ROK.A(54635), (TilingCommand)ROK.A(54639));
				Register(QOK.A(124409), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(54643)), ROK.A(54647) != 0, (EditorCommandType)ROK.A(54651), (TilingCommand)ROK.A(54655));
				Register(QOK.A(124362), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(54659)), ROK.A(54663) != 0, (EditorCommandType)ROK.A(54667), (TilingCommand)ROK.A(54671));
				Register(QOK.A(124250), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(54675)), ROK.A(54679) != 0, (EditorCommandType)ROK.A(54683), (TilingCommand)ROK.A(54687));
				Register(QOK.A(203755), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(54691)), ROK.A(54695) != 0, (EditorCommandType)ROK.A(54699), (TilingCommand)ROK.A(54703));
				Register(QOK.A(124185), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(54707)), ROK.A(54711) != 0, (EditorCommandType)ROK.A(54715), (TilingCommand)ROK.A(54719));
				Register(QOK.A(124079), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(54723)), ROK.A(54727) != 0, (EditorCommandType)ROK.A(54731), (TilingCommand)ROK.A(54735));
				Register(QOK.A(203806), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(54739)), ROK.A(54743) != 0, (EditorCommandType)ROK.A(54747), (TilingCommand)ROK.A(54751));
				Register(QOK.A(203883), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(54755)), ROK.A(54759) != 0, (EditorCommandType)ROK.A(54763), (TilingCommand)ROK.A(54767));
				Register(QOK.A(124138), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(54771)), ROK.A(54775) != 0, (EditorCommandType)ROK.A(54779), (TilingCommand)ROK.A(54783));
				// In these entries the argument is itself an EditorCommandType value, boxed just like the
				// command.
				Register(QOK.A(128136), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(54787)), ROK.A(54791) != 0, (EditorCommandType)ROK.A(54795), (EditorCommandType)ROK.A(54799));
				// Like the entry above it, both command and argument are EditorCommandType values,
				// so a caller can't tell them apart by type alone and has to know which one it
				// asked for.
				Register(QOK.A(128192), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(54803)), ROK.A(54807) != 0, (EditorCommandType)ROK.A(54811), (EditorCommandType)ROK.A(54815));
				Register(QOK.A(128241), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(54819)), ROK.A(54823) != 0, (EditorCommandType)ROK.A(54827), (EditorCommandType)ROK.A(54831));
				// EngravingMarkingOperation arguments from ScanMaster.Scan3D.Misc begin here.
				Register(QOK.A(127323), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(54835)), ROK.A(54839) != 0, (EditorCommandType)ROK.A(54843), (ScanMaster.Scan3D.Misc.EngravingMarkingOperation)ROK.A(54847));
				Register(QOK.A(127374), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(54851)), ROK.A(54855) != 0, (EditorCommandType)ROK.A(54859), (ScanMaster.Scan3D.Misc.EngravingMarkingOperation)ROK.A(54863));
				Register(QOK.A(127120), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(54867)), ROK.A(54871) != 0, (EditorCommandType)ROK.A(54875), (ScanMaster.Scan3D.Misc.EngravingMarkingOperation)ROK.A(54879));
				Register(QOK.A(127187), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(54883)), ROK.A(54887) != 0, (EditorCommandType)ROK.A(54891), (ScanMaster.Scan3D.Misc.EngravingMarkingOperation)ROK.A(54895));
				Register(QOK.A(127248), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(54899)), ROK.A(54903) != 0, (EditorCommandType)ROK.A(54907), (ScanMaster.Scan3D.Misc.EngravingMarkingOperation)ROK.A(54911));
				// SurfaceMarkingOperation arguments close the list. A new default shortcut can go
				// anywhere in this block, as long as its name isn't already used by another entry.
				Register(QOK.A(127028), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(54915)), ROK.A(54919) != 0, (EditorCommandType)ROK.A(54923), (ScanMaster.Scan3D.Misc.SurfaceMarkingOperation)ROK.A(54927));
				Register(QOK.A(127079), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(54931)), ROK.A(54935) != 0, (EditorCommandType)ROK.A(54939), (ScanMaster.Scan3D.Misc.SurfaceMarkingOperation)ROK.A(54943));
				Register(QOK.A(126757), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(54947)), ROK.A(54951) != 0, (EditorCommandType)ROK.A(54955), (ScanMaster.Scan3D.Misc.SurfaceMarkingOperation)ROK.A(54959));
				Register(QOK.A(126850), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(54963)), ROK.A(54967) != 0, (EditorCommandType)ROK.A(54971), (ScanMaster.Scan3D.Misc.SurfaceMarkingOperation)ROK.A(54975));
				Register(QOK.A(126943), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)ROK.A(54979)), ROK.A(54983) != 0, (EditorCommandType)ROK.A(54987), (ScanMaster.Scan3D.Misc.SurfaceMarkingOperation)ROK.A(54991));
			}
			catch(Exception ex)
			{
				// Only the exception reaches QPK.C here. An entry failure has already been passed
				// to QPK.F inside Register, so the same exception is reported twice before it
				// leaves the type initializer.
				QPK.C(ex);
				// Rethrown so the type initializer fails instead of leaving a partly filled
				// registry that looks usable.
				throw;
			}
		}

		/// <summary>
		/// Returns the command registered under name, or null. Null comes back for a null name, for
		/// an unknown name, and for a name registered with no command, so null alone doesn't say
		/// which case applied. Any other result's runtime type depends on the entry, so callers
		/// must check it rather than assume one type. Names are matched ordinally and
		/// case-sensitively.
		/// </summary>
		public static object GetCommand(string name)
		{
			try
			{
				// The null check comes first because ContainsKey throws ArgumentNullException on a
				// null key. With the check, a null name skips the lookup and ends in the null
				// return.
				if(name != null && shortcutTargets.ContainsKey(name))
				{
					// The indexer repeats the lookup that ContainsKey just made. It can't miss
					// here, because shortcutTargets is written only during type initialization and
					// never afterwards.
					return shortcutTargets[name].Command;
				}
				// An unknown name is not an error: nothing is thrown and nothing is logged, and
				// the caller just gets null.
				return null;
			}
			catch(Exception ex)
			{
				// The name is passed along so the report shows which lookup failed. The throw then
				// rethrows the exception unchanged.
				QPK.A(ex, name);
				throw;
			}
		}

		/// <summary>
		/// Returns the extra value registered with name, or null. Most entries have no argument, so
		/// null is the usual result even for valid names. For the others, the value's type varies
		/// by entry, for example KWJ, TilingCommand or Canvas3DOperation.
		/// </summary>
		public static object GetArgument(string name)
		{
			try
			{
				// The same null guard as in GetCommand, so a null name returns null and does not throw.
				if(name != null && shortcutTargets.ContainsKey(name))
				{
					// Reads the same ShortcutTarget that GetCommand reads, so for one name the
					// command and the argument always come from the same Register call.
					return shortcutTargets[name].Argument;
				}
				// Reached for an unknown name, and, through the guard above, for a null name too.
				// Registered entries without an argument return null from the branch above
				// instead.
				return null;
			}
			catch(Exception ex)
			{
				// Same reporting as in GetCommand: QPK.A receives the exception and the name, and
				// the throw keeps the original stack trace.
				QPK.A(ex, name);
				throw;
			}
		}
	}
}
