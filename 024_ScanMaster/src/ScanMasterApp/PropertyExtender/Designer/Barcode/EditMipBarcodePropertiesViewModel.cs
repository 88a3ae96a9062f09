/*
 * Exposes barcode settings (Data Matrix size and format, SEMI T7 size, PDF417 error correction and
 * compaction, row and column counts, print ratio, and hatch pattern parameters) as bindable
 * view-model properties. Most properties are thin wrappers whose getters call GetFromStore and
 * whose setters call SetToStore, each keyed by a lambda naming the property itself. A few
 * properties are computed on every read instead of stored: the hatch style choices, which depend
 * on SelectedBarcodeSubType, and the line-gap bounds, which come from the document unit and the
 * project XFactor. Hatch setters also raise change notifications for derived selection and
 * scan-direction flags, so bound controls re-query them.
 */
using System;
using System.Collections.Generic;
using ScanMasterDesigner.Framework.Wpf;
using Ixtador.Framework.Barcode;
using System.ComponentModel;
using ScanMaster.PropertyViewer;
using Ixtador.Forms.Cad;
using ScanMaster.Design;
using DataMatrixSize = WelveVex.ScanDevice.Base.DataMatrixSize;
using DataMatrixFormat = WelveVex.ScanDevice.Base.DataMatrixFormat;

namespace ScanMasterApp.PropertyExtender.Designer.Barcode
{
    internal partial class EditMipBarcodePropertiesViewModel : PropertyStoreViewModelBase, ICanvasDialog
    {
        /// <summary>
        /// Map from SEMI T7 size values to their display text; the setter stores the whole
        /// dictionary as one value rather than editing entries.
        /// </summary>
        public Dictionary<SEMI_T7_0516Size, String> SEMI_T7_0516Sizes
        {
            get
            {
                // The lambda names this property, so the value read is the one SetToStore wrote
                // under the same expression in the setter.
                return GetFromStore(() => SEMI_T7_0516Sizes);
            }
            set
            {
                SetToStore(() => SEMI_T7_0516Sizes, value);
            }
        }

        public DataMatrixSize DataMatrixSize
        {
            get
            {
                return GetFromStore(() => DataMatrixSize);
            }
            set
            {
                SetToStore(() => DataMatrixSize, value);
            }
        }

        public SEMI_T7_0516Size SEMI_T7_0516Size
        {
            get
            {
                return GetFromStore(() => SEMI_T7_0516Size);
            }
            set
            {
                SetToStore(() => SEMI_T7_0516Size, value);
            }
        }

        public DataMatrixFormat DataMatrixFormat
        {
            get
            {
                return GetFromStore(() => DataMatrixFormat);
            }
            set
            {
                SetToStore(() => DataMatrixFormat, value);
            }
        }

        public PDF417ErrorCorrectionLevel PDF417ErrorCorrectionLevel
        {
            get
            {
                return GetFromStore(() => PDF417ErrorCorrectionLevel);
            }
            set
            {
                SetToStore(() => PDF417ErrorCorrectionLevel, value);
            }
        }

        public PDF417CompactionMode PDF417CompactMode
        {
            get
            {
                return GetFromStore(() => PDF417CompactMode);
            }
            set
            {
                SetToStore(() => PDF417CompactMode, value);
            }
        }

        public float PrintRatio
        {
            get
            {
                return GetFromStore(() => PrintRatio);
            }
            set
            {
                SetToStore(() => PrintRatio, value);
            }
        }

        public int NumberOfRows
        {
            get
            {
                return GetFromStore(() => NumberOfRows);
            }
            set
            {
                SetToStore(() => NumberOfRows, value);
            }
        }

        public int NumberOfColumns
        {
            get
            {
                return GetFromStore(() => NumberOfColumns);
            }
            set
            {
                SetToStore(() => NumberOfColumns, value);
            }
        }

