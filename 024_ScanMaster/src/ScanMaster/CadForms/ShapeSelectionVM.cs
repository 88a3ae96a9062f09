/*
 * Backs a WPF dialog that builds a shape filter: the user picks a shape type, one of its
 * properties, an operator and a value. The view model keeps those choices, and which value editor
 * is visible, in the property store of PropertyStoreViewModelBase. Setting SelectedShape runs
 * ExecuteCurrentShapeSelectionLogic, which swaps in that shape's property list and operator list
 * and sets PropertyName. The PropertyName setter then runs PropertyNameToValues, so both passes
 * write the same operator and visibility properties, and the last write decides the result. Most
 * setters that change the filter end in UpdatePreview, which raises PreviewRequested for a
 * listener. LayerTypeSelect switches to a layer-name filter and locks the shape combo, while the
 * filter-scope settings decide whether AddToExistingSelection can be changed.
 */
using Ixtador.Forms.Wpf.Controls;
using ScanMaster.Customize.ShapeSelection;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Linq.Expressions;
using System.Windows.Documents;
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.Wpf;
namespace ScanMaster.CadForms
{
    /// <summary>
    /// Keeps bound values in the base class store through GetFromStore and SetToStore, keyed by
    /// property expressions. The candidate lists are the exception: they live in the fields below
    /// and are handed out by reference.
    /// </summary>
    public class ShapeSelectionVM : PropertyStoreViewModelBase
    {
        #region Public event definition

        /// <summary>
        /// Raised by UpdatePreview with this view model as sender and empty EventArgs. One user
        /// edit can raise it several times, because a shape change cascades through several setters
        /// that each call UpdatePreview.
        /// </summary>
        public event EventHandler PreviewRequested;
        #endregion

        /// <summary>
        /// Shape names for the shape combo. The list constructor replaces it with the caller's list
        /// object itself, so later changes the caller makes to that list show up here.
        /// </summary>
        private List<string> shapes = new List<string>();
        private List<string> layerTypeList = new List<string>();
        /// <summary>
        /// Operator lists for each kind of property. Whichever applies is put into OperatorTypes by
        /// ShapeTypeOperatorUpdate, ExecuteCurrentShapeSelectionLogic, PropertyNameToValues or
        /// ExecuteShapeSelectionSupplementaryLogic.
        /// </summary>
        private List<string> basicOperators = new List<string>();
        /// <summary>
        /// Operator list used by most shapes. The shape branches select its first entry,
        /// "Operator", so the operator combo starts on it.
        /// </summary>
        private List<string> lineType = new List<string>();
        private List<string> layerOperators = new List<string>();
        private List<string> scanOperators = new List<string>();
        /// <summary>
        /// Property-name lists per shape, put into PropertyNames when that shape is chosen: arcp
        /// for Arc, pline for Polyline, group for GroupBlock, and so on down the list.
        /// </summary>
        private List<string> arcp = new List<string>();
        private List<string> pline = new List<string>();
        private List<string> group = new List<string>();
        private List<string> text = new List<string>();
        /// <summary>
        /// Holds the same entries as lineType but is a separate list. It is used for Barcode shapes
        /// when the property is not Barcode.
        /// </summary>
        private List<string> numericOperators = new List<string>();
        /// <summary>
        /// Operators for the Barcode property of Barcode shapes. alignOperators holds the same two
        /// entries for AlignRefMark.
        /// </summary>
        private List<string> text1 = new List<string>();
        private List<string> alignOperators = new List<string>();
        private List<string> barcode = new List<string>();
        private List<string> alignp = new List<string>();
        private List<string> rectp = new List<string>();
        private List<string> linep = new List<string>();
        private List<string> circlep = new List<string>();
        private List<string> polyp = new List<string>();
        private List<string> ellipsep = new List<string>();
        private List<string> spiralp = new List<string>();
        private List<string> region = new List<string>();
        private List<string> hatchp = new List<string>();
        private List<string> scanType = new List<string>();
        /// <summary>
        /// Entries of the filter-scope combo. AnyExistingSelectionOnCanvas appends to it, and
        /// FilterSelectionTypes exposes it.
        /// </summary>
        private List<string> FilterSelectionTypeList = new List<string>();
        /// <summary>
        /// Choices for the boolean value combo. BoolValueTypes receives this list for Region and
        /// Hatch.
        /// </summary>
        private List<string> boolValues = new List<string>();

        #region Construction
        /// <summary>
        /// Set up the view model
        /// </summary>
        public ShapeSelectionVM(List<string> supportingShapeTypeList)
        {
            // Raises change notifications for these properties before any value is stored. The
            // store is filled afterwards by ShapeToTypesMapping, whose setters store the real
            // values.
            RaisePropertyChanged<String>(() => this.SelectedShape);
            RaisePropertyChanged<List<string>>(() => this.PropertyNames);
            RaisePropertyChanged<bool>(() => this.EnableProperties);
            RaisePropertyChanged<System.Windows.Visibility>(() => this.TextValueInputVisibility);
            RaisePropertyChanged<System.Windows.Visibility>(() => this.FloatValueInputVisibility);
            RaisePropertyChanged<System.Windows.Visibility>(() => this.BoolValueInputVisibility);
            RaisePropertyChanged<System.Windows.Visibility>(() => this.IntValueInputVisibility);
            RaisePropertyChanged<List<string>>(() => this.OperatorTypes);
            RaisePropertyChanged<int>(() => this.MatchingShapeCount);
            // Keeps the caller's list as the shape list. The list must be non-null and non-empty,
            // because its first entry is read next and index 0 of an empty list throws
            // ArgumentOutOfRangeException.
            shapes = supportingShapeTypeList;
            // Builds all candidate lists and selects the first supplied shape, which runs that
            // shape's branch of ExecuteCurrentShapeSelectionLogic.
            ShapeToTypesMapping(supportingShapeTypeList[0]);
            EnteredIntValue = 0;
            // Starts at -1. The parameterless constructor neither raises a notification for
            // MatchingShapeCount nor assigns it.
            MatchingShapeCount = -1;
        }

