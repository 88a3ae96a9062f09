using Ixtador.Conversion.Files.Misc;
using Ixtador.Conversion.Files.Readers.PS.Pdf.Fonts;

namespace Ixtador.Conversion.Files.Readers.PS.Pdf
{
    /// <summary>
    /// Snapshot of the text state of a PDF string whose font is missing, kept so that the string
    /// can be laid out once a substitute font is known.
    /// </summary>
    internal sealed class TextProperties
    {
        private LoadedFont loadFont;
        private FontPropertyType fontProp;
        private PdfFontFileType pdfFontFileType;
        private double charSpace;
        private double fontSize;
        private string fontTagName;
        private double horizontalScale;
        private double leading;
        private int rendering;
        private double rise;
        private double wordSpace;
        private double fontOriginalSize;
        private bool isStartTextObject;
        private TransformationMatrix lineMatrix;
        private TransformationMatrix textMatrix;
        private TransformationMatrix graphicMatrix;

        public LoadedFont LoadFont { get { return loadFont; } set { loadFont = value; } }
        public FontPropertyType FontProp { get { return fontProp; } set { fontProp = value; } }
        public PdfFontFileType PdfFontFileType { get { return pdfFontFileType; } set { pdfFontFileType = value; } }
        public double CharSpace { get { return charSpace; } set { charSpace = value; } }
        public double FontSize { get { return fontSize; } set { fontSize = value; } }
        public string FontTagName { get { return fontTagName; } set { fontTagName = value; } }
        public double HorizontalScale { get { return horizontalScale; } set { horizontalScale = value; } }
        public double Leading { get { return leading; } set { leading = value; } }
        public int Rendering { get { return rendering; } set { rendering = value; } }
        public double Rise { get { return rise; } set { rise = value; } }
        public double WordSpace { get { return wordSpace; } set { wordSpace = value; } }
        public double FontOriginalSize { get { return fontOriginalSize; } set { fontOriginalSize = value; } }
        public bool IsStartTextObject { get { return isStartTextObject; } set { isStartTextObject = value; } }

        public TransformationMatrix LineMatrix { get { return lineMatrix; } }
        public TransformationMatrix TextMatrix { get { return textMatrix; } }
        public TransformationMatrix GraphicMatrix { get { return graphicMatrix; } }

        public void SetPdfLineMatrix(float a, float b, float c, float d, float e, float f)
        {
            lineMatrix = new TransformationMatrix(a, b, c, d, e, f);
        }

        public void SetPdfTextMatrix(float a, float b, float c, float d, float e, float f)
        {
            textMatrix = new TransformationMatrix(a, b, c, d, e, f);
        }

        public void SetPdfGraphicMatrix(float a, float b, float c, float d, float e, float f)
        {
            graphicMatrix = new TransformationMatrix(a, b, c, d, e, f);
        }
    }
}
