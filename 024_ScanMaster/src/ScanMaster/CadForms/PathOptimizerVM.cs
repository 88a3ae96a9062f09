/*
 * Backs a path optimization dialog: it holds the sort direction, tolerance percentage, start
 * position style, localized-optimization flag and manual-start flag in the property store, and
 * keeps the start X and Y in plain fields. Every property setter and Initialize raise
 * StartLocationChanged, so a listener hears of each edit, while the OK, Cancel and closing
 * commands raise ValueEntered, Terminated and Closed. The view passes typed values through the
 * validation actions, which write only non-null values into the properties. ShowWindow must run
 * before CloseWindow or HideWindow, because it creates the view they use.
 */
namespace ScanMaster.CadForms
{
    using Ixtador.Forms.Cad;
    using Ixtador.Forms.Wpf.Controls;
    using Ixtador.Framework.Algorithms;
    using Ixtador.Framework.Shapes;
    using ScanMasterDesigner.Framework.Wpf;
    using System;
    using System.Runtime.CompilerServices;

    public class PathOptimizerVM : PropertyStoreViewModelBase
    {
        /// <summary>
        /// Only ShowWindow assigns this field, and CloseWindow and HideWindow dereference it, so
        /// calling either of them first throws a NullReferenceException.
        /// </summary>
        private PathOptimizerView m_view;
        private IActionReceiver m_refActReceiver;

        /// <summary>
        /// The start coordinates live in fields rather than the property store, which lets
        /// RefreshStartLocationUI overwrite them without going through the setters.
        /// </summary>
        private float m_fltStartLocationX = 0;
        private float m_fltStartLocationY = 0;
      
        /// <summary>
        /// OnValueEntered raises this, and every property setter and Initialize call it, so it
        /// fires on any edit, not just on start location edits.
        /// </summary>
        public event EventHandler StartLocationChanged;
        /// <summary>
        /// Only the OK command raises this, through OnChanged.
        /// </summary>
        public event EventHandler ValueEntered;
        public event EventHandler Terminated;
        public event EventHandler Closed;
       
        private bool m_explodeComplexShapes;
        public bool ExplodeComplexShapes
        {
            get { return m_explodeComplexShapes; }
            set { m_explodeComplexShapes = value; }
        }
        /// <summary>
        /// The setters called here do call OnValueEntered, but no handler can be attached yet, so
        /// nothing fires. The SortDirection and TolerancePercentage setters do not call
        /// RaisePropertyChanged directly, so those two are announced here. The tolerance starts at
        /// 10 percent.
        /// </summary>
        public PathOptimizerVM(bool explodeComplexShapes)
        {
            ExplodeComplexShapes = explodeComplexShapes;
            SortDirection = default(SortDirection);
            TolerancePercentage = 10.0f;
            StartPositionType = default(ReferencePositionStyle);
            RaisePropertyChanged(() => this.SortDirection);
            RaisePropertyChanged(() => this.TolerancePercentage);
        }
        public SortDirection SortDirection
        {
            get
            {
                return GetFromStore<SortDirection>(() => this.SortDirection);
            }
            set
            {
                SetToStore(() => this.SortDirection, value);
                OnValueEntered();
            }
        }
        public float TolerancePercentage
        {
            get
            {
                return GetFromStore<float>(() => this.TolerancePercentage);
            }
            set
            {
                SetToStore(() => this.TolerancePercentage, value);
                OnValueEntered();
            }
        }
        public bool IsLocalizePathOptimizationUse
        {
            get
            {
                return GetFromStore<bool>(() => this.IsLocalizePathOptimizationUse);
            }
            set
            {
                SetToStore(() => this.IsLocalizePathOptimizationUse, value);
                RaisePropertyChanged(() => this.IsLocalizePathOptimizationUse);
                OnValueEntered();
            }
        }
        public ReferencePositionStyle StartPositionType
        {
            get
            {
                return GetFromStore<ReferencePositionStyle>(() => this.StartPositionType);
            }
            set
            {
                SetToStore(() => this.StartPositionType, value);
                OnValueEntered();
            }
        }
        /// <summary>
        /// Each read builds a new DelegateCommand, and every instance routes to the same handler.
        /// </summary>
        public DelegateCommand OkCommand => new DelegateCommand(OnOkCommand);
        public DelegateCommand CancelCommand => new DelegateCommand(OnCancelCommand);
        public DelegateCommand ClosingCommand => new DelegateCommand(OnClosingCommand);
        public bool IsManualStartLocation
        {
            get
            {
                return GetFromStore<bool>(() => this.IsManualStartLocation);
            }
            set
            {
                SetToStore(() => this.IsManualStartLocation, value);
                RaisePropertyChanged(() => this.IsManualStartLocation);
                OnValueEntered();
            }
        }
        public float StartLocationX
        {
            get
            {
                return m_fltStartLocationX;
            }
            set
            {
                m_fltStartLocationX = value;
                RaisePropertyChanged(() => this.StartLocationX);
                OnValueEntered();
            }
        }
        public float StartLocationY
        {

            get
            {
                return m_fltStartLocationY;
            }
            set
            {
                m_fltStartLocationY = value;
                RaisePropertyChanged(() => this.StartLocationY);
                OnValueEntered();

            }
        }
        /// <summary>
        /// Like the commands, each read builds a new delegate.
        /// </summary>
        public Action<InputValidationArgs<float>> ToleranceValidationCommand => new Action<InputValidationArgs<float>>(OnToleranceValueEntered);
        public Action<InputValidationArgs<float>> LocationXValidationCommand => new Action<InputValidationArgs<float>>(OnLocationXValueEntered);
        public Action<InputValidationArgs<float>> LocationYValidationCommand => new Action<InputValidationArgs<float>>(OnLocationYValueEntered);

