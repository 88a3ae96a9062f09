/*
 * Turns a content control into a button whose drop-down is driven by the IsOpen property. Setting
 * IsOpen to true schedules a deferred step that focuses the control and captures the mouse on its
 * subtree. That capture is what lets a press outside the control raise the outside-click event
 * that closes it. Escape, an outside press, or a mouse release while open with
 * CloseDropDownOnItemSelection set all go through CloseDropDown, which clears IsOpen and releases
 * capture. Clicks on the templated PART_Button are forwarded to the overridable
 * OnDropDownButtonClick hook.
 */
#region Usings
using ScanMasterDesigner.Framework.Extensions;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;
#endregion

namespace ScanMasterDesigner.Framework.Wpf.Controls
{
    /// <summary>
    ///  Represents a button that displays a drop-down.
    /// </summary>
    [TemplatePart(Name = PART_Button, Type = typeof(Button))]
    [TemplatePart(Name = PART_DropDown, Type = typeof(Popup))]
    public class DropDownButton : ContentControl, ICommandSource
    {
        #region Fields
        private const string PART_Button = "PART_Button";
        private const string PART_DropDown = "PARTPopup";

        /// <summary>
        /// Template button whose Click is forwarded; it is set only through the Button property, so
        /// the handler moves with it.
        /// </summary>
        private ButtonBase button;
        #endregion

        #region Constructors
        public DropDownButton()
        {
            Keyboard.AddKeyDownHandler(this, OnKeyDown);
            // This event only reaches the control while it holds mouse capture, which
            // AsyncSetFocusAndCapture takes when IsOpen becomes true.
            Mouse.AddPreviewMouseDownOutsideCapturedElementHandler(this, OnMouseDownOutsideCapturedElement);
            // Runs on the tunnelling mouse-release event, so a release on any element inside the
            // control reaches it before that element handles it.
            Mouse.AddPreviewMouseUpHandler(this, OnMouseDown);
        }
        #endregion

        #region Dependency properties
        public static readonly DependencyProperty DropDownContentProperty =
            DependencyProperty.Register(
                "DropDownContent",
                typeof(object),
                typeof(DropDownButton),
                new UIPropertyMetadata(null));

        /// <summary>
        /// Changing this to true triggers the deferred focus and capture; a change to false does
        /// nothing in the callback, because CloseDropDown releases capture itself.
        /// </summary>
        public static readonly DependencyProperty IsOpenProperty =
            DependencyProperty.Register(
                "IsOpen",
                typeof(bool),
                typeof(DropDownButton),
                new UIPropertyMetadata(false, OnIsOpenChanged));

        public static readonly DependencyProperty CommandParameterProperty =
            DependencyProperty.Register(
                "CommandParameter",
                typeof(object),
                typeof(DropDownButton),
                new PropertyMetadata(null));

        public static readonly DependencyProperty CommandTargetProperty =
            DependencyProperty.Register(
                "CommandTarget",
                typeof(IInputElement),
                typeof(DropDownButton),
                new PropertyMetadata(null));

        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register(
                "Command",
                typeof(ICommand),
                typeof(DropDownButton),
                new PropertyMetadata((ICommand)null));

        /// <summary>
        /// Defaults to true, so any mouse release inside the open control closes it unless this is
        /// turned off.
        /// </summary>
        public static readonly DependencyProperty CloseDropDownOnItemSelectionProperty =
            DependencyProperty.Register(
                "CloseDropDownOnItemSelection",
                typeof(bool),
                typeof(DropDownButton),
                new UIPropertyMetadata(true));
        #endregion

        #region Properties

        /// <summary>
        /// When set, the drop-down is closed on click of any item.
        /// </summary>
        public bool CloseDropDownOnItemSelection
        {
            get { return (bool)GetValue(CloseDropDownOnItemSelectionProperty); }
            set { SetValue(CloseDropDownOnItemSelectionProperty, value); }
        }
        protected ButtonBase Button
        {
            get { return button; }
            // Unhooking the previous button before hooking the new one keeps a re-applied template
            // from leaving a stale or duplicate Click handler.
            set
            {
                if (button != null)
                {
                    button.Click -= DropDownButton_Click;
                }

                button = value;

                if (button != null)
                {
                    button.Click += DropDownButton_Click;
                }
            }
        }
        public object DropDownContent
        {
            get { return GetValue(DropDownContentProperty); }
            set { SetValue(DropDownContentProperty, value); }
        }

