using System.Globalization;

namespace Ixtador.Framework.Util
{
    /// <summary>
    /// The culture of the client, taken when the program starts; formatting with it does not
    /// follow later changes of a thread's culture.
    /// </summary>
    public static class ClientCultureInfo
    {
        private static CultureInfo culture = CultureInfo.CurrentCulture;

        public static CultureInfo Culture
        {
            get
            {
                return culture;
            }

            set
            {
                culture = value;
            }
        }
    }
}
