using System.Windows.Input;

namespace ScanMasterDesigner.Framework.Wpf
{
	/// <summary>
	/// A key with its modifier keys, as assigned to a command. Two gestures of the same key and
	/// modifiers are equal, so a gesture can key a dictionary.
	/// </summary>
	public class CustomKeyGesture
	{
		public CustomKeyGesture(Key key)
			: this(key, ModifierKeys.None)
		{
		}

		public CustomKeyGesture(Key key, ModifierKeys modifiers)
		{
			this.Key = key;
			this.Modifiers = modifiers;
		}

		public Key Key { get; }

		public ModifierKeys Modifiers { get; }

		public override bool Equals(object obj)
		{
			return obj is CustomKeyGesture other && other.Key == this.Key && other.Modifiers == this.Modifiers;
		}

		public override int GetHashCode()
		{
			return ((int)this.Key << 4) ^ (int)this.Modifiers;
		}
	}
}
