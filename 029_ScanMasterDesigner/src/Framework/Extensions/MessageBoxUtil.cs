/*
 * Wraps MessageBox.Show so every dialog shows the application name as its caption and follows the
 * UI culture's reading direction. The public ShowError, ShowQuestion, ShowWarning and ShowInfo
 * overloads fix the icon and use Button1 as default unless given one, then funnel into the private
 * Show. Error, Info and most Warning overloads show a single OK button. Overloads taking arguments
 * first run the message through Format with the current culture. The returned DialogResult tells
 * the caller which button closed the box.
 */
using System.Globalization;
using System.Windows.Forms;
using Ixtador.Framework;
using ScanMasterDesigner.Framework.Properties;

namespace ScanMasterDesigner.Framework.Extensions
{
    /// <summary>
    /// Helper class that gets the appropriate text, caption, buttons, icon, and default button. The class 
    /// takes advantage of the MessageBox overloaded function Show( text, caption, buttons, icon, defaultButton ).
    /// </summary>
    public static class MessageBoxUtil
    {
        #region Properties

        /// <summary>
        /// Yields no options for left-to-right UI cultures; for a right-to-left culture such as
        /// Arabic, text is right aligned and read right to left, so the same calls serve both.
        /// </summary>
        private static MessageBoxOptions Options
        {
            get
            {
                // We have to return a different set of options depending on the UI culture.
                if ( !CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft )
                    return 0;

                return MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading;
            }
        }

        #endregion Properties

        #region Methods

        private static string Format( string format, params object[] args )
        {
            // The current culture makes numbers and dates follow user settings; e.g. "{0:N1}" with
            // 1234.5 gives "1,234.5" under en-US. Literal braces in the message must be doubled or
            // the call throws FormatException.
            return string.Format( CultureInfo.CurrentCulture, format, args );
        }

        private static DialogResult Show( string text, MessageBoxButtons buttons,
            MessageBoxIcon icon, MessageBoxDefaultButton defaultButton )
        {
            return MessageBox.Show( text, ApplicationInformation.ApplicationName, buttons, icon, defaultButton, Options );
        }

        /// <summary>
        /// A call such as ShowError(text) with no extra arguments binds here rather than to the
        /// params overload, so the text is shown literally and braces need no escaping; it also
        /// works as text.ShowError().
        /// </summary>
        public static DialogResult ShowError( this string message )
        {
            return Show( message, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1 );
        }

        public static DialogResult ShowError( string message, params object[] args )
        {
            return Show( Format( message, args ), MessageBoxButtons.OK, MessageBoxIcon.Error,
                MessageBoxDefaultButton.Button1 );
        }

        public static DialogResult ShowQuestion( string message, MessageBoxButtons buttons )
        {
            return Show( message, buttons, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1 );
        }

        public static DialogResult ShowQuestion( string message, MessageBoxButtons buttons,
            MessageBoxDefaultButton defaultButton, params object[] args )
        {
            // Binds to the overload taking a default button rather than a params one, because C#
            // prefers an overload usable without expanding params.
            return ShowQuestion( Format( message, args ), buttons, defaultButton );
        }

        public static DialogResult ShowQuestion( string message, MessageBoxButtons buttons,
            MessageBoxDefaultButton defaultButton )
        {
            return Show( message, buttons, MessageBoxIcon.Question, defaultButton );
        }

        public static DialogResult ShowQuestion( string message, MessageBoxButtons buttons, params object[] args )
        {
            return Show( Format( message, args ), buttons, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1 );
        }

        public static DialogResult ShowWarning( string message )
        {
            return Show( message, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1 );
        }

        public static DialogResult ShowWarning( string message, params object[] args )
        {
            return Show( Format( message, args ), MessageBoxButtons.OK, MessageBoxIcon.Warning,
                MessageBoxDefaultButton.Button1 );
        }

        public static DialogResult ShowWarning( string message, MessageBoxButtons buttons,
            MessageBoxDefaultButton defaultButton )
        {
            return Show( message, buttons, MessageBoxIcon.Warning, defaultButton );
        }

        public static DialogResult ShowInfo( string message )
        {
            return Show( message, MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1 );
        }

        public static DialogResult ShowInfo( string message, params object[] args )
        {
            return Show( Format( message, args ), MessageBoxButtons.OK, MessageBoxIcon.Information,
                MessageBoxDefaultButton.Button1 );
        }

        #endregion Methods
    }
}
