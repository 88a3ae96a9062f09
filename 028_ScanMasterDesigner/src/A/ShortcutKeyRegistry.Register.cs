/*
 * Keeps a static dictionary from name to ShortcutKey, which the static constructor fills with
 * default gestures before any member is used.
 */
using System.Collections.Generic;
using System.Windows.Input;
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.Wpf;

namespace A
{
	internal static class ShortcutKeyRegistry
	{
		private static Dictionary<string, ShortcutKey> keys;

		public static Dictionary<string, ShortcutKey> Keys
		{
			get
			{
				try
				{
					// The live dictionary is returned, so changes made by one caller are seen by
					// every other user of Keys.
					return keys;
				}
				catch (System.Exception ex)
				{
					HYK.C(ex);
					throw;
				}
			}
		}

		static ShortcutKeyRegistry()
		{
			keys = new Dictionary<string, ShortcutKey>();
			RegisterDefaults();
		}

		private static void Register(string name, CustomKeyGesture gesture, bool flag)
		{
			try
			{
				// Dictionary.Add throws ArgumentException on a repeated name; inside the static
				// constructor that surfaces as TypeInitializationException, and the type stays
				// unusable.
				keys.Add(name, new ShortcutKey(name, gesture, flag));
			}
			catch (System.Exception ex)
			{
				HYK.B(ex, name, gesture, flag);
				throw;
			}
		}

		private static void RegisterDefaults()
		{
			try
			{
				Register(HXK.A(19588), new CustomKeyGesture((Key)IXK.A(5468), (ModifierKeys)IXK.A(5472)), IXK.A(5476) != 0);
				Register(HXK.A(19029), new CustomKeyGesture((Key)IXK.A(5480), (ModifierKeys)IXK.A(5484)), IXK.A(5488) != 0);
				Register(HXK.A(18948), new CustomKeyGesture((Key)IXK.A(5492), (ModifierKeys)IXK.A(5496)), IXK.A(5500) != 0);
				// This gesture is built from a key alone, using the one-argument CustomKeyGesture
				// constructor.
				Register(HXK.A(19894), new CustomKeyGesture((Key)IXK.A(5504)), IXK.A(5508) != 0);
			}
			catch (System.Exception ex)
			{
				HYK.C(ex);
				throw;
			}
		}
	}
}
