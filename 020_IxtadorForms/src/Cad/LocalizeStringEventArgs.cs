/*
 * Event data pairing a lookup key with its localized text. A handler can overwrite LocalizedString
 * to supply the translation.
 */
namespace Ixtador.Forms.Cad
{
    using System;

    public class LocalizeStringEventArgs : EventArgs
    {
        private string key;
        private string localizedString;

        /// <summary>
        /// Both values are stored exactly as given, including null.
        /// </summary>
        public LocalizeStringEventArgs(string key, string localizedValue)
        {
            this.key = key;
            this.localizedString = localizedValue;
        }

        public string Key
        {
            get { return key; }
            set { this.key = value; }
        }

        public string LocalizedString
        {
            get { return localizedString; }
            set { this.localizedString = value; }
        }
    }
}
