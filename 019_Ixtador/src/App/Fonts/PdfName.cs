using System;
using Ixtador.Conversion.Files.Readers.PS;
using Ixtador.Conversion.Files.Readers.PS.Pdf;

namespace App.Fonts
{
    internal sealed class PdfName : PdfObject
    {
        string _name;

        public PdfName(string value)
        {
            _name = value;
            TypeOfPdfObject = PdfObjectType.Name;
        }

        /// <summary>
        /// Gets the _name.
        /// </summary>
        /// <value>The _name.</value>
        public string Text
        {
            get
            {
                return _name;
            }
        }

        /// <summary>
        /// Reads a name object starting at the specified index.
        /// </summary>
        /// <param name="cData">The raw data to read.</param>
        /// <param name="beginIndex">The starting index within the buffer for read operations.</param>
        /// <param name="charsRead">The number of characters read.</param>
        /// <returns>The name read.</returns>
        public static PdfName ReadName(char[] cData,int beginIndex,out int charsRead)
        {
            // beginIndex points just past '/'. A '#' followed by two hex digits adds the character
            // they encode, so "A#20B" reads as "A B".
            bool isHex = false;
            string hexConvNum = string.Empty;
            int convNumIndex = 0;
            bool isValidText = false;
            int keyTextIndex = beginIndex;
            string keyText = string.Empty;

            do
            {
                char currentCh;
                bool isValidTextForName;
                //get the next character
                currentCh = cData[keyTextIndex++];

                //check for valid text
                isValidTextForName = IsValidNameText(currentCh, ref isValidText);

                //check for hex values
                if (currentCh == '#')
                {
                    //found a #
                    isHex = true;
                    
                }// if (currentCh == '#')
                else if (isHex)
                {
                    //following # look for two digits
                    if (convNumIndex <= 1)
                    {
                        // The two characters after '#' are not checked here; Convert.ToInt32
                        // throws FormatException on a non-hex digit.
                        hexConvNum = hexConvNum + currentCh;
                        convNumIndex++;

                        //when there are two convert to byte
                        if (convNumIndex == 2)
                        {
                            int convertedValue;
                            char key;

                            convNumIndex = 0;

                            //convert to string and add to key
                            convertedValue = Convert.ToInt32(hexConvNum, 16);
                            // Two hex digits give a value from 0 to 255, so the result is one
                            // char.
                            key = (char)convertedValue;
                            keyText = keyText + key;

                            hexConvNum = string.Empty;
                            isHex = false;
                        }//(convNumIndex == 2)
                    }
                }
                else
                {
                    // This branch is reached only outside a '#' escape, so '#' never ends a name,
                    // even though IsValidNameText rejects it.
                    if (!isValidTextForName)
                    {
                        break;
                    }
                    keyText = keyText + currentCh;
                }

            } while (keyTextIndex < cData.Length);

            // For "/Type " read from index 1, the space at index 5 stops the loop with
            // keyTextIndex 6, giving 4. A caller at index 0 then steps on to the space.
            charsRead = keyTextIndex - beginIndex-1;
            PdfName nameRef = new PdfName(keyText);

            return nameRef;
        }

        public override string ToString()
        {
            return _name.ToString();
        }

        /// <summary>
        /// Accepts digits (48–57), ASCII letters (65–90, 97–122) and _ - + , . ; any other
        /// character ends a name. isValidText is set true only for digits.
        /// </summary>
        private static bool IsValidNameText(char ch,ref bool isValidText)
		{
            isValidText = false;
			bool isValidTextForName=false;
			
            if(ch>47 && ch<58)
			{
				isValidText=true;
				isValidTextForName=true;
			}
			else if(ch>64 && ch<91)
			{
				isValidTextForName=true;
			}
			else if(ch>96 && ch<123)
			{
				isValidTextForName=true;
			}
			else if(ch=='_')
			{
				isValidTextForName=true;
			}
			else if(ch=='-')
			{
				isValidTextForName=true;
			}
			else if(ch=='+')
			{
				isValidTextForName=true;
			}
			else if(ch==',')
			{
				isValidTextForName=true;
			}
            if (ch == '.')
            {
                isValidTextForName = true;
            }


            return isValidTextForName;
		}
    }
}
