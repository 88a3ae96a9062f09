/*
 * A tool window that collects one non-negative length for segmentation, shows a status message,
 * and reports user actions to its owner through four events instead of returning a result. The
 * constructor fills the numeric box through SetValue and then caps it through ApplyUnit. Callers
 * push values and messages in with SetValue, ShowNumberOfSegments and ShowNoShapesSelected, and
 * read Value and ApplyChangesToPreference back. The isUpdating flag is shared state: while it is
 * true, text changes and closing raise no events. All methods and accessors except the constructor
 * hand any exception to QPK together with their arguments and rethrow it.
 */
using System; 
using System.Collections.Generic; 
using System.Windows.Forms; 
using System.Globalization; 
using System.Drawing; 
using DevComponents.DotNetBar; 
using Ixtador.Forms.Cad; 
using Ixtador.Forms; 
using ScanMasterDesigner.Framework.Extensions; 
using Ixtador.Framework; 
using ScanMasterDesigner.Framework; 
using DevComponents.DotNetBar.Controls; 

namespace A
{ 
   internal  class SegmentationDialog : Office2007Form
   {  private bool isUpdating;private float maximumInches;private float initialValue;private IActionReceiver actionReceiver;
      /// <summary>
      /// Backing delegates for the four public events; each is raised directly from a UI handler
      /// and is null while nobody is subscribed.
      /// </summary>
      private EventHandler dialogClosing;private EventHandler valueChanged;private EventHandler okClicked;private EventHandler applyToPreferenceChanged;
      private System.ComponentModel.IContainer components;
      private PanelEx panelExSeparator;private PanelEx panelExInner;private PanelEx panelExContainer;
      private LabelX lblMessage;private CheckBoxX chkApplyChangesToThisDialogPreference;private ButtonX btnCancel;private ButtonX btnOk;private NumericTextBox ntbNumericTextBox;private LabelX lblLabel;

      /// <summary>
      /// maximumInches is set before ApplyUnit reads it, and ApplyUnit runs after
      /// InitializeComponent so its limit replaces the 500 that InitializeComponent sets. SetValue
      /// runs with isUpdating raised, so filling the box here raises no ValueChanged.
      /// </summary>
      public SegmentationDialog(IActionReceiver actionReceiver,float value,Unit unit){this.maximumInches= 45.23508E-2F;InitializeComponent();this.actionReceiver=actionReceiver;this.initialValue=value;this.SetValue(initialValue);this.ApplyUnit(unit);this.SetFocusOrder();}

      /// <summary>
      /// Adds and removes handlers without a lock: read the current delegate, build the combined or
      /// reduced one, and publish it with Interlocked.CompareExchange; if another thread swapped
      /// the field in between, the loop retries with the newer delegate. The other three events use
      /// the same pattern.
      /// </summary>
      public event EventHandler DialogClosing{add{EventHandler a = null;EventHandler b = null;EventHandler c = null;try{a= dialogClosing; do{b=a; c=(EventHandler)System.Delegate.Combine(b,value); a=System.Threading.Interlocked.CompareExchange(ref dialogClosing,c,b);}while((object)a!=(object)b);}catch(Exception e){QPK.C(e,this,value,a,b,c);throw;}}remove{EventHandler a=null;EventHandler b=null;EventHandler c=null;try{a= dialogClosing; do{b=a; c=(EventHandler)System.Delegate.Remove(b,value); a=System.Threading.Interlocked.CompareExchange(ref dialogClosing,c,b);}while((object)a!=(object)b);}catch(Exception d){QPK.C(d,this,value,a,b,c);throw;}}}