        /// <summary>
        /// Uses a fixed list of twelve shape names and starts on Arc.
        /// ExecuteCurrentShapeSelectionLogic also has branches for Ellipse, Spiral, Hatch and
        /// Image, which this list does not offer.
        /// </summary>
        public ShapeSelectionVM()
        {
            RaisePropertyChanged<String>(() => this.SelectedShape);
            RaisePropertyChanged<List<string>>(() => this.PropertyNames);
            RaisePropertyChanged<bool>(() => this.EnableProperties);
            RaisePropertyChanged<System.Windows.Visibility>(() => this.TextValueInputVisibility);
            RaisePropertyChanged<System.Windows.Visibility>(() => this.FloatValueInputVisibility);
            RaisePropertyChanged<System.Windows.Visibility>(() => this.BoolValueInputVisibility);
            RaisePropertyChanged<System.Windows.Visibility>(() => this.IntValueInputVisibility);
            RaisePropertyChanged<List<string>>(() => this.OperatorTypes);
            shapes.Add("Line");
            shapes.Add("Arc");
            shapes.Add("Circle");
            shapes.Add("Rectangle");
            shapes.Add("Polygon");
            shapes.Add("Polyline");
            shapes.Add("AlignRefMark");
            shapes.Add("Region");
            shapes.Add("GroupBlock");
            shapes.Add("ScanFigure");
            shapes.Add("Text");
            shapes.Add("Barcode");
            ShapeToTypesMapping("Arc");
        }

        /// <summary>
        /// Fills every candidate list and then sets the initial dialog state. It appends with Add
        /// and is called once from each constructor; a second call on the same instance would list
        /// every entry twice.
        /// </summary>
        private void ShapeToTypesMapping(string val)
        {
            #region
            basicOperators.Add("Equals");
            basicOperators.Add("GreaterThan");
            basicOperators.Add("NotEqualTo");
            lineType.Add("Operator");
            lineType.Add("Equals");
            lineType.Add("LessThan");
            lineType.Add("GreaterThan");
            lineType.Add("NotEqualTo");
            layerOperators.Add("EqualTo");
            layerOperators.Add("NotEqualTo");
            text1.Add("EqualTo");
            text1.Add("Contains");
            alignOperators.Add("EqualTo");
            alignOperators.Add("Contains");
            numericOperators.Add("Operator");
            numericOperators.Add("Equals");
            numericOperators.Add("LessThan");
            numericOperators.Add("GreaterThan");
            numericOperators.Add("NotEqualTo");
            scanOperators.Add("TypeIs");
            scanOperators.Add("TypeIsNot");
            scanOperators.Add("TypeContains");
            scanOperators.Add("Operator");
            scanOperators.Add("Equals");
            scanOperators.Add("LessThan");
            scanOperators.Add("GreaterThan");
            scanOperators.Add("NotEqualTo");
            arcp.Add("Layer");
            arcp.Add("Layer2");
            arcp.Add("LaserState");
            pline.Add("PointCount");
            pline.Add("Closed");
            pline.Add("StartPoint");
            pline.Add("EndPoint");
            pline.Add("Length(mm)");
            group.Add("Type");
            group.Add("Name");
            group.Add("Count");
            rectp.Add("AID");
            rectp.Add("GroupName");
            layerTypeList.Add("LayerName");
            linep.Add("Type");
            linep.Add("AID");
            linep.Add("GroupName");
            barcode.Add("Barcode");
            barcode.Add("AID");
            barcode.Add("GroupName");
            barcode.Add("Type");
            alignp.Add("Barcode");
            circlep.Add("Layer");
            circlep.Add("Layer2");
            circlep.Add("LaserState");
            circlep.Add("Location(X(mm))");
            circlep.Add("Location(Y(mm))");
            polyp.Add("Layer2");
            polyp.Add("LaserState");
            polyp.Add("Width");
            polyp.Add("Height");
            polyp.Add("Orientation(deg)");
            polyp.Add("Location(X(mm))");
            polyp.Add("Location(Y(mm))");
            ellipsep.Add("Layer2");
            ellipsep.Add("LaserState");
            ellipsep.Add("Width");
            ellipsep.Add("Height");
            ellipsep.Add("Orientation(deg)");
            text.Add("Layer2");
            text.Add("LaserState");
            text.Add("AOMMode");
            text.Add("IsMarked");
            text.Add("FontName");
            text.Add("FontSize");
            text.Add("CharSpacing");
            text.Add("LineSpacing");
            scanType.Add("AID");
            scanType.Add("GroupName");
            scanType.Add("Name");
            scanType.Add("Count");
            scanType.Add("Type");
            spiralp.Add("Layer2");
            spiralp.Add("LaserState");
            spiralp.Add("AOMMode");
            spiralp.Add("IsMarked");
            spiralp.Add("Turns");
            region.Add("LayerType");
            region.Add("Radius");
            hatchp.Add("LayerType");
            boolValues.Add("FALSE");
            boolValues.Add("TRUE");
            // Runs the scope rules in the FilterSelectionType setter. With this value
            // AddToExistingSelection ends false in either case, and EnableAddToExisting follows
            // AnyExistingSelectionOnCanvas.
            FilterSelectionType = "All Shape Selection";
            FilterApplyAs = FilterApplyAs.Select;
            PropertyNames = arcp;
            OperatorTypes = lineType;
            AddToExistingSelection = false;
            // Runs the shape's branch of ExecuteCurrentShapeSelectionLogic now. Several
            // assignments below (EnableProperties, SelectedOperatorType, PropertyName, the
            // visibilities) overwrite what that branch set, until the ShapeTypeSelect assignment
            // reruns it.
            SelectedShape = val;
            EnableProperties = true;
            EnableAddToExisting = false;
            // Overwritten at once: setting PropertyName to Layer on the next line runs
            // PropertyNameToValues, whose default branch sets SelectedOperatorType back to
            // Operator and OperatorTypes to lineType.
            SelectedOperatorType = "Equals";
            PropertyName = "Layer";
            EnteredTextValue = "";
            TextValueInputVisibility = Visibility.Hidden;
            FloatValueInputVisibility = Visibility.Hidden;
            IntValueInputVisibility = Visibility.Hidden;
            // Default editor range of -10 to 10. FloatMinMaxValue sets both bounds together as a
            // symmetric range.
            MaxFloatValueAllowed = 10.0f;
            MinFloatValueAllowed = -10.0f;
            EnteredFloatValue = 0;
            
            // Also sets FilterApplyAs to Select and raises a preview request.
            ApplyAsSelect = true;
            ApplyAsInverseSelect = false;
            FilterSelectionType = "All Shape Selection";
            // Goes through ShapeTypeOperatorUpdate. If LayerTypeSelect reads false, it re-enables
            // the shape combo and reruns the current shape's branch, so the final operator list,
            // property name and visibilities come from that branch rather than from the lines
            // above.
            ShapeTypeSelect = false;

            
            #endregion
            // These run after that rerun, so the dialog starts with regex matching off and its
            // checkbox disabled. Setting EnableUseRegEx to false also forces UseRegEx to false.
            UseRegEx = false;
            EnableUseRegEx = false;
            

            EnableShapeTypeCombo = true;
        }

