namespace A
{
    /// <summary>
    /// The view of the wizard editor BQJ: its wizard's current page with Back, Next and Finish.
    /// </summary>
    internal partial class RMJ : System.Windows.Controls.UserControl
    {
        public RMJ()
        {
            InitializeComponent();
        }
    }
}
