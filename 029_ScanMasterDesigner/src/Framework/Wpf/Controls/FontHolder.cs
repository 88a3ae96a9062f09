/*
 * Pairs a font file name with an icon URI and a text color, both chosen from the name's extension.
 * The constructor that takes a name sets all three values once. The parameterless constructor
 * leaves every field null.
 */
using System;
using System.IO;

namespace ScanMasterDesigner.Framework.Wpf.Controls
{
	public class FontHolder
    {
        private string _fontName;
        private Uri _fontIconUri;
        private string _fontTextColor;

        public FontHolder(string fontName)
        {
            FontName = fontName;

            // Path.GetExtension keeps the leading dot, so "a.ttf" yields ".ttf". Equals compares
            // ordinally and case-sensitively, so an extension that differs only in case reaches
            // the last branch.
            string extension = Path.GetExtension(fontName);
            if (extension.Equals(A.Resources.OvfFontExtension))
            {
                FontIconUri = new Uri(@"pack://application:,,,/ScanMasterDesigner.Framework;component/EmbeddedResources/AllIcons/Ovf16.png", UriKind.RelativeOrAbsolute);
                FontTextColor = "black";
            }
            else if (extension.Equals(A.Resources.HershyFontExtension))
            {
                FontIconUri = new Uri(@"pack://application:,,,/ScanMasterDesigner.Framework;component/EmbeddedResources/AllIcons/Hershy16.png", UriKind.RelativeOrAbsolute);
                FontTextColor = "black";
            }
            else
            {
                // Any other extension, including none, gets this icon and white text.
                FontIconUri = new Uri(@"pack://application:,,,/ScanMasterDesigner.Framework;component/EmbeddedResources/AllIcons/Truetype16.png", UriKind.RelativeOrAbsolute);
                FontTextColor = "white";
            }
        }
        public FontHolder() { }

        public string FontName
        {
            get { return _fontName; }
            set { _fontName = value; }
        }


        public Uri FontIconUri
        { 
            get { return _fontIconUri; } 
            private set { _fontIconUri = value; }
        }

        public string FontTextColor
        { 
            get { return _fontTextColor; } 
            private set { _fontTextColor = value; }
        }
    }
}
