namespace A
{
    using System;
    using ScanMasterDesigner.Framework;
    using ScanMasterDesigner.Framework.Wpf;
    using ThreeDCore;

    /// <summary>
    /// Property page of one surface marking image (SurfaceMarkingImageVM): the step the user enters to scale, move
    /// and rotate the image, its flips and keystone ratios. Each edit raises its event, and the
    /// image applies it to its shapes (scale and move as steps, the angle as the difference to the
    /// image's angle, the keystone ratios as they stand).
    /// </summary>
    internal class SurfaceMarkingImagePropertyPageVM : PropertyStoreViewModelBase
    {
        private readonly SurfaceMarkingImageVM surfaceMarkingDataVM;

        private readonly IScanProjectContext scanProjectServices;

        public SurfaceMarkingImagePropertyPageVM(SurfaceMarkingImageVM surfaceMarkingDataVM, IScanProjectContext scanProjectServices)
        {
            this.surfaceMarkingDataVM = surfaceMarkingDataVM;
            this.scanProjectServices = scanProjectServices;
            ScaleX = 1.0;
            ScaleY = 1.0;
            HorizontalCorrectionRatio = surfaceMarkingDataVM.SurfaceMarkingModelData.KeystoneHorizontalRatio;
            VerticalCorrectionRatio = surfaceMarkingDataVM.SurfaceMarkingModelData.KeystoneVerticalRatio;
        }

        public event EventHandler AngleChanged;

        public event EventHandler Moved;

        public event EventHandler Scaled;

        public event EventHandler HorizontalFlipClicked;

        public event EventHandler VerticalFlipClicked;

        public event EventHandler MouseMoveStarted;

        public event EventHandler KeystoneDataChanged;

        public IScanProjectContext ScanProjectServices => scanProjectServices;

        /// <summary>
        /// The scale step in X and Y, as factors of the image's present size.
        /// </summary>
        public double ScaleX
        {
            get { return GetFromStore(() => ScaleX); }
            set { SetToStore(() => ScaleX, value); }
        }

        public double ScaleY
        {
            get { return GetFromStore(() => ScaleY); }
            set { SetToStore(() => ScaleY, value); }
        }

        /// <summary>
        /// The move step in X and Y.
        /// </summary>
        public double MoveX
        {
            get { return GetFromStore(() => MoveX); }
            set { SetToStore(() => MoveX, value); }
        }

        public double MoveY
        {
            get { return GetFromStore(() => MoveY); }
            set { SetToStore(() => MoveY, value); }
        }

        public LogoBasePoint ScaleBasePoint
        {
            get { return surfaceMarkingDataVM.ScaleBasePoint; }
            set { surfaceMarkingDataVM.ScaleBasePoint = value; }
        }

        public LogoBasePoint RotationBasePoint
        {
            get { return surfaceMarkingDataVM.RotationBasePoint; }
            set { surfaceMarkingDataVM.RotationBasePoint = value; }
        }

        /// <summary>
        /// The image's angle; a new angle is handed on as its difference to the present one.
        /// </summary>
        public double Angle
        {
            get { return surfaceMarkingDataVM.SurfaceMarkingModelData.Angle; }
            set
            {
                AngleDifference = value - surfaceMarkingDataVM.SurfaceMarkingModelData.Angle;
                Raise(AngleChanged);
                RaisePropertyChanged(() => Angle);
            }
        }

        public double AngleDifference { get; private set; }

        public double HorizontalCorrectionRatio
        {
            get { return GetFromStore(() => HorizontalCorrectionRatio); }
            set
            {
                if (SetToStore(() => HorizontalCorrectionRatio, value))
                {
                    Raise(KeystoneDataChanged);
                }
            }
        }

        public double VerticalCorrectionRatio
        {
            get { return GetFromStore(() => VerticalCorrectionRatio); }
            set
            {
                if (SetToStore(() => VerticalCorrectionRatio, value))
                {
                    Raise(KeystoneDataChanged);
                }
            }
        }

        public DelegateCommand ScaleCommand => new DelegateCommand(() => Raise(Scaled));

        public DelegateCommand MoveCommand => new DelegateCommand(() => Raise(Moved));

        public DelegateCommand HorizontalFlipCommand => new DelegateCommand(() => Raise(HorizontalFlipClicked));

        public DelegateCommand VerticalFlipCommand => new DelegateCommand(() => Raise(VerticalFlipClicked));

        /// <summary>
        /// Starts moving the image with the mouse in the 3D viewer.
        /// </summary>
        public DelegateCommand MouseMoveCommand => new DelegateCommand(() => Raise(MouseMoveStarted));

        private void Raise(EventHandler handler)
        {
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