      /// <summary>
      /// Raised only for edits made while IsUpdating is false that give a non-zero value; see
      /// ntbNumericTextBox_TextChanged.
      /// </summary>
      public event EventHandler ValueChanged{add{EventHandler a = null;EventHandler b = null;EventHandler c = null;try{a= valueChanged; do{b=a; c=(EventHandler)System.Delegate.Combine(b,value); a=System.Threading.Interlocked.CompareExchange(ref valueChanged,c,b);}while((object)a!=(object)b);}catch(Exception d){QPK.C(d,this,value,a,b,c);throw;}}remove{EventHandler a=null;EventHandler b=null;EventHandler c=null;try{a= valueChanged; do{b=a; c=(EventHandler)System.Delegate.Remove(b,value); a=System.Threading.Interlocked.CompareExchange(ref valueChanged,c,b);}while((object)a!=(object)b);}catch(Exception d){QPK.C(d,this,value,a,b,c);throw;}}}


        /// <summary>
        /// Raised after the box passes validation and before the form closes, so handlers still see
        /// the dialog open and can read Value.
        /// </summary>
        public event EventHandler OkClicked{add{EventHandler a = null;EventHandler b = null;EventHandler c = null;try{a= okClicked; do{b=a; c=(EventHandler)System.Delegate.Combine(b,value); a=System.Threading.Interlocked.CompareExchange(ref okClicked,c,b);}while((object)a!=(object)b);}catch(Exception d){QPK.C(d,this,value,a,b,c);throw;}}remove{EventHandler a=null;EventHandler b=null;EventHandler c=null;try{a= okClicked; do{b=a; c=(EventHandler)System.Delegate.Remove(b,value); a=System.Threading.Interlocked.CompareExchange(ref okClicked,c,b);}while((object)a!=(object)b);}catch(Exception d){QPK.C(d,this,value,a,b,c);throw;}}}


        /// <summary>
        /// Raised on every toggle of the checkbox, in either direction; handlers read
        /// ApplyChangesToPreference for the new state.
        /// </summary>
        public event EventHandler ApplyToPreferenceChanged{add{EventHandler a = null;EventHandler b = null;EventHandler c = null;try{a= applyToPreferenceChanged; do{b=a; c=(EventHandler)System.Delegate.Combine(b,value); a=System.Threading.Interlocked.CompareExchange(ref applyToPreferenceChanged,c,b);}while((object)a!=(object)b);}catch(Exception d){QPK.C(d,this,value,a,b,c);throw;}}remove{EventHandler a=null;EventHandler b=null;EventHandler c=null;try{a= applyToPreferenceChanged; do{b=a; c=(EventHandler)System.Delegate.Remove(b,value); a=System.Threading.Interlocked.CompareExchange(ref applyToPreferenceChanged,c,b);}while((object)a!=(object)b);}catch(Exception d){QPK.C(d,this,value,a,b,c);throw;}}}

     
        public  bool ApplyChangesToPreference{get{try { return this.chkApplyChangesToThisDialogPreference.Checked; } catch (Exception ex) { QPK.A(ex,this); throw; }}}

      /// <summary>
      /// Callers can set this to silence ValueChanged and DialogClosing, for example while closing
      /// the dialog from code; it must be cleared again afterwards or those events stay silent.
      /// </summary>
      public  bool IsUpdating{get{try { return this.isUpdating; }catch (Exception ex) { QPK.A(ex,this); throw; }}set{try { this.isUpdating= value; } catch (Exception ex) { QPK.D(ex,this,value); throw; } }}

