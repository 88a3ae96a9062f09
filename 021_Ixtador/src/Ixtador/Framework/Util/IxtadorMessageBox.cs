using System.Windows.Forms;

namespace Ixtador.Framework.Util
{
    /// <summary>
    /// The caption of the framework's message boxes.
    /// </summary>
    public static class IxtadorMessageBox
    {
        /// <summary>
        /// The running program's product name.
        /// </summary>
        public static string DefaultSolfwareTitle
        {
            get { return Application.ProductName; }
        }
    }
}
