/*
 * Describes one font include: a node number, the file name and the font kind, with the inherited
 * IncludeType fixed to Font so code holding a plain include node can tell what kind it is.
 */
using Ixtador.Conversion.Files.Resources;

namespace Ixtador.Conversion.Files.Readers.Gcm
{
    class FontNode : IncludeNode
    {
        FontIncludeType fontType;
        public FontIncludeType FontType
        {
            get
            {
                return fontType;
            }

            set
            {
                fontType = value;
            }
        }

        public FontNode(int nodeNumber, string fileName, FontIncludeType fontType)
        {
            this.NodeNumber = nodeNumber;
            this.FileName = fileName;
            this.FontType = fontType;
            this.IncludeType = IncludeType.Font;
        }
    }
}
