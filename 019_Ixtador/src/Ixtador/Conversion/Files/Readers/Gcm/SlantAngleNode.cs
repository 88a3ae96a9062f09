/*
 * Pairs a font number with its slant angle; the number is fixed at construction and only the angle
 * can change. Because this is a struct, a node read from a list is a copy, and changing its angle
 * leaves the stored node unchanged.
 */
namespace Ixtador.Conversion.Files.Readers.Gcm
{
    /*
     * Slant angle of a font with number value fontNo
     */
    struct SlantAngleNode
    {
        int fontNo;
        float slantAngle;
        public int FontNo
        {
            get
            {
                return fontNo;
            }
        }

        public float SlantAngle
        {
            get
            {
                return slantAngle;
            }

            set
            {
                slantAngle = value;
            }
        }

        public SlantAngleNode(int fontNo, float slantANgle)
        {
            this.fontNo = fontNo;
            this.slantAngle = slantANgle;
        }
    }
}