      /// <summary>
      /// 0.0001f and 0.0002f are sentinels, not lengths: they clear the box, leave it editable and
      /// show the "varies" or "undefined" watermark. Any other value is shown and the box stays
      /// editable. isUpdating is raised for the whole call so the TextChanged this causes does not
      /// raise ValueChanged. If a setter throws, the flag stays true until IsUpdating is reset.
      /// </summary>
      public  void SetValue(float value){try { this.isUpdating = true; if (value == 0.0001f) { this.ntbNumericTextBox.ReadOnly = false; this.ntbNumericTextBox.Text = string.Empty; this.ntbNumericTextBox.WatermarkText = string.Empty; this.ntbNumericTextBox.WatermarkText = MJJ.DynamicUIData_General_Varies; }else if (value == 0.0002f) { this.ntbNumericTextBox.Text = string.Empty; this.ntbNumericTextBox.ReadOnly = false; this.ntbNumericTextBox.WatermarkText = string.Empty; this.ntbNumericTextBox.WatermarkText = MJJ.DynamicUIData_General_Undefined; }else { this.ntbNumericTextBox.TextBoxValue = value; this.ntbNumericTextBox.ReadOnly = false; }this.ntbNumericTextBox.Refresh(); this.isUpdating = false;}catch (Exception ex) { QPK.D(ex,this,value); throw; }}
        /// <summary>
        /// Returns what the box holds now, including user edits, not the value passed to the
        /// constructor.
        /// </summary>
        public  float Value{get{try { return this.ntbNumericTextBox.TextBoxValue; }catch (Exception ex) { QPK.A(ex,this); throw; }}}
      /// <summary>
      /// Replaces the message label text with count formatted into a resource string using the
      /// current culture.
      /// </summary>
      public  void ShowNumberOfSegments(float count){try { this.lblMessage.Text = string.Format(CultureInfo.CurrentCulture, MJJ.SegementationErrorDialog_NumberOfSegments, count); }catch (Exception ex) { QPK.D(ex,this,count); throw; }}

      public  void ShowNoShapesSelected(){try { this.lblMessage.Text = MJJ.SegementationErrorDialog_NoShapesSelected; }catch (Exception ex) { QPK.A(ex,this); throw; }}

      /// <summary>
      /// Passes this form to the receiver's ShowDialog, so the receiver controls how the dialog is
      /// shown.
      /// </summary>
      public  void ShowActionDialog(){try { this.actionReceiver.ShowDialog(this); }catch (Exception ex) { QPK.A(ex,this); throw; }}

      public  void CloseDialog(){try { this.Close(); }catch (Exception ex) { QPK.A(ex,this); throw; }}

      /// <summary>
      /// Unlike CloseDialog, hiding does not raise FormClosing, so DialogClosing is not sent.
      /// </summary>
      public  void HideDialog(){try { this.Hide(); }catch (Exception ex) { QPK.A(ex,this); throw; }}
      /// <summary>
      /// Runs for every close path, whether OK, Cancel, CloseDialog or the window's close box, and
      /// forwards it as DialogClosing unless IsUpdating is true.
      /// </summary>
      private  void SegmentationDialog_FormClosing(object sender,FormClosingEventArgs e){try { if (!this.IsUpdating) { if (dialogClosing != null) { dialogClosing(this, new EventArgs()); } } }catch (Exception ex) { QPK.B(ex,this,sender,e); throw; }}
        /// <summary>
        /// A failed validation leaves the dialog open and raises nothing. On success the order is
        /// OkClicked, then focus back to the owner, then Close, which in turn raises DialogClosing.
        /// </summary>
        private  void btnOk_Click(object sender,EventArgs e){Form owner=null;try { NumericTextBox[] textBoxes=new NumericTextBox[1];textBoxes[0] =this.ntbNumericTextBox;if(NumericTextBox.ValidateTextBoxesAndShowError(textBoxes)){if (okClicked != null) { okClicked(this, new EventArgs()); }owner=this.Owner;if(owner!=null){owner.Focus();}this.Close();}}catch (Exception ex) { QPK.E(ex,this,sender,e,owner); throw; }}

