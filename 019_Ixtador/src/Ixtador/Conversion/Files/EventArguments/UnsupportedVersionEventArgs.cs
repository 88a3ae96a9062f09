/*
 * Event data that carries a file version string, a sequence of version strings and two flags, both
 * of which start as true. Anyone can change ContinueReading. CanContinueReading is read-only
 * outside this assembly and changes only through SetCanContinueReading.
 */
using System;
using System.Collections.Generic;

namespace Ixtador.Conversion.Files.EventArguments
{
    public class UnsupportedVersionEventArgs : EventArgs
    {
        private bool canContinueReading;
        private bool continueReading;
        private IEnumerable<string> supportedVersions;
        private string fileVersion;

        /// <summary>
        /// Both flags start as true. SupportedVersions and FileVersion stay null until something
        /// assigns them.
        /// </summary>
        public UnsupportedVersionEventArgs()
        {
            this.continueReading = true;
            this.canContinueReading = true;
        }

        public bool ContinueReading
        {
            get { return this.continueReading; }
            set { this.continueReading = value; }
        }

        public IEnumerable<string> SupportedVersions
        {
            get { return this.supportedVersions; }
            set { this.supportedVersions = value; }
        }

        public string FileVersion
        {
            get { return this.fileVersion; }
            set { this.fileVersion = value; }
        }

        public bool CanContinueReading
        {
            get { return canContinueReading; }
        }

        /// <summary>
        /// This method is internal, so only code in this assembly can change CanContinueReading. It
        /// leaves ContinueReading untouched, so the two flags can hold different values.
        /// </summary>
        internal void SetCanContinueReading(bool canContinueReading)
        {
            this.canContinueReading = canContinueReading;
        }
    }
}
