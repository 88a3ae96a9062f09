/*
 * Runs a modal dialog for entering a joining tolerance and picking one of three closing options.
 * Initialize must be called first: it derives the text box's minimum, maximum and starting value
 * from the action receiver's environment, records the checked option and raises PreviewRequested.
 * While the dialog is open, each validated tolerance change or option change updates the two state
 * fields and raises PreviewRequested again. OK raises ValuesEntered and Cancel raises Terminated.
 * The JoiningTolerance and ClosingOption properties keep the fields and the controls in step, and
 * ShowForm, HideForm and CloseForm drive the window through the receiver and its owner.
 */
using DevComponents.DotNetBar;
using Ixtador.Framework.Algorithms;
using Ixtador.Forms;
using Ixtador.Forms.Cad;
using Ixtador.Forms.Cad.Dialog;
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.Extensions;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;

namespace A
{
    /// <summary>
    /// State lives in joiningTolerance and closingOption, which the handlers update only from
    /// validated input; listeners read them back through the public properties after one of the
    /// events fires.
    /// </summary>
    internal class CanvasJoiningToleranceDialog : Office2007Form, IJoiningToleranceDialog, ICanvasDialog
    {
        /// <summary>
        /// Last tolerance that passed validation. OnToleranceTextChanged compares the text box
        /// against it to decide whether a preview is needed, so it must be updated whenever the
        /// box's value is set from code.
        /// </summary>
        float joiningTolerance;

        /// <summary>
        /// Recomputed from the check boxes in order; if no box is checked at that moment it keeps
        /// its previous value.
        /// </summary>
        ClosingOption closingOption;

        /// <summary>
        /// Set by Initialize and used by ShowForm; it is null until Initialize runs.
        /// </summary>
        IActionReceiver actionReceiver;

        /// <summary>
        /// Backing delegates for the events declared below; each is checked for null before it is
        /// invoked, so an event with no subscriber is simply skipped.
        /// </summary>
        EventHandler valuesEntered;

        EventHandler terminated;

        EventHandler previewRequested;

        EventHandler windowClosed;

        IContainer components;

        DevComponents.DotNetBar.Controls.GroupPanel closingOptionPanel;

        ButtonX cancelButton;

        ButtonX okButton;

        GroupBox groupBox;

        /// <summary>
        /// Sole source of the tolerance; every handler validates it with
        /// NumericTextBox.ValidateTextBoxesAndShowError before copying its value.
        /// </summary>
        NumericTextBox toleranceTextBox;

        DevComponents.DotNetBar.LabelX toleranceLabel;

        DevComponents.DotNetBar.Controls.CheckBoxX secondOptionCheckBox;

        DevComponents.DotNetBar.Controls.CheckBoxX thirdOptionCheckBox;

        DevComponents.DotNetBar.Controls.CheckBoxX firstOptionCheckBox;

        DevComponents.DotNetBar.PanelEx mainPanel;

        public CanvasJoiningToleranceDialog()
        {
            InitializeComponent();
            // Leaving the text box moves focus to the first closing option check box.
            toleranceTextBox.ControlToFocusOnLeave = firstOptionCheckBox;
            // Replaces the text format assigned in InitializeComponent with one built from the
            // application's decimal-places preference, so it must stay after InitializeComponent.
            toleranceTextBox.TextFormat = StringExtensions.GenerateNumericTextBoxTextFormat(ApplicationPreference.Instance.NumericTextBoxDecimalPlacesToShow);
        }

