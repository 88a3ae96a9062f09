using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace Ixtador.Forms.Wpf.Controls
{
    /// <summary>
    /// Base class for the custom TextBoxes/numeric updown controls
    /// </summary>
    [TemplatePart(Name = PART_TEXTBOX, Type = typeof(TextBox))]
    public abstract class InputTextBoxBase : Control
    {
        #region public methods

        /// <summary>
        /// Initializes the object
        /// </summary>
        public InputTextBoxBase()
        {
            // Tab moves into the control only once, and IsTabStop false on the outer control
            // leaves the focus stop to the inner TextBox.
            KeyboardNavigation.SetTabNavigation(this, KeyboardNavigationMode.Once);
            IsTabStop = false;
        }

        #endregion public methods

        #region fields

        /// <summary>
        /// The control template must include a TextBox with this name; OnApplyTemplate subscribes
        /// to it without a null check.
        /// </summary>
        internal const string PART_TEXTBOX = "PART_TextBox";

        /// <summary>
        /// Set between mouse down and mouse up so a click can place the caret instead of selecting
        /// all text on focus.
        /// </summary>
        private bool mMouseDown = false;

        #endregion fields

        #region dependency property

        /// <summary>
        /// The Text property
        /// </summary>
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text",
            typeof(string),
            typeof(InputTextBoxBase),
            new FrameworkPropertyMetadata(null,
                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                OnTextChanged,
                null,
                false,
                UpdateSourceTrigger.LostFocus));

        /// <summary>
        /// Error can only be written from this class or a derived class through the key; every
        /// change is sent on to the ErrorContainer.
        /// </summary>
        private static readonly DependencyPropertyKey ErrorPropertyKey = DependencyProperty.RegisterReadOnly("Error", typeof(string),
            typeof(InputTextBoxBase),
            new PropertyMetadata(null, OnErrorChanged));

        /// <summary>
        /// The Error property
        /// </summary>
        public static readonly DependencyProperty ErrorProperty = ErrorPropertyKey.DependencyProperty;

        private static readonly DependencyPropertyKey ErrorVisibilityPropertyKey = DependencyProperty.RegisterReadOnly("ErrorVisibility", typeof(Visibility),
            typeof(InputTextBoxBase),
            new PropertyMetadata(Visibility.Collapsed));

        /// <summary>
        /// The ErrorVisibility property
        /// </summary>
        public static readonly DependencyProperty ErrorVisibilityProperty = ErrorVisibilityPropertyKey.DependencyProperty;

        /// <summary>
        /// The WatermarkVisibility property
        /// </summary>
        public static readonly DependencyProperty WatermarkVisibilityProperty = DependencyProperty.Register("WatermarkVisibility",
            typeof(Visibility),
            typeof(InputTextBoxBase),
            new PropertyMetadata(Visibility.Collapsed));

        /// <summary>
        /// The Watermark property
        /// </summary>
        public static readonly DependencyProperty WatermarkProperty = DependencyProperty.Register("Watermark", typeof(string),
            typeof(InputTextBoxBase),
            new PropertyMetadata(string.Empty, WatermarkChanged));

        /// <summary>
        /// The WatermarkTemplate property
        /// </summary>
        public static readonly DependencyProperty WatermarkTemplateProperty = DependencyProperty.Register("WatermarkTemplate",
            typeof(DataTemplate),
            typeof(InputTextBoxBase),
            new PropertyMetadata(null));

        /// <summary>
        /// The ErrorTemplate Property
        /// </summary>
        public static readonly DependencyProperty ErrorTemplateProperty = DependencyProperty.Register("ErrorTemplate",
            typeof(ControlTemplate),
            typeof(InputTextBoxBase),
            new PropertyMetadata(null));

        /// <summary>
        /// The IsReadOnly property
        /// </summary>
        public static readonly DependencyProperty IsReadOnlyProperty = DependencyProperty.Register("IsReadOnly",
            typeof(bool),
            typeof(InputTextBoxBase),
            new PropertyMetadata(false));

        /// <summary>
        /// The ErrorContainer property
        /// </summary>
        public static readonly DependencyProperty ErrorContainerProperty = DependencyProperty.Register("ErrorContainer",
            typeof(ErrorContainer),
            typeof(InputTextBoxBase),
            new PropertyMetadata(null, OnErrorContainerChanged));

        #endregion dependency property

        #region private fields

        /// <summary>
        /// Derived classes set this; LostFocus reparses the text only when it is true.
        /// </summary>
        private bool mTextModified;
        private TextBox mTextBox;

        #endregion private fields

        #region properties

        /// <summary>
        /// Gets or sets whether the TextBox has been modified or not
        /// </summary>
        protected bool TextModified
        {
            get { return mTextModified; }
            set { mTextModified = value; }
        }

        /// <summary>
        /// Gets the text box used inside of the numeric control
        /// </summary>
        protected TextBox TextBox
        {
            get { return mTextBox; }
            set { mTextBox = value; }
        }

        /// <summary>
        /// Gets or sets the text in the control
        /// </summary>
        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        /// <summary>
        /// Gets the Error in the control
        /// </summary>
        public string Error
        {
            get { return (string)GetValue(ErrorProperty); }
            protected set { SetValue(ErrorPropertyKey, value); }
        }

        /// <summary>
        /// Gets visibility of the error
        /// </summary>
        public Visibility ErrorVisibility
        {
            get { return (Visibility)GetValue(ErrorVisibilityProperty); }
            protected set { SetValue(ErrorVisibilityPropertyKey, value); }
        }

        /// <summary>
        /// Gets or sets the visibility of the watermark
        /// </summary>
        public Visibility WatermarkVisibility
        {
            get { return (Visibility)GetValue(WatermarkVisibilityProperty); }
            set { SetValue(WatermarkVisibilityProperty, value); }
        }

        /// <summary>
        /// Gets or sets the text of the Watermark
        /// </summary>
        public string Watermark
        {
            get { return (string)GetValue(WatermarkProperty); }
            set { SetValue(WatermarkProperty, value); }
        }

        /// <summary>
        /// Gets or sets the Template of the Watermark
        /// </summary>
        public DataTemplate WatermarkTemplate
        {
            get { return (DataTemplate)GetValue(WatermarkTemplateProperty); }
            set { SetValue(WatermarkTemplateProperty, value); }
        }

        /// <summary>
        /// Gets or sets the error template
        /// </summary>
        public ControlTemplate ErrorTemplate
        {
            get { return (ControlTemplate)GetValue(ErrorTemplateProperty); }
            set { SetValue(ErrorTemplateProperty, value); }
        }

        /// <summary>
        /// Gets or sets the Editability of the Control
        /// </summary>
        public bool IsReadOnly
        {
            get { return (bool)GetValue(IsReadOnlyProperty); }
            set { SetValue(IsReadOnlyProperty, value); }
        }

        /// <summary>
        /// Gets or sets the ErrorContainer
        /// </summary>
        public ErrorContainer ErrorContainer
        {
            get { return (ErrorContainer)GetValue(ErrorContainerProperty); }
            set { SetValue(ErrorContainerProperty, value); }
        }

        #endregion properties

        static InputTextBoxBase()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(InputTextBoxBase), new FrameworkPropertyMetadata(typeof(InputTextBoxBase)));
        }

        #region protected methods/events/properties

        /// <summary>
        /// Converts the specified number of clicks on the mouse wheel to an increment amount
        /// </summary>
        /// <param name="incrementCount">The number of clicks counted from the mouse wheel</param>
        protected abstract void DoIncrement(int incrementCount);

        /// <summary>
        /// Sets the value of the control using the text specified in the TextBox control
        /// </summary>
        protected abstract void UpdateValueFromText();

        /// <summary>
        /// Sets the text in the text box control using the relevant value in the control
        /// </summary>
        protected abstract void UpdateTextFromValue();

        /// <summary>
        /// Called when text is being pasted into the numeric control
        /// </summary>
        /// <param name="clipboardText">The text that is in the clipboard</param>
        protected abstract void OnTextPasting(string clipboardText);

        /// <summary>
        /// Gets whether the value of the control is currently in a valid format / range
        /// </summary>
        protected abstract bool IsValidValue();

        /// <summary>
        /// Called when a character is entered in the control. Essentially prevents unwanted
        /// characters from causing an error (since the IsValid check can't take place while
        /// the value is in an invalid state)
        /// </summary>
        /// <param name="e">The <see cref="TextCompositionEventArgs" /> instance containing the event data</param>
        protected abstract void OnPreviewTextBoxTextInput(TextCompositionEventArgs e);

        /// <summary>
        /// Called when text is changed
        /// </summary>
        /// <param name="oldValue">The old value</param>
        /// <param name="newValue">The new value</param>
        protected abstract void OnTextChanged(string oldValue, string newValue);

        #endregion protected methods/events/properties

        #region private static methods/events/properties

        /// <summary>
        /// The cast with "as" assumes the callback only fires on InputTextBoxBase instances,
        /// because the property is registered on this type.
        /// </summary>
        private static void WatermarkChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as InputTextBoxBase).WatermarkChanged(e);
        }

        private void WatermarkChanged(DependencyPropertyChangedEventArgs e)
        {
            UpdateStates();
        }

        private static void OnTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as InputTextBoxBase).OnTextChanged((string)e.OldValue, (string)e.NewValue);
        }

        private static void OnErrorContainerChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as InputTextBoxBase).ErrorContainerChanged(e);
        }

        /// <summary>
        /// Callback for the Error DependencyProperty.
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnErrorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as InputTextBoxBase).OnErrorChanged(e);
        }

        /// <summary>
        /// With no container set the error is kept only on this control.
        /// </summary>
        private void OnErrorChanged(DependencyPropertyChangedEventArgs e)
        {
            if (ErrorContainer != null)
            {
                ErrorContainer.SetError(this, (string)e.NewValue);
            }
        }

        /// <summary>
        /// Moves this control's registration: the old container forgets it first, then the new one
        /// gets the current Error, so a control already in error shows up at once.
        /// </summary>
        private void ErrorContainerChanged(DependencyPropertyChangedEventArgs e)
        {
            var oldValue = e.OldValue as ErrorContainer;
            if (oldValue != null)
            {
                oldValue.ClearError(this);
            }

            var newValue = e.NewValue as ErrorContainer;
            if (newValue != null)
            {
                newValue.SetError(this, Error);
            }
        }

        #endregion private static methods/events/properties

        #region private methods/events

        private void UpdateStates()
        {
            // The watermark shows only when the inner TextBox is empty, a watermark is set and the
            // box has no keyboard focus.
            if (TextBox != null && string.IsNullOrEmpty(TextBox.Text) && !string.IsNullOrEmpty(Watermark) && !TextBox.IsKeyboardFocused)
            {
                WatermarkVisibility = Visibility.Visible;
            }
            else
            {
                WatermarkVisibility = Visibility.Collapsed;
            }
        }

        private void TextBox_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (TextBox.IsKeyboardFocused)
            {
                // One wheel notch is a Delta of 120, so notches become steps; a delta under 120
                // from a fine-grained wheel becomes 0.
                DoIncrement(e.Delta / 120);
            }
        }

        private void TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // The bitwise test also matches other Key values whose bits contain those of Key.Z, so
            // Ctrl with some other keys is blocked too.
            if ((e.Key & Key.Z) == Key.Z)
            {
                if (Keyboard.Modifiers == ModifierKeys.Control)
                {
                    // Ctrl+Z is swallowed so the TextBox's undo cannot bring back text that
                    // skipped value validation.
                    e.Handled = true;
                    return;
                }
            }

            // Arrows step only when no modifier is held, so Shift+Up and similar keys keep their
            // usual TextBox behaviour.
            if (e.Key == Key.Up && Keyboard.Modifiers == ModifierKeys.None)
            {
                DoIncrement(1);
            }
            else if (e.Key == Key.Down && Keyboard.Modifiers == ModifierKeys.None)
            {
                DoIncrement(-1);
            }
        }

        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Enter commits only valid text; invalid text stays in place and the key is marked
                // handled.
                if (IsValidValue())
                {
                    UpdateValueFromText();
                    // The value is written back as formatted text so the box shows the parsed and
                    // clamped value.
                    UpdateTextFromValue();
                }
                else
                {
                    e.Handled = true;
                }
            }
            else if (e.Key == Key.Escape)
            {
                // Escape drops the edit by showing the current value again.
                UpdateTextFromValue();
            }
        }

        private void TextBoxPastingEventHandler(object sender, DataObjectPastingEventArgs e)
        {
            if (e.DataObject.GetData(typeof(string)) is string clipboardText)
            {
                if (!string.IsNullOrEmpty(clipboardText))
                {
                    OnTextPasting(clipboardText);
                }
            }

            // The default paste is always cancelled, so text only reaches the box through
            // OnTextPasting, which gets non-empty string data only.
            e.CancelCommand();
            e.Handled = true;
        }

        private void OnTextBoxTextChanged(object sender, TextChangedEventArgs e)
        {
            UpdateStates();
        }

        private void OnPreviewTextBoxTextInput(object sender, TextCompositionEventArgs e)
        {
            if (!IsReadOnly)
            {
                OnPreviewTextBoxTextInput(e);
            }
        }

        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            // An unmodified box is left alone on focus loss, so leaving the field does not
            // reformat text the user never touched.
            if (TextModified)
            {
                UpdateValueFromText();
                UpdateTextFromValue();
            }
            UpdateStates();
        }

        private void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            UpdateStates();
            // Keyboard focus selects all the text; focus from a mouse press leaves the caret where
            // it was clicked.
            if (!mMouseDown)
            {
                mTextBox.Focus();
                mTextBox.SelectAll();
            }
        }

        /// <summary>
        /// Called when the keyboard focus of this control changes
        /// </summary>
        /// <param name="e"></param>
        protected override void OnIsKeyboardFocusedChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnIsKeyboardFocusedChanged(e);
            UpdateStates();
        }

        /// <summary>
        /// Invoked when an unhandled System.Windows.Input.Keyboard.AccessKey attached event reaches an element
        /// that is in a route that contains this control.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected override void OnAccessKey(AccessKeyEventArgs e)
        {
            // An access key sends focus to the inner TextBox, because the outer control is not a
            // tab stop.
            if (TextBox != null)
            {
                bool res = TextBox.Focus();
            }
            base.OnAccessKey(e);
        }

        /// <summary>
        /// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass)
        /// call <see cref="M:System.Windows.Controls.Control.ApplyTemplate" />.
        /// In simplest terms, this means the method is called just before a UI element displays in an application.
        /// For more information, see Remarks.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Handlers are removed from the previous template's TextBox so reapplying a template
            // does not double-subscribe or keep the old part alive.
            if (TextBox != null)
            {
                TextBox.PreviewTextInput -= OnPreviewTextBoxTextInput;
                TextBox.TextChanged -= OnTextBoxTextChanged;
                TextBox.GotFocus -= TextBox_GotFocus;
                TextBox.LostFocus -= TextBox_LostFocus;
                TextBox.KeyDown -= TextBox_KeyDown;
                TextBox.PreviewMouseDown -= TextBox_PreviewMouseDown;
                TextBox.PreviewMouseUp -= TextBox_PreviewMouseUp;
                TextBox.PreviewKeyDown -= TextBox_PreviewKeyDown;
                TextBox.PreviewMouseWheel -= TextBox_MouseWheel;
                TextBox.PreviewMouseDoubleClick -= TextBox_MouseDoubleClick;
                TextBox.RemoveHandler(DataObject.PastingEvent, new DataObjectPastingEventHandler(TextBoxPastingEventHandler));
            }

            // A template without PART_TextBox makes the lines below throw a
            // NullReferenceException.
            TextBox = GetTemplateChild(PART_TEXTBOX) as TextBox;

            TextBox.PreviewTextInput += OnPreviewTextBoxTextInput;
            TextBox.TextChanged += OnTextBoxTextChanged;
            TextBox.GotFocus += TextBox_GotFocus;
            TextBox.LostFocus += TextBox_LostFocus;
            TextBox.KeyDown += TextBox_KeyDown;
            TextBox.PreviewMouseDown += TextBox_PreviewMouseDown;
            TextBox.PreviewMouseUp += TextBox_PreviewMouseUp;
            TextBox.PreviewKeyDown += TextBox_PreviewKeyDown;
            TextBox.PreviewMouseWheel += TextBox_MouseWheel;
            TextBox.PreviewMouseDoubleClick += TextBox_MouseDoubleClick;
            // Pasting is a routed DataObject event, so it is added with AddHandler rather than a
            // CLR event.
            TextBox.AddHandler(DataObject.PastingEvent, new DataObjectPastingEventHandler(TextBoxPastingEventHandler));

            // Refreshes the watermark for the new TextBox, whose text and focus may differ from
            // the old one.
            UpdateStates();
        }

        private void TextBox_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            mMouseDown = false;
        }

        private void TextBox_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            mMouseDown = true;
        }

        private void TextBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            TextBox.SelectAll();
        }

        #endregion private methods/events

        /// <summary>
        /// True after the text was edited and before it was taken as the value; the same flag as
        /// TextModified.
        /// </summary>
        protected bool IsChanged
        {
            get { return TextModified; }
            set { TextModified = value; }
        }

        /// <summary>
        /// Start and length of the selection in the inner TextBox (0 before the template is
        /// applied).
        /// </summary>
        protected int SelectionStartIndex => TextBox != null ? TextBox.SelectionStart : 0;

        protected int SelectionLength => TextBox != null ? TextBox.SelectionLength : 0;

        /// <summary>
        /// Takes what the inner TextBox holds as the control's Text.
        /// </summary>
        protected void CommitCurrentInput()
        {
            if (TextBox != null)
            {
                Text = TextBox.Text;
            }
        }

        /// <summary>
        /// Writes the text to the control and to the inner TextBox.
        /// </summary>
        protected void SetText(string text)
        {
            Text = text;
            if (TextBox != null)
            {
                TextBox.Text = text;
            }
        }

        protected void SetSelectionStartIndex(int index)
        {
            if (TextBox != null)
            {
                TextBox.SelectionStart = index;
            }
        }

        protected void SetSelectionLength(int length)
        {
            if (TextBox != null)
            {
                TextBox.SelectionLength = length;
            }
        }

        protected void SetCaretIndex(int index)
        {
            if (TextBox != null)
            {
                TextBox.CaretIndex = index;
            }
        }

        /// <summary>
        /// Sets the error message; the error shows while there is one.
        /// </summary>
        protected void SetError(string error)
        {
            Error = error;
            ErrorVisibility = string.IsNullOrEmpty(error) ? Visibility.Collapsed : Visibility.Visible;
        }

        /// <summary>
        /// Clears the text inside the TextBox
        /// </summary>
        public void Clear()
        {
            if (TextBox != null)
            {
                TextBox.Clear();
            }
        }
    }
}