        public bool IsOpen
        {
            get { return (bool)GetValue(IsOpenProperty); }
            set { SetValue(IsOpenProperty, value); }
        }

        public IInputElement CommandTarget
        {
            get { return (IInputElement)GetValue(CommandTargetProperty); }
            set { SetValue(CommandTargetProperty, value); }
        }

        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }

        [TypeConverter(typeof(CommandConverter))]
        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        #endregion

        #region Event handler implementations

        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                CloseDropDown();
            }
        }

        private void OnMouseDownOutsideCapturedElement(object sender, MouseButtonEventArgs e)
        {
            this.CloseDropDown();
        }

        private void DropDownButton_Click(object sender, RoutedEventArgs e)
        {
            OnDropDownButtonClick();
        }

        #endregion

        #region Other stuff

        /// <summary>
        /// A RoutedCommand is executed with CommandTarget so it can route from that element; any
        /// other ICommand gets the parameter alone, and a null Command does nothing.
        /// </summary>
        private void DoCommand()
        {
            if (Command != null)
            {
                var command = Command as RoutedCommand;

                if (command == null)
                {
                    Command.Execute(CommandParameter);
                }
                else
                {
                    command.Execute(CommandParameter, CommandTarget);
                }
            }
        }

        /// <summary>
        /// Capture is released even when IsOpen was already false, so no capture from the deferred
        /// open step is kept.
        /// </summary>
        private void CloseDropDown()
        {
            if (IsOpen)
            {
                IsOpen = false;
            }
            ReleaseMouseCapture();
        }

        private void OnPreviewMouseDownOutsideCapturedElementEvent(object sender, RoutedEventArgs e)
        {
            (sender as DropDownButton).CloseDropDown();
        }

        private void OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (IsOpen)
            {
                if (CloseDropDownOnItemSelection)
                {
                    CloseDropDown();
                }
            }
        }

        private static void OnIsOpenChanged(DependencyObject dp, DependencyPropertyChangedEventArgs e)
        {
            (dp as DropDownButton).OnIsOpenChanged(e);
        }

        private void OnIsOpenChanged(DependencyPropertyChangedEventArgs a)
        {
            // Only the change to true acts; the deferred step re-reads IsOpen, so closing before
            // it runs skips the focus and capture.
            if (a.NewValue != null)
            {
                if ((bool)a.NewValue)
                {
                    AsyncSetFocusAndCapture(this, () => IsOpen, this, this);
                }
            }
        }

        /// <summary>
        /// Queues the work on the element's dispatcher at Render priority instead of running it
        /// now. The getter is checked again when the work runs, so a state that has since turned
        /// false is skipped.
        /// </summary>
        public static void AsyncSetFocusAndCapture(DispatcherObject element, Func<bool> getter, UIElement targetCapture, UIElement targetFocus)
        {
            var action = new Action(() =>
            {
                if (getter())
                {
                    if (targetFocus != null)
                    {
                        // Focus is moved only when it lies outside targetFocus, so an already
                        // focused child, such as an item in the drop-down, keeps it.
                        if (!targetFocus.IsKeyboardFocusWithin)
                        {
                            bool dummy = targetFocus.Focus();
                        }
                    }

                    if (targetCapture != null)
                    {
                        // Capture is taken when nobody holds it, or when IsCaptureInSubtree
                        // reports false; SubTree mode lets elements inside targetCapture still get
                        // mouse input while presses elsewhere raise the outside-click event.
                        bool ok =
                            Mouse.Captured == null ||
                            !targetCapture.IsCaptureInSubtree();

                        if (ok)
                        {
                            bool dummy = Mouse.Capture(targetCapture, CaptureMode.SubTree);
                        }
                    }
                }
            });

            DispatcherOperation dummy2 = element.Dispatcher.BeginInvoke(action, DispatcherPriority.Render);
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // The as-cast yields null when the part is missing or is not a Button, which leaves no
            // Click handler attached.
            Button = GetTemplateChild(PART_Button) as Button;
        }

        /// <summary>
        /// The base does nothing; a derived class overrides it to react to a click on the templated
        /// button, since the click does not toggle IsOpen here.
        /// </summary>
        protected virtual void OnDropDownButtonClick()
        {
        }

        #endregion
    }
}
