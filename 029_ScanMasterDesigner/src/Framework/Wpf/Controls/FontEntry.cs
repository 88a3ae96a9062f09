/*
 * Pairs a font name with its FontEntryType so that font lists can show, sort and preview it. Icon
 * maps the type to one of three relative image URIs. PreviewImage hands the whole entry to
 * FontPreviewRenderer. ToString yields the name for display, and CompareTo orders entries by name.
 * Name and type are fixed at construction, because both setters are private.
 */
namespace ScanMasterDesigner.Framework.Wpf.Controls
{
    using System;
    using System.Linq.Expressions;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Controls.Ribbon;
    using System.Windows.Interactivity;
    using System.Windows.Media.Imaging;
    using DevComponents.DotNetBar;
    using Ixtador.Framework;
    using ScanMaster.Data;
    using ScanMasterDesigner.Framework.Wpf.Controls;
    using ScanMasterDesigner.Framework.Wpf.Controls.Ribbon;

    public class FontEntry : IComparable
    {
        public FontEntry(string name, FontEntryType fontEntryType)
        {
            this.Name = name;
            this.FontEntryType = fontEntryType;
        }

        private string m_name;

        public string Name { get { return m_name; } private set { m_name = value; } }

        private FontEntryType m_entryType;

        public FontEntryType FontEntryType { get { return m_entryType; } private set { m_entryType = value; } }

        /// <summary>
        /// Shared static URIs, one for each recognised font type, resolved relative to the
        /// application.
        /// </summary>
        private readonly static Uri m_OVFIcon = new Uri("/Images/Icons/format-text-italic.png", UriKind.Relative);
        private readonly static Uri m_TTFIcon = new Uri("/Images/Icons/format-font-size-more.png", UriKind.Relative);
        private readonly static Uri m_HFIcon = new Uri("/Images/Icons/format-text-bold.png", UriKind.Relative);

        public Uri Icon
        {
            get
            {
                // Starts from the TrueType icon, so a FontEntryType value that no case below
                // matches still returns the TrueType icon.
                Uri icon = m_TTFIcon;
                switch (FontEntryType)
                {
                    case FontEntryType.TrueType: icon = m_TTFIcon; break;
                    case FontEntryType.Ovf: icon = m_OVFIcon; break;
                    case FontEntryType.Hershey: icon = m_HFIcon; break;
                }
                return icon;
            }
        }

        public BitmapSource PreviewImage
        {
            // Calls the renderer on every read; the entry itself stores no image.
            get { return FontPreviewRenderer.GetFontPreview(this); }
        }

        public override string ToString()
        {
            return this.Name;
        }

        #region IComparable Members

        public int CompareTo(object obj)
        {
            // Expects obj to be another FontEntry; names are compared with the invariant culture,
            // so the order does not depend on the user's locale.
            var entry = obj as FontEntry;
            return String.Compare(this.Name, entry.Name, StringComparison.InvariantCulture);
        }

        #endregion
    }
}
