/*
 * Holds fixed settings for a helix fill. The gap is read once at construction and cached in
 * helixGap, while the pattern, style, corner style and smoothing flag are looked up again on every
 * get.
 */
using A;
namespace ScanMaster.Internal
{
    internal class HelixFillProperties
    {
        private float helixGap;

        public HelixFillProperties()
        {
            this.helixGap = EncryptedNumbers.GetFloat(38055);
        }

        public string Pattern
        {
            get { return EncryptedStrings.Get(184270); }
        }

        public float Helix_Gap
        {
            get { return this.helixGap; }
        }

        public string Style
        {
            get { return EncryptedStrings.Get(184281); }
        }

        public string Corner_Style
        {
            get { return EncryptedStrings.Get(184304); }
        }

        public bool Is_Apply_Smoothing
        {
            // Any nonzero stored integer reads as true.
            get { return EncryptedNumbers.GetInt(38051) != 0; }
        }
    }
}