        /// <summary>
        /// Write-only shortcut for a symmetric editor range. Assigning 5 gives a maximum of 5 and a
        /// minimum of -5; assigning -5 gives a maximum of -5 and a minimum of 5.
        /// </summary>
        public float FloatMinMaxValue
        {
            set
            {
                MaxFloatValueAllowed = value;
                MinFloatValueAllowed = -value;
            }
        }

        /// <summary>
        /// When true, ShapeTypeOperatorUpdate switches the filter to layer names. Setting it to
        /// false reruns the current shape's branch instead.
        /// </summary>
        public bool LayerTypeSelect
        {
            get
            {
                return GetFromStore<bool>(() => LayerTypeSelect);
            }
            set
            {
                SetToStore<bool>(() => LayerTypeSelect, value);

                ShapeTypeOperatorUpdate();
            }
        }
        /// <summary>
        /// ShapeTypeOperatorUpdate reads only LayerTypeSelect, so assigning this property reapplies
        /// whichever mode LayerTypeSelect holds; its own value is only stored.
        /// </summary>
        public bool ShapeTypeSelect
        {
            get
            {
                return GetFromStore<bool>(() => ShapeTypeSelect);
            }
            set
            {
                SetToStore<bool>(() => ShapeTypeSelect, value);

            
                ShapeTypeOperatorUpdate();
            }
        }
        public string FilterSelectionType
        {
            get
            {
                return GetFromStore<string>(() => FilterSelectionType);
            }
            set
            {
                SetToStore<string>(() => FilterSelectionType, value);
                // Scan-area filtering always adds to the existing selection, so the option is
                // forced on and locked. Otherwise it starts off, and it can be changed only when
                // the canvas already has a selection.
                if (value == "Filter Selection In Scan Area")
                {
                    this.AddToExistingSelection = true;
                    this.EnableAddToExisting = false;
                    
                }
                else if (true == AnyExistingSelectionOnCanvas)
                {
                    this.AddToExistingSelection = false;
                    this.EnableAddToExisting = true;
                }
                else
                {
                    this.AddToExistingSelection = false;
                    this.EnableAddToExisting = false;
                }
                
            }
        }
        public bool AnyExistingSelectionOnCanvas
        {
            get
            {
                return GetFromStore<bool>(() => AnyExistingSelectionOnCanvas);
            }

            set
            {
                SetToStore<bool>(() => AnyExistingSelectionOnCanvas, value);
                // Without a selection only the all-shapes entry is appended; with one, the
                // scan-area entry is appended as well. FilterSelectionType is not re-evaluated
                // here, so EnableAddToExisting reflects this value only after the next scope
                // assignment.
                if (!value)
                    FilterSelectionTypes.Add("All Shape Selection");
                else
                {
                    FilterSelectionTypes.Add("All Shape Selection");
                    FilterSelectionTypes.Add("Filter Selection In Scan Area");
                }

            }
        }
        /// <summary>
        /// Select or InverseSelect, kept in step with ApplyAsSelect by that property's setter.
        /// </summary>
        public FilterApplyAs FilterApplyAs
        {
            get
            {
                return GetFromStore<FilterApplyAs>(() => FilterApplyAs);
            }

            set
            {
                SetToStore<FilterApplyAs>(() => FilterApplyAs, value);
            }
        }
        public bool ApplyAsSelect
        {
            get
            {
                return GetFromStore<bool>(() => ApplyAsSelect);
            }
            set
            {
                SetToStore<bool>(() => ApplyAsSelect, value);
                // A false value maps to InverseSelect. The preview is requested after
                // FilterApplyAs is updated, so the listener sees the new mode.
                if (value)
                {
                    this.FilterApplyAs = FilterApplyAs.Select;
                }
                else
                {
                    this.FilterApplyAs = FilterApplyAs.InverseSelect;
                }
                    
                UpdatePreview();
            }
        }
        /// <summary>
        /// Only stored; FilterApplyAs follows ApplyAsSelect, not this property.
        /// </summary>
        public bool ApplyAsInverseSelect
        {
            get
            {
                return GetFromStore<bool>(() => ApplyAsInverseSelect);
            }
            set
            {
                SetToStore<bool>(() => ApplyAsInverseSelect, value);
            }
        }
        public bool EnableProperties
        {
            get
            {
                return GetFromStore<bool>(() => EnableProperties);
            }
            set
            {
                // The old value is captured before storing, so a preview is requested only when
                // the flag actually changes.
                bool torgV = this.EnableProperties;
                SetToStore<bool>(() => EnableProperties, value);
                // Disabling properties also disables regex and, through EnableUseRegEx, clears
                // UseRegEx. Enabling turns regex on only for Barcode or AlignRefMark shapes
                // filtered on their Barcode property; in every other case EnableUseRegEx keeps its
                // current value.
                if (!EnableProperties)
                {
                    this.EnableUseRegEx = false;
                }
                else
                {
                    if (this.SelectedShape == "Barcode" || this.SelectedShape == "AlignRefMark")
                    {
                        if (this.PropertyName == "Barcode")
                        {
                            this.EnableUseRegEx = true;
                        }
                    }
                }
                if (torgV != value)
                {
                    UpdatePreview();
                }
            }
        }
        public bool AddToExistingSelection
        {
            get
            {
                return GetFromStore<bool>(() => AddToExistingSelection);
            }
            set
            {
                SetToStore<bool>(() => AddToExistingSelection, value);
            }
        }

