using System.Globalization;

namespace Ixtador.Framework.Language
{
    /// <summary>
    /// The client's current language: the UI culture's text conventions (reading direction).
    /// </summary>
    public sealed class Languages
    {
        public static Languages Instance { get; } = new Languages();

        public TextInfo CurrentLanguage => CultureInfo.CurrentUICulture.TextInfo;
    }
}
