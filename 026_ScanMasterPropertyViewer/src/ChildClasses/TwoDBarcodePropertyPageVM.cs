/*
 * View model for the property page of two-dimensional barcodes (DataMatrix, MacroPDF417,
 * MicroQRCode, PDF417 and QRCode). It adds an auto-expand flag, a Dot hatch pattern and four
 * scan-direction choices to the base barcode page. Each public property passes a private per-shape
 * accessor to a base helper (GetBoolPropertyValue, GetEnumPropertyValue and their setters). The
 * accessor casts the shape to IxtadorBarcode and hands its BarcodeSettings to a helper that
 * switches on BarcodeType. Successful writes are mirrored into the property store with SetToStore.
 * Whether each direction group is enabled follows the selected hatch pattern, and
 * OnHatchPatternSelectionChanged re-raises those flags and values when the pattern changes.
 */
using System;
using System.Collections.Generic;
using Ixtador.Framework.Barcode;
using Ixtador.Framework.Shapes;
using ScanMaster.PropertyViewer.ViewModel.Shapes2D;
using System.Collections.ObjectModel;
using ScanMaster.PropertyViewer.ViewModel;
using System.Windows;
using System.Windows.Threading;


namespace ScanMaster.PropertyViewer.ChildClasses
{
	/// <summary>
	/// Parent class of all Data Matrix properties
	/// </summary>
	internal class TwoDBarcodePropertyPageVM : ScanMaster.PropertyViewer.ViewModel.PropertyPages2D.BarcodePropertyPageVM
	{
		/// <summary>
		/// Creates a new instance of TwoDBarcodePropertyPageVM.
		/// </summary>
		/// <param name="viewModels">Observable collection of 2D view models.</param>
		/// <param name="propertyPageService">Property page service interface</param>
		public TwoDBarcodePropertyPageVM(ObservableCollection<Shape2DViewModel> viewModels, IShape2DPropertyPageService propertyPageService)
			: base(viewModels, propertyPageService)
		{
			// The constructor fills the four combo-box dictionaries, so the item lists exist as
			// soon as the page is built, before any view binds to them.
			FillChildDictionaries();
		}

        /// <summary>
        /// Gets or sets whether to auto expand the barcode size
        /// </summary>
        public bool? AutoExpand
        {
            // The value comes from the base helper, which calls GetAutoExpand for the shapes. The
            // result is nullable, so the view can be given no value at all.
            get { return GetBoolPropertyValue(GetAutoExpand); }
            set
            {
                // The new value goes into the property store only when the base helper reports
                // that it applied it. If SetAutoExpand leaves the settings untouched because the
                // barcode would be too small, the stored value may still be written, depending on
                // what SetBoolPropertyValue returns.
                if (SetBoolPropertyValue(SetAutoExpand, value))
                {
                    SetToStore(() => this.AutoExpand, value);
                }
            }
        }

        /// <summary>
        /// Gets the dictionary of Hatch pattern type
        /// </summary>
        public override Dictionary<BarcodeHatchPatternType, string> HatchPatterns
        {
            get
            {
                // Starts from the base list of patterns and appends Dot, so 2D barcodes offer one
                // more hatch pattern than the base page.
                Dictionary<BarcodeHatchPatternType, string> items = base.HatchPatterns;
                items.Add(BarcodeHatchPatternType.Dot, BarcodeResources.BarcodeHatchPatternNameDot);
                return items;
            }
        }

		#region ScanDirection

        /// <summary>
        /// Gets the items to display in the horizontal hatching direction combo box
        /// </summary>
        public Dictionary<BarcodeScanDirection, string> HorizontalHatchingDirectionItems
        {
            // The four direction item lists are kept in the property store rather than in fields,
            // so setting one goes through SetToStore like the other stored values.
            get { return GetFromStore(() => this.HorizontalHatchingDirectionItems); }
            set { SetToStore(() => this.HorizontalHatchingDirectionItems, value); }
        }

        /// <summary>
        /// Gets the items to display in the horizontal hatch line direction combo box
        /// </summary>
        public Dictionary<BarcodeScanDirection, string> HorizontalHatchLineDirectionItems
        {
            get { return GetFromStore(() => this.HorizontalHatchLineDirectionItems); }
            set { SetToStore(() => this.HorizontalHatchLineDirectionItems, value); }
        }

