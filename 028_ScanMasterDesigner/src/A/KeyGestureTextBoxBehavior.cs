/*
 * A WPF behavior that turns key presses in a TextBox into shortcut gestures instead of typed text.
 * Initialize and Uninitialize attach and detach the PreviewKeyDown handler. The handler builds a
 * CustomKeyGesture from the key and the held modifiers, stores it in the bound property, then
 * passes it to the command.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ScanMasterDesigner.Framework.Wpf;

namespace A;

internal class KeyGestureTextBoxBehavior : BehaviorBase<TextBox>
{
	public static readonly DependencyProperty SelectedKeyGestureProperty;

	public static readonly DependencyProperty SelectedKeyGestureChangedCommandProperty;

	public CustomKeyGesture SelectedKeyGesture
	{
		get
		{
			return (CustomKeyGesture)GetValue(SelectedKeyGestureProperty);
		}
		set
		{
			SetValue(SelectedKeyGestureProperty, value);
		}
	}

	public ICommand SelectedKeyGestureChangedCommand
	{
		get
		{
			return (ICommand)GetValue(SelectedKeyGestureChangedCommandProperty);
		}
		set
		{
			SetValue(SelectedKeyGestureChangedCommandProperty, value);
		}
	}

	static KeyGestureTextBoxBehavior()
	{
		// Two-way by default, so a captured gesture flows back to the bound source without extra
		// binding settings.
		SelectedKeyGestureProperty = DependencyProperty.Register(CAL.A(30364), typeof(CustomKeyGesture), typeof(KeyGestureTextBoxBehavior), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
		SelectedKeyGestureChangedCommandProperty = DependencyProperty.Register(CAL.A(30401), typeof(ICommand), typeof(KeyGestureTextBoxBehavior), new UIPropertyMetadata((PropertyChangedCallback)null));
	}

	protected override void Initialize()
	{
		base.AssociatedObject.PreviewKeyDown += AssociatedObject_PreviewKeyDown;
	}

	protected override void Uninitialize()
	{
		base.AssociatedObject.PreviewKeyDown -= AssociatedObject_PreviewKeyDown;
	}

	private void AssociatedObject_PreviewKeyDown(object sender, KeyEventArgs e)
	{
		Key key = e.Key;
		// While Alt is held, WPF reports Key.System and puts the real key in SystemKey; without
		// this, Alt+F4 would match no range below.
		if (e.Key == Key.System)
		{
			key = e.SystemKey;
		}
		ModifierKeys modifierKeys = ModifierKeys.None;
		if ((System.Windows.Input.Keyboard.Modifiers & ModifierKeys.Alt) == ModifierKeys.Alt)
		{
			modifierKeys |= ModifierKeys.Alt;
		}
		if ((System.Windows.Input.Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
		{
			modifierKeys |= ModifierKeys.Control;
		}
		if ((System.Windows.Input.Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift)
		{
			modifierKeys |= ModifierKeys.Shift;
		}
		CustomKeyGesture customKeyGesture = null;
		// Function keys become a gesture with no modifiers, so Ctrl+F5 is stored as plain F5.
		if (key >= Key.F1 && key <= Key.F24)
		{
			customKeyGesture = new CustomKeyGesture(key);
		}
		else if ((key >= Key.A && key <= Key.Z) || key == Key.Delete || key == Key.Insert || (key >= Key.PageUp && key <= Key.Home) || (key >= Key.Left && key <= Key.Down) || (key >= Key.NumPad0 && key <= Key.NumPad9) || (key >= Key.D0 && key <= Key.D9))
		{
			// Letters, digits and navigation keys count only with Control held: Ctrl+Shift+S gives
			// S with Control and Shift, plain S gives nothing.
			if (modifierKeys.HasFlag(ModifierKeys.Control))
			{
				customKeyGesture = new CustomKeyGesture(key, modifierKeys);
			}
		}
		else if ((key == Key.PrintScreen && modifierKeys == ModifierKeys.None) || (key == Key.LineFeed && modifierKeys == ModifierKeys.None))
		{
			// LineFeed is stored as PrintScreen, and either key counts only with no modifier held.
			customKeyGesture = new CustomKeyGesture(Key.PrintScreen);
		}
		if (customKeyGesture != null)
		{
			SelectedKeyGesture = customKeyGesture;
			SelectedKeyGestureChangedCommand.Execute(customKeyGesture);
		}
		// Set even when no gesture was built, so every key is swallowed and the text never changes
		// by typing.
		e.Handled = true;
	}
}