        public bool UseRegEx
        {
            get
            {
                return GetFromStore<bool>(() => UseRegEx);
            }

            set
            {
                // Every change requests a preview, including the forced false that comes from
                // EnableUseRegEx.
                SetToStore<bool>(() => UseRegEx, value);
                UpdatePreview();
            }
        }
        public bool EnableUseRegEx
        {
            get
            {
                return GetFromStore<bool>(() => EnableUseRegEx);
            }

            set
            {
                SetToStore<bool>(() => EnableUseRegEx, value);
                // Turning the checkbox off also clears UseRegEx, which raises a preview request.
                // Turning it on leaves UseRegEx as it was.
                if (!EnableUseRegEx)
                {
                    this.UseRegEx = false;
                }
            }
        }
        public int MatchingShapeCount
        {
            get
            {
                return GetFromStore<int>(() => MatchingShapeCount);
            }
            set
            {
                // Only stored here; the list constructor starts it at -1.
                SetToStore<int>(() => MatchingShapeCount, value);
            }
        }
        public bool EnableShapeTypeCombo
        {
            get
            {
                return GetFromStore<bool>(() => EnableShapeTypeCombo);
            }
            set
            {
                SetToStore<bool>(() => EnableShapeTypeCombo, value);
            }
        }

        public bool EnableAddToExisting
        {
            get
            {
                return GetFromStore<bool>(() => EnableAddToExisting);
            }
            set
            {
                SetToStore<bool>(() => EnableAddToExisting, value);
            }
        }
        /// <summary>
        /// Backed by the shapes field rather than the property store; the setter replaces the list
        /// reference.
        /// </summary>
        public List<string> ShapeTypes
        {
            get
            {
                return shapes;
            }

            set
            {
                shapes = value;
            }
        }
        public List<string> FilterSelectionTypes
        {
            get
            {
                return FilterSelectionTypeList;
            }

            set
            {
                FilterSelectionTypeList = value;
            }
        }
        /// <summary>
        /// Holds one of the operator list fields by reference, or a fresh one-entry list for Region
        /// and Hatch, so the combo shows exactly that list's entries.
        /// </summary>
        public List<string> OperatorTypes
        {
            get
            {
                return GetFromStore<List<string>>(() => OperatorTypes);
            }

            set
            {
                SetToStore<List<string>>(() => OperatorTypes, value);
            }
        }
        /// <summary>
        /// Field-backed. ShapeTypeOperatorUpdate puts this same list into OperatorTypes in layer
        /// mode.
        /// </summary>
        public List<string> LayerOperatorTypeList
        {
            get
            {
                return layerOperators;
            }

            set
            {
                layerOperators = value;
            }
        }
        public string SelectedShape
        {
            get
            {
                return GetFromStore<string>(() => SelectedShape);
            }

            set
            {
                SetToStore<string>(() => SelectedShape, value);
                // The shape is stored first, because ExecuteCurrentShapeSelectionLogic reads
                // SelectedShape to choose its branch.
                ExecuteCurrentShapeSelectionLogic();
            }
        }
        public List<String> PropertyNames
        {
            get
            {
                return GetFromStore<List<string>>(() => PropertyNames);
            }

            set
            {
                SetToStore<List<string>>(() => PropertyNames, value);
            }
        }
        public List<String> BoolValueTypes
        {
            get
            {
                return GetFromStore<List<string>>(() => BoolValueTypes);
            }

            set
            {
                SetToStore<List<string>>(() => BoolValueTypes, value);
            }
        }

        public string SelectedOperatorType
        {
            get
            {
                return GetFromStore<string>(() => SelectedOperatorType);
            }

            set
            {
                SetToStore<string>(() => SelectedOperatorType, value);
                // Each operator change requests a preview. The shape and property logic set this
                // several times in a row, so a single shape change raises several requests.
                UpdatePreview();
            }
        }
        public string SelectedBoolTypeString
        {
            get
            {
                return GetFromStore<string>(() => SelectedBoolTypeString);
            }

            set
            {
                SetToStore<string>(() => SelectedBoolTypeString, value);
                // The bool choice for Region's LayerType is only stored here; the preview listener
                // reads it.
                UpdatePreview();
            }
        }
        public string EnteredTextValue
        {
            get
            {
                return GetFromStore<string>(() => EnteredTextValue);
            }

            set
            {
                SetToStore<string>(() => EnteredTextValue, value);
                // The text editor value for Barcode, AlignRefMark, GroupBlock and Type properties.
                // Every change, including defaults written by the shape logic, requests a preview.
                UpdatePreview();
            }
        }

