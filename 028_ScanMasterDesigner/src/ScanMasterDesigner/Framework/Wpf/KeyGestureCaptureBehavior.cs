/*
 * Attaches to a TextBox and turns each key press into a CustomKeyGesture built from the key and
 * the current modifier state. An accepted gesture is written to SelectedKeyGesture and passed to
 * the optional command. Every key press is marked handled, so the TextBox never receives typed
 * input. Initialize and Uninitialize add and remove the PreviewKeyDown handler.
 */
using System.Windows.Interactivity;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows;

namespace ScanMasterDesigner.Framework.Wpf
{
    /// <summary>
    /// Extends a TextBox and stores a key combination, if a key is pressed by the user
    /// </summary>
    internal class KeyGestureCaptureBehavior : BehaviorBase<TextBox>
    {

        #region SelectedKeyGesture
        /// <summary>
        /// Binds two-way by default, so a captured gesture flows back to the bound source without
        /// setting Mode.
        /// </summary>
        public static readonly DependencyProperty SelectedKeyGestureProperty =
          DependencyProperty.Register( "SelectedKeyGesture", typeof( CustomKeyGesture ), typeof( KeyGestureCaptureBehavior ),
              new FrameworkPropertyMetadata( null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault ) );

        public CustomKeyGesture SelectedKeyGesture
        {
            get { return (CustomKeyGesture)GetValue( SelectedKeyGestureProperty ); }
            set { SetValue( SelectedKeyGestureProperty, value ); }
        }
        #endregion SelectedKeyGesture

        #region SelectedKeyGestureChangedCommand
        /// <summary>
        /// Optional; when null, only SelectedKeyGesture is updated.
        /// </summary>
        public static readonly DependencyProperty SelectedKeyGestureChangedCommandProperty =
          DependencyProperty.Register( "SelectedKeyGestureChangedCommand", typeof( ICommand ), typeof( KeyGestureCaptureBehavior ),
              new UIPropertyMetadata( null ) );

        public ICommand SelectedKeyGestureChangedCommand
        {
            get { return (ICommand)GetValue( SelectedKeyGestureChangedCommandProperty ); }
            set { SetValue( SelectedKeyGestureChangedCommandProperty, value ); }
        }
        #endregion SelectedKeyGestureChangedCommand
        protected override void Initialize()
        {
            this.AssociatedObject.PreviewKeyDown += this.AssociatedObject_PreviewKeyDown;
        }

        protected override void Uninitialize()
        {
            this.AssociatedObject.PreviewKeyDown -= this.AssociatedObject_PreviewKeyDown;
        }

        void AssociatedObject_PreviewKeyDown( object sender, KeyEventArgs e )
        {
            Key key = e.Key;
            // Alt combinations arrive as Key.System with the real key in SystemKey; for example
            // Alt+S reports Key.System, and S is taken from SystemKey.
            bool isSystemKey = e.Key == Key.System;
            if( isSystemKey )
                key = e.SystemKey;

            var modifiers = ModifierKeys.None;

            // Keyboard.Modifiers does not tell left keys from right ones, so either Control key
            // sets this flag; the same holds for Shift and Alt below.
            bool isLeftControl = ( Keyboard.Modifiers & ModifierKeys.Control ) == ModifierKeys.Control;
            if( isLeftControl )
                modifiers |= ModifierKeys.Control;
            
            bool isLeftShift = ( Keyboard.Modifiers & ModifierKeys.Shift ) == ModifierKeys.Shift;
            if( isLeftShift )
                modifiers |= ModifierKeys.Shift;

            bool isLeftAlt = ( Keyboard.Modifiers & ModifierKeys.Alt ) == ModifierKeys.Alt;
            if( isLeftAlt )
                modifiers |= ModifierKeys.Alt;

            CustomKeyGesture selectedGesture = null;

            // Function keys are accepted alone and their modifiers dropped; Ctrl+F5 becomes plain
            // F5.
            bool isFncKey = key >= Key.F1 && key <= Key.F24;
            if( isFncKey )
                selectedGesture = new CustomKeyGesture( key );
            else
            {
                // Letters, digits, numpad digits, arrow keys and the OEM range count as
                // printable-like keys.
                bool containsLetters = ( key >= Key.A && key <= Key.Z ||  // Alphabet class keys
                                      key >= Key.D0 && key <= Key.D9 || // Digit class keys
                                      key >= Key.F1 && key <= Key.F24 || // F1 to F24 keys
                                      key >= Key.NumPad0 && key <= Key.NumPad9 || // Numpad 0 - 9 keys
                                      key >= Key.Left && key <= Key.Down || // Cursor keys
                                      ( key >= Key.Oem1 && key <= Key.OemBackslash ) ); // OemKeys

                if( containsLetters )
                {
                    // These keys are only accepted with Shift held, keeping every modifier
                    // present; Shift+A gives Shift+A, Ctrl+Shift+A gives Ctrl+Shift+A, and Ctrl+A
                    // gives nothing.
                    if( modifiers.HasFlag( ModifierKeys.Shift ) )
                        selectedGesture = new CustomKeyGesture( key, modifiers );
                }
                else
                {
                    // For other keys, plain Space and Ctrl+Enter both produce a Space gesture;
                    // anything else, such as Escape or a lone modifier, yields no gesture.
                    bool areModifierOnly = ( key == Key.Space && modifiers == ModifierKeys.None ) || ( key == Key.Enter && modifiers == ModifierKeys.Control );
                    if( areModifierOnly )
                        selectedGesture = new CustomKeyGesture( Key.Space );
                }
            }

            // With no gesture, the earlier selection stays and the command is not run.
            if( selectedGesture != null )
            {
                this.SelectedKeyGesture = selectedGesture;
                if( this.SelectedKeyGestureChangedCommand != null )
                    this.SelectedKeyGestureChangedCommand.Execute(selectedGesture);
            }

            // Set for every key, captured or not, so nothing is typed into the TextBox.
            e.Handled = true;
        }
    }
}
