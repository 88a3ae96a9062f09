/*
 * Binds a drawing loaded by WinMarkProTeldenoReader.Load to the image name that listed it in the
 * control file. FileName keeps that name exactly as written, including any leading .\ prefix,
 * while the drawing itself came from a .mpa file with the same base name in the control file's
 * folder.
 */
using System;
using Ixtador.Framework.Shapes;

namespace A
{
    class TeldenoShapeDocumentData
    {
        private String                          fileName;
        private ShapeDocument                   fileData;

        /// <summary>
        /// Neither argument is checked here; Load only constructs this after confirming the drawing
        /// is not null.
        /// </summary>
        public                                  TeldenoShapeDocumentData    (string name, ShapeDocument data)
        {
            FileName                            = name;
            FileData                            = data;
        }

        public string           FileName
        {
            get
            {
                try
                {
                    return fileName;
                }
                catch (Exception En_e) { QPK.A (En_e, this);  throw; }
            }
            set
            {
                try
                {
                    fileName            = value;
                }
                catch (Exception En_e) { QPK.D (En_e, this, value);  throw; }
            }
        }

        public ShapeDocument    FileData
        {
            get
            {
                try
                {
                    return fileData;
                }
                catch (Exception En_e) { QPK.A (En_e, this);  throw; }
            }
            set
            {
                try
                {
                    fileData            = value;
                }
                catch (Exception En_e) { QPK.D (En_e, this, value);  throw; }
            }
        }
    } // class TeldenoShapeDocumentData
} // of namespace A
