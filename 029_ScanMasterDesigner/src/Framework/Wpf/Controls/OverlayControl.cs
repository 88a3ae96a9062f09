/*
 * A content control that holds, besides its normal content, an overlay content and an overlay
 * template, and shows or hides the overlay through the IsOverlayShown flag. A change to the flag
 * passes through a static property-changed callback to a virtual instance method, which moves the
 * control into the OverlayShown or OverlayNotShown visual state. The control template must define
 * both states in the GroupOverlayVisualStatus group for anything visible to happen. OverlayContent
 * and OverlayControlTemplate only hold what the template presents as the overlay.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;
using System.Windows.Controls.Primitives;

namespace ScanMasterDesigner.Framework.Wpf.Controls
{
    [TemplateVisualState(GroupName = "GroupOverlayVisualStatus", Name = "OverlayNotShown")]
    [TemplateVisualState(GroupName = "GroupOverlayVisualStatus", Name = "OverlayShown")]
    public class OverlayControl : ContentControl
    {
        public static readonly DependencyProperty OverlayControlTemplateProperty;
        public static readonly DependencyProperty OverlayContentProperty;

        public static readonly DependencyProperty IsOverlayShownProperty;

        public OverlayControl()
        {
        }

        public DataTemplate OverlayControlTemplate
        {
            get
            {
                return (DataTemplate)GetValue(OverlayControlTemplateProperty);
            }
            set
            {
                SetValue(OverlayControlTemplateProperty, value);
            }
        }

        public object OverlayContent
        {
            get
            {
                return GetValue(OverlayContentProperty);
            }
            set
            {
                SetValue(OverlayContentProperty, value);
            }
        }

        public bool IsOverlayShown
        {
            get
            {
                return (bool)GetValue(IsOverlayShownProperty);
            }
            set
            {
                SetValue(IsOverlayShownProperty, value);
            }
        }

        static OverlayControl()
        {
            OverlayControlTemplateProperty = DependencyProperty.Register("OverlayControlTemplate", typeof(DataTemplate), typeof(OverlayControl), new UIPropertyMetadata(null));
            OverlayContentProperty = DependencyProperty.Register("OverlayContent", typeof(object), typeof(OverlayControl), new UIPropertyMetadata(null));

            // The flag defaults to false, and the callback fires only on an actual change of
            // value, so setting false on a new control does not call GoToState.
            IsOverlayShownProperty = DependencyProperty.Register("IsOverlayShown", typeof(bool), typeof(OverlayControl),
              new PropertyMetadata(false, OnIsOverlayShownChanged));

            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(OverlayControl), new FrameworkPropertyMetadata(typeof(OverlayControl)));
        }

        private static void OnIsOverlayShownChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {

            ((OverlayControl)d).OnIsOverlayShownChanged(e);

        }

        /// <summary>
        /// Subclasses that override this should call the base method; otherwise the visual state
        /// stops following the flag.
        /// </summary>
        protected virtual void OnIsOverlayShownChanged(DependencyPropertyChangedEventArgs e)
        {
            Kick();
        }

        private void Kick()
        {
            // Passing true plays any transitions the template defines between the two states.
            VisualStateManager.GoToState(this, IsOverlayShown ? "OverlayShown" : "OverlayNotShown", true);
        }

    }
}
