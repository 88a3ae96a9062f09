using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using ScanMaster.PropertyViewer.ViewModel.Shapes2D;
using ScanMasterDesigner.Framework.UsersAndGroups;
using ScanMasterDesigner.Framework.Wpf;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Util;

namespace ScanMaster.PropertyViewer.ViewModel.PropertyPages2D
{
    /// <summary>
    /// This class is designed as a general VM class to work as a base class for all Text 2D shape VM classes. 
    /// When more text type shapes are to be added to 2D, the very first properties (Associativity, Start offset, Alignment) 
    /// are likely to be common for all VM classes. Hence this class derives from TwoDShapePropertyPage class and implements those common
    /// properties (Note: Other common properties will be part of the same). 
    /// When more text type shapes are to be added to the 2D, its VM class will derive from this class and will expose its specific text properties only. 
    /// </summary>
    internal class TextShape2DPropertyPageVM : TwoDShapePropertyPageVM
    {
        public TextShape2DPropertyPageVM(ObservableCollection<Shape2DViewModel> shapes, IShape2DPropertyPageService pageService)
            : base(shapes, pageService)
        {
            // Locked or undetermined lock state (null) starts the associativity option disabled.
            IsAssociativityEnabled = IsLockedShapes is not true;
            RaisePropertyChanged(() => IsAssociativityEnabled);
        }

