/*
 * Holds the settings of a cutter compensation dialog (width, direction, extension style, display
 * flags and width bounds) in the property store it inherits from PropertyStoreViewModelBase. It
 * reports user actions to its owner only through events. The window's bound commands call the
 * private raisers, and edits to width, direction or extension style raise PreviewRequested, while
 * toggling compensated-only output raises UIUpdateRequested. ShowWindow must run before
 * CloseWindow or HideWindow, because it creates the window they act on. Validation errors live in
 * an ErrorContainer, and any change inside it is re-announced as a change of the ErrorContainer
 * property.
 */
using System;
using System.Linq.Expressions;
using ScanMasterDesigner.Framework.Wpf;
using WelveVex.ScanDevice.Base;
using System.Windows;
using Ixtador.Forms.Wpf.Controls;
using Ixtador.Forms.Cad;
using System.ComponentModel;

namespace ScanMaster.CadForms
{
    public class CutterCompensationVM : PropertyStoreViewModelBase, ICanvasDialog
    {
        /// <summary>
        /// Assigned only in ShowWindow, so it stays null until the dialog has been shown once.
        /// </summary>
        private CutterCompensationWindow _window;

        public CutterCompensationVM()
        {
            // Created in the constructor so that OkCommandCanExecute always has a container to
            // query, and subscribed so that its internal changes reach bindings.
            this.ErrorContainer = new ErrorContainer();
            this.ErrorContainer.PropertyChanged += this.ErrorInfo_PropertyChanged;
        }

        public event EventHandler Terminated;

        public event EventHandler PreviewRequested;

        public event EventHandler UIUpdateRequested;

        public event EventHandler UseDefaultsRequested;

        public event EventHandler ValueEntered;

        public event EventHandler Closed;

        private void OnValueEntered()
        {
            if (this.ValueEntered != null)
            {
                this.ValueEntered(this, new EventArgs());
            }
        }

        private void OnTerminated()
        {
            if (this.Terminated != null)
            {
                this.Terminated(this, new EventArgs());
            }
        }

        private void OnUseDefaultsRequested()
        {
            if (this.UseDefaultsRequested != null)
            {
                this.UseDefaultsRequested(this, new EventArgs());
            }
        }

        private void OnClosed()
        {
            if (this.Closed != null)
            {
                this.Closed(this, new EventArgs());
            }
        }

        /// <summary>
        /// Validation callback for the width input: a null value leaves the stored width untouched,
        /// while a non-null value goes through the property setter and so also triggers a preview.
        /// </summary>
        private void OnCutterCompensationWidthEntered(InputValidationArgs<float> e)
        {
            float? value;
            value = e.Value;
            if (value != null)
            {
                value = e.Value;
                this.CutterCompensationWidth = value;
            }
        }

        /// <summary>
        /// OK is enabled unconditionally while IsValidCCProperties is false. Once it is true, OK
        /// follows the error state: with HasError true this returns false, and with HasError false
        /// it returns true.
        /// </summary>
        private bool OkCommandCanExecute()
        {
            if (this.IsValidCCProperties)
            {
                return (this.ErrorContainer.HasError == false);
            }

            return true;
        }

        /// <summary>
        /// Raising a change for ErrorContainer itself makes bindings on it, such as its error
        /// state, read their values again.
        /// </summary>
        private void ErrorInfo_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.RaisePropertyChanged(() => this.ErrorContainer);

        }

        /// <summary>
        /// The getter yields null whenever SupportCutterCompensation is false, even if a width is
        /// stored. The setter stores the value regardless of that flag and raises PreviewRequested
        /// for every assignment, null included.
        /// </summary>
        public float? CutterCompensationWidth
        {
            get
            {
                if (this.SupportCutterCompensation)
                {
                    return this.GetFromStore(() => this.CutterCompensationWidth);
                }
                return default(float?);
            }
            set
            {
                this.SetToStore(() => this.CutterCompensationWidth, value);
                if (this.PreviewRequested != null)
                {
                    this.PreviewRequested(this, new EventArgs());
                }
            }
        }

        public CutterCompensationDirection? Direction
        {
            get
            {
                if (this.SupportCutterCompensation)
                {
                    return this.GetFromStore(() => this.Direction);
                }
                return default(CutterCompensationDirection?);
            }
            // A null value clears the stored direction without requesting a preview, while a
            // non-null value stores it and raises PreviewRequested. The store's result is not used
            // in either case.
            set
            {
                if (value != null)
                {
                    bool result = this.SetToStore(() => this.Direction, value);
                    if (this.PreviewRequested != null)
                    {
                        this.PreviewRequested(this, new EventArgs());
                    }
                }
                else
                {
                    bool result = this.SetToStore(() => this.Direction, value);

                }
            }
        }