        /// <summary>
        /// These are the choices for the vertical hatch line direction, filled with TopToBottom and
        /// BottomToTop in FillChildDictionaries.
        /// </summary>
        public Dictionary<BarcodeScanDirection, string> VerticalHatchLineDirectionItems
        {
            get { return GetFromStore(() => this.VerticalHatchLineDirectionItems); }
            set { SetToStore(() => this.VerticalHatchLineDirectionItems, value); }
        }

        /// <summary>
        /// These are the choices for the vertical hatching direction, filled with RightToLeft and
        /// LeftToRight in FillChildDictionaries.
        /// </summary>
        public Dictionary<BarcodeScanDirection, string> VerticalHatchingDirectionItems
        {
            get { return GetFromStore(() => this.VerticalHatchingDirectionItems); }
            set { SetToStore(() => this.VerticalHatchingDirectionItems, value); }
        }

        /// <summary>
        /// Gets if the scan direction selection should be enabled
        /// </summary>
        public bool IsScanDirectionEnabled
        {
            get
            {
                // With line hatching, the direction choice is only meaningful once
                // HatchPatternVertical has a value. For any other pattern the selection stays
                // enabled, so the result is true.
                if (this.IsLineHatchSelected)
                {
                    // Example: with line hatching selected and HatchPatternVertical null, this
                    // returns false, so both the vertical and horizontal groups below turn off.
                    return HatchPatternVertical.HasValue;
                }
                return true;
            }
        }
        
        /// <summary>
        /// Gets whether the display element for vertical scan direction should be enabled
        /// </summary>
        public bool IsVerticalScanDirectionEnabled
        {
            // The && short-circuits, so HatchPatternVertical is only compared once
            // IsScanDirectionEnabled is true; a flag without a value counts as not vertical.
            get { return IsScanDirectionEnabled 
                && this.HatchPatternVertical == true; 
            }
        }

        /// <summary>
        /// Gets whether the display element for horizontal scan direction should be enabled
        /// </summary>
        public bool IsHorizontalScanDirectionEnabled
        {
            // At most one of the vertical or horizontal direction groups is enabled at a time,
            // decided by the same HatchPatternVertical flag.
            get { return IsScanDirectionEnabled && this.HatchPatternVertical == false; }
        }

