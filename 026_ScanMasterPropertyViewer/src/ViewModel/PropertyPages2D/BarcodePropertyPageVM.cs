/*
 * Backs a property page that edits barcode shapes on a 2D design canvas. Each property passes a
 * lambda that reads or writes one shape to the base class's typed Get/Set helpers, and a setter
 * stores the value and raises notifications only when that helper reports success. Besides
 * position, angle and text, it handles the hatch-pattern parameters, the dynamic flag and variable
 * name kept in the shape's BarcodeProperties extender, and the serial-number variables read
 * through the property-page service. Several setters cascade: enabling serialization makes
 * non-dynamic shapes dynamic, changing the hatch pattern rebuilds the pattern object and
 * re-notifies every hatch-related property, and toggling invert also sets the quiet zone. The
 * constructor fills MarkingOrders and the serialization variable list before any binding can read
 * them.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Collections.ObjectModel;
using Ixtador.Framework;
using Ixtador.Framework.Barcode;
using Ixtador.Framework.Shapes;
using ScanMaster.Data.SerialNumber;
using ScanMaster.Data.Shapes;
using ScanMaster.PropertyViewer.ViewModel.Shapes2D;
using ScanMasterDesigner.Framework.Extensions;
using ScanMasterDesigner.Framework.UsersAndGroups;
using ScanMasterDesigner.Framework.Wpf;
using ScanMaster.PropertyViewer.ViewModel.SerialNumber;
namespace ScanMaster.PropertyViewer.ViewModel.PropertyPages2D
{
    /// <summary>
    /// Property-page view model for one or more selected barcode shapes. Each getter reads a value
    /// across every shape in ShapeList, and each setter writes it to all of them. Every shape in
    /// ShapeList is cast to IxtadorBarcode without a check, so only barcode shapes may be passed in.
    /// </summary>
    class BarcodePropertyPageVM : TwoDShapePropertyPageVM
    {
        /// <summary>
        /// The base constructor runs first, so ShapeList and Shape2DPropertyPageService are ready
        /// here. The serialization variable list is created once and is needed early, because the
        /// SelectedSerializationVariable getter iterates it and would fail on a null list.
        /// </summary>
        public BarcodePropertyPageVM(ObservableCollection<Shape2DViewModel> shapeList, IShape2DPropertyPageService shape2DPropertyPageService) : base(shapeList, shape2DPropertyPageService)
        {
            this.AddIxtadorShapeAssociationOfBarcode();

            this.SetSerializationVariableList();
        }
        public float? LocationX
        {
            get
            {
                return base.GetFloatPropertyValue(shape => (shape as IxtadorBarcode).Location.X);
            }

            set
            {
                // A null value from the binding is ignored, and a location the base validator
                // rejects returns before any shape is touched.
                if (!value.HasValue) return;
                if (!ValidateLocationProperty(value.Value)) return;
                // The value is stored and the reference-position display refreshed only when the
                // base write reports success.
                if (base.SetFloatPropertyValue((shape, i) => (shape as IxtadorBarcode).Location.X = i, value.Value))
                {
                    base.SetToStore(() => LocationX, value);
                    UpdateReferencePositionUI();
                }
            }
        }

        public float? LocationY
        {
            get
            {
                return base.GetFloatPropertyValue(shape => (shape as IxtadorBarcode).Location.Y);
            }

            set
            {
                if (!value.HasValue) return;
                if (!ValidateLocationProperty(value.Value)) return;
                // Same flow as LocationX: validate, write to the shapes, then store and refresh
                // the reference position only on success.
                if (base.SetFloatPropertyValue((shape, i) => (shape as IxtadorBarcode).Location.Y = i, value.Value))
                {
                    base.SetToStore(() => LocationY, value);
                    UpdateReferencePositionUI();
                }
            }
        }

        public float? LocationZ
        {
            get
            {
                return base.GetFloatPropertyValue(shape => (shape as IxtadorBarcode).Location.Z);
            }

            set
            {
                if (!value.HasValue) return;
                if (!ValidateLocationProperty(value.Value)) return;
                // Unlike X and Y, a successful Z change stores the value but does not call
                // UpdateReferencePositionUI.
                if (!SetFloatPropertyValue((shape, i) => (shape as IxtadorBarcode).Location.Z = i, value.Value))
                    return;
                SetToStore(()=> LocationZ, value);
            }
        }

        public string Text
        {
            get
            {
                return base.GetStringPropertyValue(shape =>
                {
                    var barcodeShape = shape as IxtadorBarcode;
                    return barcodeShape.BarcodeSettings.Text;
                });
            }

            set
            {
                // A null string is ignored. An empty string is not: it reaches
                // CheckIfBarcodeShapeCanHoldText, which always rejects empty text.
                if (value == null) return;
                if (!base.SetStringPropertyValue((shape, text) =>
                {
                    // Each shape is tested on its own. A shape whose barcode settings cannot
                    // encode the text keeps its old text while the other selected shapes are still
                    // written.
                    if (!CheckIfBarcodeShapeCanHoldText(shape, text))
                        return;
                    (shape as IxtadorBarcode).BarcodeSettings.Text = text;
                }, value, false))
                    return;
                base.SetToStore(() => Text, value);
                UpdateReferencePositionUI();
            }
        }

        public float? Height
        {
            get
            {
                // The displayed height is the bar height from BarcodePropertyUtil, not the Height
                // field written in the setter.
                return this.GetFloatPropertyValue(shape =>
                    BarcodePropertyUtil.GetBarcodeBarHeight((shape as IxtadorBarcode).BarcodeSettings));
            }

            set
            {
                if (!value.HasValue) return;
                if (!ValidateLengthProperty(value.Value)) return;
                if (this.SetFloatPropertyValue((shape, i) =>
                {
                    var ixtadorBarcode = shape as IxtadorBarcode;
                    ixtadorBarcode.BarcodeSettings.Height = i;
                    // Only linear barcodes get the extra steps. The width is multiplied by
                    // WidthRatio, the ratio is reset to 1, and the dimensions are recomputed. For
                    // example, Width 0.2 with WidthRatio 3 becomes Width 0.6 with WidthRatio 1.
                    // Other barcode settings only get Height.
                    var linearSettings = ixtadorBarcode.BarcodeSettings as LinearBarcodeSettings;
                    if (linearSettings != null)
                    {
                        var barWidth = linearSettings.Width;
                        var heightToWidhtRatio = linearSettings.WidthRatio;
                        var newBarWidth = barWidth * heightToWidhtRatio;
                        linearSettings.Width = (float)newBarWidth;
                        linearSettings.WidthRatio = 1.0f;
                        BarcodePropertyUtil.UpdateBarcodeSettingsDimensions(ixtadorBarcode.BarcodeSettings);
                    }
                }, value.Value))
                {
                    this.SetToStore(() => this.Height, value);
                    this.UpdateReferencePositionUI();
                }
            }
        }
        
        public float? Angle
        {
            get
            {
                // The shape stores radians, and this converts them to degrees and wraps with %. In
                // C# the remainder keeps the sign, so 2.5π gives 450 and then 90, while −π/2 gives
                // −90 rather than 270.
                return this.GetFloatPropertyValue(shape =>
                    (float)(((shape as IxtadorBarcode).Angle / Math.PI * 180) % 360));
            }

            set
            {
                if (!value.HasValue) return;
                if (!ValidateAngleProperty(value.Value)) return;
                if (this.SetFloatPropertyValue((shape, i) =>
                {
                    // Degrees go back to radians before being stored as float. For example, 90
                    // becomes π/2, about 1.5708.
                    var angle = (i) * Math.PI / 180;
                    (shape as IxtadorBarcode).Angle = (float)angle;
                }, value.Value))
                {
                    this.SetToStore(() => this.Angle, value);
                    this.UpdateReferencePositionUI();
                }
            }
        }

        public bool? Invert
        {
            get
            {
                return this.GetBoolPropertyValue(shape =>
                        (shape as IxtadorBarcode).BarcodeSettings.InvertImage);
            }

            set
            {
                // A null value is passed straight to SetBoolPropertyValue; whether anything is
                // written then depends on the base helper.
                if (this.SetBoolPropertyValue((shape, i) =>
                {
                    var barcodeShape = shape as IxtadorBarcode;
                    var barcodeSettings = barcodeShape.BarcodeSettings;
                    barcodeSettings.InvertImage = i;
                    // Inverting the image also sets the quiet zone to the same value. That is why
                    // QuietZone and IsQuitZoneEnabled are re-notified after a successful write.
                    barcodeSettings.QuietZone = i;
                }, value))
                {
                    this.SetToStore(() => this.Invert, value);
                    this.RaisePropertyChanged(() => this.QuietZone);
                    this.RaisePropertyChanged(() => this.IsQuitZoneEnabled);
                    this.UpdateReferencePositionUI();
                }
            }
        }

        public bool? QuietZone
        {
            get { return this.GetBoolPropertyValue(shape =>
                    (shape as IxtadorBarcode).BarcodeSettings.QuietZone); }

            set
            {
                if (this.SetBoolPropertyValue((shape, i) =>
                {
                    var barcodeShape = shape as IxtadorBarcode;
                    var barcodeSettings = barcodeShape.BarcodeSettings;
                    barcodeSettings.QuietZone = i;

                }, value))
                {
                    this.SetToStore(() => this.QuietZone, value);
                    this.UpdateReferencePositionUI();
                }
            }
        }

        public bool IsQuitZoneEnabled
        {
            get
            {
                // The quiet-zone control is enabled only when Invert reads exactly true, the
                // geometric-property feature is allowed for the current user, and IsLockedShapes
                // is not true. A null or false Invert gives false.
                if (this.Invert != null)
                {
                    if (this.Invert == true)
                    {
                        return UserManager.IsFeatureAllowed((Feature)RuleMatrix.DesignCanvasRule.ModifyProperties.GemetricProperty) && this.IsLockedShapes != true;
                    }
                }
                return false;
            }
        }

        public MarkingOrder? SelectedMarkingOrder
        {
            get
            {
                return this.GetEnumPropertyValue<MarkingOrder>(shape =>
                        (shape as IxtadorBarcode).BarcodeSettings.MarkingOrder);
            }

            set
            {
                // A null value stops the && before any shape is written, so nothing is stored.
                if (value.HasValue && this.SetEnumPropertyValue<MarkingOrder>((shape, i) =>
                {
                    var barcodeShape = shape as IxtadorBarcode;
                    barcodeShape.BarcodeSettings.MarkingOrder = i;
                }, value.Value, false))
                {
                    this.SetToStore(() => this.SelectedMarkingOrder, value);
                }
            }
        }

        /// <summary>
        /// Labels for the marking-order choices, keyed by enum value. They are filled once by
        /// AddIxtadorShapeAssociationOfBarcode in the constructor.
        /// </summary>
        public Dictionary<MarkingOrder, string> MarkingOrders
        {
            get { return this.GetFromStore(() => MarkingOrders); }
            set { this.SetToStore(() => MarkingOrders, value); }
        }

        public bool? IsDynamic
        {
            get
            {
                return this.GetBoolPropertyValue(shape =>
                {
                    var barcodeShape = shape as IxtadorBarcode;
                    return barcodeShape.Extender.GetProperty<BarcodeProperties>(BarcodeProperties.PropertyName).IsDynamic;
                });
            }

            set
            {
                if (this.SetBoolPropertyValue((shape, i) =>
                {
                    var barcodeShape = shape as IxtadorBarcode;
                    var barcodeProps = barcodeShape.Extender.GetProperty<BarcodeProperties>(BarcodeProperties.PropertyName);
                    // Making a shape dynamic gives it a fresh unique variable name and clears both
                    // flips. The flip getters also report false for any dynamic shape.
                    if (i) //Dynamic
                    {
                        barcodeProps.VariableName = GeneratorUniqueVariableName();
                        barcodeShape.FlipHorizontally = false;
                        barcodeShape.FlipVertically = false;
                    }
                    else //Not Dynamic
                    {
                        // Turning dynamic off goes through the IsSerializationEnabled setter,
                        // which writes false to the serialization flag across ShapeList. This call
                        // is made from inside the per-shape delegate.
                        this.IsSerializationEnabled = false;
                        this.RaisePropertyChanged(() => this.IsSerializationEnabled);
                    }
                    barcodeProps.IsDynamic = i;
                }, value))
                {
                    // The variable name, both flips and the rename gate all read IsDynamic, so
                    // they are re-notified together once the write succeeds.
                    this.SetToStore(() => this.IsDynamic, value);
                    this.RaisePropertyChanged(() => this.IsDynamic);
                    this.RaisePropertyChanged(() => this.IsVariableNameChangingAllowed);
                    this.RaisePropertyChanged(() => this.IsFlippedHorizontal);
                    this.RaisePropertyChanged(() => this.IsFlippedVertical);
                    this.RaisePropertyChanged(() => this.VariableName);
                }
            }
        }

        public bool IsVariableNameChangingAllowed
        {
            get
            {
                // Renaming needs exactly one selected shape whose IsDynamic reads true, and then
                // also needs the base IsPropertyEditable.
                if (this.IsDynamic == true && ShapeList.Count == 1)
                {
                    return this.IsPropertyEditable;
                }
                return false;
            }
        }

        public bool IsVariableNameAllowed
        {
            get
            {
                // Same single-selection rule as IsVariableNameChangingAllowed, but without
                // requiring the shape to be dynamic.
                if (ShapeList.Count == 1)
                {
                    return this.IsPropertyEditable;
                }
                return false;
            }
        }

        public bool IsVariableNameNull
        {
            get
            {
                // Outside edit mode this reports false, whatever flag the VariableName getter last
                // stored.
                if (this.IsPropertyEditable)
                {
                    return this.GetFromStore(() => IsVariableNameNull); 
                }
                return false;
            }
            set
            {
                this.SetToStore(() => this.IsVariableNameNull, value);
            }
        }

        public string VariableName
        {
            get
            {
                // Reading the name has side effects. A null result sets IsVariableNameNull and
                // shows a watermark text, a non-null result clears both, and WatermarkText is
                // re-notified on every read.
                string path = this.GetStringPropertyValue(shape =>
                {
                    var barcodeShape = shape as IxtadorBarcode;
                    var barcodeProps = barcodeShape.Extender.GetProperty<BarcodeProperties>(BarcodeProperties.PropertyName);
                    return barcodeProps.VariableName;
                });
                if (path == null)
                {
                    this.IsVariableNameNull = true;
                    this.WatermarkText = global::A.VPK.Watermark_Varies;
                }
                else
                {
                    this.IsVariableNameNull = false;
                    this.WatermarkText = string.Empty;
                }
                this.RaisePropertyChanged(() => this.WatermarkText);
                // When IsDynamic is exactly false, the field shows an empty string even though the
                // shapes still hold a name. A null IsDynamic falls through and returns the path.
                if (this.IsDynamic == false)
                {
                    return string.Empty;
                }
                return path;
            }

            set
            {
                if (value == null) return;
                if (!SetStringPropertyValue((shape, text) =>
                {
                    var barcodeShape = shape as IxtadorBarcode;
                    var barcodeProps = barcodeShape.Extender.GetProperty<BarcodeProperties>(BarcodeProperties.PropertyName);
                    var oldVarName = barcodeProps.VariableName;
                    // The base validator receives the shape's current name and the proposed one,
                    // and a failing shape is skipped. A name equal to the current one is not
                    // reassigned.
                    if (!ValidateVariableNameAndPrompt(oldVarName, text))
                        return;
                    if (oldVarName != text)
                        barcodeProps.VariableName = text;
                }, value, false))
                    return;
                this.SetToStore(() => this.VariableName, value);
            }
        }

        public string WatermarkText
        {
            get { return this.GetFromStore(() => WatermarkText); }
            set { this.SetToStore(() => WatermarkText, value); }
        }

        public bool? IsFlippedHorizontal
        {
            get
            {
                 return this.GetBoolPropertyValue(shape =>
                 {
                     var barcodeShape = shape as IxtadorBarcode;
                     var barcodeProps = barcodeShape.Extender.GetProperty<BarcodeProperties>(BarcodeProperties.PropertyName);
                     // A dynamic shape always reports no flip, whatever its stored
                     // FlipHorizontally is. This matches the IsDynamic and IsSerializationEnabled
                     // setters, which clear both flips.
                     return barcodeProps.IsDynamic ? false : barcodeShape.FlipHorizontally;
                 });
            }
            set 
            {
                if (this.SetBoolPropertyValue((shape, i) =>
                {
                    var barcodeShape = shape as IxtadorBarcode;
                    // The flip is written even on a dynamic shape, but the getter keeps reporting
                    // false for it while it stays dynamic.
                    barcodeShape.FlipHorizontally = i;
                }, value))
                {
                    this.SetToStore(() => this.IsFlippedHorizontal, value);
                    this.UpdateReferencePositionUI();
                }
            }
        }

        public bool? IsFlippedVertical
        {
            get
            {
                return this.GetBoolPropertyValue(shape =>
                {
                    var barcodeShape = shape as IxtadorBarcode;
                    var barcodeProps = barcodeShape.Extender.GetProperty<BarcodeProperties>(BarcodeProperties.PropertyName);
                    // Same rule as IsFlippedHorizontal: dynamic shapes read as not flipped.
                    return barcodeProps.IsDynamic ? false : barcodeShape.FlipVertically;
                });
            }
            set
            {
                if (this.SetBoolPropertyValue((shape, i) =>
                {
                    var barcodeShape = shape as IxtadorBarcode;
                    barcodeShape.FlipVertically = i;
                }, value))
                {
                    this.SetToStore(() => this.IsFlippedVertical, value);
                    this.UpdateReferencePositionUI();
                }
            }
        }
        public virtual bool IsBarcodeTextPropertyEditable
        {
            get
            {
                // Barcode text is editable only when the barcode-text feature is allowed and
                // IsLockedShapes is not true; a null IsLockedShapes counts as unlocked.
                if (UserManager.IsFeatureAllowed((Feature)RuleMatrix.DesignCanvasRule.ModifyProperties.BarcodeShapeTextProperty))
                {
                    return this.IsLockedShapes != true;
                }
                return false;
            }
        }

        public Func<object, string> BarcodeTextValidator
        {
            // Exposed as a delegate for the view's validation. It returns an error message for
            // rejected input and an empty string when the text would fit every selected shape.
            get { return IsBarcodeTextValid; }
        }

        public Func<object, string> BarcodeVariableNameValidator
        {
            // Same contract as BarcodeTextValidator, but checks variable names through the
            // single-shape IsVariableNameValid overload.
            get { return IsVariableNameValid; }
        }

        public bool IsLineHatchSelected
        {
            get
            {
                // A null HatchPattern gives false here and in each of the selection flags below.
                if (this.HatchPattern != null)
                {
                    return this.HatchPattern == BarcodeHatchPatternType.Line;        
                }
                return false;
            }
        }

        public bool IsDotHatchSelected
        {
            get
            {
                if (this.HatchPattern != null)
                {
                    // DotCircle counts as a dot pattern here and also as a circle pattern in
                    // IsCircleHatchSelected, so both groups of inputs apply to it.
                    return (this.HatchPattern == BarcodeHatchPatternType.Dot)
                        || (this.HatchPattern == BarcodeHatchPatternType.DotCircle);
                }
                return false;
            }
        }

        public bool IsLineOrHelixHatchSelected
        {
            get
            {
                if (this.HatchPattern != null)
                {
                    // Line and Helix share one spacing input, HatchPatternLineSpace, which maps to
                    // Spacing for Line and to Pitch for Helix.
                    return (this.HatchPattern == BarcodeHatchPatternType.Line)
                        || (this.HatchPattern == BarcodeHatchPatternType.Helix);
                }
                return false;
            }
        }

        /// <summary>
        /// If <see cref="HatchPattern"/> is <see cref="BarcodeHatchPatternType.Circle"/>
        /// or <see cref="BarcodeHatchPatternType.DotCircle"/>
        /// </summary>
        public bool IsCircleHatchSelected
        {
            get
            {
                if (this.HatchPattern != null)
                {
                    return ((this.HatchPattern == BarcodeHatchPatternType.Circle)
                        || (this.HatchPattern == BarcodeHatchPatternType.DotCircle));
                }
                return false;
            }
        }

        public bool IsDotCircleHatchSelected
        {
            get
            {
                if (this.HatchPattern != null)
                {
                    return (this.HatchPattern == BarcodeHatchPatternType.DotCircle);
                }
                return false;
            }
        }

        public BarcodeHatchPatternType? HatchPattern
        {
            get
            {
                // The pattern type is read from the pattern object each shape currently holds;
                // SetHatchPattern replaces that object when the type changes.
                return GetEnumPropertyValue(shape => (shape as IxtadorBarcode).BarcodeSettings.HatchPattern.BarcodeHatchPatternType);
            }
            set
            {
                if (value == null) return;
                // SetHatchPattern rebuilds each shape's pattern object. The notifications below
                // fire only if that write succeeded and the stored value actually changed, and
                // they cover every property whose value or visibility depends on the pattern type.
                if (this.SetEnumPropertyValue<BarcodeHatchPatternType>(this.SetHatchPattern, value.Value, false))
                    if (this.SetToStore(() => this.HatchPattern, value))
                    {
                        this.RaisePropertyChanged(() => this.IsLineHatchSelected);
                        this.RaisePropertyChanged(() => this.IsDotHatchSelected);
                        this.RaisePropertyChanged(() => this.HatchDotDuration);
                        this.RaisePropertyChanged(() => this.HatchPatternLineSpace);
                        this.RaisePropertyChanged(() => this.HatchPatternSerpentine);
                        this.RaisePropertyChanged(() => this.HatchPatternMergeCells);
                        this.RaisePropertyChanged(() => this.HatchPatternVertical);
                        this.RaisePropertyChanged(() => this.HatchPatternCircleRadius);
                        this.RaisePropertyChanged(() => this.HatchDotsPerCircle);
                        this.RaisePropertyChanged(() => this.IsLineOrHelixHatchSelected);
                        this.RaisePropertyChanged(() => this.IsCircleHatchSelected);
                        this.RaisePropertyChanged(() => this.IsDotCircleHatchSelected);
                        // The hook is called last, so an override sees the new pattern already
                        // applied to the shapes. It is empty in this class.
                        this.OnHatchPatternSelectionChanged();
                }
            }
        }

        public float? HatchPatternLineSpace
        {
            get
            {
                return this.GetFloatPropertyValue(shape =>
                {
                    var barcodeSettings = (shape as IxtadorBarcode).BarcodeSettings;
                    var hatchPattern = barcodeSettings.HatchPattern.BarcodeHatchPatternType;
                    // Shapes whose pattern has neither Spacing nor Pitch report the fallback
                    // 61/60f, about 1.0167.
                    var result = 61 / 60f;
                    if (hatchPattern == BarcodeHatchPatternType.Line)
                    {
                        result = ((LineBarcodeHatchPattern)barcodeSettings.HatchPattern).Spacing;
                    }
                    else if (hatchPattern == BarcodeHatchPatternType.Helix)
                    {
                        result = ((HelixBarcodeHatchPattern)barcodeSettings.HatchPattern).Pitch;
                    }
                    return result;
                });
            }

            set
            {
                if (!value.HasValue) return;
                if (this.SetFloatPropertyValue((shape, i) =>
                {
                    var barcodeSettings = (shape as IxtadorBarcode).BarcodeSettings;
                    var hatchPattern = barcodeSettings.HatchPattern.BarcodeHatchPatternType;
                    // Shapes whose pattern is neither Line nor Helix are left unchanged by this
                    // write.
                    if (hatchPattern == BarcodeHatchPatternType.Line)
                    {
                        ((LineBarcodeHatchPattern)barcodeSettings.HatchPattern).Spacing = i;
                    }
                    else if (hatchPattern == BarcodeHatchPatternType.Helix)
                    {
                        ((HelixBarcodeHatchPattern)barcodeSettings.HatchPattern).Pitch = i;
                    }
                }, value.Value))
                    this.SetToStore(() => this.HatchPatternLineSpace, value);

            }
        }

        /// <summary>
        /// Only used for <see cref="BarcodeHatchPatternType.Line"/>.
        /// </summary>
        public bool? HatchPatternVertical
        {
            get
            {
                return this.GetBoolPropertyValue(shape =>
                {
                    // Non-Line shapes read as true. That is the same Vertical value
                    // SetHatchPattern gives a newly built Line pattern.
                    bool result = true;
                    var barcodeSettings = (shape as IxtadorBarcode).BarcodeSettings;
                    var hatchPattern = barcodeSettings.HatchPattern.BarcodeHatchPatternType;
                    if (hatchPattern == BarcodeHatchPatternType.Line)
                    {
                        result = ((LineBarcodeHatchPattern)barcodeSettings.HatchPattern).Vertical;
                    }
                    return result;
                });
            }
            set
            {
                // SetHatchPatternVertical also changes the encode direction and starting points
                // through the virtual hooks. The selection hook is then called as for a pattern
                // change.
                if (this.SetBoolPropertyValue(this.SetHatchPatternVertical, value))
                {
                    this.SetToStore(() => this.HatchPatternVertical, value);
                    this.OnHatchPatternSelectionChanged();
                }
            }
        }

        /// <summary>
        /// Only used for <see cref="BarcodeHatchPatternType.Line"/>.
        /// </summary>
        public bool? HatchPatternSerpentine
        {
            get
            {
                return this.GetBoolPropertyValue(shape =>
                {
                    // Non-Line shapes read as true, matching the Serpentine value a newly built
                    // Line pattern gets.
                    bool result = true;
                    var barcodeSettings = (shape as IxtadorBarcode).BarcodeSettings;
                    var hatchPattern = barcodeSettings.HatchPattern.BarcodeHatchPatternType;
                    if (hatchPattern == BarcodeHatchPatternType.Line)
                    {
                        result = ((LineBarcodeHatchPattern)barcodeSettings.HatchPattern).Serpentine;
                    }
                    return result;
                });
            }
            set
            {
                // Only Line patterns have Serpentine; other shapes are left unchanged.
                if (this.SetBoolPropertyValue((shape, i) =>
                {
                    var barcodeSettings = (shape as IxtadorBarcode).BarcodeSettings;
                    var hatchPattern = barcodeSettings.HatchPattern.BarcodeHatchPatternType;
                    if (hatchPattern == BarcodeHatchPatternType.Line)
                    {
                        ((LineBarcodeHatchPattern)barcodeSettings.HatchPattern).Serpentine = i;
                    }
                }, value))
                {
                    this.SetToStore(() => this.HatchPatternSerpentine, value);
                }
            }
        }

        /// <summary>
        /// Only used for <see cref="BarcodeHatchPatternType.Line"/>.
        /// </summary>
        public bool? HatchPatternMergeCells
        {
            get
            {
                return this.GetBoolPropertyValue(shape =>
                {
                    // Non-Line shapes read as true. SetHatchPattern does not set MergeCells when
                    // it builds a Line pattern.
                    bool result = true;
                    var barcodeSettings = (shape as IxtadorBarcode).BarcodeSettings;
                    var hatchPattern = barcodeSettings.HatchPattern.BarcodeHatchPatternType;
                    if (hatchPattern == BarcodeHatchPatternType.Line)
                    {
                        result = ((LineBarcodeHatchPattern)barcodeSettings.HatchPattern).MergeCells;
                    }
                    return result;
                });

            }
            set
            {
                // Only Line patterns are written; other shapes keep their pattern untouched.
                if (this.SetBoolPropertyValue((shape, i) =>
                {
                    var barcodeSettings = (shape as IxtadorBarcode).BarcodeSettings;
                    var hatchPattern = barcodeSettings.HatchPattern.BarcodeHatchPatternType;
                    if (hatchPattern == BarcodeHatchPatternType.Line)
                    {
                        ((LineBarcodeHatchPattern)barcodeSettings.HatchPattern).MergeCells = i;
                    }
                }, value))
                    this.SetToStore(() => this.HatchPatternMergeCells, value);
            }
        }

        #region BarcodeAttribUi.xaml: HatchPattern

        public int? HatchDotDuration
        {
            get
            {
                return this.GetIntPropertyValue(shape =>
                {
                    var barcodeShape = (shape as IxtadorBarcode);
                    var barcodeProps = barcodeShape.Extender.GetProperty<BarcodeProperties>(BarcodeProperties.PropertyName);

                    // Dot duration is kept in the extender's BarcodeProperties, not on the pattern
                    // object. It is read only for Dot and DotCircle shapes, and others report 61.
                    int result = 61;
                    var barcodeSettings = barcodeShape.BarcodeSettings;
                    var hatchPattern = barcodeSettings.HatchPattern.BarcodeHatchPatternType;
                    if (hatchPattern == BarcodeHatchPatternType.Dot || hatchPattern == BarcodeHatchPatternType.DotCircle)
                    {
                        result = barcodeProps.DotDuration;
                    }
                    return result;
                });
            }
            set
            {
                // Only Dot and DotCircle shapes are written. value.Value is read directly here,
                // with no HasValue check before it as in the float setters.
                if (this.SetIntPropertyValue((shape, i) =>
                {
                    var barcodeShape = shape as IxtadorBarcode;
                    var barcodeSettings = barcodeShape.BarcodeSettings;
                    var hatchPattern = barcodeSettings.HatchPattern.BarcodeHatchPatternType;
                    if (hatchPattern == BarcodeHatchPatternType.Dot || hatchPattern == BarcodeHatchPatternType.DotCircle)
                    {
                        barcodeShape.Extender.GetProperty<BarcodeProperties>(BarcodeProperties.PropertyName).DotDuration = i;
                    }
                }, value.Value, false))
                    this.SetToStore(() => this.HatchDotDuration, value);
            }
        }

        public int? HatchDotsPerCircle
        {
            get
            {
                return this.GetIntPropertyValue(shape =>
                {
                    // Dots per circle exists only on DotCircle patterns; any other shape reports
                    // 61.
                    int result = 61;
                    var barcodeSettings = (shape as IxtadorBarcode).BarcodeSettings;
                    var hatchPattern = barcodeSettings.HatchPattern.BarcodeHatchPatternType;
                    if (hatchPattern == BarcodeHatchPatternType.DotCircle)
                    {
                        result = ((DotCircleBarcodeHatchPattern)barcodeSettings.HatchPattern).DotsPerCircle;
                    }
                    return result;
                });
            }
            set
            {
                // Only DotCircle shapes are written; others are left unchanged.
                if (this.SetIntPropertyValue((shape, i) =>
                {
                    var barcodeSettings = (shape as IxtadorBarcode).BarcodeSettings;
                    var hatchPattern = barcodeSettings.HatchPattern.BarcodeHatchPatternType;
                    if (hatchPattern == BarcodeHatchPatternType.DotCircle)
                    {
                        ((DotCircleBarcodeHatchPattern)barcodeSettings.HatchPattern).DotsPerCircle = i;
                    }
                }, value.Value, false))
                    this.SetToStore(() => this.HatchDotsPerCircle, value);
            }
        }

        /// <summary>
        /// Only used for <see cref="BarcodeHatchPatternType.Circle"/>
        /// and <see cref="BarcodeHatchPatternType.DotCircle"/>.
        /// </summary>
        public float? HatchPatternCircleRadius
        {
            get
            {
                return this.GetFloatPropertyValue(shape =>
                {
                    // Circle and DotCircle are separate pattern classes, each with its own
                    // CircleRadius, so each is cast by type. Any other pattern reports 1500.
                    float result = 1500;
                    var ixtadorBarcode = shape as IxtadorBarcode;
                    var barcodeSettings = ixtadorBarcode.BarcodeSettings;
                    var hatchPattern = barcodeSettings.HatchPattern.BarcodeHatchPatternType;
                    if (hatchPattern == BarcodeHatchPatternType.Circle)
                    {
                        result = ((CircleBarcodeHatchPattern)barcodeSettings.HatchPattern).CircleRadius;
                    }
                    else if (hatchPattern == BarcodeHatchPatternType.DotCircle)
                    {
                        result = ((DotCircleBarcodeHatchPattern)barcodeSettings.HatchPattern).CircleRadius;
                    }
                    return result;

                });
            }
            set
            {
                // A null radius is ignored. A non-null radius is written only to Circle or
                // DotCircle shapes.
                if (!value.HasValue) return;
                if (this.SetFloatPropertyValue((shape, i) =>
                {
                    var barcodeSettings = (shape as IxtadorBarcode).BarcodeSettings;
                    var hatchPattern = barcodeSettings.HatchPattern.BarcodeHatchPatternType;
                    if (hatchPattern == BarcodeHatchPatternType.Circle)
                    {
                        ((CircleBarcodeHatchPattern)barcodeSettings.HatchPattern).CircleRadius = i;
                    }
                    else if (hatchPattern == BarcodeHatchPatternType.DotCircle)
                    {
                        ((DotCircleBarcodeHatchPattern)barcodeSettings.HatchPattern).CircleRadius = i;
                    }
                }, value.Value))
                    this.SetToStore(() => this.HatchPatternCircleRadius, value);
            }
        }

        #endregion BarcodeAttribUi.xaml: HatchPattern

        public bool? IsSerializationEnabled
        {
            get
            {
                // Serialization state is the IsSerializationSupport flag on each shape's
                // BarcodeProperties extender.
                return GetBoolPropertyValue(shape => (shape as IxtadorBarcode).Extender.GetProperty<BarcodeProperties>(BarcodeProperties.PropertyName).IsSerializationSupport);
            }
            set
            {
                if (this.SetBoolPropertyValue((shape, i) =>
                {
                    var barcodeShape = (shape as IxtadorBarcode);
                    var barcodeProps = barcodeShape.Extender.GetProperty<BarcodeProperties>(BarcodeProperties.PropertyName);
                    if (i)
                    {
                        // Enabling serialization on a non-dynamic shape first makes it dynamic,
                        // the same way the IsDynamic setter does. It gets a new unique name, both
                        // flips are cleared, and the dependent properties are re-notified.
                        if (!barcodeProps.IsDynamic)
                        {
                            barcodeProps.VariableName = GeneratorUniqueVariableName();
                            barcodeShape.FlipHorizontally = false;
                            barcodeShape.FlipVertically = false;
                            barcodeProps.IsDynamic = true;
                            this.RaisePropertyChanged(() => this.IsDynamic);
                            this.RaisePropertyChanged(() => this.IsFlippedHorizontal);
                            this.RaisePropertyChanged(() => this.IsFlippedVertical);
                            this.RaisePropertyChanged(() => this.VariableName);
                        }
                        // When no variable is selected yet, the first list entry is adopted only
                        // if its serialized text validates for the barcode. With several shapes
                        // selected, IsVariableValueValid returns false, so nothing is adopted.
                        if (SelectedSerializationVariable == null)
                        {
                            var variable = SerializationVariableList.FirstOrDefault();
                            if(variable != null && IsVariableValueValid(variable, IsIgnoreNewLineInSerailizationText == true))
                                barcodeProps.SerializationVariableId = variable.VariableId;
                        }
                        this.RaisePropertyChanged(() => this.SelectedSerializationVariable);
                    }
                    // The flag is written before ApplySerializationVariableToDisplayAndMark, which
                    // reads IsSerializationEnabled to decide whether to replace the barcode text.
                    barcodeProps.IsSerializationSupport = i;
                    this.ApplySerializationVariableToDisplayAndMark(barcodeShape);
                }, value))
                {
                    this.SetToStore(() => this.IsSerializationEnabled, value);
                }
                // These notifications run even when the write fails, so bound controls re-read the
                // values actually on the shapes.
                this.RaisePropertyChanged(() => this.IsSerializationEnabled);
                this.RaisePropertyChanged(() => this.IsIgnoreNewLineEditable);
                this.RaisePropertyChanged(() => this.IsIgnoreNewLineInSerailizationText);
            }
        }


        public bool? IsIgnoreNewLineInSerailizationText
        {
            get
            {
                return GetBoolPropertyValue(shape => (shape as IxtadorBarcode).Extender.GetProperty<BarcodeProperties>(BarcodeProperties.PropertyName).IsIgnoreNewLineInSerailizationText);
            }
            set
            {
                if (SetBoolPropertyValue((shape, i) =>
                {
                    var barcodeShape = (shape as IxtadorBarcode);
                    var barcodeProps = barcodeShape.Extender.GetProperty<BarcodeProperties>(BarcodeProperties.PropertyName);
                    barcodeProps.IsIgnoreNewLineInSerailizationText = i;
                    // Changing the newline option reapplies the serialized text, so the barcode
                    // text is recomputed with the new option.
                    this.ApplySerializationVariableToDisplayAndMark(barcodeShape);
                }, value))
                {
                    this.SetToStore(() => this.IsIgnoreNewLineInSerailizationText, value);
                }
            }
        }
        public virtual bool IsIgnoreNewLineEditable
        {
            get 
            {
                // Editable only when serialization reads exactly true; a null or false value means
                // not editable.
                var isEnabled = this.IsSerializationEnabled;
                return (isEnabled == true);
            }
        }

        public ObservableCollection<SerialNumberVariableSettings> SerializationVariableList
        {
            get { return this.GetFromStore(() => SerializationVariableList); }
            set { this.SetToStore(() => SerializationVariableList, value); }
        }

        public SerialNumberVariableSettings SelectedSerializationVariable
        {
            get
            {
                return GetSerializationVariablePropertyValue(shape => 
                {
                    var barcodeShape = (shape as IxtadorBarcode);
                    var barcodeProps = barcodeShape.Extender.GetProperty<BarcodeProperties>(BarcodeProperties.PropertyName);
                    SerialNumberVariableSettings variableSettings = null;
                    // The shape's stored SerializationVariableId is matched by id against the
                    // list. An id that is not in the list yields null for that shape.
                    foreach (var item in SerializationVariableList)
                    {
                        if (item.VariableId == barcodeProps.SerializationVariableId)
                        {
                            variableSettings = item;
                            break;
                        }
                    }
                    return variableSettings;
                });
            }
            set 
            {
                if (value == null)
                    return;
                // The value is checked with the current newline option before any shape is
                // written. With more than one shape selected, IsVariableValueValid always returns
                // false, so the error branch runs.
                if (IsVariableValueValid(value, IsIgnoreNewLineInSerailizationText == true))
                {
                    if(SetSerializationVariablePropertyValue((shape, variable) =>
                    {
                        var barcodeShape = (shape as IxtadorBarcode);
                        var barcodeProps = barcodeShape.Extender.GetProperty<BarcodeProperties>(BarcodeProperties.PropertyName);
                        // The shape's text is reapplied from the page-wide selection, even when
                        // variable is null and the stored id is left as it was.
                        if (variable != null)
                            barcodeProps.SerializationVariableId = variable.VariableId;
                        this.ApplySerializationVariableToDisplayAndMark(barcodeShape);
                    }, value, false))
                        this.SetToStore(() => this.SelectedSerializationVariable, value);
                }
                else
                {
                    // Shows an error that names the rejected variable. It then refreshes all shape
                    // properties and the canvas, so bound views re-read the values still stored on
                    // the shapes.
                    var result = MessageBoxUtil.ShowError(string.Format(global::A.ZVK.A(58145), value.VariableName));
                    Shape2DPropertyPageService.OnAllShapePropertyChanged();
                    Shape2DPropertyPageService.UpdateCanvas();
                }
            }
        }

        public DelegateCommand AddSerializationVariableCommand
        {
            // Each read builds a new command object. Add has no can-execute check, while edit and
            // delete require a selected variable.
            get { return new DelegateCommand(OnAddSerializationVariableCommandExcute); }
        }

        public DelegateCommand EditSerializationVariableCommand
        {
            get { return new DelegateCommand(OnEditSerializationVariableCommandExcute, OnEditSerializationVariableCommandCanExcute); }
        }

        public DelegateCommand DeleteSerializationVariableCommand
        {
            get { return new DelegateCommand(OnDeleteSerializationVariableCommandExcute, OnDeleteSerializationVariableCommandCanExcute); }
        }

        public virtual Dictionary<BarcodeHatchPatternType, string> HatchPatterns
        {
            get
            {
                // Only Line and Helix are offered here, although SetHatchPattern builds five
                // pattern types. The property is virtual, so a subclass can return a larger set,
                // and a new dictionary is built on every read.
                return new Dictionary<BarcodeHatchPatternType, string>
                {
                    { BarcodeHatchPatternType.Line, BarcodeResources.BarcodeHatchPatternNameLine },
                    { BarcodeHatchPatternType.Helix, BarcodeResources.BarcodeHatchPatternNameHelix },
                };
            }
        }

        protected virtual void OnHatchPatternSelectionChanged()
        {
            // Empty hook, called after a hatch pattern or its vertical flag changes.
            return;
        }

        private bool IsVariableNameAlreadyExisting(string variableName)
        {
            // Uniqueness is decided entirely by the page service. GeneratorUniqueVariableName
            // relies on it to stop its search.
            return Shape2DPropertyPageService.VariableNameAlreadyExisting(variableName);
        }

        private bool IsVariableNameValid(IxtadorShape shape, string variableName)
        {
            string result = string.Empty;
            // The check runs only when IsDynamic reads true; otherwise any name passes.
            // ValidateVariableName returns an error text, and a null or empty text means valid.
            if (this.IsDynamic == true)
            {
                var barcodeShape = shape as IxtadorBarcode;
                var barcodeProps = barcodeShape.Extender.GetProperty<BarcodeProperties>(BarcodeProperties.PropertyName);
                result = ValidateVariableName(barcodeProps.VariableName, variableName);
            }
            return string.IsNullOrEmpty(result);
        }

        private void SetHatchPattern(IxtadorShape shape, BarcodeHatchPatternType value)
        {
            var barcodeShape = shape as IxtadorBarcode;
            var barcodeProps = barcodeShape.Extender.GetProperty<BarcodeProperties>(BarcodeProperties.PropertyName);
            var barcodeSettings = barcodeShape.BarcodeSettings;
            var hatchPattern = barcodeSettings.HatchPattern.BarcodeHatchPatternType;

            // Fallbacks are used when the old pattern has no matching parameter. lineSpace is
            // 61/60 of the document's CustomUnitsPerInch and unit2 is half of that, so with
            // CustomUnitsPerInch 60 they are 61 and 30.5. Resolution and dotsPerCircle default to
            // 61.
            float defaultLength = 61 / 60f;
            float lineSpace = defaultLength * Shape2DPropertyPageService.CanvasDocumentUnit.CustomUnitsPerInch;
            int resolution = 61;
            float unit2 = defaultLength / 2f * Shape2DPropertyPageService.CanvasDocumentUnit.CustomUnitsPerInch;
            int dotsPerCircle = 61;

            //从旧的参数设置获取参数
            switch (hatchPattern)
            {
                // Spacing and pitch feed the same lineSpace, so switching between Line and Helix
                // keeps the spacing, and Circle and DotCircle share unit2 as the radius. Dot
                // duration is taken only from a Dot pattern, so going from DotCircle to Dot resets
                // it to 61.
                case BarcodeHatchPatternType.Helix:
                    lineSpace = ((HelixBarcodeHatchPattern)barcodeShape.BarcodeSettings.HatchPattern).Pitch;
                    break;
                case BarcodeHatchPatternType.Line:
                    lineSpace = ((LineBarcodeHatchPattern)barcodeShape.BarcodeSettings.HatchPattern).Spacing;
                    break;
                case BarcodeHatchPatternType.Dot:
                    resolution = barcodeProps.DotDuration;
                    break;
                case BarcodeHatchPatternType.Circle:
                    unit2 = ((CircleBarcodeHatchPattern)barcodeShape.BarcodeSettings.HatchPattern).CircleRadius;
                    break;
                case BarcodeHatchPatternType.DotCircle:
                    unit2 = ((DotCircleBarcodeHatchPattern)barcodeShape.BarcodeSettings.HatchPattern).CircleRadius;
                    dotsPerCircle = ((DotCircleBarcodeHatchPattern)barcodeShape.BarcodeSettings.HatchPattern).DotsPerCircle;
                    break;
            }

            //设置新的参数。
            var newValue = value;
            BarcodeHatchPattern newPattern = null;
            switch (newValue)
            {
                case BarcodeHatchPatternType.Helix:
                    newPattern = new HelixBarcodeHatchPattern()
                    {
                        Pitch = lineSpace,
                    };
                    break;
                case BarcodeHatchPatternType.Line:
                    // A new Line pattern always starts vertical and serpentine. The hooks
                    // therefore get the same Btc and Ctb directions that SetHatchPatternVertical
                    // uses when vertical is true.
                    newPattern = new LineBarcodeHatchPattern
                    {
                        Spacing = lineSpace,
                        Serpentine = true,
                        Vertical = true
                    };
                    this.OnChangingEncodeDirection(barcodeShape.BarcodeSettings, BarcodeScanDirection.Btc);
                    this.OnChangingStartingPoints(barcodeShape.BarcodeSettings, BarcodeScanDirection.Ctb);
                    break;
                case BarcodeHatchPatternType.Dot:
                    newPattern = new DotBarcodeHatchPattern();
                    // The dot pattern keeps its dot duration on the shape extender, not on the pattern
                    // object.
                    barcodeProps.DotDuration = resolution;
                    break;
                case BarcodeHatchPatternType.Circle:
                    newPattern = new CircleBarcodeHatchPattern
                    {
                        CircleRadius = unit2,
                    };
                    break;
                case BarcodeHatchPatternType.DotCircle:
                    newPattern = new DotCircleBarcodeHatchPattern()
                    {
                        CircleRadius = unit2,
                        DotsPerCircle = dotsPerCircle,
                    };
                    break;
            }
            // The whole pattern object is replaced, so any pattern setting not copied above takes
            // the new object's value.
            barcodeShape.BarcodeSettings.HatchPattern = newPattern;
        }

        private void SetHatchPatternVertical(IxtadorShape shape, bool value)
        {
            var barcodeSettings = (shape as IxtadorBarcode).BarcodeSettings;
            var hatchPattern = barcodeSettings.HatchPattern.BarcodeHatchPatternType;
            // Only Line patterns have a vertical flag; other shapes are left untouched.
            if (hatchPattern == BarcodeHatchPatternType.Line)
            {
                ((LineBarcodeHatchPattern)barcodeSettings.HatchPattern).Vertical = value;
                // Vertical uses Btc encoding with Ctb starting points, and horizontal uses
                // LeftToRight with Cbt. Both hooks are empty in this class.
                if (value == true)
                {
                    OnChangingEncodeDirection(((IxtadorBarcode)shape).BarcodeSettings, BarcodeScanDirection.Btc);
                    OnChangingStartingPoints(((IxtadorBarcode)shape).BarcodeSettings, BarcodeScanDirection.Ctb);
                }
                else
                {
                    OnChangingEncodeDirection(((IxtadorBarcode)shape).BarcodeSettings, BarcodeScanDirection.LeftToRight);
                    OnChangingStartingPoints(((IxtadorBarcode)shape).BarcodeSettings, BarcodeScanDirection.Cbt);
                }
            }
        }

        private void AddIxtadorShapeAssociationOfBarcode()
        {
            // Four marking orders, each mapped to its display label. The page offers no other
            // choices.
            MarkingOrders = new Dictionary<MarkingOrder, string>()
            {
                {MarkingOrder.HatchBeforeOutline, global::A.VPK.DynamicUIData_BarcodePropertyGrid_HatchBeforeOutline},
                {MarkingOrder.HatchOnly, global::A.VPK.DynamicUIData_BarcodePropertyGrid_HatchOnly},
                {MarkingOrder.OutlineBeforeHatch, global::A.VPK.DynamicUIData_BarcodePropertyGrid_OutlineBeforeHatch},
                {MarkingOrder.OutlineOnly, global::A.VPK.DynamicUIData_BarcodePropertyGrid_OutlineOnly},
            };
        }

        private bool CheckIfBarcodeShapeCanHoldText(IxtadorShape shape, string text)
        {
            // The check runs on a clone, so the trial encode never changes the shape. The out
            // count from GetBarcodeData is not used.
            var barcodeSettings = (shape as IxtadorBarcode).BarcodeSettings.Clone();
            barcodeSettings.Text = text;
            int i = 0;
            var barcodeData = barcodeSettings.GetBarcodeData(out i);
            // Text fits only when encoding returns non-null data with at least one filled element
            // and the text itself is non-empty.
            if (barcodeData != null && barcodeData.FilledData.Length > 0)
            {
                return !string.IsNullOrEmpty(text);
            }
            return false;
        }

        private string GeneratorUniqueVariableName()
        {
            var variableName = string.Empty;
            var lastIndexer = 1;
            // Tries the counter 1, 2, 3 and so on in the formatted name until the service reports
            // a name unused. For example, if the first two names are taken, the result uses 3.
            // Invariant culture keeps the number's formatting the same in every locale.
            while (true)
            {
                variableName = string.Format(CultureInfo.InvariantCulture, global::A.ZVK.A(58831), lastIndexer);
                if (!this.IsVariableNameAlreadyExisting(variableName))
                    break;
                lastIndexer++;
            }
            return variableName;
        }

        private void OnAddSerializationVariableCommandExcute()
        {
            // The true argument opens the dialog in add mode with no current variable. A false
            // result means the dialog was not confirmed, and nothing changes.
            var result = Shape2DPropertyPageService.ShowSerializationVaraibleEditDialog(true, SerializationVariableList, null, IsIgnoreNewLineInSerailizationText == true);
            if (!result)
                return;
            SerializationUtil.UpdateSerializationNameList(SerializationVariableList, this.Shape2DPropertyPageService.SerialNumberServices);
            // After the list is refilled from the serial-number services, its last entry is
            // assigned through the SelectedSerializationVariable setter. That setter validates the
            // entry and may show an error instead of applying it.
            SelectedSerializationVariable = SerializationVariableList.LastOrDefault();
            RaisePropertyChanged(() => SerializationVariableList);
            Shape2DPropertyPageService.OnAllShapePropertyChanged();
            Shape2DPropertyPageService.UpdateCanvas();
        }

        private void OnEditSerializationVariableCommandExcute()
        {
            if (SelectedSerializationVariable == null)
                return;
            // The position is taken before the dialog, because the list is refilled after it.
            var index = SerializationVariableList.IndexOf(SelectedSerializationVariable);
            var result = Shape2DPropertyPageService.ShowSerializationVaraibleEditDialog(false, SerializationVariableList, SelectedSerializationVariable, IsIgnoreNewLineInSerailizationText == true);
            if (!result)
                return;
            SerializationUtil.UpdateSerializationNameList(SerializationVariableList, this.Shape2DPropertyPageService.SerialNumberServices);
            // Keeps the old position after the list is refreshed, brought back into the list if
            // it shrank.
            index = index >= SerializationVariableList.Count ? SerializationVariableList.Count - 1 : index < 0 ? 0 : index;
            // The clamp above keeps the old position within the refilled list. For example, index
            // 4 in a list of 3 becomes 2, and −1 becomes 0, before ElementAt picks the entry.
            SelectedSerializationVariable = SerializationVariableList.ElementAt(index);
            RaisePropertyChanged(() => SerializationVariableList);
            RaisePropertyChanged(() => SelectedSerializationVariable);
            Shape2DPropertyPageService.OnAllShapePropertyChanged();
            Shape2DPropertyPageService.UpdateCanvas();
        }

        private void SetSerializationVariableList()
        {
            // A new collection is created here once. Later refreshes pass this same instance to
            // UpdateSerializationNameList to refill it.
            SerializationVariableList = new ObservableCollection<SerialNumberVariableSettings>();
            SerializationUtil.UpdateSerializationNameList(SerializationVariableList, this.Shape2DPropertyPageService.SerialNumberServices);
            RaisePropertyChanged(() => SerializationVariableList);
        }

        private void ApplySerializationVariableToDisplayAndMark(IxtadorBarcode barcodeShape)
        {
            // The text comes from the page-wide SelectedSerializationVariable, not from this
            // shape's own id. It is written only when serialization reads true and the text
            // validates for this barcode's settings, and Text is re-notified either way.
            var variableValue = SerializationUtil.GetSerializedText(IsSerializationEnabled == true, SelectedSerializationVariable
                , IsIgnoreNewLineInSerailizationText == true, Shape2DPropertyPageService.SerialNumberServices);
            if (IsSerializationEnabled == true)
            {
                if (ShapePropertyUtil.ValidateBarcodeText(barcodeShape.BarcodeSettings, variableValue))
                    barcodeShape.BarcodeSettings.Text = variableValue;
            }
            RaisePropertyChanged(() => Text);
        }

        private bool IsVariableValueValid(SerialNumberVariableSettings variable, bool ignoreNewLine)
        {
            var result = false;
            if (variable != null)
            {
                var variableValue = SerializationUtil.GetSerializedText(IsSerializationEnabled == true, variable, ignoreNewLine, Shape2DPropertyPageService.SerialNumberServices);
                // Only a single selected shape is validated. With no shapes or several shapes,
                // every variable is judged invalid.
                if (ShapeList.Count == 1)//Single selcet
                {
                    if (ShapePropertyUtil.ValidateBarcodeText((ShapeList[0].Shape as IxtadorBarcode).BarcodeSettings, variableValue))
                        result = true;
                }
            }
            return result;
        }

        private void OnDeleteSerializationVariableCommandExcute()
        {
            if (SelectedSerializationVariable == null)
                return;
            var variableToBeDelete = SelectedSerializationVariable;
            // The service removes the variable and returns the one to select next. Assigning it
            // goes through the validating setter, so a null return leaves the selection unchanged.
            SelectedSerializationVariable = Shape2DPropertyPageService.DeleteSerializationVariableAndGetNextVariable(SerializationVariableList, variableToBeDelete);
            RaisePropertyChanged(() => SerializationVariableList);
            Shape2DPropertyPageService.OnAllShapePropertyChanged();
            Shape2DPropertyPageService.UpdateCanvas();
        }

        private bool OnDeleteSerializationVariableCommandCanExcute()
        {
            // Delete and edit share this rule: both are available only while a variable is
            // selected.
            return SelectedSerializationVariable != null;
        }

        /// <summary>
        /// Empty hooks, called when a Line pattern is created or its vertical flag changes. They
        /// are virtual so a subclass can adjust the encode direction and starting points.
        /// </summary>
        protected virtual void OnChangingEncodeDirection(BarcodeSettings barcodeSettings, BarcodeScanDirection direction)
        {
            return;
        }

        protected virtual void OnChangingStartingPoints(BarcodeSettings barcodeSettings, BarcodeScanDirection direction)
        {
            return;
        }

        private string IsBarcodeTextValid(object valueToValidate)
        {
            var value = valueToValidate as string;
            // CanSetStringPropertyValue returns a nullable result, and only true passes, so null
            // counts as invalid as well.
            if (!(CanSetStringPropertyValue(this.CheckIfBarcodeShapeCanHoldText, value) == true))
                return global::A.VPK.ErroMsg_TextIsNotValid;
            return string.Empty;
        }

        private string IsVariableNameValid(object valueToValidate)
        {
            var value = valueToValidate as string;
            // Same nullable rule as IsBarcodeTextValid, using the shape-level IsVariableNameValid
            // for each shape.
            if (!(CanSetStringPropertyValue(this.IsVariableNameValid, value) == true))
                return global::A.VPK.ErroMsg_VariableNameNotValid;
            return string.Empty;
        }

        private bool OnEditSerializationVariableCommandCanExcute()
        {
            return SelectedSerializationVariable != null;
        }
    }
}