        private void OnOkCommand()
        {
            OnChanged();
        }
        private void OnCancelCommand()
        {
            OnTerminated();
        }
        private void OnClosingCommand()
        {
            OnClosed();
        }
        private void OnChanged()
        {
            if (ValueEntered != null)
                ValueEntered.Invoke(this, new EventArgs());
        }
        private void OnTerminated()
        {
            if (Terminated != null)
                Terminated.Invoke(this, new EventArgs());
        }
        private void OnClosed()
        {
            if (Closed != null)
                Closed.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// This raises StartLocationChanged, not ValueEntered. For example, setting
        /// TolerancePercentage to 12.5 stores the value and then raises StartLocationChanged.
        /// </summary>
        private void OnValueEntered()
        {
            if (StartLocationChanged != null)
                StartLocationChanged.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// A null Value leaves the tolerance untouched and raises nothing. A Value of 12.5 goes
        /// through the setter, which stores it and raises StartLocationChanged.
        /// </summary>
        private void OnToleranceValueEntered(InputValidationArgs<float> arg)
        {
            var newValue = arg.Value;
            if (newValue.HasValue)
            {
                TolerancePercentage = (float)newValue;
            }
        }
        /// <summary>
        /// The same rule as for tolerance applies: only a non-null value reaches the StartLocationX
        /// setter, which notifies bindings and raises StartLocationChanged.
        /// </summary>
        private void OnLocationXValueEntered(InputValidationArgs<float> arg)
        {
            var newValue = arg.Value;
            if (newValue.HasValue)
            {
                StartLocationX = (float)newValue;
                
            }
        }
        private void OnLocationYValueEntered(InputValidationArgs<float> arg)
        {
            var newValue = arg.Value;
            if (newValue.HasValue)
            {
                StartLocationY = (float)newValue;
            }
        }

        /// <summary>
        /// Stores the receiver, then raises StartLocationChanged once, even though no value has
        /// changed.
        /// </summary>
        public void Initialize(IActionReceiver actReceiver)
        {
            m_refActReceiver = actReceiver;
            OnValueEntered();
        }

        /// <summary>
        /// Each call builds a fresh view bound to this instance and replaces m_view, so CloseWindow
        /// and HideWindow act only on the latest view.
        /// </summary>
        public void ShowWindow()
        {
            m_view = new PathOptimizerView(this);
            WindowHelper.Show(m_view);
        }

        public void CloseWindow()
        {
            m_view.Close();
        }

        public void HideWindow()
        {
            m_view.Hide();
        }

        /// <summary>
        /// Writes the fields directly and bypasses the setters. Bindings learn the new X and Y, but
        /// StartLocationChanged is not raised, so a location pushed in from outside is not reported
        /// back as an edit.
        /// </summary>
        public void RefreshStartLocationUI(float startPointX, float startPointY)
        {
            m_fltStartLocationX = startPointX;
            m_fltStartLocationY = startPointY;
            RaisePropertyChanged(() => StartLocationX);
            RaisePropertyChanged(() => StartLocationY);
        }

    }
}