        public CutterCompensationExtensionStyle? ExtensionStyle
        {
            get
            {
                if (this.SupportCutterCompensation)
                {
                    return this.GetFromStore(() => this.ExtensionStyle);
                }
                return default(CutterCompensationExtensionStyle?);
            }
            // Same rule as Direction: a null value clears the stored style silently, and any real
            // style also requests a preview.
            set
            {
                if (value != null)
                {
                    bool result = this.SetToStore(() => this.ExtensionStyle, value);
                    if (this.PreviewRequested != null)
                    {
                        this.PreviewRequested(this, new EventArgs());
                    }
                }
                else
                {
                    bool result = this.SetToStore(() => this.ExtensionStyle, value);

                }
            }
        }

        /// <summary>
        /// Each read builds a new command, and its enabled state comes from OkCommandCanExecute.
        /// </summary>
        public DelegateCommand OkCommand
        {
            get { return new DelegateCommand(new Action(this.OnValueEntered), new Func<bool>(this.OkCommandCanExecute)); }
        }

        public DelegateCommand CancelCommand
        {
            get { return new DelegateCommand(new Action(this.OnTerminated)); }
        }

        public DelegateCommand UseDefaultsCommand
        {
            get { return new DelegateCommand(new Action(this.OnUseDefaultsRequested)); }
        }

        public bool ShowCutterCompensatedOutputOnly
        {
            get
            {
                return this.GetFromStore(() => this.ShowCutterCompensatedOutputOnly);
            }
            set
            {
                this.SetToStore(() => this.ShowCutterCompensatedOutputOnly, value);
                if (this.UIUpdateRequested != null)
                {
                    this.UIUpdateRequested(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Setting this flag raises change notifications for width, direction and extension style
        /// because their getters depend on it. Without them, bound controls would keep showing
        /// stale values after compensation is switched on or off.
        /// </summary>
        public bool SupportCutterCompensation
        {
            get
            {
                return this.GetFromStore(() => this.SupportCutterCompensation);
            }
            set
            {
                this.SetToStore(() => this.SupportCutterCompensation, value);
                this.RaisePropertyChanged(() => this.CutterCompensationWidth);
                this.RaisePropertyChanged(() => this.Direction);
                this.RaisePropertyChanged(() => this.ExtensionStyle);
            }
        }

        /// <summary>
        /// These bounds are only stored here; nothing in this class checks the width against them.
        /// </summary>
        public float MinimumCutterCompensationWidth
        {
            get
            {
                return this.GetFromStore(() => this.MinimumCutterCompensationWidth);
            }
            set
            {
                this.SetToStore(() => this.MinimumCutterCompensationWidth, value);
            }
        }

        public float MaximumCutterCompensationWidth
        {
            get
            {
                return this.GetFromStore(() => this.MaximumCutterCompensationWidth);
            }
            set
            {
                this.SetToStore(() => this.MaximumCutterCompensationWidth, value);
            }
        }

        public DelegateCommand ClosingCommand
        {
            get { return new DelegateCommand(new Action(this.OnClosed)); }
        }

        public ErrorContainer ErrorContainer
        {
            get
            {
                return this.GetFromStore(() => this.ErrorContainer);
            }
            set
            {
                this.SetToStore(() => this.ErrorContainer, value);
            }
        }

        public bool IsValidCCProperties
        {
            get
            {
                return this.GetFromStore(() => this.IsValidCCProperties);
            }
            set
            {
                this.SetToStore(() => this.IsValidCCProperties, value);
            }
        }

        /// <summary>
        /// Exposed as a delegate so that an input control can hand back a validated float, which
        /// OnCutterCompensationWidthEntered then applies.
        /// </summary>
        public Action<InputValidationArgs<float>> CutterCompensationWidthValidationCommand
        {
            get { return this.OnCutterCompensationWidthEntered; }
        }

        /// <summary>
        /// Every call creates a fresh window and replaces the earlier reference.
        /// IsValidCCProperties is set to true before the window is shown, so from then on OK is
        /// enabled only while the ErrorContainer reports no error.
        /// </summary>
        public void ShowWindow()
        {
            this._window = new CutterCompensationWindow(this);
            this.IsValidCCProperties = true;
            WindowHelper.Show((Window)this._window);
        }

        /// <summary>
        /// Before any ShowWindow call the window field is null, and this call would then throw a
        /// NullReferenceException; HideWindow has the same precondition.
        /// </summary>
        public void CloseWindow()
        {
            this._window.Close();
        }

        public void HideWindow()
        {
            this._window.Hide();
        }

        /// <summary>
        /// Identifies this dialog as the cutter compensation kind to callers that work through
        /// ICanvasDialog.
        /// </summary>
        public CanvasDialogType DialogType { get { return CanvasDialogType.CutterCompensation; } }
    }

}