        /// <summary>
        /// Offset of the text starting point from the shape reference position
        /// </summary>
        public float? StartOffset
        {
            get
            {
                return GetFloatPropertyValue((basicShape) => (basicShape as IxtadorPathText).StartOffset);
            }
            set
            {
                if (value != null)
                {
                    // The offset must pass location validation before any shape is changed; an
                    // invalid value is silently dropped.
                    if (ValidateLocationProperty((float)value))
                    {
                        if (SetFloatPropertyValue((basicShape, v) => (basicShape as IxtadorPathText).StartOffset = v, (float)value, true))
                        {
                            SetToStore(() => StartOffset, value);
                            // Offset, associativity, alignment and direction move the text start,
                            // so the reference position shown in the UI is refreshed after each.
                            UpdateReferencePositionUI();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Text shape's Elevation value is always fixed
        /// </summary>
        public float? Elevation
        {
            get
            {
                // Elevation lives in the shape's Extender under ElevationName rather than on
                // IxtadorPathText itself.
                return GetFloatPropertyValue((basicShape) => (basicShape as IxtadorPathText).Extender.GetProperty<float>(ElevationName));
            }
            set
            {
                if (value != null)
                {
                    if (ValidateLocationProperty((float)value))

                    {
                        if (SetFloatPropertyValue((basicShape, v) => (basicShape as IxtadorPathText).Extender.SetProperty(ElevationName, v), (float)value, true))

                        {
                            SetToStore(() => Elevation, value);
                        }
                    }
                }
            }
        }

        public float? DotDuration
        {
            get
            {
                // Dot duration is stored as an int of milliseconds; the setter truncates the
                // float, so 2.7 is stored as 2.
                return GetFloatPropertyValue((basicShape) => (basicShape as IxtadorPathText).Extender.GetProperty<int>(DotDurationMSName));
            }
            set
            {
                if (value != null)
                {
                    if (SetFloatPropertyValue((basicShape, v) => (basicShape as IxtadorPathText).Extender.SetProperty(DotDurationMSName, (int)v), (float)value, true))
                        SetToStore(() => DotDuration, value);
                }
            }
        }

        /// <summary>
        /// true, if its associated to nerby path shape.
        /// </summary>
        public bool? Associative
        {
            get
            {
                bool? associativity = GetBoolPropertyValue((basicShape) => (basicShape as IxtadorPathText).Associativity);

                //If some reason if any of the 2D path is locked, enabling its associativity will not convert PathText geometry to the FixedSourcePath soon after. 
                //So, No point in going into deep nest of recursion, hence Show IsAssociativityEnabled = false ( which is IsReadOnly for UI) as is
                if (associativity != null)
                {
                    // Only a false associativity re-enables the option here; true or a mixed
                    // (null) selection leave IsAssociativityEnabled unchanged.
                    if (associativity == false)
                    {
                        IsAssociativityEnabled = true;
                        RaisePropertyChanged(() => IsAssociativityEnabled);
                    }
                }

                return associativity;
            }
            set
            {
                if (SetBoolPropertyValue((basicShape, v) => (basicShape as IxtadorPathText).Associativity = v, value, true))
                {
                    SetToStore(() => Associative, value);

                    // Raised explicitly so the getter runs again and can re-enable
                    // IsAssociativityEnabled.
                    RaisePropertyChanged(() => Associative);

                    UpdateReferencePositionUI();
                }
            }
        }

        /// <summary>
        /// Text align option with respect to start offset from the shape reference position
        /// </summary>
        public PathTextAlign? Alignment
        {
            get
            {
                return GetEnumPropertyValue<PathTextAlign>((basicShape) => (basicShape as IxtadorPathText).TextAlign);
            }
            set
            {
                if (value != null)
                {
                    // Changing alignment invalidates loaded data so the text layout is rebuilt
                    // with the new alignment.
                    if (SetEnumPropertyValue((basicShape, v) =>
                    {
                        (basicShape as IxtadorPathText).TextAlign = v;
                        (basicShape as IxtadorPathText).InvalidateLoadedData();
                    }, (PathTextAlign)value, true))
                    {
                        SetToStore(() => Alignment, value);
                        UpdateReferencePositionUI();
                    }
                }
            }
        }

        /// <summary>
        /// Text direction any direction other than horizontal with respect to start offset from the shape reference position
        /// </summary>
        public PathTextDirection? Direction
        {
            get
            {
                return GetEnumPropertyValue<PathTextDirection>((basicShape) => (basicShape as IxtadorPathText).TextDirection);
            }
            set
            {
                if (value != null)
                {
                    if (SetEnumPropertyValue((basicShape, v) =>
                    {
                        (basicShape as IxtadorPathText).TextDirection = v;
                        (basicShape as IxtadorPathText).InvalidateLoadedData();
                    }, (PathTextDirection)value, true))
                    {
                        SetToStore(() => Direction, value);
                        UpdateReferencePositionUI();
                    }
                }
            }
        }

        public bool IsAssociativityEnabled
        {
            get
            {
                return GetFromStore(() => IsAssociativityEnabled);
            }
            set
            {
                // The stored flag is true only if requested true, the user may modify geometric
                // properties, and no selected shape is locked; setting true can still store false.
                SetToStore(() => IsAssociativityEnabled, (value == true) &&
                                    UserManager.IsFeatureAllowed(RuleMatrix.DesignCanvasRule.ModifyProperties.GemetricProperty) &&
                                    IsLockedShapes == false);
            }
        }

        public DelegateCommand EditText
        {
            get
            {
                // A new command is created on each read; it can execute only while
                // IsTextShapeTextEditable holds.
                return new DelegateCommand(() => EditTextProperty(), () => IsTextShapeTextEditable);
            }
        }

        public virtual IEnumerable<PathTextAlign> AlignmentItems
        {
            get
            {
                // Until some how we find how to bind Enum members to elements in WPF list BOX, This is to 
                // fill manually the items to the list
                return Enum.GetValues(typeof(PathTextAlign)).Cast<PathTextAlign>();
            }
        }

        public float StartOffsetMaximum
        {
            get
            {
                return StartOffsetMaximumLinearFunc();
            }
        }

        public virtual float StartOffsetMinimum
        {
            get
            {
                return 0;
            }
        }

        public override bool IsTextShapeTextEditable
        {
            get
            {
                // Text editing needs the text-property permission, no locked shapes, and exactly
                // one selected shape.
                return UserManager.IsFeatureAllowed(RuleMatrix.DesignCanvasRule.ModifyProperties.TextShapeTextProperty) && 
                    IsLockedShapes == false && ShapeList.Count == 1;
            }
        }

        private void EditTextProperty()
        {
            Shape2DPropertyPageService.ShowShapeEditDialog();
        }

        /// <summary>
        /// Returns the shortest path length among the selected shapes, so one offset fits every
        /// selected path; with paths of 40 and 25 the maximum is 25. With no shapes it stays
        /// float.MaxValue.
        /// </summary>
        private float StartOffsetMaximumLinearFunc()
        {
            float length = float.MaxValue;

            foreach (var shape in ShapeList)
            {
                // Assumes every selected shape is a IxtadorPathText; any other shape type makes the
                // cast null.
                float pathLength = PathTextUtil.FindLengthOfShape((shape.Shape as IxtadorPathText).Path);
                if (pathLength < length)
                {
                    length = pathLength;
                }
            }

            return length;
        }
    }

}