        public float EnteredFloatValue
        {
            get
            {
                return GetFromStore<float>(() => EnteredFloatValue);
            }

            set
            {
                SetToStore<float>(() => EnteredFloatValue, value);
                UpdatePreview();
            }
        }
        /// <summary>
        /// Stored and read as float. ApplyIntValue compares and assigns its int through the
        /// implicit int-to-float conversion.
        /// </summary>
        public float EnteredIntValue
        {
            get
            {
                return GetFromStore<float>(() => EnteredIntValue);
            }

            set
            {
                SetToStore<float>(() => EnteredIntValue, value);
                UpdatePreview();
            }
        }
        /// <summary>
        /// Upper bound for the float editor; FloatMinMaxValue writes this and MinFloatValueAllowed
        /// together.
        /// </summary>
        public float MaxFloatValueAllowed
        {
            get
            {
                return GetFromStore<float>(() => MaxFloatValueAllowed);
            }

            set
            {
                SetToStore<float>(() => MaxFloatValueAllowed, value);
            }
        }
        public float MinFloatValueAllowed
        {
            get
            {
                return GetFromStore<float>(() => MinFloatValueAllowed);
            }

            set
            {
                SetToStore<float>(() => MinFloatValueAllowed, value);
            }
        }

        /// <summary>
        /// Gives the float editor a delegate to OnFloatValueChanged; each get creates a new
        /// delegate instance for the same method.
        /// </summary>
        public Action<InputValidationArgs<float>> FloatValueChangedCommand
        {
            get
            {
                return OnFloatValueChanged;
            }
        }
        /// <summary>
        /// args.Value must hold a value, since reading Value of an empty nullable throws
        /// InvalidOperationException. The value is stored only when it differs, so re-entering the
        /// current value raises no preview.
        /// </summary>
        private void ApplyFloatValue(InputValidationArgs<float> args)
        {
            float num;
            float? nullable;
            nullable = args.Value;
            num = nullable.Value;
            if ((this.EnteredFloatValue != num))
            {
                this.EnteredFloatValue = num;
            }
        }

        public Action<InputValidationArgs<int>> IntValueChangedCommand
        {
            get
            {
                return OnIntValueChanged;
            }
        }

        /// <summary>
        /// Same rule as ApplyFloatValue: an empty args.Value throws. An entered 3 against a stored
        /// 3.0f compares equal after conversion, so nothing is stored and no preview is raised.
        /// </summary>
        private void ApplyIntValue(InputValidationArgs<int> args)
        {
            int num;
            int? nullable;
            nullable = args.Value;
            num = nullable.Value;
            if ((this.EnteredIntValue != num))
            {
                this.EnteredIntValue = num;
            }
        }
        /// <summary>
        /// Visibility of the text editor. In WPF, Hidden keeps the control's layout space, unlike
        /// Collapsed.
        /// </summary>
        public System.Windows.Visibility TextValueInputVisibility
        {
            get
            {
                return GetFromStore<System.Windows.Visibility>(() => TextValueInputVisibility);
            }

            set
            {
                SetToStore<System.Windows.Visibility>(() => TextValueInputVisibility, value);
            }
        }
        public System.Windows.Visibility FloatValueInputVisibility
        {
            get
            {
                return GetFromStore<System.Windows.Visibility>(() => FloatValueInputVisibility);
            }

            set
            {
                SetToStore<System.Windows.Visibility>(() => FloatValueInputVisibility, value);
            }
        }
        public System.Windows.Visibility BoolValueInputVisibility
        {
            get
            {
                return GetFromStore<System.Windows.Visibility>(() => BoolValueInputVisibility);
            }

            set
            {
                SetToStore<System.Windows.Visibility>(() => BoolValueInputVisibility, value);
            }
        }
        public System.Windows.Visibility IntValueInputVisibility
        {
            get
            {
                return GetFromStore<System.Windows.Visibility>(() => IntValueInputVisibility);
            }

            set
            {
                SetToStore<System.Windows.Visibility>(() => IntValueInputVisibility, value);
            }
        }
        public string PropertyName
        {
            set
            {
                SetToStore<string>(() => PropertyName, value);
                // A null name is stored but skips PropertyNameToValues and the preview, so the
                // operator list and editors keep their previous state.
                if(value != null)
                {
                    // Values are recomputed before the preview, so the listener sees the new
                    // operator and editor state.
                    PropertyNameToValues();
                    UpdatePreview();
                }
                
            }
            get
            {
                return GetFromStore<string>(() => PropertyName);
            }
        }