        /// <summary>
        /// Gets or sets the horizontal hatch line direction
        /// </summary>
        public BarcodeScanDirection? HorizontalHatchLineDirection
        {
            get
            {
                if (IsHorizontalScanDirectionEnabled)
                {
                    // The value is read only while the horizontal group is enabled. Otherwise null
                    // is returned, so a disabled combo box shows no selection.
                    return GetEnumPropertyValue(GetHorizontalHatchLineDirection);
                }
                return null;
            }
            set
            {
                // A null coming from the view, such as a cleared selection, is ignored and nothing
                // is written.
                if (value.HasValue)
                {
                    if (SetEnumPropertyValue(SetHorizontalHatchLineDirection, value.Value, true))
                    {
                        // The store is updated only after the base helper confirms that the value
                        // was applied to the shapes.
                        SetToStore(() => this.HorizontalHatchLineDirection, value);
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the horizontal hatching direction
        /// </summary>
        public BarcodeScanDirection? HorizontalHatchingDirection
        {
            get
            {
                if (IsHorizontalScanDirectionEnabled)
                {
                    // This reads the HatchingDirection setting of the barcode and, like the line
                    // direction, returns null while the horizontal group is disabled.
                    return GetEnumPropertyValue(GetHorizontalHatchingDirection);
                }
                return null;
            }
            set
            {
                if (value.HasValue)
                {
                    // Writes HatchingDirection through SetHorizontalHatchingDirection. The value
                    // is mirrored into the store only if SetEnumPropertyValue reports that it
                    // applied it.
                    if (SetEnumPropertyValue(SetHorizontalHatchingDirection, value.Value, true))
                    {
                        SetToStore(() => this.HorizontalHatchingDirection, value);
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the direction of the vertical hatch line 
        /// </summary>
        public BarcodeScanDirection? VerticalHatchLineDirection
        {
            get
            {
                // The vertical property reads the same HatchLineDirection setting as the
                // horizontal one. Only the enabled check and the store key differ, so at most one
                // of the two shows a value at a time.
                if (IsVerticalScanDirectionEnabled)
                {
                    return GetEnumPropertyValue(GetHorizontalHatchLineDirection);
                }
                return null;
            }
            set
            {
                if (value.HasValue)
                {
                    // This writes the same HatchLineDirection setting as
                    // HorizontalHatchLineDirection, stored under the vertical key.
                    if (SetEnumPropertyValue(SetHorizontalHatchLineDirection, value.Value, true))
                    {
                        SetToStore(() => this.VerticalHatchLineDirection, value);
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the direction of the vertical hatching 
        /// </summary>
        public BarcodeScanDirection? VerticalHatchingDirection
        {
            get
            {
                if (IsVerticalScanDirectionEnabled)
                {
                    // The same HatchingDirection setting that the horizontal property reads is
                    // returned here, but only while HatchPatternVertical is true.
                    return GetEnumPropertyValue(GetHorizontalHatchingDirection);
                }
                return null;
            }
            set
            {
                if (value.HasValue)
                {
                    // Writes HatchingDirection on the shared setting and records the value under
                    // the vertical key once the helper succeeds.
                    if (SetEnumPropertyValue(SetHorizontalHatchingDirection, value.Value, true))
                    {
                        SetToStore(() => this.VerticalHatchingDirection, value);
                    }
                }
            }
        }

        /// <summary>
        /// Sets the barcode auto expand value.
        /// </summary>
        /// <param name="shape">Barcode shape</param>
        /// <param name="value">Value</param>
        private void SetAutoExpand(IxtadorShape shape, bool value)
        {
            // The shape is expected to be a IxtadorBarcode; any other type makes the as-cast null
            // and the next line throws.
            IxtadorBarcode barcode = shape as IxtadorBarcode;
            // The change is tried on a clone first, so the real settings of the barcode are not
            // modified unless the resulting data is usable.
            BarcodeSettings clonedSettings = barcode.BarcodeSettings.Clone();

            SetAutoExpand(clonedSettings, value);

            //check if the user has set the size of the barcode too small
            int errorCode = ScanMaster.PropertyViewer.ViewModel.PropertyPages2D.BarcodeErrorSupport.VALID;
            // errorCode receives the out value from GetBarcodeData. Only the returned data is
            // checked below.
            BarcodeData barcodeData = clonedSettings.GetBarcodeData(out errorCode);
            // A null result or empty FilledData means the data no longer fits the barcode size
            // produced by this auto-expand value.
            if (barcodeData == null || barcodeData.FilledData.Length <= 0)
            {
                // The message box reads right-to-left when the current UI culture is
                // right-to-left.
                MessageBoxOptions opt = System.Globalization.CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? MessageBoxOptions.RtlReading : MessageBoxOptions.None;

				// Shows a Yes/No question built from a resource string and the application name,
				// with Yes as the default button. In this branch the original settings keep their
				// old AutoExpand value.
				MessageBoxResult res = MessageBox.Show(global::A.VPK.BarcodeProperty_ErrorMsgBarcodeSizeIsNotEnough, Ixtador.Framework.ApplicationInformation.ApplicationName,
					MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.Yes, opt);

                // Queues a change notification for BarcodeDataMatrixSizeInBytes on the current
                // dispatcher. It runs after the current work finishes, so the view can refresh the
                // data size and the user can adjust the barcode data.
                DispatcherOperation dispatcherOperation = Dispatcher.CurrentDispatcher.BeginInvoke((Action)CalculateBarcodeDataMatrixSizeInBytes);

            }
            else
            {
                // The clone produced usable data, so the same value is now applied to the real
                // settings of the barcode.
                SetAutoExpand(barcode.BarcodeSettings, value);
            }
        }

        /// <summary>
        /// Gets the barcode auto expand value.
        /// </summary>
        /// <param name="shape">Barcode shape</param>
        /// <returns>Value</returns>
        private bool GetAutoExpand(IxtadorShape shape)
        {
            // Barcode types other than the five listed keep the default, false.
            bool value = false;
            IxtadorBarcode barcode = shape as IxtadorBarcode;
            BarcodeSettings bs = barcode.BarcodeSettings;
            // Each supported type has its own settings class. The type code picks the cast, and
            // each branch reads AutoExpand from that class.
            if (bs.BarcodeType == BarcodeType.DataMatrix)
            {
                DataMatrixSettings dataMatrixSettings = bs as DataMatrixSettings;
                value = dataMatrixSettings.AutoExpand;
            }
            else if (bs.BarcodeType == BarcodeType.MacroPDF417)
            {
                MacroPDF417BarcodeSetting settings = bs as MacroPDF417BarcodeSetting;
                value = settings.AutoExpand;
            }
            else if (bs.BarcodeType == BarcodeType.MicroQRCode)
            {
                MicroQRCodeSettings settings = bs as MicroQRCodeSettings;
                value = settings.AutoExpand;
            }
            else if (bs.BarcodeType == BarcodeType.PDF417)
            {
                PDF417BarcodeSetting settings = bs as PDF417BarcodeSetting;
                value = settings.AutoExpand;
            }
            else if (bs.BarcodeType == BarcodeType.QRCode)
            {
                QRCodeSettings settings = bs as QRCodeSettings;
                value = settings.AutoExpand;
            }

            return value;
        }
        
        /// <summary>
        /// Sets the scan direction for the barcode
        /// </summary>
        private void SetHorizontalHatchLineDirection(IxtadorShape shape, BarcodeScanDirection value)
        {
            // The shape is expected to be a IxtadorBarcode; the next line throws otherwise.
            IxtadorBarcode barcode = shape as IxtadorBarcode;
            // The settings object is changed in place. Unlike SetAutoExpand, no clone or data
            // check happens before the direction is written.
            BarcodeSettings barcodeSettings = barcode.BarcodeSettings;

            SetHorizontalHatchLineDirection(barcodeSettings, value);
        }

        private BarcodeScanDirection GetHorizontalHatchLineDirection(IxtadorShape shape)
        {
            // Reads through the static helper, which returns LeftToRight for barcode types it does
            // not handle.
            IxtadorBarcode barcode = shape as IxtadorBarcode;
            BarcodeSettings barcodeSettings = barcode.BarcodeSettings;

            return GetHorizontalHatchLineDirection(barcodeSettings);
        }

        private void SetHorizontalHatchingDirection(IxtadorShape shape, BarcodeScanDirection value)
        {
            // Forwards to the protected settings-level setter, so subclasses can reuse the same
            // type switch on settings they hold directly.
            IxtadorBarcode barcode = shape as IxtadorBarcode;
            BarcodeSettings barcodeSettings = barcode.BarcodeSettings;

            SetHorizontalHatchingDirection(barcodeSettings, value);
        }

        private BarcodeScanDirection GetHorizontalHatchingDirection(IxtadorShape shape)
        {
            // The shape must be an IxtadorBarcode. For any other shape the cast yields null and
            // the next line throws.
            IxtadorBarcode barcode = shape as IxtadorBarcode;
            BarcodeSettings barcodeSettings = barcode.BarcodeSettings;

            return GetHorizontalHatchingDirection(barcodeSettings);
        }

        /// <summary>
        /// Sets the data matrix auto expand setting
        /// </summary>
        /// <param name="barcodeSettings">Barcode settings</param>
        /// <param name="value">Value</param>
        private static void SetAutoExpand(BarcodeSettings barcodeSettings, bool value)
        {
            // Settings of other barcode types are left unchanged, and nothing signals that the
            // value was not applied.
            if (barcodeSettings.BarcodeType == BarcodeType.DataMatrix)
            {
                DataMatrixSettings dataMatrixSettings = barcodeSettings as DataMatrixSettings;
                dataMatrixSettings.AutoExpand = value;
            }
            else if (barcodeSettings.BarcodeType == BarcodeType.MacroPDF417)
            {
                MacroPDF417BarcodeSetting settings = barcodeSettings as MacroPDF417BarcodeSetting;
                settings.AutoExpand = value;
            }
            else if (barcodeSettings.BarcodeType == BarcodeType.MicroQRCode)
            {
                MicroQRCodeSettings settings = barcodeSettings as MicroQRCodeSettings;
                settings.AutoExpand = value;
            }
            else if (barcodeSettings.BarcodeType == BarcodeType.PDF417)
            {
                PDF417BarcodeSetting settings = barcodeSettings as PDF417BarcodeSetting;
                settings.AutoExpand = value;
            }
            else if (barcodeSettings.BarcodeType == BarcodeType.QRCode)
            {
                QRCodeSettings settings = barcodeSettings as QRCodeSettings;
                settings.AutoExpand = value;
            }
        }

        private void FillChildDictionaries()
        {
            // The horizontal group offers top/bottom for hatching and left/right for hatch lines;
            // the vertical group below swaps these pairs. The dictionary values are the localized
            // labels shown in the combo boxes.
            HorizontalHatchingDirectionItems = new Dictionary<BarcodeScanDirection, string>()
			{
				{ BarcodeScanDirection.TopToBottom, BarcodeResources.BarcodeScanDirection_TopToBottom }, { BarcodeScanDirection.BottomToTop, BarcodeResources.BarcodeScanDirection_BottomToTop }
			};

			// The horizontal hatch line direction runs across the barcode, so only the right/left
			// pair is offered.
			HorizontalHatchLineDirectionItems = new Dictionary<BarcodeScanDirection, string>()
			{
				{ BarcodeScanDirection.RightToLeft, BarcodeResources.BarcodeScanDirection_RightToLeft }, { BarcodeScanDirection.LeftToRight, BarcodeResources.BarcodeScanDirection_LeftToRight }
			};

            // Vertical hatching offers the right/left pair, the reverse of horizontal hatching.
            VerticalHatchingDirectionItems = new Dictionary<BarcodeScanDirection, string>()
            {
                { BarcodeScanDirection.RightToLeft, BarcodeResources.BarcodeScanDirection_RightToLeft }, { BarcodeScanDirection.LeftToRight, BarcodeResources.BarcodeScanDirection_LeftToRight }
            };

            // The vertical hatch line direction offers only the top/bottom pair.
            VerticalHatchLineDirectionItems = new Dictionary<BarcodeScanDirection, string>()
			{
				{ BarcodeScanDirection.TopToBottom, BarcodeResources.BarcodeScanDirection_TopToBottom }, { BarcodeScanDirection.BottomToTop, BarcodeResources.BarcodeScanDirection_BottomToTop }
			};
        }

        /// <summary>
        /// This setter is protected and non-static so that derived pages can call it on settings
        /// they hold. It handles the same five types as the other helpers and ignores any other
        /// type.
        /// </summary>
        protected void SetHorizontalHatchingDirection(BarcodeSettings barcodeSettings, BarcodeScanDirection value)
        {
            // Example: a QRCode barcode falls through the first four checks to the last branch,
            // which casts to QRCodeSettings and sets HatchingDirection there.
            if (barcodeSettings.BarcodeType == BarcodeType.DataMatrix)
            {
                DataMatrixSettings dataMatrixSettings = barcodeSettings as DataMatrixSettings;
                dataMatrixSettings.HatchingDirection = value;
            }
            else if (barcodeSettings.BarcodeType == BarcodeType.MacroPDF417)
            {
                MacroPDF417BarcodeSetting settings = barcodeSettings as MacroPDF417BarcodeSetting;
                settings.HatchingDirection = value;
            }
            else if (barcodeSettings.BarcodeType == BarcodeType.MicroQRCode)
            {
                MicroQRCodeSettings settings = barcodeSettings as MicroQRCodeSettings;
                settings.HatchingDirection = value;
            }
            else if (barcodeSettings.BarcodeType == BarcodeType.PDF417)
            {
                PDF417BarcodeSetting settings = barcodeSettings as PDF417BarcodeSetting;
                settings.HatchingDirection = value;
            }
            else if (barcodeSettings.BarcodeType == BarcodeType.QRCode)
            {
                QRCodeSettings settings = barcodeSettings as QRCodeSettings;
                settings.HatchingDirection = value;
            }
        }

        /// <summary>
        /// This setter writes HatchLineDirection with the same five-way type switch. Both the
        /// horizontal and vertical line-direction properties reach it.
        /// </summary>
        protected void SetHorizontalHatchLineDirection(BarcodeSettings barcodeSettings, BarcodeScanDirection value)
        {
            if (barcodeSettings.BarcodeType == BarcodeType.DataMatrix)
            {
                DataMatrixSettings dataMatrixSettings = barcodeSettings as DataMatrixSettings;
                dataMatrixSettings.HatchLineDirection = value;
            }
            else if (barcodeSettings.BarcodeType == BarcodeType.MacroPDF417)
            {
                MacroPDF417BarcodeSetting settings = barcodeSettings as MacroPDF417BarcodeSetting;
                settings.HatchLineDirection = value;
            }
            else if (barcodeSettings.BarcodeType == BarcodeType.MicroQRCode)
            {
                MicroQRCodeSettings settings = barcodeSettings as MicroQRCodeSettings;
                settings.HatchLineDirection = value;
            }
            else if (barcodeSettings.BarcodeType == BarcodeType.PDF417)
            {
                PDF417BarcodeSetting settings = barcodeSettings as PDF417BarcodeSetting;
                settings.HatchLineDirection = value;
            }
            else if (barcodeSettings.BarcodeType == BarcodeType.QRCode)
            {
                QRCodeSettings settings = barcodeSettings as QRCodeSettings;
                settings.HatchLineDirection = value;
            }
        }

        private static BarcodeScanDirection GetHorizontalHatchingDirection(BarcodeSettings barcodeSettings)
        {
            // LeftToRight is returned when the barcode type matches none of the branches below.
            BarcodeScanDirection value = BarcodeScanDirection.LeftToRight;

            if (barcodeSettings.BarcodeType == BarcodeType.DataMatrix)
            {
                DataMatrixSettings dataMatrixSettings = barcodeSettings as DataMatrixSettings;
                value = dataMatrixSettings.HatchingDirection;
            }
            else if (barcodeSettings.BarcodeType == BarcodeType.MacroPDF417)
            {
                MacroPDF417BarcodeSetting settings = barcodeSettings as MacroPDF417BarcodeSetting;
                value = settings.HatchingDirection;
            }
            else if (barcodeSettings.BarcodeType == BarcodeType.MicroQRCode)
            {
                MicroQRCodeSettings settings = barcodeSettings as MicroQRCodeSettings;
                value = settings.HatchingDirection;
            }
            else if (barcodeSettings.BarcodeType == BarcodeType.PDF417)
            {
                PDF417BarcodeSetting settings = barcodeSettings as PDF417BarcodeSetting;
                value = settings.HatchingDirection;
            }
            else if (barcodeSettings.BarcodeType == BarcodeType.QRCode)
            {
                QRCodeSettings settings = barcodeSettings as QRCodeSettings;
                value = settings.HatchingDirection;
            }

            return value;
        }

        private static BarcodeScanDirection GetHorizontalHatchLineDirection(BarcodeSettings barcodeSettings)
        {
            // LeftToRight is the fallback here too, so an unsupported type reads as left-to-right
            // for either group.
            BarcodeScanDirection value = BarcodeScanDirection.LeftToRight;

            if (barcodeSettings.BarcodeType == BarcodeType.DataMatrix)
            {
                DataMatrixSettings dataMatrixSettings = barcodeSettings as DataMatrixSettings;
                value = dataMatrixSettings.HatchLineDirection;
            }
            else if (barcodeSettings.BarcodeType == BarcodeType.MacroPDF417)
            {
                MacroPDF417BarcodeSetting settings = barcodeSettings as MacroPDF417BarcodeSetting;
                value = settings.HatchLineDirection;
            }
            else if (barcodeSettings.BarcodeType == BarcodeType.MicroQRCode)
            {
                MicroQRCodeSettings settings = barcodeSettings as MicroQRCodeSettings;
                value = settings.HatchLineDirection;
            }
            else if (barcodeSettings.BarcodeType == BarcodeType.PDF417)
            {
                PDF417BarcodeSetting settings = barcodeSettings as PDF417BarcodeSetting;
                value = settings.HatchLineDirection;
            }
            else if (barcodeSettings.BarcodeType == BarcodeType.QRCode)
            {
                QRCodeSettings settings = barcodeSettings as QRCodeSettings;
                value = settings.HatchLineDirection;
            }
            return value;
        }

        /// <summary>
        /// Called by the base class when the hatch pattern changes. The enabled flags are raised
        /// first, then the four direction values, because each direction getter returns null or a
        /// real value depending on those flags.
        /// </summary>
        protected override void OnHatchPatternSelectionChanged()
        {
            this.RaisePropertyChanged(() => this.IsScanDirectionEnabled);
            this.RaisePropertyChanged(() => this.IsVerticalScanDirectionEnabled);
            this.RaisePropertyChanged(() => this.IsHorizontalScanDirectionEnabled);

            // The direction values are raised again so that the group that just turned off shows
            // no selection and the group that turned on shows the value currently stored in the
            // settings.
            this.RaisePropertyChanged(() => this.HorizontalHatchingDirection);
            this.RaisePropertyChanged(() => this.HorizontalHatchLineDirection);
            this.RaisePropertyChanged(() => this.VerticalHatchingDirection);
            this.RaisePropertyChanged(() => this.VerticalHatchLineDirection);
        }
        
		/// <summary>
		/// Raise the off screen property changed event so the user can set the barcode data correctly after the barcode data size has been changed by Auto Expand property
		/// </summary>
        private void CalculateBarcodeDataMatrixSizeInBytes()
        {
        	// The name is passed as a string, not an expression, so renaming
        	// BarcodeDataMatrixSizeInBytes will not update this notification.
        	RaisePropertyChanged("BarcodeDataMatrixSizeInBytes");
        }
		

		#endregion
	}
}