        /// <summary>
        /// Raises PreviewRequested only when the validated value differs from joiningTolerance;
        /// edits that fail validation, or that leave the number unchanged, produce no preview.
        /// </summary>
        void OnToleranceTextChanged(object sender, EventArgs e)
        {
            try
            {
                // The validation helper takes an array of boxes; only the tolerance box is stored
                // in it.
                NumericTextBox[] array = new NumericTextBox[ROK.A(118278)];
                array[ROK.A(118282)] = toleranceTextBox;
                if (NumericTextBox.ValidateTextBoxesAndShowError(array))
                {
                    if (joiningTolerance != toleranceTextBox.TextBoxValue)
                    {
                        joiningTolerance = toleranceTextBox.TextBoxValue;
                        if (previewRequested != null)
                        {
                            previewRequested(this, new EventArgs());
                        }
                    }
                }
            }
            catch (Exception _)
            {
                // The exception is handed on together with the handler's arguments and then
                // rethrown, so the caller still sees the failure; every member ends with this same
                // pattern.
                QPK.B(_, this, sender, e);
                throw;
            }
        }

        /// <summary>
        /// On valid input copies the value, sets the form's DialogResult and raises ValuesEntered;
        /// on invalid input it sets a different DialogResult and raises nothing.
        /// </summary>
        void OnOkClick(object sender, EventArgs e)
        {
            try
            {
                NumericTextBox[] array = new NumericTextBox[ROK.A(118286)];
                array[ROK.A(118290)] = toleranceTextBox;
                if (NumericTextBox.ValidateTextBoxesAndShowError(array))
                {
                    // Copied before ValuesEntered fires, so subscribers reading JoiningTolerance
                    // get the accepted value.
                    joiningTolerance = toleranceTextBox.TextBoxValue;
                    base.DialogResult = (DialogResult)ROK.A(118294);
                    if (valuesEntered != null)
                    {
                        valuesEntered(this, new EventArgs());
                        return;
                    }
                }
                else
                {
                    base.DialogResult = (DialogResult)ROK.A(118298);
                }
            }
            catch (Exception _)
            {
                QPK.B(_, this, sender, e);
                throw;
            }
        }

        /// <summary>
        /// Sets the OK button's DialogResult, then the form's, and raises Terminated;
        /// joiningTolerance and closingOption are left untouched.
        /// </summary>
        void OnCancelClick(object sender, EventArgs e)
        {
            try
            {
                okButton.DialogResult = (DialogResult)ROK.A(118302);
                base.DialogResult = (DialogResult)ROK.A(118306);
                if (terminated != null)
                {
                    terminated(this, new EventArgs());
                }
            }
            catch (Exception _)
            {
                QPK.B(_, this, sender, e);
                throw;
            }
        }

