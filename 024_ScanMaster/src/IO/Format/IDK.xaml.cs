using System.Windows.Controls;

namespace IO.Format
{
    internal partial class IDK : System.Windows.Window
    {
        /// <summary>
        /// The window binds to the given JDK instance as its DataContext.
        /// </summary>
        public IDK(JDK dataContext)
        {
            InitializeComponent();
            this.DataContext = dataContext;
        }
    }
}
