namespace ScanMaster.View
{
    using System.Windows;
    using System.Windows.Forms.Integration;

    /// <summary>
    /// Lets a view bind the WinForms control a WindowsFormsHost shows (the 3D viewer of the 3D
    /// editors, the user and role editor of the preferences), as the host's Child cannot be bound.
    /// </summary>
    public static class WindowsFormsHostChild
    {
        public static readonly DependencyProperty ControlProperty = DependencyProperty.RegisterAttached(
            "Control", typeof(System.Windows.Forms.Control), typeof(WindowsFormsHostChild), new PropertyMetadata(null, OnControlChanged));

        public static System.Windows.Forms.Control GetControl(DependencyObject host)
        {
            return (System.Windows.Forms.Control)host.GetValue(ControlProperty);
        }

        public static void SetControl(DependencyObject host, System.Windows.Forms.Control value)
        {
            host.SetValue(ControlProperty, value);
        }

        private static void OnControlChanged(DependencyObject host, DependencyPropertyChangedEventArgs e)
        {
            ((WindowsFormsHost)host).Child = (System.Windows.Forms.Control)e.NewValue;
        }
    }
}
