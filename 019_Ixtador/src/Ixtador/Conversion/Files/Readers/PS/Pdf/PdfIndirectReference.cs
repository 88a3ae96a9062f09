/*
 * Represents a PDF indirect reference as an object number and a generation number, parses it from
 * text in two ways and gives it value equality. The char array parser reads backwards from the end
 * of the buffer, while the string parser splits on spaces from the front; PdfObject.CreateObject
 * uses the string form. Equals and GetHashCode let references act as set or table keys, as in the
 * visited set of PageTreeReader.FindPage.
 */
using System;

namespace Ixtador.Conversion.Files.Readers.PS.Pdf
{
    public sealed class PdfIndirectReference : PdfObject
    {
        #region Members
        private int _objectNumber;
        private int _generationNumber;
        
        #endregion


        public PdfIndirectReference(int objNo, int gen)
            : base(Ixtador.Conversion.Files.Readers.PS.PdfObjectType.IndirectReference)
        {
            this._objectNumber = objNo;
            this._generationNumber = gen;
        }

        public int Number
        {
            get
            {
                return this._objectNumber;
            }
        }

        public int Generation
        {
            get
            {
                return this._generationNumber;
            }
        }

        /// <summary>
        /// Scans cData backwards. Trailing spaces are skipped, and the last other character must be
        /// 'R', or the scan stops and null is returned. The two space-separated tokens before it
        /// fill objectData[1] (generation) and then objectData[0] (number). Example "12 0 R": "0"
        /// is stored when the space before it is reached, and "12" is still pending when the scan
        /// runs off the start. The block after the loop stores it and sets i to 0, giving 12 0 and
        /// charLength 6.
        /// </summary>
        public static PdfIndirectReference ReadIndirectReference(char[] cData, out int charLength)
        {
            PdfIndirectReference indirectRef = null;

            string[] objectData = new string[3];
            bool readNum = false;
            string value = string.Empty;
            int index = 1;
            int i;

            for (i = cData.Length - 1; i >= 0; i-- )
            {
                char currChar = cData[i];

                if (readNum)
                {
                    // Any non-space character is collected, so a token such as "a" reaches
                    // Convert.ToInt32, which throws FormatException.
                    if (currChar != ' ')
                    {
                        value = currChar.ToString(System.Globalization.CultureInfo.InvariantCulture) + value;
                    }
                    else if (!string.IsNullOrEmpty(value))
                    {

                        objectData[index--] = value;

                        if (index < 0)
                        {
                            break;
                        }

                        value = string.Empty;
                    }
                }
                else
                {
                    if (currChar != ' ')
                    {
                        if (currChar != 'R')
                        {
                            break;
                        }

                        readNum = true;
                    }
                }


            }//for (int i = cData.Length - 1; i >= 0; i-- )

            if (i < 0 && index == 0 && !string.IsNullOrEmpty(value))
            {
                objectData[index--] = value;
                i = 0;
            }

            if (index < 0)
            {
                int number = Convert.ToInt32(objectData[0], System.Globalization.CultureInfo.InvariantCulture);
                int generation = Convert.ToInt32(objectData[1], System.Globalization.CultureInfo.InvariantCulture);

                indirectRef = new PdfIndirectReference(number, generation);
            }

            // Counts from the position where the scan stopped to the end of the buffer.
            charLength = cData.Length - i;

            return indirectRef;
        }

        /// <summary>
        /// Trims outer spaces and splits on single spaces. At least three parts are needed, the
        /// third must equal PdfConstant.PDF_RENDERING_RESULT_REF, and extra parts are ignored.
        /// Split keeps empty entries, so a doubled space as in "12  0 R" makes the third part "0"
        /// and shifts the rest one place.
        /// </summary>
        public static PdfIndirectReference ReadIndirectReference(string value)
        {
            char[] separtors = new char[] { ' ' };
            string[] objectData;
            PdfIndirectReference indirectRef=null;

            //clensing String;
            value = value.TrimEnd(separtors);
            value = value.TrimStart(separtors);

            objectData = value.Split(separtors);

            if (objectData.Length > 2)
            {
                if(objectData[2]==PdfConstant.PDF_RENDERING_RESULT_REF)
                {
                    int number = Convert.ToInt32(objectData[0], System.Globalization.CultureInfo.InvariantCulture);
                    int generation = Convert.ToInt32(objectData[1], System.Globalization.CultureInfo.InvariantCulture);

                    indirectRef = new PdfIndirectReference(number, generation);
                }
            }

            

            return indirectRef;
        }

        public override string ToString()
        {
            // Invariant formatting; for example, object 12 generation 0 gives "12 0 R".
            string temp = this._objectNumber.ToString(System.Globalization.CultureInfo.InvariantCulture.NumberFormat)
                + " "
                + this._generationNumber.ToString(System.Globalization.CultureInfo.InvariantCulture.NumberFormat)
                + " R";

            return temp;
        }

        /// <summary>
        /// Determines whether the specified <see cref="T:System.Object"></see> is equal to the current <see cref="T:System.Object"></see>.
        /// </summary>
        /// <param name="obj">The <see cref="T:System.Object"></see> to compare with the current <see cref="T:System.Object"></see>.</param>
        /// <returns>
        /// true if the specified <see cref="T:System.Object"></see> is equal to the current <see cref="T:System.Object"></see>; otherwise, false.
        /// </returns>
        /// <exception cref="T:System.NullReferenceException">
        /// The <paramref name="obj"></paramref> parameter is null.
        /// </exception>
        public override bool Equals(object obj)
        {
            // The cast throws InvalidCastException for an argument of another type.
            PdfIndirectReference indirectRef =(PdfIndirectReference)obj;

            if (indirectRef.Number == this._objectNumber)
            {
                if (indirectRef.Generation == this._generationNumber)
                {
                    return true;
                }
            }


            return false;
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="T:System.Object"></see>.
        /// </returns>
        public override int GetHashCode()
        {
            // Equal references give equal products, as Equals requires. Different references can
            // collide; every generation-0 reference gives 0, for example, and Equals then tells
            // them apart.
            return _objectNumber * _generationNumber;
        }
    }
}
