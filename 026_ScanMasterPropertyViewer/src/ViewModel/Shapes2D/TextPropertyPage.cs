/*
 * Serves as the view model for a property page that edits text shapes. Each public property reads
 * or writes one value across the target shapes through the base Get/Set helpers. It passes them
 * private per-shape accessors that cast each shape to IxtadorText. After the base helper reports a
 * successful apply, a setter records the value with SetToStore and then calls
 * UpdateReferencePositionUI. The oblique angle is edited in degrees but kept on the shape as an
 * ItalicAngle in radians, corrected for the shape's ScaleX/ScaleY ratio.
 */
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Util;
using ScanMasterDesigner.Framework.Wpf.Controls.Docking;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace ScanMaster.PropertyViewer.ViewModel.Shapes2D
{
    [DataTemplateView(typeof(View.Shapes2D.TextPropertyPage))]
    internal class TextPropertyPage : ScanMaster.PropertyViewer.ViewModel.PropertyPages2D.TextShapePropertyPageVM
    {
        #region [ Constructor ]

        public TextPropertyPage(
                        ObservableCollection<Shape2DViewModel> targetCollection,
                        IShape2DPropertyPageService shape2DPropertyPageService)
                            : base(targetCollection, shape2DPropertyPageService)
        {
        }

        #endregion // [ Constructor ]
        #region [ public Prperties members ]

        /// <summary>
        /// Get or sets ObliqueAngle
        /// </summary>
        public float? ObliqueAngle
        {
            get
            {
                return GetFloatPropertyValue(GetObliqueAngle);
            }
            set
            {
                if (value == null)
                    return;

                // An angle that fails validation is dropped before any shape is changed.
                if (ValidateAngleProperty(value.Value) == false)
                    return;

                if (SetFloatPropertyValue(
                            SetObliqueAngle,
                            value.Value, false) == false)
                {
                    return;
                }

                // Storing and refreshing run only after the apply succeeded, so a rejected value
                // leaves both the store and the reference position display untouched.
                SetToStore(() => this.ObliqueAngle, value);

                UpdateReferencePositionUI();
            }
        }

        /// <summary>
        /// Static degree bounds for the oblique angle, at plus and minus a right angle.
        /// </summary>
        public static float ObliqueAngleMaximum => 90;

        public static float ObliqueAngleMinimum => -90;

        /// <summary>
        /// Get or sets WordWrap
        /// </summary>
        public bool? WordWrap
        {
            get
            {
                return GetBoolPropertyValue(GetWordWrap);
            }
            set
            {
                // Unlike the other setters, null is not filtered here: the nullable value goes to
                // the base helper unchanged, with true as the flag where the others pass false.
                if(SetBoolPropertyValue(
                            SetWordWrap,
                            value, true))
                {
                    SetToStore(() => this.WordWrap, value);

                    UpdateReferencePositionUI();
                }
            }
        }

        public TextVerticalAlign? VerticalAlignment
        {
            get
            {
                return GetEnumPropertyValue<TextVerticalAlign>(GetVerticalAlignment);
            }
            set
            {
                if (value == null)
                    return;

                // Storing and refreshing happen only when the base helper reports the alignment
                // was applied.
                if (SetEnumPropertyValue<TextVerticalAlign>(SetVerticalAlignment,
                            value.Value, false))
                {
                    SetToStore(() => this.VerticalAlignment, value);

                    UpdateReferencePositionUI();
                }
            }
        }

        public TextHorizontalAlign? HorizontalAlignment
        {
            get
            {
                return GetEnumPropertyValue<TextHorizontalAlign>(GetHorizontalAlignment);
            }
            set
            {
                if (value == null)
                    return;

                if (SetEnumPropertyValue<TextHorizontalAlign>(SetHorizontalAlignment,
                            value.Value, false))
                {
                    SetToStore(() => this.HorizontalAlignment, value);

                    UpdateReferencePositionUI();
                }
            }
        }

        #endregion // [ public Prperties members ]
        #region [ public static Properties members ]

        public static IEnumerable<TextVerticalAlign> VerticalAlignmentItems
        {
            // Enum.GetValues lists every declared member, so the choices follow the enum without a
            // hand-kept list.
            get { return Enum.GetValues(typeof(TextVerticalAlign)).Cast<TextVerticalAlign>(); }
        }

        public static IEnumerable<TextHorizontalAlign> HorizontalAlignmentItems
        {
            get { return Enum.GetValues(typeof(TextHorizontalAlign)).Cast<TextHorizontalAlign>(); }
        }
        #endregion // [ public static Properties members ]
        #region [ private Methods members ]

        /// <summary>
        /// The accessors assume each target is a IxtadorText; any other shape makes the cast yield
        /// null.
        /// </summary>
        private void SetWordWrap(IxtadorShape shape, bool value)
        {
            (shape as IxtadorText).WordWrap = value;
        }

        private bool GetWordWrap(IxtadorShape shape)
        {
            return (shape as IxtadorText).WordWrap;
        }

        private void SetObliqueAngle(IxtadorShape shape, float degreeValue)
        {
            // Degrees to radians, for example 45 becomes about 0.7854.
            double radianAngle = (double)(degreeValue * Math.PI / 180);
            IxtadorText text = shape as IxtadorText;
            // Rescales the slant so it looks right after the shape's non-uniform scale: stored =
            // atan(ScaleY/ScaleX · tan(requested)). With ScaleX 2, ScaleY 1 and 45 degrees, tan
            // gives 1, times 0.5 is 0.5, and atan gives about 0.4636 rad.
            text.ItalicAngle = (float)Math.Atan((double)text.ScaleY / text.ScaleX * Math.Tan(radianAngle));
        }

        private float GetObliqueAngle(IxtadorShape shape)
        {
            IxtadorText text = shape as IxtadorText;
            float radian = text.ItalicAngle;
            // Inverts the setter's correction: atan(ScaleX/ScaleY · tan(ItalicAngle)). Tracing
            // 0.4636 rad with ScaleX 2 and ScaleY 1 gives tan 0.5, times 2 is 1, so the result is
            // 45 degrees again.
            radian = (float)Math.Atan((double)text.ScaleX / text.ScaleY * Math.Tan(radian));

            // atan already returns a value between −90 and 90 degrees, so the % 360 leaves it and
            // its sign unchanged.
            return (float)((radian * 180 / Math.PI) % 360);
        }

        private void SetHorizontalAlignment(IxtadorShape shape, TextHorizontalAlign value)
        {
            (shape as IxtadorText).HorizontalAlign = value;
        }

        private TextHorizontalAlign GetHorizontalAlignment(IxtadorShape shape)
        {
            return (shape as IxtadorText).HorizontalAlign;
        }

        private void SetVerticalAlignment(IxtadorShape shape, TextVerticalAlign value)
        {
            (shape as IxtadorText).VerticalAlign = value;
        }

        private TextVerticalAlign GetVerticalAlignment(IxtadorShape shape)
        {
            return (shape as IxtadorText).VerticalAlign;
        }

        #endregion // [ private Methods members ]
        #region [ Overriden members ]

        /// <summary>
        /// When this override runs, the view is told to re-read ObliqueAngle, whose degree value
        /// depends on the shapes' ScaleX and ScaleY as well as ItalicAngle.
        /// </summary>
        protected override void ScaleFactorN8()
        {
            RaisePropertyChanged(() => ObliqueAngle);
        }

        #endregion // [ Overriden members ]
    }
}