        /// <summary>
        /// Built fresh on every get, so the offered styles always reflect the current
        /// SelectedBarcodeSubType. Line and Helix are always present. PDF417 and the four RSS
        /// subtypes add Dot, and QR_CODE adds Circle and DotCircle. For example, QR_CODE yields
        /// four entries (Line, Helix, Circle, DotCircle), while any subtype not listed yields only
        /// Line and Helix.
        /// </summary>
        public Dictionary<BarcodeHatchPatternType, String> HatchStyles
        {
            get
            {
                var hatchStyles = new Dictionary<BarcodeHatchPatternType, String>();
                hatchStyles.Add(BarcodeHatchPatternType.Line, BarcodeResources.BarcodeHatchPatternNameLine);
                hatchStyles.Add(BarcodeHatchPatternType.Helix, BarcodeResources.BarcodeHatchPatternNameHelix);
                // The Dot condition and the QR_CODE condition cannot both be true, so
                // Dictionary.Add never sees a repeated key and never throws here.
                if (this.SelectedBarcodeSubType == BarcodeType.PDF417 ||
                    this.SelectedBarcodeSubType == BarcodeType.RSS_14 ||
                    this.SelectedBarcodeSubType == BarcodeType.RSS_LIMITED ||
                    this.SelectedBarcodeSubType == BarcodeType.RSS_EXPANDED ||
                    this.SelectedBarcodeSubType == BarcodeType.RSS_14_STACKED)
                {
                    hatchStyles.Add(BarcodeHatchPatternType.Dot, BarcodeResources.BarcodeHatchPatternNameDot);
                }
                if (this.SelectedBarcodeSubType == BarcodeType.QR_CODE)
                {
                    hatchStyles.Add(BarcodeHatchPatternType.Circle, BarcodeResources.BarcodeHatchPatternNameCircle);
                    hatchStyles.Add(BarcodeHatchPatternType.DotCircle, BarcodeResources.BarcodeHatchPatternNameDotCircle);
                }
                return hatchStyles;
            }
        }
        /// <summary>
        /// The SEMI T7 variant offers exactly one style, Dot, no matter which subtype is selected.
        /// </summary>
        public Dictionary<BarcodeHatchPatternType, String> SEMI_T7_0516HatchStyles
        {
            get
            {
                var hatchStyles = new Dictionary<BarcodeHatchPatternType, String>
                {
                    { BarcodeHatchPatternType.Dot, BarcodeResources.BarcodeHatchPatternNameDot }
                };
                return hatchStyles;
            }
        }

        public BarcodeHatchPatternType HatchStyle
        {
            get
            {
                return GetFromStore(() => HatchStyle);
            }
            set
            {
                // The dependent flags are re-announced only when SetToStore returns true; a false
                // result skips all eight notifications. Any new property derived from HatchStyle
                // must be added to this list, or its bound controls will keep showing stale state.
                if (SetToStore(() => HatchStyle, value))
                {
                    RaisePropertyChanged(() => IsLineHatchSelected);
                    RaisePropertyChanged(() => IsDotHatchSelected);
                    RaisePropertyChanged(() => IsLineOrHelixHatchSelected);
                    RaisePropertyChanged(() => IsCircleHatchSelected);
                    RaisePropertyChanged(() => IsDotCircleHatchSelected);
                    RaisePropertyChanged(() => IsScanDirectionEnabled);
                    RaisePropertyChanged(() => IsHorizontalScanDirectionEnabled);
                    RaisePropertyChanged(() => IsVerticalScanDirectionEnabled);
                }
            }
        }

        public float HatchLineSpace
        {
            get
            {
                return GetFromStore(() => HatchLineSpace);
            }
            set
            {
                SetToStore(() => HatchLineSpace, value);
            }
        }

        /// <summary>
        /// Recomputed on each read from the document unit and the project's XFactor, so a change to
        /// either shows up the next time the binding reads this property. The value is not kept in
        /// the store.
        /// </summary>
        public float HatchLineSpaceMaximum
        {
            get
            {
                return BarcodePropertyUtil.GetMaximumLineGapValue(this.DocumentUnit, ScanProjectServices.ScanProject.ProjectSettings.XFactor);
            }
        }

        public float HatchLineSpaceMinimum
        {
            get
            {
                // Lower bound paired with HatchLineSpaceMaximum, computed the same way from the
                // same two inputs.
                return BarcodePropertyUtil.GetMinimumLineGapValue(this.DocumentUnit, ScanProjectServices.ScanProject.ProjectSettings.XFactor);
            }
        }

        /// <summary>
        /// Stored as an int like the other wrapped values; no range is checked in this setter.
        /// </summary>
        public int HatchDotDuration
        {
            get
            {
                return GetFromStore(() => HatchDotDuration);
            }
            set
            {
                SetToStore(() => HatchDotDuration, value);
            }
        }

        public float HatchCircleRadius
        {
            get
            {
                return GetFromStore(() => HatchCircleRadius);
            }
            set
            {
                SetToStore(() => HatchCircleRadius, value);
            }
        }

        public int DotsPerCircle
        {
            get
            {
                return GetFromStore(() => DotsPerCircle);
            }
            set
            {
                SetToStore(() => DotsPerCircle, value);
            }
        }

        public bool IsHatchLineVertical
        {
            get
            {
                return GetFromStore(() => IsHatchLineVertical);
            }
            set
            {
                // Unlike the HatchStyle setter, the three scan-direction notifications below are
                // raised whatever SetToStore returns. Writing the same value again still makes
                // bound controls re-read those flags.
                SetToStore(() => IsHatchLineVertical, value);
                RaisePropertyChanged(() => IsScanDirectionEnabled);
                RaisePropertyChanged(() => IsVerticalScanDirectionEnabled);
                RaisePropertyChanged(() => IsHorizontalScanDirectionEnabled);
            }
        }

        public bool IsHatchLineSerpentine
        {
            get
            {
                return GetFromStore(() => IsHatchLineSerpentine);
            }
            set
            {
                // Only the stored value is updated; no dependent notifications are raised, so
                // nothing derived from serpentine order is refreshed here.
                SetToStore(() => IsHatchLineSerpentine, value);
            }
        }
    }
}