        #endregion
        #region Public methods
        /// <summary>
        /// Switches between layer mode and shape mode. Layer mode offers only LayerName with
        /// EqualTo and NotEqualTo, hides every value editor, clears the text, disables regex and
        /// locks the shape combo, then requests a preview and returns. Otherwise the combo is
        /// unlocked and the current shape's branch is reapplied.
        /// </summary>
        private void ShapeTypeOperatorUpdate()
        {
            if (this.LayerTypeSelect)
            {
                this.PropertyNames = layerTypeList;
                // Setting PropertyName runs PropertyNameToValues, whose default branch briefly
                // sets lineType and Operator. The next two lines replace those with the layer
                // operators.
                this.PropertyName = "LayerName";
                this.OperatorTypes = layerOperators;
                this.SelectedOperatorType = "EqualTo";
                this.FloatValueInputVisibility = Visibility.Hidden;
                this.TextValueInputVisibility = Visibility.Hidden;
                this.BoolValueInputVisibility = Visibility.Hidden;
                this.IntValueInputVisibility = Visibility.Hidden;
                this.EnteredTextValue = "";
                this.EnableUseRegEx = false;
                this.EnableShapeTypeCombo = false;
                UpdatePreview();
                return;
            }

            this.EnableShapeTypeCombo = true;
            ExecuteCurrentShapeSelectionLogic();
        }
        /// <summary>
        /// Applies the per-shape defaults chosen by SelectedShape. Each branch sets PropertyNames
        /// and PropertyName first; the PropertyName setter already runs PropertyNameToValues and a
        /// preview, and the branch's later assignments then win. A shape name with no case, or
        /// null, changes nothing and requests no preview from here.
        /// </summary>
        private void ExecuteCurrentShapeSelectionLogic()
        {
            // A fresh one-entry operator list is built on every call; only the Region and Hatch
            // branches use it.
            List<string> strs = new List<string>();
            strs.Add("NotEqualTo");
            string selectedShape = this.SelectedShape;
            switch (selectedShape)
            {
                case "GroupBlock":
                    {
                        this.PropertyNames = group;
                        this.PropertyName = "Type";
                        this.OperatorTypes = scanOperators;
                        this.SelectedOperatorType = "TypeIs";
                        this.FloatValueInputVisibility = Visibility.Hidden;
                        this.TextValueInputVisibility = Visibility.Visible;
                        this.BoolValueInputVisibility = Visibility.Hidden;
                        this.IntValueInputVisibility = Visibility.Hidden;
                        this.EnteredTextValue = "ScanTool";
                        // Locks the property choice after the Type, TypeIs and ScanTool defaults
                        // are set. EnableProperties raises a preview only if it was true before.
                        this.EnableProperties = false;
                        break;
                    }
                case "AlignRefMark":
                    {
                        this.PropertyNames = alignp;
                        this.PropertyName = "Barcode";
                        this.OperatorTypes = alignOperators;
                        this.SelectedOperatorType = "EqualTo";
                        this.FloatValueInputVisibility = Visibility.Hidden;
                        this.TextValueInputVisibility = Visibility.Visible;
                        this.BoolValueInputVisibility = Visibility.Hidden;
                        this.IntValueInputVisibility = Visibility.Hidden;
                        // The EnableProperties false assignment below sets EnableUseRegEx back to
                        // false, so this branch ends with regex disabled.
                        this.EnableUseRegEx = true;
                        this.EnteredTextValue = "[!U]";
                        this.EnableProperties = false;
                        break;
                    }
                case "Line":
                    {
                        this.PropertyNames = linep;
                        this.PropertyName = "Type";
                        this.OperatorTypes = lineType;
                        this.SelectedOperatorType = "Operator";
                        this.FloatValueInputVisibility = Visibility.Hidden;
                        this.TextValueInputVisibility = Visibility.Hidden;
                        this.BoolValueInputVisibility = Visibility.Hidden;
                        this.IntValueInputVisibility = Visibility.Hidden;
                        // The numeric editor stays hidden; only the stored value is reset to 0,
                        // which also requests a preview.
                        this.EnteredFloatValue = 0;
                        this.EnableProperties = true;
                        break;
                    }
                case "Arc":
                    {
                        this.PropertyNames = arcp;
                        this.PropertyName = "Layer";
                        this.OperatorTypes = lineType;
                        this.SelectedOperatorType = "Operator";
                        this.FloatValueInputVisibility = Visibility.Hidden;
                        this.TextValueInputVisibility = Visibility.Hidden;
                        this.BoolValueInputVisibility = Visibility.Hidden;
                        this.IntValueInputVisibility = Visibility.Hidden;
                        this.EnteredFloatValue = 0;
                        this.EnableProperties = true;
                        break;
                    }
                case "Circle":
                    {
                        this.PropertyNames = circlep;
                        this.PropertyName = "Layer";
                        this.OperatorTypes = lineType;
                        this.SelectedOperatorType = "Operator";
                        this.FloatValueInputVisibility = Visibility.Hidden;
                        this.TextValueInputVisibility = Visibility.Hidden;
                        this.BoolValueInputVisibility = Visibility.Hidden;
                        this.IntValueInputVisibility = Visibility.Hidden;
                        this.EnteredFloatValue = 0;
                        this.EnableProperties = true;
                        break;
                    }
                case "Rectangle":
                    {
                        this.PropertyNames = rectp;
                        this.PropertyName = "AID";
                        this.OperatorTypes = lineType;
                        this.SelectedOperatorType = "Operator";
                        this.FloatValueInputVisibility = Visibility.Hidden;
                        this.TextValueInputVisibility = Visibility.Hidden;
                        this.BoolValueInputVisibility = Visibility.Hidden;
                        this.IntValueInputVisibility = Visibility.Hidden;
                        this.EnteredFloatValue = 0;
                        this.EnableProperties = true;
                        break;
                    }
                case "Polygon":
                    {
                        this.PropertyNames = polyp;
                        this.PropertyName = "Layer2";
                        this.OperatorTypes = lineType;
                        this.SelectedOperatorType = "Operator";
                        this.FloatValueInputVisibility = Visibility.Hidden;
                        this.TextValueInputVisibility = Visibility.Hidden;
                        this.BoolValueInputVisibility = Visibility.Hidden;
                        this.IntValueInputVisibility = Visibility.Hidden;
                        this.EnteredFloatValue = 0;
                        this.EnableProperties = true;
                        break;
                    }
                // Reached only when the list constructor's caller supplies Ellipse; the default
                // shape list does not include it.
                case "Ellipse":
                    {
                        this.PropertyNames = ellipsep;
                        this.PropertyName = "Layer2";
                        this.OperatorTypes = lineType;
                        this.SelectedOperatorType = "Operator";
                        this.FloatValueInputVisibility = Visibility.Hidden;
                        this.TextValueInputVisibility = Visibility.Hidden;
                        this.BoolValueInputVisibility = Visibility.Hidden;
                        this.IntValueInputVisibility = Visibility.Hidden;
                        this.EnteredFloatValue = 0;
                        this.EnableProperties = true;
                        break;
                    }
                case "Polyline":
                    {
                        this.PropertyNames = pline;
                        this.PropertyName = "PointCount";
                        this.OperatorTypes = lineType;
                        this.SelectedOperatorType = "Operator";
                        this.FloatValueInputVisibility = Visibility.Hidden;
                        this.TextValueInputVisibility = Visibility.Hidden;
                        this.BoolValueInputVisibility = Visibility.Hidden;
                        this.IntValueInputVisibility = Visibility.Hidden;
                        this.EnteredFloatValue = 0;
                        this.EnableProperties = true;
                        break;
                    }
                case "Spiral":
                    {
                        this.PropertyNames = spiralp;
                        this.PropertyName = "Layer2";
                        this.OperatorTypes = lineType;
                        this.SelectedOperatorType = "Operator";
                        this.FloatValueInputVisibility = Visibility.Hidden;
                        this.TextValueInputVisibility = Visibility.Hidden;
                        this.BoolValueInputVisibility = Visibility.Hidden;
                        this.IntValueInputVisibility = Visibility.Hidden;
                        this.EnteredFloatValue = 0;
                        this.EnableProperties = true;
                        break;
                    }
                // Setting PropertyName to LayerType first runs PropertyNameToValues, which shows
                // the bool editor. This branch then sets BoolValueInputVisibility to Hidden, and
                // that later value is what remains.
                case "Region":
                    {
                        this.PropertyNames = region;
                        this.PropertyName = "LayerType";
                        this.OperatorTypes = strs;
                        this.SelectedOperatorType = "NotEqualTo";
                        this.BoolValueTypes = boolValues;
                        this.SelectedBoolTypeString = "FALSE";
                        this.TextValueInputVisibility = Visibility.Hidden;
                        this.FloatValueInputVisibility = Visibility.Hidden;
                        this.BoolValueInputVisibility = Visibility.Hidden;
                        this.IntValueInputVisibility = Visibility.Hidden;
                        this.EnableProperties = false;
                        break;
                    }
                // PropertyNameToValues does nothing for LayerType outside Region, so these
                // assignments alone set up Hatch.
                case "Hatch":
                    {
                        this.PropertyNames = hatchp;
                        this.PropertyName = "LayerType";
                        this.OperatorTypes = strs;
                        this.SelectedOperatorType = "NotEqualTo";
                        this.BoolValueTypes = boolValues;
                        this.SelectedBoolTypeString = "FALSE";
                        this.TextValueInputVisibility = Visibility.Hidden;
                        this.FloatValueInputVisibility = Visibility.Hidden;
                        this.BoolValueInputVisibility = Visibility.Hidden;
                        this.IntValueInputVisibility = Visibility.Hidden;
                        this.EnableProperties = false;
                        break;
                    }
                case "ScanFigure":
                    {
                        this.PropertyNames = scanType;
                        this.PropertyName = "AID";
                        this.OperatorTypes = lineType;
                        this.SelectedOperatorType = "Operator";
                        this.FloatValueInputVisibility = Visibility.Hidden;
                        this.TextValueInputVisibility = Visibility.Hidden;
                        this.BoolValueInputVisibility = Visibility.Hidden;
                        this.IntValueInputVisibility = Visibility.Hidden;
                        this.EnteredFloatValue = 0;
                        this.EnableProperties = false;
                        break;
                    }
                case "Barcode":
                    {
                        this.PropertyNames = barcode;
                        this.PropertyName = "Barcode";
                        // The PropertyName setter has already run the same supplementary logic for
                        // Barcode; this call applies it again. EnableProperties false then
                        // disables regex, as in the AlignRefMark branch.
                        this.ExecuteShapeSelectionSupplementaryLogic();
                        this.EnableProperties = false;
                        break;
                    }
                case "Text":
                    {
                        this.PropertyNames = text;
                        this.PropertyName = "Layer2";
                        this.OperatorTypes = lineType;
                        this.SelectedOperatorType = "Operator";
                        this.FloatValueInputVisibility = Visibility.Hidden;
                        this.TextValueInputVisibility = Visibility.Hidden;
                        this.BoolValueInputVisibility = Visibility.Hidden;
                        this.IntValueInputVisibility = Visibility.Hidden;
                        this.EnteredFloatValue = 0;
                        // Text keeps the lineType defaults but locks the property choice.
                        this.EnableProperties = false;
                        break;
                    }
                // Either path requests exactly one preview. Turning EnableProperties from true to
                // false raises it through that setter, and when it is already false the explicit
                // call does.
                case "Image":
                    {
                        if (this.EnableProperties)
                        {
                            this.EnableProperties = false;
                            break;
                        }
                        UpdatePreview();
                        break;
                    }
            }
        }
        /// <summary>
        /// Chooses operators and editor from PropertyName for Barcode-type properties. A Barcode
        /// property gets the text operators, a visible text editor with the default pattern and
        /// regex enabled. Any other property gets the numeric operators, with every editor hidden,
        /// the float value reset and regex disabled.
        /// </summary>
        private void ExecuteShapeSelectionSupplementaryLogic()
        {
            if (this.PropertyName == "Barcode")
            {
                this.OperatorTypes = text1;
                this.SelectedOperatorType = "EqualTo";
                this.FloatValueInputVisibility = Visibility.Hidden;
                this.TextValueInputVisibility = Visibility.Visible;
                this.IntValueInputVisibility = Visibility.Hidden;
                this.BoolValueInputVisibility = Visibility.Hidden;
                this.EnteredTextValue = "[!U]";
                this.EnableUseRegEx = true;
            }
            else
            {
                this.OperatorTypes = numericOperators;
                this.SelectedOperatorType = "Operator";
                this.FloatValueInputVisibility = Visibility.Hidden;
                this.TextValueInputVisibility = Visibility.Hidden;
                this.IntValueInputVisibility = Visibility.Hidden;
                this.BoolValueInputVisibility = Visibility.Hidden;
                this.EnteredFloatValue = 0;
                this.EnableUseRegEx = false;
            }
        }
        /// <summary>
        /// Derives operators and value editor from PropertyName together with SelectedShape. Radius
        /// and LayerType act only for Region; Type is set up differently for GroupBlock, Barcode
        /// and other shapes; Barcode defers to ExecuteShapeSelectionSupplementaryLogic; any other
        /// name gets lineType with all editors hidden. For example, Circle with Location(X(mm))
        /// falls to the default branch and ends on Operator with no editor shown.
        /// </summary>
        private void PropertyNameToValues()
        {
            string propertyName = this.PropertyName;
            if (!(propertyName == "Radius"))
            {
                if (propertyName == "LayerType")
                {
                    if (this.SelectedShape == "Region")
                    {
                        // A new one-entry list is built each time, so Region's bool comparison
                        // offers NotEqualTo only.
                        List<string> boolOperators = new List<string>();
                        boolOperators.Add("NotEqualTo");
                        this.OperatorTypes = boolOperators;
                        this.SelectedOperatorType = "NotEqualTo";
                        this.BoolValueTypes = boolValues;
                        this.SelectedBoolTypeString = "FALSE";
                        this.FloatValueInputVisibility = Visibility.Hidden;
                        this.TextValueInputVisibility = Visibility.Hidden;
                        this.BoolValueInputVisibility = Visibility.Visible;
                        this.IntValueInputVisibility = Visibility.Hidden;
                    }
                }
                else if (propertyName == "Type")
                {
                    if (this.SelectedShape == "GroupBlock")
                    {
                        this.OperatorTypes = scanOperators;
                        this.SelectedOperatorType = "TypeIs";
                        this.FloatValueInputVisibility = Visibility.Hidden;
                        this.TextValueInputVisibility = Visibility.Visible;
                        this.BoolValueInputVisibility = Visibility.Hidden;
                        this.IntValueInputVisibility = Visibility.Hidden;
                        this.EnteredTextValue = "ScanTool";
                    }
                    else if (this.SelectedShape == "Barcode")
                    {
                        // Barcode's Type uses numericOperators but shows the text editor, while
                        // the float value is reset to 0.
                        this.OperatorTypes = numericOperators;
                        this.SelectedOperatorType = "Operator";
                        this.FloatValueInputVisibility = Visibility.Hidden;
                        this.TextValueInputVisibility = Visibility.Visible;
                        this.BoolValueInputVisibility = Visibility.Hidden;
                        this.IntValueInputVisibility = Visibility.Hidden;
                        this.EnteredFloatValue = 0;
                    }
                    else
                    {
                        this.OperatorTypes = lineType;
                        this.SelectedOperatorType = "Operator";
                        this.FloatValueInputVisibility = Visibility.Hidden;
                        this.TextValueInputVisibility = Visibility.Visible;
                        this.BoolValueInputVisibility = Visibility.Hidden;
                        this.IntValueInputVisibility = Visibility.Hidden;
                        this.EnteredFloatValue = 0;
                    }
                    // Every Type branch ends with regex disabled.
                    this.EnableUseRegEx = false;
                }
                else if (propertyName == "Barcode")
                {
                    this.ExecuteShapeSelectionSupplementaryLogic();
                    // Returns early, because the supplementary logic sets EnableUseRegEx itself.
                    return;
                }
                else
                {
                    // Default for any other property name, such as Layer, AID or Width: lineType
                    // starting on Operator, all editors hidden and regex off.
                    this.OperatorTypes = lineType;
                    this.SelectedOperatorType = "Operator";
                    this.FloatValueInputVisibility = Visibility.Hidden;
                    this.TextValueInputVisibility = Visibility.Hidden;
                    this.BoolValueInputVisibility = Visibility.Hidden;
                    this.IntValueInputVisibility = Visibility.Hidden;
                    this.EnteredFloatValue = 0;
                    this.EnableUseRegEx = false;
                }
            }
            else if (this.SelectedShape == "Region")
            {
                // Reached only for Radius on a Region: the text editor is shown with 0. Radius on
                // any other shape changes nothing.
                this.OperatorTypes = lineType;
                this.SelectedOperatorType = "Operator";
                this.FloatValueInputVisibility = Visibility.Hidden;
                this.TextValueInputVisibility = Visibility.Visible;
                this.BoolValueInputVisibility = Visibility.Hidden;
                this.IntValueInputVisibility = Visibility.Hidden;
                this.EnteredTextValue = "0";
            }
        }
        /// <summary>
        /// Public, so callers can request a preview without changing a property. It does nothing
        /// when no handler is attached.
        /// </summary>
        public void UpdatePreview()
        {
            if (this.PreviewRequested != null)
            {
                this.PreviewRequested.Invoke(this, new EventArgs());
            }
        }

        /// <summary>
        /// Target of FloatValueChangedCommand; forwards the editor's arguments to ApplyFloatValue.
        /// </summary>
        private void OnFloatValueChanged(InputValidationArgs<float> args)
        {
            this.ApplyFloatValue(args);
        }
        /// <summary>
        /// Target of IntValueChangedCommand; forwards the editor's arguments to ApplyIntValue.
        /// </summary>
        private void OnIntValueChanged(InputValidationArgs<int> args)
        {
            this.ApplyIntValue(args);
        }
    }
        #endregion

}