        /// <summary>
        /// For example, typing 0.5 raises ValueChanged, while typing 0 raises nothing and only sets
        /// ZeroNotAllowed to false.
        /// </summary>
        private  void ntbNumericTextBox_TextChanged(object sender,EventArgs e){try { if (!this.IsUpdating) { if (this.ntbNumericTextBox.TextBoxValue != 0.0f) { if (valueChanged != null) { valueChanged(this, new EventArgs()); } } else { this.ntbNumericTextBox.ZeroNotAllowed = false; } } }catch (Exception ex) { QPK.B(ex,this,sender,e); throw; }}
        /// <summary>
        /// Cancel raises no OkClicked; focus returns to the owner before Close, which still raises
        /// DialogClosing.
        /// </summary>
        private  void btnCancel_Click(object sender,EventArgs e){Form owner=null;try { owner=this.Owner;if(owner!=null){owner.Focus();}this.Close();}catch (Exception ex) { QPK.E(ex,this,sender,e,owner); throw; }}
        /// <summary>
        /// After a sentinel value has cleared the text, focus goes to OK instead of the empty box.
        /// Each activation then rechecks the box with ValidateTextBoxes rather than the
        /// ValidateTextBoxesAndShowError call used by btnOk_Click.
        /// </summary>
        private  void SegmentationDialog_Activated(object sender,EventArgs e){try { if (!string.IsNullOrEmpty(this.ntbNumericTextBox.Text)) { this.ntbNumericTextBox.Focus(); }else { this.btnOk.Focus(); }NumericTextBox[] textBoxes=new NumericTextBox[1];textBoxes[0] =this.ntbNumericTextBox;NumericTextBox.ValidateTextBoxes(textBoxes);}catch (Exception ex) { QPK.B(ex,this,sender,e); throw; }}
        /// <summary>
        /// Converts the fixed inch limit into the current unit: with CustomUnitsPerInch of 25.4,
        /// the cap is 0.4523508 × 25.4 ≈ 11.49. The display format follows the application-wide
        /// decimal places preference, replacing the "F" set in InitializeComponent.
        /// </summary>
        private void ApplyUnit(Unit unit){try { this.ntbNumericTextBox.MaximumAllowed = this.maximumInches * unit.CustomUnitsPerInch;this.ntbNumericTextBox.TextFormat = ScanMasterDesigner.Framework.Extensions.StringExtensions.GenerateNumericTextBoxTextFormat(ApplicationPreference.Instance.NumericTextBoxDecimalPlacesToShow);}catch (Exception ex) { QPK.D(ex,this,unit); throw; }}
        /// <summary>
        /// Fires on every change of Checked, whether it comes from the user or from code.
        /// </summary>
        private  void chkApplyChangesToThisDialogPreference_CheckedChanged(object sender,EventArgs e){try { if (applyToPreferenceChanged != null) { applyToPreferenceChanged(this, new EventArgs()); } }catch (Exception ex) { QPK.B(ex,this,sender,e); throw; }}