        /// <summary>
        /// Divides the environment's OnscreenValueBoxesMaxValue by three constants to get the
        /// minimum, the maximum and the starting value, so all three scale with that maximum.
        /// </summary>
        void SetToleranceLimits(IActionReceiver receiver)
        {
            // Declared outside the try so its latest value can be passed on if a step fails.
            float num = default(float);

            try
            {
                num = receiver.Environment.OnscreenValueBoxesMaxValue / ROK.esw(118310);
                // Formatting with a fixed format and parsing back, both under the invariant
                // culture, rounds the value to the digits that format keeps regardless of the
                // user's locale.
                toleranceTextBox.MinimumAllowed = float.Parse(num.ToString(QOK.A(233508), CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
                num = receiver.Environment.OnscreenValueBoxesMaxValue / ROK.esw(118314);
                toleranceTextBox.MaximumAllowed = float.Parse(num.ToString(QOK.A(233508), CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
                num = receiver.Environment.OnscreenValueBoxesMaxValue / ROK.esw(118318);
                // Assigning TextBoxValue can raise TextChanged; the next line sets
                // joiningTolerance to the new starting value whether or not a handler already did.
                toleranceTextBox.TextBoxValue = float.Parse(num.ToString(QOK.A(233508), CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
                joiningTolerance = toleranceTextBox.TextBoxValue;
            }
            catch (Exception _)
            {
                QPK.B(_, this, receiver, num);
                throw;
            }
        }

        /// <summary>
        /// Handles CheckedChanged for all three boxes. The first checked box in order decides the
        /// option. The tolerance is then revalidated and PreviewRequested raised even when the
        /// number did not change, since the option itself may have.
        /// </summary>
        void OnClosingOptionChanged(object sender, EventArgs e)
        {
            try
            {
                if (firstOptionCheckBox.Checked)
                {
                    closingOption = (ClosingOption)ROK.A(118322);
                }
                else if (secondOptionCheckBox.Checked)
                {
                    closingOption = (ClosingOption)ROK.A(118326);
                }
                else if (thirdOptionCheckBox.Checked)
                {
                    closingOption = (ClosingOption)ROK.A(118330);
                }
                // Revalidation also refreshes joiningTolerance from the box, so the preview
                // carries both current values.
                NumericTextBox[] array = new NumericTextBox[ROK.A(118334)];
                array[ROK.A(118338)] = toleranceTextBox;
                if (NumericTextBox.ValidateTextBoxesAndShowError(array))
                {
                    joiningTolerance = toleranceTextBox.TextBoxValue;
                    if (previewRequested != null)
                    {
                        previewRequested(this, new EventArgs());
                    }
                }
            }
            catch (Exception _)
            {
                QPK.B(_, this, sender, e);
                throw;
            }
        }

        /// <summary>
        /// Subscription uses a compare-and-swap loop. It reads the current delegate, builds the
        /// combined one, and CompareExchange installs it only if the field still holds what was
        /// read; otherwise the loop retries with the delegate it returned. A handler added at the
        /// same time on another thread is therefore not lost.
        /// </summary>
        public event EventHandler ValuesEntered
        {
            add
            {
                EventHandler eventHandler = default(EventHandler);
                EventHandler eventHandler2 = default(EventHandler);
                EventHandler eventHandler3 = default(EventHandler);
                try
                {
                    eventHandler = valuesEntered;
                    while (true)
                    {
                        eventHandler2 = eventHandler;
                        eventHandler3 = (EventHandler)Delegate.Combine(eventHandler2, value);
                        eventHandler = Interlocked.CompareExchange(ref valuesEntered, eventHandler3, eventHandler2);
                        if ((object)eventHandler != eventHandler2)
                        {
                            continue;
                        }
                        return;
                    }
                }
                catch (Exception _)
                {
                    QPK.C(_, this, value, eventHandler, eventHandler2, eventHandler3);
                    throw;
                }
            }
            // Same loop with Delegate.Remove; removing a handler that was never added leaves the
            // list unchanged.
            remove
            {
                EventHandler eventHandler = default(EventHandler);
                EventHandler eventHandler2 = default(EventHandler);
                EventHandler eventHandler3 = default(EventHandler);
                try
                {
                    eventHandler = valuesEntered;
                    while (true)
                    {
                        eventHandler2 = eventHandler;
                        eventHandler3 = (EventHandler)Delegate.Remove(eventHandler2, value);
                        eventHandler = Interlocked.CompareExchange(ref valuesEntered, eventHandler3, eventHandler2);
                        if ((object)eventHandler != eventHandler2)
                        {
                            continue;
                        }
                        return;
                    }
                }
                catch (Exception _)
                {
                    QPK.C(_, this, value, eventHandler, eventHandler2, eventHandler3);
                    throw;
                }
            }
        }

        /// <summary>
        /// Same compare-and-swap subscription, for the delegate raised by OnCancelClick.
        /// </summary>
        public event EventHandler Terminated
        {
            add
            {
                EventHandler eventHandler = default(EventHandler);
                EventHandler eventHandler2 = default(EventHandler);
                EventHandler eventHandler3 = default(EventHandler);
                try
                {
                    eventHandler = terminated;
                    while (true)
                    {
                        eventHandler2 = eventHandler;
                        eventHandler3 = (EventHandler)Delegate.Combine(eventHandler2, value);
                        eventHandler = Interlocked.CompareExchange(ref terminated, eventHandler3, eventHandler2);
                        if ((object)eventHandler != eventHandler2)
                        {
                            continue;
                        }
                        break;
                    }
                }
                catch (Exception _)
                {
                    QPK.C(_, this, value, eventHandler, eventHandler2, eventHandler3);
                    throw;
                }
            }
            remove
            {
                EventHandler eventHandler = default(EventHandler);
                EventHandler eventHandler2 = default(EventHandler);
                EventHandler eventHandler3 = default(EventHandler);
                try
                {
                    eventHandler = terminated;
                    while (true)
                    {
                        eventHandler2 = eventHandler;
                        eventHandler3 = (EventHandler)Delegate.Remove(eventHandler2, value);
                        eventHandler = Interlocked.CompareExchange(ref terminated, eventHandler3, eventHandler2);
                        if ((object)eventHandler != eventHandler2)
                        {
                            continue;
                        }
                        break;
                    }
                }
                catch (Exception _)
                {
                    QPK.C(_, this, value, eventHandler, eventHandler2, eventHandler3);
                    throw;
                }
            }
        }

        /// <summary>
        /// Same compare-and-swap subscription, for the delegate raised by Initialize and by the
        /// tolerance and option handlers.
        /// </summary>
        public event EventHandler PreviewRequested
        {
            add
            {
                EventHandler eventHandler = default(EventHandler);
                EventHandler eventHandler2 = default(EventHandler);
                EventHandler eventHandler3 = default(EventHandler);
                try
                {
                    eventHandler = previewRequested;
                    while (true)
                    {
                        eventHandler2 = eventHandler;
                        eventHandler3 = (EventHandler)Delegate.Combine(eventHandler2, value);
                        eventHandler = Interlocked.CompareExchange(ref previewRequested, eventHandler3, eventHandler2);
                        if ((object)eventHandler != eventHandler2)
                        {
                            continue;
                        }
                        return;
                    }
                }
                catch (Exception _)
                {
                    QPK.C(_, this, value, eventHandler, eventHandler2, eventHandler3);
                    throw;
                }
            }
            remove
            {
                EventHandler eventHandler = default(EventHandler);
                EventHandler eventHandler2 = default(EventHandler);
                EventHandler eventHandler3 = default(EventHandler);
                try
                {
                    eventHandler = previewRequested;
                    while (true)
                    {
                        eventHandler2 = eventHandler;
                        eventHandler3 = (EventHandler)Delegate.Remove(eventHandler2, value);
                        eventHandler = Interlocked.CompareExchange(ref previewRequested, eventHandler3, eventHandler2);
                        if ((object)eventHandler != eventHandler2)
                        {
                            continue;
                        }
                        break;
                    }
                }
                catch (Exception _)
                {
                    QPK.C(_, this, value, eventHandler, eventHandler2, eventHandler3);
                    throw;
                }
            }
        }

        /// <summary>
        /// The setter stores the value and shows it in the text box.
        /// </summary>
        public float JoiningTolerance
        {
            get
            {
                try
                {
                    return joiningTolerance;
                }
                catch (Exception _)
                {
                    QPK.A(_, this);
                    throw;
                }
            }
            // The field is set before the text box. If assigning TextBoxValue raises TextChanged,
            // OnToleranceTextChanged finds both values equal and raises no preview.
            set
            {
                try
                {
                    joiningTolerance = value;
                    toleranceTextBox.TextBoxValue = value;
                }
                catch (Exception _)
                {
                    QPK.D(_, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Requires Initialize to have run, because actionReceiver is null until then; the receiver
        /// is asked to show this form as a dialog.
        /// </summary>
        public void ShowForm()
        {
            try
            {
                actionReceiver.ShowDialog(this);
            }
            catch (Exception _)
            {
                QPK.A(_, this);
                throw;
            }
        }

        /// <summary>
        /// Focuses the owner before closing so focus goes back to it. The result of Focus is
        /// ignored, and a missing owner is skipped.
        /// </summary>
        public void CloseForm()
        {
            Form owner = default(Form);

            try
            {
                owner = base.Owner;
                if (owner != null)
                {
                    bool n = owner.Focus();
                }
                Close();
            }
            catch (Exception _)
            {
                QPK.D(_, this, owner);
                throw;
            }
        }

        /// <summary>
        /// Sets the start position and the limits before the option is read and the preview raised,
        /// so the first PreviewRequested carries a tolerance derived from this receiver.
        /// </summary>
        public void Initialize(IActionReceiver actReceiver)
        {
            try
            {
                base.StartPosition = (FormStartPosition)ROK.A(118342);
                SetToleranceLimits(actReceiver);
                // Stored only after SetToleranceLimits, which uses the parameter directly; if that
                // call throws, the earlier receiver stays in place.
                actionReceiver = actReceiver;
                if (firstOptionCheckBox.Checked)
                {
                    closingOption = (ClosingOption)ROK.A(118346);
                }
                else if (secondOptionCheckBox.Checked)
                {
                    closingOption = (ClosingOption)ROK.A(118350);
                }
                else if (thirdOptionCheckBox.Checked)
                {
                    closingOption = (ClosingOption)ROK.A(118354);
                }
                // Same validation and preview as OnClosingOptionChanged, giving subscribers an
                // initial preview once setup is finished.
                NumericTextBox[] array = new NumericTextBox[ROK.A(118358)];
                array[ROK.A(118362)] = toleranceTextBox;
                if (NumericTextBox.ValidateTextBoxesAndShowError(array))
                {
                    joiningTolerance = toleranceTextBox.TextBoxValue;
                    if (previewRequested != null)
                    {
                        previewRequested(this, new EventArgs());
                    }
                }
            }
            catch (Exception _)
            {
                QPK.D(_, this, actReceiver);
                throw;
            }
        }

        /// <summary>
        /// The setter stores the value and checks its check box.
        /// </summary>
        public ClosingOption ClosingOption
        {
            get
            {
                try
                {
                    return closingOption;
                }
                catch (Exception _)
                {
                    QPK.A(_, this);
                    throw;
                }
            }
            // The check boxes are updated first. If that raises CheckedChanged,
            // OnClosingOptionChanged may recompute closingOption and request previews. The last
            // line then sets the field to value anyway, so the getter returns what was assigned.
            set
            {
                try
                {
                    // Each box is checked only when value equals its constant; a value matching
                    // none leaves all three unchecked.
                    firstOptionCheckBox.Checked = value == (ClosingOption)ROK.A(118346);
                    secondOptionCheckBox.Checked = value == (ClosingOption)ROK.A(118350);
                    thirdOptionCheckBox.Checked = value == (ClosingOption)ROK.A(118354);
                    closingOption = value;
                }
                catch (Exception _)
                {
                    QPK.D(_, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Returns a fixed dialog type that does not depend on any state.
        /// </summary>
        public CanvasDialogType DialogType
        {
            get
            {
                try
                {
                    return (CanvasDialogType)ROK.A(118366);
                }
                catch (Exception _)
                {
                    QPK.A(_, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// Hides without closing, so the instance, its fields and its subscribers are kept and the
        /// form can be shown again.
        /// </summary>
        public void HideForm()
        {
            try
            {
                Hide();
            }
            catch (Exception _)
            {
                QPK.A(_, this);
                throw;
            }
        }

        public event EventHandler WindowClosed
        {
            add
            {
                EventHandler eventHandler = default(EventHandler);
                EventHandler eventHandler2 = default(EventHandler);
                EventHandler eventHandler3 = default(EventHandler);
                try
                {
                    eventHandler = windowClosed;
                    while (true)
                    {
                        eventHandler2 = eventHandler;
                        eventHandler3 = (EventHandler)Delegate.Combine(eventHandler2, value);
                        eventHandler = Interlocked.CompareExchange(ref windowClosed, eventHandler3, eventHandler2);
                        if ((object)eventHandler != eventHandler2)
                        {
                            continue;
                        }
                        break;
                    }
                }
                catch (Exception _)
                {
                    QPK.C(_, this, value, eventHandler, eventHandler2, eventHandler3);
                    throw;
                }
            }
            remove
            {
                EventHandler eventHandler = default(EventHandler);
                EventHandler eventHandler2 = default(EventHandler);
                EventHandler eventHandler3 = default(EventHandler);
                try
                {
                    eventHandler = windowClosed;
                    while (true)
                    {
                        eventHandler2 = eventHandler;
                        eventHandler3 = (EventHandler)Delegate.Remove(eventHandler2, value);
                        eventHandler = Interlocked.CompareExchange(ref windowClosed, eventHandler3, eventHandler2);
                        if ((object)eventHandler != eventHandler2)
                        {
                            continue;
                        }
                        break;
                    }
                }
                catch (Exception _)
                {
                    QPK.C(_, this, value, eventHandler, eventHandler2, eventHandler3);
                    throw;
                }
            }
        }

        /// <summary>
        /// Disposes the designer's components only when disposing is true, then lets the base form
        /// release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing)
                {
                    if (components != null)
                    {
                        components.Dispose();
                    }
                }
                base.Dispose(disposing);
            }
            catch (Exception _)
            {
                QPK.D(_, this, disposing);
                throw;
            }
        }

        /// <summary>
        /// Builds the control tree. It creates the controls and suspends layout, then applies
        /// resources and properties. It wires the Click, CheckedChanged and TextChanged handlers to
        /// the methods above. The check boxes go into closingOptionPanel and the rest into
        /// mainPanel before layout resumes. The limits, value and format set on the text box here
        /// are later replaced by the constructor and by SetToleranceLimits.
        /// </summary>
        void InitializeComponent()
        {
            try
            {
                ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(CanvasJoiningToleranceDialog));
                cancelButton = new ButtonX();
                okButton = new ButtonX();
                groupBox = new GroupBox();
                toleranceLabel = new DevComponents.DotNetBar.LabelX();
                firstOptionCheckBox = new DevComponents.DotNetBar.Controls.CheckBoxX();
                thirdOptionCheckBox = new DevComponents.DotNetBar.Controls.CheckBoxX();
                secondOptionCheckBox = new DevComponents.DotNetBar.Controls.CheckBoxX();
                toleranceTextBox = new NumericTextBox();
                closingOptionPanel = new DevComponents.DotNetBar.Controls.GroupPanel();
                mainPanel = new DevComponents.DotNetBar.PanelEx();
                closingOptionPanel.SuspendLayout();
                mainPanel.SuspendLayout();
                SuspendLayout();
                cancelButton.AccessibleRole = (AccessibleRole)ROK.A(118370);
                cancelButton.BackColor = Color.Transparent;
                cancelButton.ColorTable = (eButtonColor)ROK.A(118374);
                cancelButton.DialogResult = (DialogResult)ROK.A(118378);
                componentResourceManager.ApplyResources(cancelButton, QOK.A(83113));
                cancelButton.Name = QOK.A(83113);
                cancelButton.Click += OnCancelClick;
                okButton.AccessibleRole = (AccessibleRole)ROK.A(118382);
                okButton.BackColor = Color.Transparent;
                okButton.ColorTable = (eButtonColor)ROK.A(118386);
                okButton.DialogResult = (DialogResult)ROK.A(118390);
                componentResourceManager.ApplyResources(okButton, QOK.A(83097));
                okButton.Name = QOK.A(83097);
                okButton.Click += OnOkClick;
                componentResourceManager.ApplyResources(groupBox, QOK.A(201246));
                groupBox.Name = QOK.A(201246);
                groupBox.TabStop = (ROK.A(118394) != 0);
                componentResourceManager.ApplyResources(toleranceLabel, QOK.A(219315));
                toleranceLabel.BackColor = Color.Transparent;
                toleranceLabel.Name = QOK.A(219315);
                firstOptionCheckBox.BackColor = Color.Transparent;
                firstOptionCheckBox.CheckBoxStyle = (eCheckBoxStyle)ROK.A(118398);
                firstOptionCheckBox.Checked = (ROK.A(118402) != 0);
                firstOptionCheckBox.CheckState = (CheckState)ROK.A(118406);
                firstOptionCheckBox.CheckValue = QOK.A(82824);
                componentResourceManager.ApplyResources(firstOptionCheckBox, QOK.A(233513));
                firstOptionCheckBox.Name = QOK.A(233513);
                firstOptionCheckBox.CheckedChanged += OnClosingOptionChanged;
                componentResourceManager.ApplyResources(thirdOptionCheckBox, QOK.A(233544));
                thirdOptionCheckBox.BackColor = Color.Transparent;
                thirdOptionCheckBox.CheckBoxStyle = (eCheckBoxStyle)ROK.A(118410);
                thirdOptionCheckBox.Name = QOK.A(233544);
                thirdOptionCheckBox.TabStop = (ROK.A(118414) != 0);
                thirdOptionCheckBox.CheckedChanged += OnClosingOptionChanged;
                componentResourceManager.ApplyResources(secondOptionCheckBox, QOK.A(233573));
                secondOptionCheckBox.BackColor = Color.Transparent;
                secondOptionCheckBox.CheckBoxStyle = (eCheckBoxStyle)ROK.A(118418);
                secondOptionCheckBox.Name = QOK.A(233573);
                secondOptionCheckBox.TabStop = (ROK.A(118422) != 0);
                secondOptionCheckBox.CheckedChanged += OnClosingOptionChanged;
                toleranceTextBox.AllowEmptyText = (ROK.A(118426) != 0);
                toleranceTextBox.AllowEqualToMaximumLimit = (ROK.A(118430) != 0);
                toleranceTextBox.AllowEqualToMinimumLimit = (ROK.A(118434) != 0);
                toleranceTextBox.AllowIntegersOnly = (ROK.A(118438) != 0);
                toleranceTextBox.BackColor = SystemColors.Window;
                toleranceTextBox.BorderStyle = (BorderStyle)ROK.A(118442);
                toleranceTextBox.ErrorMessageShowingDelay = ROK.A(118446);
                componentResourceManager.ApplyResources(toleranceTextBox, QOK.A(233602));
                toleranceTextBox.MaximumAllowed = ROK.esw(118450);
                toleranceTextBox.MinimumAllowed = ROK.esw(118454);
                toleranceTextBox.Name = QOK.A(233602);
                toleranceTextBox.NegativeNotAllowed = (ROK.A(118458) != 0);
                toleranceTextBox.ShowErrorMessageAtTextChange = (ROK.A(118462) != 0);
                toleranceTextBox.ShowScientificNotations = (ROK.A(118466) != 0);
                toleranceTextBox.ShowWatermarkText = (ROK.A(118470) != 0);
                toleranceTextBox.TextBoxBackgroundColor = SystemColors.Window;
                toleranceTextBox.TextBoxValue = ROK.esw(118474);
                toleranceTextBox.TextFormat = QOK.A(222064);
                toleranceTextBox.Tooltip = QOK.A(82824);
                toleranceTextBox.UseDefaultTabOrder = (ROK.A(118478) != 0);
                toleranceTextBox.WatermarkText = QOK.A(82824);
                toleranceTextBox.ZeroNotAllowed = (ROK.A(118482) != 0);
                toleranceTextBox.TextChanged += OnToleranceTextChanged;
                closingOptionPanel.BackColor = Color.Transparent;
                closingOptionPanel.CanvasColor = SystemColors.Control;
                closingOptionPanel.ColorSchemeStyle = (eDotNetBarStyle)ROK.A(118486);
                closingOptionPanel.Controls.Add(firstOptionCheckBox);
                closingOptionPanel.Controls.Add(secondOptionCheckBox);
                closingOptionPanel.Controls.Add(thirdOptionCheckBox);
                componentResourceManager.ApplyResources(closingOptionPanel, QOK.A(82741));
                closingOptionPanel.Name = QOK.A(82741);
                closingOptionPanel.Style.BackColor2SchemePart = (eColorSchemePart)ROK.A(118490);
                closingOptionPanel.Style.BackColorGradientAngle = ROK.A(118494);
                closingOptionPanel.Style.BackColorSchemePart = (eColorSchemePart)ROK.A(118498);
                closingOptionPanel.Style.BorderBottom = (eStyleBorderType)ROK.A(118502);
                closingOptionPanel.Style.BorderBottomWidth = ROK.A(118506);
                closingOptionPanel.Style.BorderColorSchemePart = (eColorSchemePart)ROK.A(118510);
                closingOptionPanel.Style.BorderLeft = (eStyleBorderType)ROK.A(118514);
                closingOptionPanel.Style.BorderLeftWidth = ROK.A(118518);
                closingOptionPanel.Style.BorderRight = (eStyleBorderType)ROK.A(118522);
                closingOptionPanel.Style.BorderRightWidth = ROK.A(118526);
                closingOptionPanel.Style.BorderTop = (eStyleBorderType)ROK.A(118530);
                closingOptionPanel.Style.BorderTopWidth = ROK.A(118534);
                closingOptionPanel.Style.CornerDiameter = ROK.A(118538);
                closingOptionPanel.Style.CornerType = (eCornerType)ROK.A(118542);
                closingOptionPanel.Style.TextColorSchemePart = (eColorSchemePart)ROK.A(118546);
                closingOptionPanel.Style.TextLineAlignment = (eStyleTextAlignment)ROK.A(118550);
                mainPanel.CanvasColor = SystemColors.Control;
                mainPanel.ColorSchemeStyle = (eDotNetBarStyle)ROK.A(118554);
                mainPanel.Controls.Add(toleranceTextBox);
                mainPanel.Controls.Add(cancelButton);
                mainPanel.Controls.Add(okButton);
                mainPanel.Controls.Add(closingOptionPanel);
                mainPanel.Controls.Add(toleranceLabel);
                componentResourceManager.ApplyResources(mainPanel, QOK.A(83145));
                mainPanel.Name = QOK.A(83145);
                mainPanel.Style.Alignment = (StringAlignment)ROK.A(118558);
                mainPanel.Style.BackColor1.ColorSchemePart = (eColorSchemePart)ROK.A(118562);
                mainPanel.Style.BackColor2.ColorSchemePart = (eColorSchemePart)ROK.A(118566);
                mainPanel.Style.Border = (eBorderType)ROK.A(118570);
                mainPanel.Style.BorderColor.ColorSchemePart = (eColorSchemePart)ROK.A(118574);
                mainPanel.Style.ForeColor.ColorSchemePart = (eColorSchemePart)ROK.A(118578);
                mainPanel.Style.GradientAngle = ROK.A(118582);
                base.AcceptButton = okButton;
                componentResourceManager.ApplyResources(this, QOK.A(133482));
                base.AutoScaleMode = (AutoScaleMode)ROK.A(118586);
                base.CancelButton = cancelButton;
                base.ControlBox = (ROK.A(118590) != 0);
                base.Controls.Add(groupBox);
                base.Controls.Add(mainPanel);
                base.FormBorderStyle = (FormBorderStyle)ROK.A(118594);
                base.MaximizeBox = (ROK.A(118598) != 0);
                base.MinimizeBox = (ROK.A(118602) != 0);
                base.Name = QOK.A(233641);
                base.ShowIcon = (ROK.A(118606) != 0);
                base.ShowInTaskbar = (ROK.A(118610) != 0);
                closingOptionPanel.ResumeLayout(ROK.A(118614) != 0);
                closingOptionPanel.PerformLayout();
                mainPanel.ResumeLayout(ROK.A(118618) != 0);
                mainPanel.PerformLayout();
                ResumeLayout(ROK.A(118622) != 0);
            }
            catch (Exception _)
            {
                QPK.A(_, this);
                throw;
            }
        }
    }
}
