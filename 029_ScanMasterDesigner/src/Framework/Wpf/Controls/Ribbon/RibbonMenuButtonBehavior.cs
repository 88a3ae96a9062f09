/*
 * Lets XAML switch a RibbonMenuButton behaviour on or off through the attached IsEnabled property.
 * When the value becomes true and no such behaviour is present, the change handler adds a
 * RibbonMenuButtonBehavior to the element's Interaction behaviors. When the value becomes false,
 * it removes the existing one. While attached, the behaviour listens for DropDownOpened and uses
 * reflection to set MenuBase's non-public ControlIsOpen property to true.
 */
namespace ScanMasterDesigner.Framework.Wpf.Controls.Ribbon
{
    using System;
    using System.Reflection;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Ribbon;
    using System.Windows.Interactivity;
    using System.Linq;
    using System.Windows.Controls.Primitives;

    public class RibbonMenuButtonBehavior : BehaviorBase<RibbonMenuButton>
    {
        public RibbonMenuButtonBehavior()
        {

        }

        public static readonly DependencyProperty IsEnabledProperty = DependencyProperty.RegisterAttached(
            "IsEnabled", typeof(bool), typeof(RibbonMenuButtonBehavior),
            new FrameworkPropertyMetadata(false, OnIsEnabledChanged));

        public static bool GetIsEnabled(DependencyObject dp)
        {
            return (bool) dp.GetValue(IsEnabledProperty);
        }

        public static void SetIsEnabled(DependencyObject dp, bool value)
        {
            dp.SetValue(IsEnabledProperty, value);
        }

        private static void OnIsEnabledChanged(DependencyObject dp, DependencyPropertyChangedEventArgs e)
        {
            var target = dp as UIElement;
            // Elements that are not UIElements are ignored.
            if (target == null)
                return;

            var behaviors = System.Windows.Interactivity.Interaction.GetBehaviors(target);
            // Only the first behaviour of this type is checked, and one is added only when none
            // exists, so this path never adds a second one.
            var sb = behaviors.OfType<RibbonMenuButtonBehavior>().FirstOrDefault();

            if (!(bool) e.NewValue && sb != null)
                behaviors.Remove(sb);

            else if ((bool) e.NewValue && sb == null)
            {
                behaviors.Add(new RibbonMenuButtonBehavior());
            }
        }

        protected override void Initialize()
        {
            this.AssociatedObject.DropDownOpened += AssociatedObject_DropDownOpened;
        }

        void AssociatedObject_DropDownOpened(object sender, EventArgs e)
        {
            var p = typeof(MenuBase).GetProperty("ControlIsOpen", BindingFlags.NonPublic | BindingFlags.Instance);
            // Reflection reaches a member that MenuBase does not expose publicly; it is set on the
            // button each time the drop-down opens.
            p.SetValue(base.AssociatedObject, true, null);
        }

        protected override void Uninitialize()
        {
            // Unhooks the handler that Initialize added, so a removed behaviour no longer reacts
            // to the button opening.
            this.AssociatedObject.DropDownOpened -= AssociatedObject_DropDownOpened;
        }
    }
}