        /// <summary>
        /// Leaving the numeric box moves focus to the preference checkbox.
        /// </summary>
        private void SetFocusOrder(){try { this.ntbNumericTextBox.ControlToFocusOnLeave=this.chkApplyChangesToThisDialogPreference; }catch (Exception ex) { QPK.A(ex,this); throw; }}
        /// <summary>
        /// Disposes the components container only when disposing is true, then lets the base form
        /// release its own resources.
        /// </summary>
        protected  override void Dispose(bool disposing){try { if (disposing) { if (this.components != null) { this.components.Dispose(); } }base.Dispose(disposing);}catch (Exception ex) { QPK.D(ex,this,disposing); throw; }}
      /// <summary>
      /// Builds the control tree: an outer panel holds the OK and Cancel buttons and an inner
      /// panel, and the inner panel holds the label, box, message, checkbox and separator. Text and
      /// placement come from the resource file. AcceptButton and CancelButton make Enter and Escape
      /// click OK and Cancel, so keyboard use runs through the same handlers.
      /// </summary>
      private  void InitializeComponent(){try {System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SegmentationDialog));this.lblLabel = new DevComponents.DotNetBar.LabelX();this.ntbNumericTextBox = new Ixtador.Forms.NumericTextBox();this.btnOk = new DevComponents.DotNetBar.ButtonX();this.btnCancel = new DevComponents.DotNetBar.ButtonX();this.chkApplyChangesToThisDialogPreference = new DevComponents.DotNetBar.Controls.CheckBoxX();this.lblMessage = new DevComponents.DotNetBar.LabelX();this.panelExContainer = new DevComponents.DotNetBar.PanelEx();this.panelExInner = new DevComponents.DotNetBar.PanelEx();this.panelExSeparator = new DevComponents.DotNetBar.PanelEx();this.panelExContainer.SuspendLayout();this.panelExInner.SuspendLayout();this.SuspendLayout();
resources.ApplyResources(this.lblLabel,"lblLabel");this.lblLabel.Name="lblLabel";
this.ntbNumericTextBox.AllowEmptyText=false;this.ntbNumericTextBox.AllowEqualToMaximumLimit=true;this.ntbNumericTextBox.AllowEqualToMinimumLimit=true;this.ntbNumericTextBox.AllowIntegersOnly=false;this.ntbNumericTextBox.BackColor=System.Drawing.SystemColors.Window;this.ntbNumericTextBox.ErrorMessageShowingDelay=2000;
resources.ApplyResources(this.ntbNumericTextBox,"ntbNumericTextBox");this.ntbNumericTextBox.MaximumAllowed= 500F;this.ntbNumericTextBox.MinimumAllowed=0F;this.ntbNumericTextBox.Name="ntbNumericTextBox";this.ntbNumericTextBox.NegativeNotAllowed=true;this.ntbNumericTextBox.ShowErrorMessageAtTextChange=true;this.ntbNumericTextBox.ShowScientificNotations=false;this.ntbNumericTextBox.ShowWatermarkText=true;this.ntbNumericTextBox.TextBoxBackgroundColor=System.Drawing.SystemColors.Window;this.ntbNumericTextBox.TextBoxValue= 1F;this.ntbNumericTextBox.TextFormat="F";this.ntbNumericTextBox.Tooltip= UIStrings.Transformations_MoveToOrigin_CenterOfBack;this.ntbNumericTextBox.UseDefaultTabOrder=true;this.ntbNumericTextBox.WatermarkText="0.00";this.ntbNumericTextBox.ZeroNotAllowed=false;this.ntbNumericTextBox.TextChanged+=new System.EventHandler(this.ntbNumericTextBox_TextChanged);
this.btnOk.AccessibleRole=System.Windows.Forms.AccessibleRole.PushButton;this.btnOk.ColorTable=DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
resources.ApplyResources(this.btnOk,"btnOk");this.btnOk.Name="btnOk";this.btnOk.Click+=new System.EventHandler(this.btnOk_Click);
this.btnCancel.AccessibleRole=System.Windows.Forms.AccessibleRole.PushButton;this.btnCancel.ColorTable=DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;this.btnCancel.DialogResult=System.Windows.Forms.DialogResult.Cancel;
resources.ApplyResources(this.btnCancel,"btnCancel");this.btnCancel.Name="btnCancel";this.btnCancel.Click+=new System.EventHandler(this.btnCancel_Click);
resources.ApplyResources(this.chkApplyChangesToThisDialogPreference,"chkApplyChangesToThisDialogPreference");this.chkApplyChangesToThisDialogPreference.Name="chkApplyChangesToThisDialogPreference";this.chkApplyChangesToThisDialogPreference.CheckedChanged+=new System.EventHandler(this.chkApplyChangesToThisDialogPreference_CheckedChanged);resources.ApplyResources(this.lblMessage,"lpsrxxOLG");this.lblMessage.Name="lpsrxxOLG";this.panelExContainer.CanvasColor=System.Drawing.SystemColors.Control;this.panelExContainer.ColorSchemeStyle=DevComponents.DotNetBar.eDotNetBarStyle.Office2007;this.panelExContainer.Controls.Add(this.panelExInner);this.panelExContainer.Controls.Add(this.btnCancel);this.panelExContainer.Controls.Add(this.btnOk);
resources.ApplyResources(this.panelExContainer,"panelExContainer");this.panelExContainer.Name="panelExContainer";this.panelExContainer.Style.Alignment=System.Drawing.StringAlignment.Center;this.panelExContainer.Style.BackColor1.ColorSchemePart=DevComponents.DotNetBar.eColorSchemePart.PanelBackground;this.panelExContainer.Style.BackColor2.ColorSchemePart=DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;this.panelExContainer.Style.Border=DevComponents.DotNetBar.eBorderType.SingleLine;this.panelExContainer.Style.BorderColor.ColorSchemePart=DevComponents.DotNetBar.eColorSchemePart.PanelBorder;this.panelExContainer.Style.ForeColor.ColorSchemePart=DevComponents.DotNetBar.eColorSchemePart.PanelText;this.panelExContainer.Style.GradientAngle= 90;this.panelExInner.CanvasColor=System.Drawing.SystemColors.Control;this.panelExInner.ColorSchemeStyle=DevComponents.DotNetBar.eDotNetBarStyle.Office2007;this.panelExInner.Controls.Add(this.panelExSeparator);this.panelExInner.Controls.Add(this.lblLabel);this.panelExInner.Controls.Add(this.chkApplyChangesToThisDialogPreference);this.panelExInner.Controls.Add(this.lblMessage);this.panelExInner.Controls.Add(this.ntbNumericTextBox);
resources.ApplyResources(this.panelExInner,"panelExInner");this.panelExInner.Name="panelExInner";this.panelExInner.Style.Alignment=System.Drawing.StringAlignment.Center;this.panelExInner.Style.BackColor1.ColorSchemePart=DevComponents.DotNetBar.eColorSchemePart.PanelBackground;this.panelExInner.Style.BackColor2.ColorSchemePart=DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;this.panelExInner.Style.Border=DevComponents.DotNetBar.eBorderType.SingleLine;this.panelExInner.Style.BorderColor.ColorSchemePart=DevComponents.DotNetBar.eColorSchemePart.PanelBorder;this.panelExInner.Style.ForeColor.ColorSchemePart=DevComponents.DotNetBar.eColorSchemePart.PanelText;this.panelExInner.Style.GradientAngle= 90;this.panelExSeparator.CanvasColor=System.Drawing.SystemColors.Control;this.panelExSeparator.ColorSchemeStyle=DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
resources.ApplyResources(this.panelExSeparator,"panelExSeparator");this.panelExSeparator.Name="panelExSeparator";this.panelExSeparator.Style.Alignment=System.Drawing.StringAlignment.Center;this.panelExSeparator.Style.BackColor1.ColorSchemePart=DevComponents.DotNetBar.eColorSchemePart.PanelBackground;this.panelExSeparator.Style.BackColor2.ColorSchemePart=DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;this.panelExSeparator.Style.Border=DevComponents.DotNetBar.eBorderType.SingleLine;this.panelExSeparator.Style.BorderColor.ColorSchemePart=DevComponents.DotNetBar.eColorSchemePart.PanelBorder;this.panelExSeparator.Style.ForeColor.ColorSchemePart=DevComponents.DotNetBar.eColorSchemePart.PanelText;this.panelExSeparator.Style.GradientAngle= 90;this.AcceptButton=this.btnOk;
resources.ApplyResources(this,"$this");this.AutoScaleMode=System.Windows.Forms.AutoScaleMode.Inherit;this.CancelButton=this.btnCancel;this.Controls.Add(this.panelExContainer);this.FormBorderStyle=System.Windows.Forms.FormBorderStyle.FixedToolWindow;this.MaximizeBox=false;this.MinimizeBox=false;this.Name="SegmentationDialog";this.ShowIcon=false;this.ShowInTaskbar=false;this.Activated+=new System.EventHandler(this.SegmentationDialog_Activated);this.FormClosing+=new System.Windows.Forms.FormClosingEventHandler(this.SegmentationDialog_FormClosing);this.panelExContainer.ResumeLayout(false);this.panelExInner.ResumeLayout(false);this.panelExInner.PerformLayout();this.ResumeLayout(false);}catch (Exception ex) { QPK.A(ex,this); throw; }}} }
