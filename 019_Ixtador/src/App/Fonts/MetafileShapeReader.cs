using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using Ixtador.Conversion.Files.Algorithms;
using Ixtador.Conversion.Files.EventArguments;
using Ixtador.Conversion.Files.Readers;
using Ixtador.Conversion.Files.Readers.Metafile;
using Ixtador.Conversion.Files.Misc;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Native;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Shapes.Manipulator;
using Ixtador.Framework.Text;
using Ixtador.Framework.Util;

namespace App.Fonts
{    
    /// <summary>
    /// MetafileShapeReader Class.  This class reads a metafile input file.
    /// </summary>
    internal sealed class MetafileShapeReader : MetafileReader
    {        
        private const float PI = (float)Math.PI;                                 //!< PI

        private const int RecordSaveDc = 30;
        private const int RecordCreatePalette = 247;
        private const int RecordSetMapMode = 259;
        private const int RecordSetPolyFillMode = 262;
        private const int RecordSetTextCharExtra = 264;
        private const int RecordRestoreDc = 295;
        private const int RecordSelectClipRegion = 300;
        private const int RecordSelectObject = 301;
        private const int RecordSetTextAlign = 302;
        private const int RecordDibCreatePatternBrush = 322;
        private const int RecordDeleteObject = 496;
        private const int RecordCreatePatternBrush = 505;
        private const int RecordSetWindowOrg = 523;
        private const int RecordSetWindowExt = 524;
        private const int RecordSetViewportOrg = 525;
        private const int RecordSetViewportExt = 526;
        private const int RecordLineTo = 531;
        private const int RecordMoveTo = 532;
        private const int RecordCreatePenIndirect = 762;
        private const int RecordCreateFontIndirect = 763;
        private const int RecordCreateBrushIndirect = 764;
        private const int RecordPolygon = 804;
        private const int RecordPolyline = 805;
        private const int RecordScaleWindowExt = 1040;
        private const int RecordScaleViewportExt = 1042;
        private const int RecordEllipse = 1048;
        private const int RecordRectangle = 1051;
        private const int RecordTextOut = 1313;
        private const int RecordPolyPolygon = 1336;
        private const int RecordRoundRect = 1564;
        private const int RecordCreateRegion = 1791;
        private const int RecordArc = 2071;
        private const int RecordPie = 2074;
        private const int RecordChord = 2096;
        private const int RecordExtTextOut = 2610;

        private const int TextAlignLeftTop = 0;
        private const int TextAlignUpdateCurrentPosition = 1;
        private const int TextAlignRight = 2;
        private const int TextAlignCenter = 6;
        private const int TextAlignBottom = 8;
        private const int TextAlignBaseline = 24;

        private const int ExtTextOutClipped = 4;
        private const int ExtTextOutOpaque = 2;

        private ShapeDocument mvarTargetShapeDocument = null;                    //!< Class member variable - document where we place the graphics inside metafile.
        private IxtadorPoint mvarCurPos = new IxtadorPoint();                            //!< Class member variable - current point used to remember the coordinate of current point.
        private IxtadorPoint mvarWindowOrigin = null;                                //!< Class member variable - window origin in coordinates of original file
        private IxtadorPoint mvarMoveToPos = new IxtadorPoint();                         //!< Class member variable - the point of the last move.
        private float[] mvarViewPortExt = null;                                  //!< Class member variable - viewport extent
        private float[] mvarWindowExt = null;                                    //!< Class member variable - window extent
        private IxtadorPoint mvarViewPortOrigin = null;                              //!< Class member variable - viewport origin
        private MetafileReader.CreateFontIndirect mvarFontDetails;                    //!< Class member variable - current font to be used for text.
        private bool mvarIsVerticalText = false;                                 //!< Class member boolean variable - whether the current font is rotated by 90 degrees.
        private bool mvarTextAlignmentFlagBottom = false;                        //!< Class member boolean variable - whether the text alignment does not update the current position.
        private bool mvarTextAlignmentUpdated = false;                           //!< Class member boolean variable - to check whether the alignment flag of text is updated or not.
        private bool mvarIsFileFrame = false;                                    //!< Class member boolean variable - whether the current pen is drawn as a frame only.
        private bool mvarIsHollowBrush = false;                                  //!< Class member boolean variable - whether the current brush is hollow.
        private bool mvarFilledPolygon = false;                                  //!< Class member boolean variable - to check whether polygon is filled in metafile.
        private IList<string> mvarProcessedFaceList = null;                      //!< Class member variable - list of supported fonts on destination installation where this metafile is converted to emf.
        private IList<string> mvarNotAvailableFaceList = null;                   //!< Class member variable - list of unsupported fonts on the destination installation where this metafile is converted to emf.
        private IList<UnprocessedText> mvarMappedText = null;                    //!< Class member variable - list of texts in metafile that need to be udpated with new unsupported font since we cannot find them on destination where file is converted to emf.
        private List<State> mvarStateList = null;                                //!< Class member variable - graphic state list of metafile
        private List<GraphicObject> mvarTargetGraphicObjectList = null;          //!< Class member variable - graphic object list of metafile.
        private List<int> mvarObjectIndextobedeleted = null;                     //!< Class member variable - the indicies of the graphic objects to be deleted.
        private TextVerticalAlign mvarTextVerticalAlign = TextVerticalAlign.Top; //!< Class member variable - temp variable to temporarily hold the current text vertical alignment flag.
        private TextHorizontalAlign mvarTextHorizontalAlign = TextHorizontalAlign.Left;//!< Class member variable - temp variable to temporarily hold the current text horzontal alignment flag.
        private float mvarPenWidth = 0f;                                         //!< Class member variable - the stored pen width.
        private int mvarPenColor;                                                //!< Class member variable - the stored pen color.
        private int mvarExtraCharSpace = 0;                                      //!< Class member variable - the extra character space between characters.
        private int mvarGraphicStateCounter = 0;                                 //!< Class member variable - the number of graphic state in graphic state list of metafile.
        private float mvarXScale;                                                //!< Class member variable - the x scale of the mapping mode.
        private float mvarYScale;                                                //!< Class member variable - the y scale of the mapping mode.
        private float mvarRelativeXMove = 0f;                                    //!< Class member variable - the x distance to move the graphics in metafile relative to the target window origin.
        private float mvarRelativeYMove = 0f;                                    //!< Class member variable - the y distance to move the graphics in metafile relative to the target window origin.

        /// <summary>
        /// The constructor.
        /// </summary>
        /// <param name="reader">binary reader of the metafile to be converted</param>
        /// <param name="targetShapeDocument">the shape document where the graphics will be read into</param>
        ///<param name="viewPortHeight">the height of the viewport in destination where metafile is converted to emf</param>
        /// <param name="viewPortWidth">the width of the viewport in destination where metafile is converted to emf</param>
        public MetafileShapeReader(BinaryReader reader, ShapeDocument targetShapeDocument, float viewPortHeight, float viewPortWidth)
        {
            MapModeOfFile = MapMode.MMText;
            YAxisOrientation = YAxisOrientation.TopToBottom;
            HeightOfDrawing = viewPortHeight;            
            this.mvarViewPortExt = new float[2] {viewPortWidth, viewPortHeight} ;
            this.mvarWindowExt = new float[2] { 1, 1 };
            this.mvarWindowOrigin = new IxtadorPoint();
            this.mvarViewPortOrigin = new IxtadorPoint();
            this.mvarProcessedFaceList = new List<string>();
            this.mvarNotAvailableFaceList = new List<string>();
            this.mvarMappedText = new List<UnprocessedText>();
            this.mvarStateList = new List<State>();
            this.mvarTargetGraphicObjectList = new List<GraphicObject>();
            this.mvarObjectIndextobedeleted = new List<int>();
            this.mvarTextVerticalAlign = TextVerticalAlign.Top;
            this.mvarTextHorizontalAlign = TextHorizontalAlign.Left;
            this.mvarPenColor = Color.Black.ToArgb();
            this.Reader = reader;
            this.mvarTargetShapeDocument = targetShapeDocument;
            this.mvarXScale = 1f / 96f;
            this.mvarYScale = 1f / 96f;
        }

        /// <summary>
        /// The Event Hanlder for FontsSubstituting event.
        /// </summary>
        /// <param name="sender">sender of the event which is object here</param>
        /// <param name="e">list of unavailable fonts of converted emf file on the target installation and list of replacement fonts</param>
        private void FontSubstitution_FontsSubstituting(object sender, FontsSubstituteEventArgs e)
        {
            OnUnavailableFontsSubstituting(e);
        }

        /// <summary>
        /// This method reads all the graphics in metafile and put them into shape document.
        /// </summary>
        public void ReadDocument()
        {
            if (this.mvarTargetShapeDocument != null)
            {
                this.ReadGraphicObjectRecord();
            }            
        }
        /// <summary>
        /// This method reads all the graphic objects and put into the shape document.
        /// </summary>
        private void ReadGraphicObjectRecord()
        {
            byte[] aRecordLength = new byte[4];
            int aLength;
            bool aIsFound = false;
            int aTotalObjectsinMetafile = 0;
            do
            {
                // Test whether the user has cancelled the reading on the background worker.
                if (this.FileReaderContext != null && this.FileReaderContext.IsCanceled)
                {
                    break;
                }
                int aReadStreamLength = this.Reader.Read(aRecordLength, 0, 4);   //!< Get the data length of the following graphic object (in words).
                aLength = ConvertByteValueToInt(aRecordLength, 0, 4);
                // Each record starts with a 32-bit size counted in 16-bit words, and that count
                // includes the 4 bytes of the size field itself. The rest is (size - 2) * 2 bytes.
                // For example, a size of 5 words leaves 6 bytes: a 2-byte function number and two
                // 2-byte parameters. The math is done in long so a large count cannot overflow.
                long aRecordSize = ((long)aLength - 2) * 2;
                // The loop stops on a short read, on a body under 2 bytes (too small to hold a
                // function number), on a body that won't fit in an int, and, when the stream can
                // seek, on a body longer than what is left in the stream. Any later records are
                // never read.
                if (aReadStreamLength < 4 || aRecordSize < 2 || aRecordSize > int.MaxValue
                    || (this.Reader.BaseStream.CanSeek && aRecordSize > this.Reader.BaseStream.Length - this.Reader.BaseStream.Position))
                {
                    break;
                }
                byte[] aGraphicObject = new byte[(int)aRecordSize];
                int aReadStreamLength1 = this.Reader.Read(aGraphicObject, 0, (int)aRecordSize);       //!< Get the binary contents of graphic object according to the length observed above.
                // Function number 0 marks the end of the records. Anything else is dispatched,
                // even if it is unknown.
                if (ConvertByteValueToInt(aGraphicObject, 0, 2) != 0)
                {
                    IxtadorShape aGraphicObject1 = this.InterpretMetafileFunctions(aGraphicObject);
                    if (aGraphicObject1 != null)
                    {
                        if (this.mvarXScale != 1 || this.mvarYScale != 1)
                        {
                            aGraphicObject1.Scale(this.mvarXScale, this.mvarYScale);
                        }
                        // The window and viewport offset is applied after scaling, since it is
                        // measured in the scaled target units, not in file units.
                        if (this.mvarRelativeXMove != 0 || this.mvarRelativeYMove != 0)
                        {
                            aGraphicObject1.Move(this.mvarRelativeXMove, this.mvarRelativeYMove);
                        }                        
                        // Thickness is set to 0 after the shape is built, which overrides the pen
                        // width the record handler assigned.
                        aGraphicObject1.Thickness = 0;
                        this.mvarTargetShapeDocument.LayerList[0].ShapeList.Add(aGraphicObject1);
                        aTotalObjectsinMetafile++;
                        // When the current brush fills, the stroke flags are cleared. A frame pen
                        // then gives the shape a black color in place of the pen color.
                        if (this.mvarFilledPolygon)
                        {
                            aGraphicObject1.ShapeFlag &= ~(IxtadorShapeFlags.None | IxtadorShapeFlags.None);
                            if (this.mvarIsFileFrame)
                            {
                                aGraphicObject1.Color = Color.Black.ToArgb();
                            }
                        }
                    }
                }
                else
                {
                    aIsFound = true;            // Metafile ends of record 0.
                }
            } while (!aIsFound);
            // Text whose font is missing on this machine is collected while reading. One
            // substitution processor is added at the end, only if there is such text.
            if (this.mvarMappedText.Count > 0)
            {
                FontSubstitution aFontSubstitution = new FontSubstitution(this.mvarNotAvailableFaceList, this.mvarMappedText);
                aFontSubstitution.FontSubstituting += new EventHandler<FontsSubstituteEventArgs>(this.FontSubstitution_FontsSubstituting);
                this.Processors.Add(aFontSubstitution);
            }           
        }
        /// <summary>
        /// This method reads all the shapes in one graphic object.
        /// </summary>
        /// <param name="src">contents in one graphic object.  each graphic object correspnds to an e/emf record.</param>
        /// <returns>shapes in one graphic object</returns>
        private IxtadorShape InterpretMetafileFunctions(byte[] src)
        {
            IxtadorShape aGraphicObject1 = null;
            // The first two bytes of a record body are the function number. Each handler then
            // reads its parameters starting at offset 2.
            int aRecordFunction = ConvertByteValueToInt(src, 0, 2);
            switch (aRecordFunction)
            {
                case RecordSaveDc:
                    this.SaveDC();
                    break;
                case RecordCreatePalette:
                    this.CreatePalette();
                    break;
                case RecordSetMapMode:
                    this.SetMapMode(src);
                    break;
                case RecordSetPolyFillMode:
                    // SetPolyFillMode does not read its mode parameter. It only switches filling
                    // on or off, depending on whether the current brush is hollow.
                    if (!this.mvarIsHollowBrush)
                    {
                        this.mvarFilledPolygon = true;
                    }
                    else
                    {
                        this.mvarFilledPolygon = false;
                    }
                    break;
                case RecordSetTextCharExtra:
                    this.SetTextAntCharExtra(src);
                    break;
                case RecordRestoreDc:
                    this.RestoreDC(src);
                    break;
                // Selecting a clip region only fills a slot in the object table. No clipping is
                // applied to later shapes.
                case RecordSelectClipRegion:
                    this.CreateRegion();
                    break;
                case RecordSelectObject:
                    this.SelectObject(src);
                    break;
                case RecordSetTextAlign:
                    this.SetTextAlign(src);
                    break;
                case RecordDibCreatePatternBrush:
                    this.CreatePatternBrush();
                    break;
                case RecordDeleteObject:
                    this.DeleteObject(src);
                    break;
                case RecordCreatePatternBrush:
                    this.CreatePatternBrush();
                    break;
                case RecordSetWindowOrg:
                    this.SetWindowOrg(src);
                    break;
                case RecordSetWindowExt:
                    this.SetWindowExt(src);
                    break;
                case RecordSetViewportOrg:
                    this.SetViewPortOrg(src);
                    break;
                case RecordSetViewportExt:
                    this.SetViewPortScalingField(src);
                    break;
                case RecordLineTo:
                    aGraphicObject1 = this.LineTo(src);
                    break;
                case RecordMoveTo:
                    this.MoveTo(src);
                    break;
                case RecordCreatePenIndirect:
                    this.CreatePenIndirect(src);
                    break;
                case RecordCreateFontIndirect:
                    this.CreateFont(src);
                    break;
                case RecordCreateBrushIndirect:
                    this.CreateBrushIndirect(src);
                    break;
                case RecordPolygon:
                    aGraphicObject1 = this.Polygon(src);
                    break;
                case RecordPolyline:
                    aGraphicObject1 = this.Polyline(src);
                    break;
                case RecordScaleWindowExt:
                    this.ScaleWindowExt(src);
                    break;
                case RecordScaleViewportExt:
                    this.ScaleViewPortExt(src);
                    break;
                case RecordEllipse:
                    aGraphicObject1 = this.Ellipse(src);
                    break;
                case RecordRectangle:
                    aGraphicObject1 = this.Rectangle(src);
                    break;
                case RecordTextOut:
                    aGraphicObject1 = this.TextOut(src);
                    break;
                case RecordPolyPolygon:
                    aGraphicObject1 = this.Polypolygon(src);
                    break;
                case RecordRoundRect:
                    aGraphicObject1 = this.RoundRect(src);
                    break;
                case RecordCreateRegion:
                    this.CreateRegion();
                    break;
                case RecordArc:
                    aGraphicObject1 = this.Arc(src);
                    break;
                case RecordPie:
                    aGraphicObject1 = this.Pie(src);
                    break;
                case RecordChord:
                    aGraphicObject1 = this.Chord(src);
                    break;
                case RecordExtTextOut:
                    aGraphicObject1 = this.ExtTextOut(src);
                    break;
                // Unknown functions are skipped, and the caller gets null.
                default:
                    break;
            }
            return aGraphicObject1;
        }
        /// <summary>
        /// This method interprets the metafile record function of CreatePenIndirect to a pen graphic object.
        /// </summary>
        /// <param name="src">binary contents of one graphic object that contains the record function of CreatePenIndirect.</param>
        private void CreatePenIndirect(byte[] src)
        {
            // The pen style word is split into base, cap, join and line parts. The nested loops
            // look for one combination whose OR equals the whole word. Only the line part matters:
            // it sets the frame flag when it is Pinned.
            ObjectFlags aPenStyle = (ObjectFlags)ConvertByteValueToInt(src, 2, 2);
            List<ObjectFlags> aBaseStyles = new List<ObjectFlags>();
            List<ObjectFlags> aLineStyles = new List<ObjectFlags>();
            List<ObjectFlags> aCapStyles = new List<ObjectFlags>();
            List<ObjectFlags> aJoinStyles = new List<ObjectFlags>();
            bool aIsFound = false;
            aBaseStyles.Add(ObjectFlags.None);
            if ((aPenStyle & ObjectFlags.Imported) == ObjectFlags.Imported)
            {
                aCapStyles.Add(ObjectFlags.Imported);
            }
            if ((aPenStyle & ObjectFlags.Exported) == ObjectFlags.Exported)
            {
                aCapStyles.Add(ObjectFlags.Exported);
            }
            if ((aPenStyle & ObjectFlags.Archived) == ObjectFlags.Archived)
            {
                aJoinStyles.Add(ObjectFlags.Archived);
            }
            if ((aPenStyle & ObjectFlags.Tagged) == ObjectFlags.Tagged)
            {
                aJoinStyles.Add(ObjectFlags.Tagged);
            }
            if ((aPenStyle & ObjectFlags.Visible) == ObjectFlags.Visible)
            {
                aLineStyles.Add(ObjectFlags.Visible);
            }
            if ((aPenStyle & ObjectFlags.Grouped) == ObjectFlags.Grouped)
            {
                aLineStyles.Add(ObjectFlags.Grouped);
            }
            if ((aPenStyle & ObjectFlags.Linked) == ObjectFlags.Linked)
            {
                aLineStyles.Add(ObjectFlags.Linked);
            }
            if ((aPenStyle & ObjectFlags.Marked) == ObjectFlags.Marked)
            {
                aLineStyles.Add(ObjectFlags.Marked);
            }
            if ((aPenStyle & ObjectFlags.Pinned) == ObjectFlags.Pinned)
            {
                aLineStyles.Add(ObjectFlags.Pinned);
            }
            if ((aPenStyle & ObjectFlags.Frozen) == ObjectFlags.Frozen)
            {
                aLineStyles.Add(ObjectFlags.Frozen);
            }
            if ((aPenStyle & ObjectFlags.Ghosted) == ObjectFlags.Ghosted)
            {
                aLineStyles.Add(ObjectFlags.Ghosted);
            }
            if ((aPenStyle & ObjectFlags.Nested) == ObjectFlags.Nested)
            {
                aLineStyles.Add(ObjectFlags.Nested);
            }
            // None is appended last to each list, so a style word with no bits in a group still
            // finds a match.
            aLineStyles.Add(ObjectFlags.None);
            aCapStyles.Add(ObjectFlags.None);
            aJoinStyles.Add(ObjectFlags.None);
            for (int i = 0; i < aBaseStyles.Count; i++)
            {
                for (int j = 0; j < aCapStyles.Count; j++)
                {
                    for (int k = 0; k < aJoinStyles.Count; k++)
                    {
                        for (int l = 0; l < aLineStyles.Count; l++)
                        {
                            if (((int)aBaseStyles[i] | (int)aCapStyles[j] | (int)aJoinStyles[k] | (int)aLineStyles[l]) == (int)aPenStyle)
                            {
                                this.mvarIsFileFrame = aLineStyles[l] == ObjectFlags.Pinned;
                                aIsFound = true;
                                break;
                            }
                        }
                        if (aIsFound)
                        {
                            break;
                        }
                    }
                    if (aIsFound)
                    {
                        break;
                    }
                }
                if (aIsFound)
                {
                    break;
                }
            }
            // The pen width is converted with the scale in effect now. A later map mode change
            // does not rescale pens that already exist.
            this.mvarPenWidth = ConvertByteValueToInt(src, 4, 2);
            this.mvarPenWidth *= this.mvarXScale;
            int aRed = ConvertByteValueToInt(src, 8, 1);
            int aGreen = ConvertByteValueToInt(src, 9, 1);
            int aBlue = ConvertByteValueToInt(src, 10, 1);
            Color aColor = Color.FromArgb(aRed, aGreen, aBlue);
            this.mvarPenColor = aColor.ToArgb();
            // A pure white pen is treated as a frame, whatever its style bits.
            if (aRed == 255 && aGreen == 255 && aBlue == 255)
            {
                this.mvarIsFileFrame = true;
            }
            GraphicObject aGraphicObject = new GraphicObject();
            // graphicHandle serves as a kind tag for the slot in the object table. Center means
            // pen, Top means brush, and Right means font. SelectObject relies on these values.
            aGraphicObject.graphicHandle = TextAlignment.Center;
            aGraphicObject.lineWidth = this.mvarPenWidth;
            aGraphicObject.lineColor = this.mvarPenColor;
            aGraphicObject.isInvisible = this.mvarIsFileFrame;
            this.InsertIntoGraphicObjectList(aGraphicObject);
        }
        /// <summary>
        /// This method interprets the metafile record function of CreateBrushIndirect to a brush graphic object.
        /// </summary>
        /// <param name="src">binary contents of one graphic object that contains the record function of CreateBrushIndirect.</param>
        private void CreateBrushIndirect(byte[] src)
        {
            int aBrushStyle = ConvertByteValueToInt(src, 2, 2);
            // Only bit 0 of the brush style counts as hollow.
            if ((aBrushStyle & 1) == 1)
            {
                this.mvarIsHollowBrush = true;
                this.mvarFilledPolygon = false;
            }
            else
            {
                this.mvarIsHollowBrush = false;
            }
            int aColor1 = ConvertByteValueToInt(src, 4, 1);
            int aColor2 = ConvertByteValueToInt(src, 5, 1);
            int aColor3 = ConvertByteValueToInt(src, 6, 1);
            // A pure white brush counts as hollow, so white fills come out as unfilled shapes.
            if (aColor1 == 255 && aColor2 == 255 && aColor3 == 255)
            {
                this.mvarIsHollowBrush = true;
                this.mvarFilledPolygon = false;
            }
            if (!this.mvarIsHollowBrush)
            {
                this.mvarFilledPolygon = true;
            }
            GraphicObject aGraphicObject = new GraphicObject();
            aGraphicObject.graphicHandle = TextAlignment.Top;
            aGraphicObject.isFilled = this.mvarFilledPolygon;
            this.InsertIntoGraphicObjectList(aGraphicObject);
        }
        /// <summary>
        /// This method interprets the metafile record function of MoveTo to source data in shape.
        /// </summary>
        /// <param name="src">binary contents of one graphic object that contains the record function of MoveTo.</param>
        private void MoveTo(byte[] src)
        {
            // Coordinates are stored y first, then x. This order is used by every point record
            // below.
            this.mvarCurPos.Y = this.YCoordinate(ConvertByteValueToInt(src, 2, 2));
            this.mvarCurPos.X = ConvertByteValueToInt(src, 4, 2);
            this.mvarMoveToPos.Y = this.mvarCurPos.Y;
            this.mvarMoveToPos.X = this.mvarCurPos.X;
        }
        /// <summary>
        /// This method interprets the metafile record function of Line to a Line shape.
        /// </summary>
        /// <param name="src">binary contents of one graphic object that contains the record function of LineTo.</param>
        /// <returns>a IXTADORLine shape</returns>
        private IxtadorLine LineTo(byte[] src)
        {
            IxtadorShape aObject = ShapeFactory.CreateShape(IxtadorShapeType.Line);
            IxtadorLine aLine = (IxtadorLine)aObject;
            // A line starts at the current position and moves that position to its end point. A
            // MoveTo before it sets the start.
            aLine.StartPoint.X = this.mvarCurPos.X;
            aLine.StartPoint.Y = this.mvarCurPos.Y;
            float aYCoodinate1 = this.YCoordinate(ConvertByteValueToInt(src, 2, 2));
            aLine.EndPoint.X = ConvertByteValueToInt(src, 4, 2);
            aLine.EndPoint.Y = aYCoodinate1;
            this.mvarCurPos.X = aLine.EndPoint.X;
            this.mvarCurPos.Y = aLine.EndPoint.Y;
            aObject.Color = this.mvarPenColor;
            aObject.Thickness = this.mvarPenWidth;
            if (this.mvarIsFileFrame)
            {
                aObject.ShapeFlag = IxtadorShapeFlags.None | IxtadorShapeFlags.None;
            }
            return aLine;
        }
        /// <summary>
        /// This method interprets the metafile record function of Polyline to an open Polyline shape.
        /// </summary>
        /// <param name="src">binary contents of one graphic object that contains the record function of Polyline.</param>
        /// <returns>a IXTADORPolyline shape</returns>
        private IxtadorPolyline Polyline(byte[] src)
        {
            float aXCoodinate = 0;
            float aYCoodinate = 0;
            IxtadorPolyline aPolyLine;
            IxtadorShape aObject = ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
            aPolyLine = (IxtadorPolyline)aObject;
            int aNumberOfCoordinates = ConvertByteValueToInt(src, 2, 2);
            // Each point takes 4 bytes, starting at offset 4. The loop stops at the declared count
            // or at the end of the record, whichever comes first. For example, 3 points read
            // offsets 4, 8 and 12.
            for (int i = 4; i <= aNumberOfCoordinates * 4 && i + 3 < src.Length; i = i + 4)
            {
                aXCoodinate = ConvertByteValueToInt(src, i, 2);
                aYCoodinate = this.YCoordinate(ConvertByteValueToInt(src, i + 2, 2));
                aPolyLine.Vertices.Add(new IxtadorPoint(aXCoodinate, aYCoodinate));
            }
            aObject.Color = this.mvarPenColor;
            aObject.Thickness = this.mvarPenWidth;
            if (this.mvarIsFileFrame)
            {
                aObject.ShapeFlag = IxtadorShapeFlags.None | IxtadorShapeFlags.None;
            }
            return aPolyLine;
        }
        /// <summary>
        /// This method interprets the metafile record function of Rectangle to a Rectangle shape
        /// </summary>
        /// <param name="src">binary contents of one graphic object that contains the record function of Rectangle.</param>
        /// <returns>a IXTADORPolyline shape</returns>
        private IxtadorPolyline Rectangle(byte[] src)
        {
            IxtadorShape aObject = ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
            IxtadorPolyline aPoly = (IxtadorPolyline)aObject;
            aObject.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.Polyline);
            float aTop, aBottom, aLeft, aRight;
            // Fields are read in stored order: bottom, right, top, left. The local names don't
            // match their contents. The vertices below still describe the stored rectangle, taken
            // corner by corner.
            aTop = this.YCoordinate(ConvertByteValueToInt(src, 2, 2));
            aBottom = ConvertByteValueToInt(src, 4, 2);
            aRight = this.YCoordinate(ConvertByteValueToInt(src, 6, 2));
            aLeft = ConvertByteValueToInt(src, 8, 2);
            aPoly.Vertices.Add(new IxtadorPoint(aLeft, aRight));
            aPoly.Vertices.Add(new IxtadorPoint(aBottom, aRight));
            aPoly.Vertices.Add(new IxtadorPoint(aBottom, aTop));
            aPoly.Vertices.Add(new IxtadorPoint(aLeft, aTop));
            aPoly.Closed = true;
            aObject.Color = this.mvarPenColor;
            aObject.Thickness = this.mvarPenWidth;
            if (this.mvarIsFileFrame)
            {
                aObject.ShapeFlag = IxtadorShapeFlags.None | IxtadorShapeFlags.None;
            }
            return aPoly;
        }
        /// <summary>
        /// This method interprets the metafile record function of RoundRect to a Path shape
        /// </summary>
        /// <param name="src">binary contents of one graphic object that contains the record function of RoundRect.</param>
        /// <returns>a IXTADORPath shape</returns>
        private IxtadorPath RoundRect(byte[] src)
        {           
            float aTop, aBottom, aLeft, aRight, aEllipseWidth, aEllipseHeight;
            IxtadorPath aPath = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);
            aLeft = ConvertByteValueToInt(src, 12, 2);
            aTop = this.YCoordinate(ConvertByteValueToInt(src, 10, 2));
            aRight = ConvertByteValueToInt(src, 8, 2);
            aBottom = this.YCoordinate(ConvertByteValueToInt(src, 6, 2));
            // The corner ellipse size is a full width and height, so it is halved to get radii.
            // For example, a size of 20 becomes a radius of 10.
            aEllipseWidth = (float)(ConvertByteValueToInt(src, 4, 2) / 2.0);
            aEllipseHeight = (float)(ConvertByteValueToInt(src, 2, 2) / 2.0);

            IxtadorPoint aCenterPoint = new IxtadorPoint(aRight - aEllipseWidth, aTop - aEllipseHeight);
            // The four corner arcs each cover a quarter turn, going counterclockwise from the
            // top-right corner. The straight edges are added between them.
            IxtadorEllipticalArc ea1 = this.PaintArc(aCenterPoint, aEllipseHeight, aEllipseWidth, 0.0f, (float)(0.5 * Math.PI));
            IxtadorPoint aStartPoint = new IxtadorPoint(aCenterPoint.X + aEllipseWidth, aTop - aEllipseHeight);
            aPath.StartPointOfPath = aStartPoint.Clone();
            aPath.SubpathList.Add(new EllipticalArcSubpath(ea1));

            // The same line object is changed and handed to each new subpath. Whether each subpath
            // keeps its own copy depends on SetShape.
            IxtadorLine aLine = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);
            aLine.StartPoint.X = aRight - aEllipseWidth;
            aLine.StartPoint.Y = aTop;
            aLine.EndPoint.X = aLeft + aEllipseWidth;
            aLine.EndPoint.Y = aTop;
            PolylineSubpath aPolygon1 = new PolylineSubpath();
            aPolygon1.SetShape(aLine);
            aPath.SubpathList.Add(aPolygon1);

            aCenterPoint = new IxtadorPoint(aLeft + aEllipseWidth, aTop - aEllipseHeight);
            ea1 = this.PaintArc(aCenterPoint, aEllipseHeight, aEllipseWidth, (float)(0.5 * Math.PI), PI);
            aPath.SubpathList.Add(new EllipticalArcSubpath(ea1));

            aLine.StartPoint.X = aLeft;
            aLine.StartPoint.Y = aTop - aEllipseHeight;
            aLine.EndPoint.X = aLeft;
            aLine.EndPoint.Y = aBottom + aEllipseHeight;
            aPolygon1 = new PolylineSubpath();
            aPolygon1.SetShape(aLine);
            aPath.SubpathList.Add(aPolygon1);

            aCenterPoint = new IxtadorPoint(aLeft + aEllipseWidth, aBottom + aEllipseHeight);
            ea1 = this.PaintArc(aCenterPoint, aEllipseHeight, aEllipseWidth, PI, (float)(1.5 * Math.PI));
            aPath.SubpathList.Add(new EllipticalArcSubpath(ea1));

            aLine.StartPoint.X = aLeft + aEllipseWidth;
            aLine.StartPoint.Y = aBottom;
            aLine.EndPoint.X = aRight - aEllipseWidth;
            aLine.EndPoint.Y = aBottom;
            aPolygon1 = new PolylineSubpath();
            aPolygon1.SetShape(aLine);
            aPath.SubpathList.Add(aPolygon1);

            aCenterPoint = new IxtadorPoint(aRight - aEllipseWidth, aBottom + aEllipseHeight);
            ea1 = this.PaintArc(aCenterPoint, aEllipseHeight, aEllipseWidth, (float)(1.5 * Math.PI), (float)(2 * Math.PI));
            aPath.SubpathList.Add(new EllipticalArcSubpath(ea1));

            aLine.StartPoint.X = aRight;
            aLine.StartPoint.Y = aBottom + aEllipseHeight;
            aLine.EndPoint.X = aRight;
            aLine.EndPoint.Y = aTop - aEllipseHeight;
            // The fourth edge subpath is created but never added to the path. Closed = true is
            // what joins the last arc back to the start.
            aPolygon1 = new PolylineSubpath();
            aPath.Closed = true;
            aPath.Color = this.mvarPenColor;
            aPath.Thickness = this.mvarPenWidth;
            if (this.mvarIsFileFrame)
            {
                aPath.ShapeFlag = IxtadorShapeFlags.None | IxtadorShapeFlags.None;
            }
            return aPath;
        }
        /// <summary>
        /// This method interprets the metafile record function of Polygon to a closed Polyline shape.
        /// </summary>
        /// <param name="src">binary contents of one graphic object that contains the record function of Polygon.</param>
        /// <returns>a IXTADORPolyline shape</returns>
        private IxtadorPolyline Polygon(byte[] src)
        {
            float aXCoordinate = 0;
            float aYCoordinate = 0;
            int aNumberOfCoodinates = ConvertByteValueToInt(src, 2, 2);
            IxtadorShape aObject = ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
            IxtadorPolyline aPolyLine = (IxtadorPolyline)aObject;
            for (int i = 4; i <= aNumberOfCoodinates * 4 && i + 3 < src.Length; i = i + 4)
            {
                aXCoordinate = ConvertByteValueToInt(src, i, 2);
                aYCoordinate = this.YCoordinate(ConvertByteValueToInt(src, i + 2, 2));
                aPolyLine.Vertices.Add(new IxtadorPoint(aXCoordinate, aYCoordinate));
            }
            aPolyLine.Closed = true;
            aObject.Color = this.mvarPenColor;
            aObject.Thickness = this.mvarPenWidth;
            if (this.mvarIsFileFrame)
            {
                aObject.ShapeFlag = IxtadorShapeFlags.None | IxtadorShapeFlags.None;
            }
            return aPolyLine;
        }
        /// <summary>
        /// This method interprets the metafile record function of Polypolygon to a Polyline shape or a group of Polyline shapes.
        /// </summary>
        /// <param name="src">binary contents of one graphic object that contains the record function of Polypolygon.</param>
        /// <returns>a IXTADORPolyline or IXTADORGroup shape</returns>
        private IxtadorShape Polypolygon(byte[] src)
        {
            int aNumberOfPolygons = ConvertByteValueToInt(src, 2, 2);
            IxtadorShape aObject = null;
            IxtadorGroup aGroup = null;
            if (aNumberOfPolygons > 1)
            {
                aGroup = (IxtadorGroup)ShapeFactory.CreateShape(IxtadorShapeType.Group);
            }            
            // The points begin right after the table of per-polygon point counts. For example, 2
            // polygons put the counts at 4 and 6 and the first point at 8.
            int aIndex = aNumberOfPolygons * 2 + 4;
            // numberOfPolygons always come with the length of each polygon start from 4 and going n_polygon * 2 as the 2-bytes has n_polygon.
            for (int j = 4; j < aNumberOfPolygons * 2 + 4 && j + 1 < src.Length; j = j + 2)
            {
                aObject = ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
                IxtadorPolyline aTempPolyLine = (IxtadorPolyline)aObject;
                int aNumberOfPointsinPolygon = ConvertByteValueToInt(src, j, 2);
                for (int i = aIndex; i < aNumberOfPointsinPolygon * 4 + aIndex && i + 3 < src.Length; i = i + 4)
                {
                    float aXCoordinate = ConvertByteValueToInt(src, i, 2);
                    float aYCoordinate = this.YCoordinate(ConvertByteValueToInt(src, i + 2, 2));
                    aTempPolyLine.Vertices.Add(new IxtadorPoint(aXCoordinate, aYCoordinate));
                }
                aTempPolyLine.Closed = true;
                aIndex = aNumberOfPointsinPolygon * 4 + aIndex;
                aTempPolyLine.Color = this.mvarPenColor;
                aTempPolyLine.Thickness = this.mvarPenWidth;
                // When there is only one polygon, it is returned alone with no group. When the
                // count is 0 or below, null is returned and nothing is added.
                if (aGroup != null)
                {
                    aGroup.ShapeList.Add(aTempPolyLine);
                }
                else
                {
                    if (this.mvarIsFileFrame)
                    {
                        aTempPolyLine.ShapeFlag = IxtadorShapeFlags.None | IxtadorShapeFlags.None;
                    }
                    return aTempPolyLine;
                }
            }            
            if (this.mvarIsFileFrame && aGroup != null)
            {
                aGroup.ShapeFlag = IxtadorShapeFlags.None | IxtadorShapeFlags.None;
            }
            return aGroup;
        }
        /// <summary>
        /// This method interprets the metafile record function of Arc to an EllipicalArc.
        /// </summary>
        /// <param name="src">binary contents of one graphic object that contains the record function of Arc.</param>
        /// <returns>a IXTADOREllipiticalArc shape</returns>
        private IxtadorEllipticalArc Arc(byte[] src)
        {
            float aLeft, aRight, aBottom, aTop, aMinorLength, aMajorLength;
            IxtadorPoint aStartPoint = new IxtadorPoint();
            IxtadorPoint aEndPoint = new IxtadorPoint();
            IxtadorShape aObject = ShapeFactory.CreateShape(IxtadorShapeType.EllipticalArc);
            IxtadorEllipticalArc aArc = (IxtadorEllipticalArc)aObject;
            aEndPoint.Y = this.YCoordinate(ConvertByteValueToInt(src, 2, 2));
            aEndPoint.X = ConvertByteValueToInt(src, 4, 2);
            aStartPoint.Y = this.YCoordinate(ConvertByteValueToInt(src, 6, 2));
            aStartPoint.X = ConvertByteValueToInt(src, 8, 2);
            aBottom = this.YCoordinate(ConvertByteValueToInt(src, 10, 2));
            aRight = ConvertByteValueToInt(src, 12, 2);
            aTop = this.YCoordinate(ConvertByteValueToInt(src, 14, 2));
            aLeft = ConvertByteValueToInt(src, 16, 2);

            // An exact match of width and height selects the circle manipulator. Any other box
            // goes through the ellipse path.
            if (aRight - aLeft == Math.Abs(aTop - aBottom))        // Then this is a circle
            {
                aArc.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.Circle);
                aArc.CenterPoint.X = (aLeft + aRight) / 2;
                aArc.CenterPoint.Y = (aTop + aBottom) / 2;
                aArc.MajorLength = Math.Abs(aRight - aArc.CenterPoint.X);
                aArc.RatioMinorMajor = 1;
                aArc.AxisAngle = 0;
                // The start and end angles are measured from the center with Atan2 and moved into
                // the range 0 to 2π. The sweep is counterclockwise from start to end and is always
                // kept in the range 0 to 2π.
                float anAngle1 = (float)Math.Atan2(aStartPoint.Y - aArc.CenterPoint.Y, aStartPoint.X - aArc.CenterPoint.X);
                anAngle1 = anAngle1 < 0 ? (float)(2 * Math.PI) + anAngle1 : anAngle1;               
                float anAngle2 = (float)Math.Atan2(aEndPoint.Y - aArc.CenterPoint.Y, aEndPoint.X - aArc.CenterPoint.X);
                anAngle2 = anAngle2 < 0 ? (float)(2 * Math.PI) + anAngle2 : anAngle2;                
                aArc.StartAngle = anAngle1;
                aArc.SweepAngle = anAngle2 - aArc.StartAngle;
                if (aArc.SweepAngle < 0)
                {
                    aArc.SweepAngle += (float)(2 * Math.PI);
                }
            }
            else    // Then this is an ellipse.
            {
                aArc.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.Ellipse);                
                aArc.CenterPoint.X = (aRight + aLeft) / 2;
                aArc.CenterPoint.Y = (aBottom + aTop) / 2;
                aArc.AxisAngle = 0;
                aMinorLength = Math.Abs(aBottom - aArc.CenterPoint.Y);
                aMajorLength = Math.Abs(aRight - aArc.CenterPoint.X);
                // The longer half-axis becomes the major length. The ratio is then at most 1,
                // which AngleMapping expects.
                if (aMinorLength < aMajorLength)
                {
                    aMinorLength = Math.Abs(aBottom - aArc.CenterPoint.Y);
                    aMajorLength = Math.Abs(aRight - aArc.CenterPoint.X);
                }
                else
                {
                    aMinorLength = Math.Abs(aRight - aArc.CenterPoint.X);
                    aMajorLength = Math.Abs(aBottom - aArc.CenterPoint.Y);
                    aArc.AxisAngle = (float)(Math.PI / 2);
                }
                aArc.MajorLength = aMajorLength;
                aArc.RatioMinorMajor = aMinorLength / aMajorLength;
                float anAngle1 = (float)Math.Atan2(aStartPoint.Y - aArc.CenterPoint.Y, aStartPoint.X - aArc.CenterPoint.X) - aArc.AxisAngle;
                anAngle1 = anAngle1 < 0 ? (float)(2 * Math.PI) + anAngle1 : anAngle1;
                // Angles on an ellipse are mapped through the axis ratio, so the arc ends still
                // meet the rays toward the stored points.
                aArc.StartAngle = AngleMapping(anAngle1, aArc.RatioMinorMajor);
                float anAngle2 = (float)Math.Atan2(aEndPoint.Y - aArc.CenterPoint.Y, aEndPoint.X - aArc.CenterPoint.X) - aArc.AxisAngle;
                anAngle2 = anAngle2 < 0 ? (float)(2 * Math.PI) + anAngle2 : anAngle2;
                aArc.SweepAngle = AngleMapping(anAngle2, aArc.RatioMinorMajor) - aArc.StartAngle;
                if (aArc.SweepAngle < 0)
                {
                    aArc.SweepAngle += (float)(2 * Math.PI);
                }
            }
            aObject.Color = this.mvarPenColor;
            aObject.Thickness = this.mvarPenWidth;
            if (this.mvarIsFileFrame)
            {
                aObject.ShapeFlag = IxtadorShapeFlags.None | IxtadorShapeFlags.None;
            }
            return aArc;
        }
        /// <summary>
        /// This method interprets the metafile record function of Ellipse to an EllipticalArc.
        /// </summary>
        /// <param name="src">binary contents of one graphic object that contains the record function of Ellipse.</param>
        /// <returns>a IXTADOREllipiticalArc shape</returns>
        private IxtadorEllipticalArc Ellipse(byte[] src)
        {
            float aLeft, aRight, aBottom, aTop, aMinorLength, aMajorLength;
            IxtadorShape aObject = ShapeFactory.CreateShape(IxtadorShapeType.EllipticalArc);
            IxtadorEllipticalArc aArc = (IxtadorEllipticalArc)aObject;
            aTop = this.YCoordinate(ConvertByteValueToInt(src, 2, 2));
            aRight = ConvertByteValueToInt(src, 4, 2);
            aBottom = this.YCoordinate(ConvertByteValueToInt(src, 6, 2));
            aLeft = ConvertByteValueToInt(src, 8, 2);
            if (aRight - aLeft == Math.Abs(aBottom - aTop))        // Then this is a circle
            {                
                aArc.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.Ellipse);
                aArc.CenterPoint.X = (aRight + aLeft) / 2;
                aArc.CenterPoint.Y = (aTop + aBottom) / 2;
                aArc.MajorLength = Math.Abs(aArc.CenterPoint.X - aLeft);
                aArc.RatioMinorMajor = 1;
                aArc.StartAngle = 0;
                aArc.SweepAngle = (float)(2 * Math.PI);                
                aArc.AxisAngle = 0;
            }
            else  // Then this is an ellipse.
            {
                aArc.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.Ellipse);
                aArc.CenterPoint.X = (aRight + aLeft) / 2;
                aArc.CenterPoint.Y = (aTop + aBottom) / 2;
                aArc.AxisAngle = 0;
                if (Math.Abs(aArc.CenterPoint.Y - aTop) < Math.Abs(aRight - aArc.CenterPoint.X))
                {
                    aMinorLength = Math.Abs(aArc.CenterPoint.Y - aTop);
                    aMajorLength = Math.Abs(aRight - aArc.CenterPoint.X);
                }
                else
                {
                    aMinorLength = Math.Abs(aRight - aArc.CenterPoint.X);
                    aMajorLength = Math.Abs(aArc.CenterPoint.Y - aTop);
                    aArc.AxisAngle = (float)(Math.PI / 2);
                }
                aArc.MajorLength = aMajorLength;
                aArc.RatioMinorMajor = aMinorLength / aMajorLength;
                aArc.StartAngle = 0;
                aArc.SweepAngle = (float)(2 * Math.PI);
            }
            aObject.Color = this.mvarPenColor;
            aObject.Thickness = this.mvarPenWidth;
            if (this.mvarIsFileFrame)
            {
                aObject.ShapeFlag = IxtadorShapeFlags.None | IxtadorShapeFlags.None;
            }
            return aArc;
        }
        /// <summary>
        /// This method interprets the metafile record function of Pie to a Path shape.
        /// </summary>
        /// <param name="src">binary contents of one graphic object that contains the record function of Pie.</param>
        /// <returns>a IXTADORPath shape</returns>
        private IxtadorPath Pie(byte[] src)
        {
            float aLeft, aTop, aRight, aBottom;
            IxtadorPoint aStartPoint = new IxtadorPoint();
            IxtadorPoint aEndPoint = new IxtadorPoint();
            IxtadorPath aPath = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);
            IxtadorEllipticalArc aArc = null;
            // The arc is built from the same record, so it shares the pen settings and the box.
            // The polyline closes the pie: from the end point, to the box center, to the start
            // point.
            aArc = this.Arc(src);
            aEndPoint.Y = this.YCoordinate(ConvertByteValueToInt(src, 2, 2));
            aEndPoint.X = ConvertByteValueToInt(src, 4, 2);
            aStartPoint.Y = this.YCoordinate(ConvertByteValueToInt(src, 6, 2));
            aStartPoint.X = ConvertByteValueToInt(src, 8, 2);
            aBottom = this.YCoordinate(ConvertByteValueToInt(src, 10, 2));
            aRight = ConvertByteValueToInt(src, 12, 2);
            aTop = this.YCoordinate(ConvertByteValueToInt(src, 14, 2));
            aLeft = ConvertByteValueToInt(src, 16, 2);
            IxtadorPolyline aPolyline = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
            aPolyline.Vertices.Add(new IxtadorPoint(aEndPoint.X, aEndPoint.Y));
            aPolyline.Vertices.Add(new IxtadorPoint((aRight + aLeft) / 2, (aTop + aBottom) / 2));
            aPolyline.Vertices.Add(new IxtadorPoint(aStartPoint.X, aStartPoint.Y));
            aPath.StartPointOfPath = aStartPoint.Clone();
            aPath.SubpathList.Add(new EllipticalArcSubpath(aArc));
            aPath.SubpathList.Add(new PolylineSubpath(aPolyline));
            aPath.Closed = true;
            aPath.Color = this.mvarPenColor;
            aPath.Thickness = this.mvarPenWidth;
            if (this.mvarIsFileFrame)
            {
                aPath.ShapeFlag = IxtadorShapeFlags.None | IxtadorShapeFlags.None;
            }
            return aPath;
        }
        /// <summary>
        /// This method interprets the metafile record function of Chord to a Path shape.
        /// </summary>
        /// <param name="src">binary contents of one graphic object that contains the record function of Chord.</param>
        /// <returns>a IXTADORPath shape</returns>
        private IxtadorPath Chord(byte[] src)
        {
            IxtadorPath aPath = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);
            IxtadorPoint aStartPoint = new IxtadorPoint();
            IxtadorPoint aEndPoint = new IxtadorPoint();
            // A chord closes the arc with one straight segment from its start point to its end
            // point.
            IxtadorEllipticalArc aArc = this.Arc(src);
            aStartPoint.Y = this.YCoordinate(ConvertByteValueToInt(src, 6, 2));
            aStartPoint.X = ConvertByteValueToInt(src, 8, 2);
            aEndPoint.Y = this.YCoordinate(ConvertByteValueToInt(src, 2, 2));
            aEndPoint.X = ConvertByteValueToInt(src, 4, 2);
            aPath.StartPointOfPath = aStartPoint.Clone();
            IxtadorPolyline aPolyline = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
            aPolyline.Vertices.Add(new IxtadorPoint(aStartPoint.X, aStartPoint.Y));
            aPolyline.Vertices.Add(new IxtadorPoint(aEndPoint.X, aEndPoint.Y));
            aPath.SubpathList.Add(new EllipticalArcSubpath(aArc));
            aPath.SubpathList.Add(new PolylineSubpath(aPolyline));
            aPath.Closed = true;
            aPath.Color = this.mvarPenColor;
            aPath.Thickness = this.mvarPenWidth;
            if (this.mvarIsFileFrame)
            {
                aPath.ShapeFlag = IxtadorShapeFlags.None | IxtadorShapeFlags.None;
            }
            return aPath;
        }
        /// <summary>
        /// This method interprets the metafile record function of CreateFontIndirect to a font graphic object.
        /// </summary>
        /// <param name="src">binary contents of one graphic object that contains the record function of CreateFontIndirect.</param>
        private void CreateFont(byte[] src)
        {
            char[] aFaceName = new char[32];
            int aPosition = 20;
            int aCount = 0;
            this.mvarFontDetails = new MetafileReader.CreateFontIndirect();
            this.mvarFontDetails.Height = ConvertByteValueToInt(src, 2, 2);
            this.mvarFontDetails.Width = ConvertByteValueToInt(src, 4, 2);
            // Escapement and orientation are stored in tenths of a degree. They are converted to
            // radians with the sign dropped. For example, 900 becomes π/2.
            this.mvarFontDetails.Escapement = Math.Abs((float)ConvertByteValueToInt(src, 6, 2)) / 10f * (PI / 180f);
            this.mvarFontDetails.Orientation = Math.Abs((float)ConvertByteValueToInt(src, 8, 2)) / 10f * (PI / 180f);
            // Only exactly 0 or exactly π/2 changes the vertical text flag. Any other angle leaves
            // the previous value in place.
            if (this.mvarFontDetails.Orientation == 0f)
            {
                this.mvarIsVerticalText = false;
            }
            else if (this.mvarFontDetails.Orientation == PI / 2)
            {
                this.mvarIsVerticalText = true;
            }
            this.mvarFontDetails.Weight = ConvertByteValueToInt(src, 10, 2);
            this.mvarFontDetails.Italic = src[12];
            this.mvarFontDetails.Underline = src[13];
            this.mvarFontDetails.StrikeOut = src[14];
            this.mvarFontDetails.IfCharSet = src[15];
            this.mvarFontDetails.OutPrecision = src[16];
            this.mvarFontDetails.ClipPrecision = src[17];
            this.mvarFontDetails.Quality = src[18];
            this.mvarFontDetails.PitchAndFamily = src[19];
            // A negative font height is made positive before the height is mapped.
            this.mvarFontDetails.Height = this.mvarFontDetails.Height < 0 ? -1 * this.mvarFontDetails.Height : this.mvarFontDetails.Height;
            // The face name starts at offset 20 and runs until a zero byte or the end of the
            // record. At most 31 characters are read, so the terminator always fits. Each byte is
            // taken as one character.
            if (aPosition < src.Length)
            {
                do
                {
                    aFaceName[aCount++] = (char)src[aPosition];
                    aPosition++;
                } while (aPosition < src.Length && src[aPosition] != 0 && aCount < aFaceName.Length - 1);
            }
            aFaceName[aCount] = '\0';
            string aFontFaceName = new string(aFaceName, 0, aCount);
            if (aFontFaceName == StringTable.A(7259))
            {
                aFontFaceName = StringTable.A(7272);
            }
            this.mvarFontDetails.FontFaceName = aFontFaceName;
            FontStyle aFontStyle = FontStyle.Regular;
            if (this.mvarFontDetails.Italic != 0)
            {
                aFontStyle |= FontStyle.Italic;
            }
            // Only a weight of exactly 700 turns on bold. Heavier weights stay regular.
            if (this.mvarFontDetails.Weight == 700f)
            {
                aFontStyle |= FontStyle.Bold;
            }
            if (this.mvarFontDetails.Underline != 0)
            {
                aFontStyle |= FontStyle.Underline;
            }
            if (this.mvarFontDetails.StrikeOut != 0)
            {
                aFontStyle |= FontStyle.Strikeout;
            }
            this.mvarFontDetails.TextFontStyle = aFontStyle;
            this.mvarFontDetails.Height = FileConversionUtil.MapAndGetTextHeight(aFontFaceName, (float)this.mvarFontDetails.Height);
            GraphicObject aGraphicObject = new GraphicObject();
            aGraphicObject.graphicHandle = TextAlignment.Right;
            aGraphicObject.fontInfo = this.mvarFontDetails;
            this.InsertIntoGraphicObjectList(aGraphicObject);
        }

        /// <summary>
        /// This method interprets the metafile record function of TextOut to a IXTADOR Text shape.
        /// </summary>
        /// <param name="src">binary contents of one graphic object that contains the record function of TextOut.</param>
        /// <returns>a IXTADORText shape</returns>
        private IxtadorText TextOut(byte[] src)
        {
            float aDecent, anAscent, anEllipseWidth;
            int aLengthString, aLength, aLengthStringLoop;
            IxtadorShape aObject = ShapeFactory.CreateShape(IxtadorShapeType.Text);
            IxtadorText aText = (IxtadorText)aObject;
            aLengthString = Math.Abs(ConvertByteValueToInt(src, 2, 2));
            aLength = src.Length;
            IxtadorPoint aPoint = new IxtadorPoint();

            // The text engine measures a single "0" in the current font. This gives ascent and
            // descent, which are used to move the anchor from the file's reference point.
            IntPtr aTextHandle = TextNativeMethods.CreateAndInitializeTextHandle();
            int aReturnValue = TextNativeMethods.FinishText(aTextHandle);
            int aReturnValue1 = TextNativeMethods.SetDefaults(aTextHandle);
            int aReturnValue2 = TextNativeMethods.SetFontFace(aTextHandle, this.mvarFontDetails.FontFaceName);
            TextNativeMethods.SetFontStyle(aTextHandle, App.Fonts.TextOutlineLoader.ToTtfFontStyle(this.mvarFontDetails.TextFontStyle));
            int aReturnValue3 = TextNativeMethods.SetTextHeight(aTextHandle, this.mvarFontDetails.Height);

            int aReturnValue4 = TextNativeMethods.AppendCharacters(aTextHandle, "0");
            CharacterLineGapInfo[] aCharLineGapInfo = TextUtil.GetCharacterLineGaps(aTextHandle);
            int aReturnValue5 = TextNativeMethods.FinishText(aTextHandle);
            TextNativeMethods.ReleaseTextHandle(aTextHandle);

            // Descent is negated, so aDecent holds the opposite sign of the engine's value.
            anAscent = (float)aCharLineGapInfo[0].Ascent / TextNativeMethods.IntegerScale * 1;
            aDecent = (float)aCharLineGapInfo[0].Decent / TextNativeMethods.IntegerScale * -1;
            anEllipseWidth = anAscent;
            aText.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.Text);            
            aText.TextAngle = (float)this.mvarFontDetails.Escapement;            
            // TextOut keeps its y and x in the last 4 bytes of the record, after the string. The
            // characters start at offset 4.
            aPoint.X = ConvertByteValueToInt(src, aLength - 2, 2);
            // By default the anchor is shifted by one ascent. Top and bottom alignment then adjust
            // it further, but only while an alignment is pending or when the current-position flag
            // is clear.
            aPoint.Y = this.YCoordinate(ConvertByteValueToInt(src, aLength - 4, 2)) + anEllipseWidth;
            if (this.mvarTextAlignmentUpdated || this.mvarTextAlignmentFlagBottom)
            {
                if (this.mvarTextVerticalAlign == TextVerticalAlign.Top)
                {
                    aPoint.Y = aPoint.Y - (anEllipseWidth + aDecent);
                }
                else if(this.mvarTextVerticalAlign == TextVerticalAlign.Bottom)
                {
                    aPoint.Y = aPoint.Y + ((float)0.25 * (anAscent - aDecent));
                }
                aText.HorizontalAlign = this.mvarTextHorizontalAlign ;
                // The updated flag is cleared after one use. Later text keeps aligning only while
                // the bottom flag is set.
                this.mvarTextAlignmentUpdated = false;
            }
            aText.SetLocation(aPoint);
            aText.TextBoxHeight = (float)this.mvarFontDetails.Height;
            aLengthStringLoop = 4;
            aText.Text = this.BindText(src, aLengthString, aLengthStringLoop, aText);
            return aText;
        }
        /// <summary>
        /// This method interprets the metafile record function of ExtTextOut (which is a String) to a IXTADOR Text shape.
        /// </summary>
        /// <param name="src">binary contents of one graphic object that contains the record function of ExtTextOut.</param>
        /// <returns>a IXTADORText shape</returns>
        private IxtadorText ExtTextOut(byte[] src)
        {                        
            float aDecent, anAscent, anEllipseWidth;
            int aLengthOfString, aLengthStringFinalPosition;
            IxtadorShape aObject = ShapeFactory.CreateShape(IxtadorShapeType.Text);
            IxtadorText aText = (IxtadorText)aObject;
            int aLengthString = ConvertByteValueToInt(src, 6, 2);
            aLengthOfString = Math.Abs(aLengthString);
            // The options word decides where the string starts, because a clipped or opaque record
            // carries an extra 8-byte rectangle before it.
            int aLength1 = ConvertByteValueToInt(src, 8, 2);
            aLengthStringFinalPosition = GetNumberOfCharacters(aLength1);

            IxtadorPoint aPoint = new IxtadorPoint();

            IntPtr aTextHandle = TextNativeMethods.CreateAndInitializeTextHandle();
            int aReturnValue = TextNativeMethods.FinishText(aTextHandle);
            TextNativeMethods.SetDefaults(aTextHandle);
            TextNativeMethods.SetFontFace(aTextHandle, this.mvarFontDetails.FontFaceName);
            int aReturnValue3 = TextNativeMethods.SetFontStyle(aTextHandle, App.Fonts.TextOutlineLoader.ToTtfFontStyle(this.mvarFontDetails.TextFontStyle));
            TextNativeMethods.SetTextHeight(aTextHandle, this.mvarFontDetails.Height);

            int aReturnValue4 = TextNativeMethods.AppendCharacters(aTextHandle, "0");
            CharacterLineGapInfo[] aCharLineGapInfo = TextUtil.GetCharacterLineGaps(aTextHandle);
            int aReturnValue5 = TextNativeMethods.FinishText(aTextHandle);
            TextNativeMethods.ReleaseTextHandle(aTextHandle);

            anAscent = (float)aCharLineGapInfo[0].Ascent / TextNativeMethods.IntegerScale * 1;
            aDecent = (float)aCharLineGapInfo[0].Decent / TextNativeMethods.IntegerScale * -1;
            anEllipseWidth = anAscent;

            aText.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.Text);
            aText.TextAngle = (float)this.mvarFontDetails.Escapement;
            aPoint.X = ConvertByteValueToInt(src, 4, 2);
            aPoint.Y = this.YCoordinate(ConvertByteValueToInt(src, 2, 2)) + anEllipseWidth;
            if (this.mvarTextAlignmentUpdated || this.mvarTextAlignmentFlagBottom)
            {                
                if (this.mvarTextVerticalAlign == TextVerticalAlign.Top)
                {
                    aPoint.Y = aPoint.Y - (anEllipseWidth + aDecent);
                } else if (this.mvarTextVerticalAlign == TextVerticalAlign.Bottom)
                {
                    aPoint.Y = aPoint.Y + ((float)0.25 * (anAscent - aDecent));
                }
                aText.HorizontalAlign = this.mvarTextHorizontalAlign;
                this.mvarTextAlignmentUpdated = false;
            }             
            aText.SetLocation(aPoint);
            aText.TextBoxHeight = (float)this.mvarFontDetails.Height;
            aText.Text = this.BindText(src, aLengthOfString, aLengthStringFinalPosition, aText);
            return aText;
        }
        /// <summary>
        /// This method interprets the metafile record function of SelectObject to source data in shape.
        /// </summary>
        /// <param name="src">binary contents of one graphic object that contains the record function of SelectObject.</param>
        private void SelectObject(byte[] src)
        {
            int aObjectIndex = ConvertByteValueToInt(src, 2, 2);
            // Indices outside the table are ignored, and the current pen, brush and font are kept.
            if (aObjectIndex >= this.mvarTargetGraphicObjectList.Count || aObjectIndex < 0)
            {
                return;
            }
            GraphicObject aTargetGraphicObject = this.mvarTargetGraphicObjectList[aObjectIndex];
            switch (aTargetGraphicObject.graphicHandle)
            {
                case TextAlignment.Center:
                    this.mvarPenColor = aTargetGraphicObject.lineColor;
                    this.mvarPenWidth = aTargetGraphicObject.lineWidth;
                    this.mvarIsFileFrame = aTargetGraphicObject.isInvisible;
                    break;
                case TextAlignment.Top:
                    this.mvarFilledPolygon = aTargetGraphicObject.isFilled;
                    break;
                case TextAlignment.Right:
                    this.mvarFontDetails = aTargetGraphicObject.fontInfo;
                    break;
                default:
                    break;
            }
        }  
        /// <summary>
        /// This method interprets the metafile record function of DeleteObject to using objectr index to delete the graphic object.
        /// </summary>
        /// <param name="src">binary contents of one graphic object that contains the record function of DeleteObject.</param>
        private void DeleteObject(byte[] src)
        {
            // A deleted index is only queued, sorted ascending. The slot is reused by the next
            // object created, and the old entry stays in place.
            int aObjectIndex = ConvertByteValueToInt(src, 2, 2);            
            this.mvarObjectIndextobedeleted.Add(aObjectIndex);
            this.mvarObjectIndextobedeleted.Sort();            
        }  
        /// <summary>
        /// This method interprets the metafile record function of SetMapMode to understand the mapping mode
        /// </summary>
        /// <param name="src">binary contents of one graphic object that contains the record function of SetMapMode.</param>
        private void SetMapMode(byte[] src)
        {
            MapModeOfFile = (MapMode)ConvertByteValueToInt(src, 2, 2);
            YAxisOrientation = YAxisOrientation.BottomToTop;
            
            if (MapModeOfFile == MapMode.MMAnisoTropic)
            {
                YAxisOrientation = YAxisOrientation.TopToBottom;
            }
            else if (MapModeOfFile == MapMode.MMIsoTropic)
            {
                YAxisOrientation = YAxisOrientation.TopToBottom;
            }
            else if (MapModeOfFile == MapMode.MmhiEnglish)
            {
                // These map modes set a fixed inch-per-unit scale. For example, hi-english is
                // 0.001 inch per unit, and twips is 1/1440.
                this.mvarXScale = 0.001f;
                this.mvarYScale = this.mvarXScale;
            }
            else if (MapModeOfFile == MapMode.MmhiMetric)
            {
                this.mvarXScale = 0.0003937f;
                this.mvarYScale = this.mvarXScale;
            }
            else if (MapModeOfFile == MapMode.MmloEnglish)
            {
                this.mvarXScale = 0.01f;
                this.mvarYScale = this.mvarXScale;
            }
            else if (MapModeOfFile == MapMode.MMLOMetric)          
            {
                this.mvarXScale = 0.003937f;
                this.mvarYScale = this.mvarXScale;
            }
            else if (MapModeOfFile == MapMode.MMTwips)          
            {
                this.mvarXScale = 1f / 1440f;
                this.mvarYScale = this.mvarXScale;
            }
            else if (MapModeOfFile == MapMode.MMText)        
            {
                this.mvarXScale = 1f / 96f;
                this.mvarYScale = this.mvarXScale;
                YAxisOrientation = YAxisOrientation.TopToBottom;
            }
            // A scale so close to zero that its square is below 1e-8 would collapse the drawing,
            // so it falls back to 1.
            if (this.mvarXScale * this.mvarXScale < 1e-8)
            {
                this.mvarXScale = 1;
            }
            if (this.mvarYScale * this.mvarYScale < 1e-8)
            {
                this.mvarYScale = 1;
            }
        }    
        /// <summary>
        /// This method interprets the metafile record function of SetTextAlign to source data in shape.
        /// </summary>
        /// <param name="src">binary contents of one graphic object that contains the record function of SetTextAlign.</param>
        private void SetTextAlign(byte[] src)
        {                        
            List<byte> aHorizontalAlign = new List<byte>();
            List<byte> aVerticalAlign = new List<byte>();
            bool aHorizontalDone = false;
            bool aVerticalDone = false;
            bool aDone = false;
            int AlignMode;
            this.mvarTextAlignmentUpdated = true;      //!< Indicate text alignment is updated
            AlignMode = ConvertByteValueToInt(src, 2, 2);
            // The vertical and horizontal branches decode the bits the same way. Only the
            // horizontal branch updates the current-position flag.
            if (this.mvarIsVerticalText)
            {
                // Center is 6, which contains bit 2 (right). A center value therefore matches both
                // tests, and the pair search below picks the one whose OR gives the whole mode.
                if ((AlignMode & TextAlignRight) == TextAlignRight)
                {
                    aHorizontalAlign.Add(TextAlignRight);
                    aHorizontalDone = true;
                }
                if ((AlignMode & TextAlignCenter) == TextAlignCenter)
                {
                    aHorizontalAlign.Add(TextAlignCenter);
                    aHorizontalDone = true;
                }
                if (!aHorizontalDone)
                {
                    aHorizontalAlign.Add(TextAlignLeftTop);
                }
                if ((AlignMode & TextAlignBottom) == TextAlignBottom)
                {
                    aVerticalAlign.Add(TextAlignBottom);
                    aVerticalDone = true;
                }
                if ((AlignMode & TextAlignBaseline) == TextAlignBaseline)
                {
                    aVerticalAlign.Add(TextAlignBaseline);
                    aVerticalDone = true;
                }
                if (!aVerticalDone)
                {
                    aVerticalAlign.Add(TextAlignLeftTop);
                }
            }
            else
            { 
                if ((AlignMode & TextAlignRight) == TextAlignRight)
                {
                    aHorizontalAlign.Add(TextAlignRight);
                    aHorizontalDone = true;
                }
                if ((AlignMode & TextAlignCenter) == TextAlignCenter)
                {
                    aHorizontalAlign.Add(TextAlignCenter);
                    aHorizontalDone = true;
                }
                if (!aHorizontalDone)
                {
                    aHorizontalAlign.Add(TextAlignLeftTop);
                }
                if ((AlignMode & TextAlignBottom) == TextAlignBottom)
                {
                    aVerticalAlign.Add(TextAlignBottom);
                    aVerticalDone = true;
                }
                if ((AlignMode & TextAlignBaseline) == TextAlignBaseline)
                {
                    aVerticalAlign.Add(TextAlignBaseline);
                    aVerticalDone = true;
                }
                if (!aVerticalDone)
                {
                    aVerticalAlign.Add(TextAlignLeftTop);
                }
                if (AlignMode != 0 && (AlignMode & TextAlignUpdateCurrentPosition) == TextAlignUpdateCurrentPosition)
                {
                    this.mvarTextAlignmentFlagBottom = false;
                }
                else
                {
                    this.mvarTextAlignmentFlagBottom = true;
                }
            }
            for (int i = 0; i < aHorizontalAlign.Count; i++)
            {
                for (int j = 0; j < aVerticalAlign.Count; j++)
                {
                    // Only an exact match sets the alignment. A mode with the update bit or other
                    // extra bits never matches, so the previous alignment is kept.
                    if ((aHorizontalAlign[i] | aVerticalAlign[j]) == AlignMode)
                    {
                        byte aTemp = aHorizontalAlign[i];
                        switch (aTemp)
                        {
                            case TextAlignRight:
                                this.mvarTextHorizontalAlign = TextHorizontalAlign.Right;
                                break;
                            case TextAlignCenter:
                                this.mvarTextHorizontalAlign = TextHorizontalAlign.Center;
                                break;
                            case TextAlignLeftTop:                                
                                this.mvarTextHorizontalAlign = TextHorizontalAlign.Left;
                                break;
                            case TextAlignUpdateCurrentPosition:
                                break;
                        }
                        byte bTemp = aVerticalAlign[j];
                        switch (bTemp)
                        {
                            case TextAlignBottom:
                                this.mvarTextVerticalAlign = TextVerticalAlign.Bottom;
                                break;
                            case TextAlignBaseline:
                                this.mvarTextVerticalAlign = TextVerticalAlign.Center;
                                break;
                            case TextAlignLeftTop:
                                this.mvarTextVerticalAlign = TextVerticalAlign.Top;
                                break;
                        }
                        aDone = true;
                        break;
                    }
                }
                if (aDone)
                {                    
                    break;
                }
            }
        }        
        /// <summary>
        /// This method interprets the metafile record function of SetTextCharExtra to source data in shape.
        /// </summary>
        /// <param name="src">binary contents of one graphic object that contains the record function of SetTextCharExtra.</param>
        private void SetTextAntCharExtra(byte[] src)
        {
            this.mvarExtraCharSpace = ConvertByteValueToInt(src, 2, 2);                                  
        }
        /// <summary>
        /// This method interprets the metafile record function of SetWindowExt to source data in shape.
        /// </summary>
        /// <param name="src">binary contents of one graphic object that contains the record function of SetWindowExt.</param>
        private void SetWindowExt(byte[] src)
        {            
            this.mvarWindowExt[0] = ConvertByteValueToInt(src, 4, 2);
            this.mvarWindowExt[1] = ConvertByteValueToInt(src, 2, 2);
            this.UpdateMapModeOfFileList();
        }
        /// <summary>
        /// This method interprets the metafile record function of SetViewportExt to source data in shape.
        /// </summary>
        /// <param name="src">binary contents of one graphic object that contains the record function of SetViewportExt.</param>
        private void SetViewPortScalingField(byte[] src)
        {
            this.mvarViewPortExt[0] = ConvertByteValueToInt(src, 4, 2);
            this.mvarViewPortExt[1] = ConvertByteValueToInt(src, 2, 2);
            this.UpdateMapModeOfFileList();
        }
        /// <summary>
        /// This method interprets the metafile record function of ScaleViewPortExt to source data in shape.
        /// </summary>
        /// <param name="src">binary contents of one graphic object that contains the record function of ScaleViewPortExt.</param>
        private void ScaleViewPortExt(byte[] src)
        {
            int aViewPortExtDenominatorX = ConvertByteValueToInt(src, 2, 2);
            int aViewPortExtNumeratorX = ConvertByteValueToInt(src, 4, 2);
            int aViewPortExtDenominatorY = ConvertByteValueToInt(src, 6, 2);
            int aViewPortExtNumeratorY = ConvertByteValueToInt(src, 8, 2);
            if (aViewPortExtDenominatorY != 0)
            {
                // The Y numerator and denominator change index 0 (width), and X changes index 1.
                // That crosses the Set*Ext order, where index 0 comes from offset 4.
                this.mvarViewPortExt[0] = this.mvarViewPortExt[0] * aViewPortExtNumeratorY / aViewPortExtDenominatorY;
            }
            if (aViewPortExtDenominatorX != 0)
            {
                this.mvarViewPortExt[1] = this.mvarViewPortExt[1] * aViewPortExtNumeratorX / aViewPortExtDenominatorX;
            }
            this.UpdateMapModeOfFileList();
        }
        /// <summary>
        /// This method interprets the metafile record function of ScaleWindowExt to source data in shape.
        /// </summary>
        /// <param name="src">binary contents of one graphic object that contains the record function of ScaleWindowExt.</param>
        private void ScaleWindowExt(byte[] src)
        {
            int aWindowExtXDenominator = ConvertByteValueToInt(src, 2, 2);
            int aWindowExtXNumerator = ConvertByteValueToInt(src, 4, 2);
            int aWindowExtYDenominator = ConvertByteValueToInt(src, 6, 2);
            int aWindowExtYNumerator = ConvertByteValueToInt(src, 8, 2);
            if (aWindowExtYDenominator != 0)
            {
                this.mvarWindowExt[0] = this.mvarWindowExt[0] * aWindowExtYNumerator / aWindowExtYDenominator;
            }
            if (aWindowExtXDenominator != 0)
            {
                this.mvarWindowExt[1] = this.mvarWindowExt[1] * aWindowExtXNumerator / aWindowExtXDenominator;
            }
            this.UpdateMapModeOfFileList();
        }        
        /// <summary>
        /// This method interprets the metafile record function of SetWindowOrg to source data in shape.
        /// </summary>
        /// <param name="src">binary contents of one graphic object that contains the record function of SetWindowOrg.</param>
        private void SetWindowOrg(byte[] src)
        {
            this.mvarWindowOrigin.X = ConvertByteValueToInt(src, 4, 2);
            this.mvarWindowOrigin.Y = ConvertByteValueToInt(src, 2, 2);
            // The window origin is scaled into target units. The viewport origin is in device
            // pixels and is divided by 96.
            this.mvarRelativeXMove = -1 * this.mvarWindowOrigin.X * this.mvarXScale + this.mvarViewPortOrigin.X / 96.0f; //!< Update the relative X distance to move the graphics in metafile.
            this.mvarRelativeYMove = -1 * this.mvarWindowOrigin.Y * this.mvarYScale + this.mvarViewPortOrigin.Y / 96.0f;    //!< Update the relative Y distance to move the graphics in metafile.
        }        
        /// <summary>
        /// This method interprets the metafile record function of SetViewportOrg to source data in shape.
        /// </summary>
        /// <param name="src">binary contents of one graphic object that contains the record function of SetViewportOrg.</param>
        private void SetViewPortOrg(byte[] src)
        {
            this.mvarViewPortOrigin.X = ConvertByteValueToInt(src, 4, 2);
            this.mvarViewPortOrigin.Y = ConvertByteValueToInt(src, 2, 2);
            this.mvarRelativeXMove = -1 * this.mvarWindowOrigin.X * this.mvarXScale + this.mvarViewPortOrigin.X / 96.0f;  //!< Update the relative X distance to move the graphics in metafile.
            this.mvarRelativeYMove = -1 * this.mvarWindowOrigin.Y * this.mvarYScale + this.mvarViewPortOrigin.Y / 96.0f;    //!< Update the relative Y distance to move the graphics in metafile.
        }
        /// <summary>
        /// This method saves the current graphic state.
        /// </summary>
        private void SaveDC()
        {
            State aState = new State();
            aState.FilledPolygon = this.mvarFilledPolygon;
            aState.PenColor = this.mvarPenColor;
            aState.FontDetails = this.mvarFontDetails;
            aState.PenWidth = this.mvarPenWidth;
            aState.XMove = this.mvarRelativeXMove;
            aState.YMove = this.mvarRelativeYMove;
            aState.XScale = this.mvarXScale;
            aState.YScale = this.mvarYScale;
            this.mvarStateList.Add(aState);
            // The counter starts at 0 and goes up once for each save. RestoreDC uses it as the
            // base index.
            this.mvarGraphicStateCounter++;
        }
        /// <summary>
        /// This method restores a saved graphic state.
        /// </summary>
        /// <param name="src">binary contents of one graphic object that contains the record function of RestoreDC.</param>
        private void RestoreDC(byte[] src)
        {
            int aRelativeState = ConvertByteValueToInt(src, 2, 2);
            int aLastIndex = this.mvarGraphicStateCounter;
            // A negative relative value counts back from the last save. For example, with 3 saves,
            // -1 targets index 2.
            int aTargetIndex = aLastIndex + aRelativeState;
            if (aTargetIndex < 0 || aTargetIndex >= this.mvarStateList.Count || aLastIndex > this.mvarStateList.Count)
            {
                return;
            }
            this.mvarGraphicStateCounter = aTargetIndex;
            State aState = this.mvarStateList[this.mvarGraphicStateCounter];
            this.mvarFilledPolygon = aState.FilledPolygon;
            this.mvarPenColor = aState.PenColor;
            this.mvarFontDetails = aState.FontDetails;
            this.mvarPenWidth = aState.PenWidth;
            this.mvarRelativeXMove = aState.XMove;
            this.mvarRelativeYMove = aState.YMove;
            this.mvarXScale = aState.XScale;
            this.mvarYScale = aState.YScale;
            // The loop pops as many saved states as the absolute relative value, working back from
            // the counter's old position.
            for (int i = 0; i < Math.Abs(aRelativeState); i++)
            {
                this.mvarStateList.RemoveAt(aLastIndex - 1);
                aLastIndex--;
            }
        }
        /// <summary>
        /// This method adds a palette graphic object.
        /// </summary>
        private void CreatePalette()
        {
            GraphicObject aGraphicObject = new GraphicObject();
            aGraphicObject.graphicHandle = TextAlignment.Middle;
            this.InsertIntoGraphicObjectList(aGraphicObject);
        }
        /// <summary>
        /// This method adds a pattern brush graphic object.
        /// </summary>
        private void CreatePatternBrush()
        {
            GraphicObject aGraphicObject = new GraphicObject();
            aGraphicObject.graphicHandle = TextAlignment.Top;
            this.InsertIntoGraphicObjectList(aGraphicObject);
        }
        /// <summary>
        /// This method adds a region graphic object.
        /// </summary>
        private void CreateRegion()
        {
            GraphicObject aGraphicObject = new GraphicObject();
            aGraphicObject.graphicHandle = TextAlignment.Bottom;
            this.InsertIntoGraphicObjectList(aGraphicObject);
        }
        #region Helper Methods       
        /// <summary>
        /// This method finds the position where the string starts in an ExtTextOut record.
        /// </summary>
        /// <param name="aNumber">the options of the record</param>
        /// <returns>the position of the first character in the record</returns>
        private static int GetNumberOfCharacters(int aNumber)
        {
            int aStringWidth;
            if ((aNumber & (ExtTextOutClipped | ExtTextOutOpaque)) != 0)
            {
                // A clipped or opaque ExtTextOut carries a rectangle, so the string starts at 18.
                // Otherwise it starts at 10.
                aStringWidth = 18;
            }
            else
            {
                aStringWidth = 10;
            }
            return aStringWidth;
        }
        /// <summary>
        /// This method transfers the angle of ellispe x-axis rotation on destination to match that of source.
        /// </summary>
        /// <param name="anAxisAngle">The angle to be adjusting to compensate aspect ratio diffence between source and destination</param>
        /// <param name="aRatio">The aspect ratio of ellipse</param>
        /// <returns>The angle that is transfer to work the same as source.</returns>
        private static float AngleMapping(float anAxisAngle, float aRatio)
        {
            // For angles in quadrant one the result is atan(tan θ · ratio). The other quadrants
            // add π or 2π to stay on the same side. For example, θ = π/4 with ratio 0.5 gives
            // about 0.4636.
            aRatio = 1 / aRatio;
            if (anAxisAngle >= 0 && anAxisAngle <= PI / 2)
            {
                return (float)Math.Atan(Math.Tan(anAxisAngle) / aRatio);
            }
            else if (anAxisAngle > PI / 2 && anAxisAngle <= Math.PI)
            {
                return (float)(PI + Math.Atan(Math.Tan(anAxisAngle) / aRatio));
            }
            else
            {
                if ((anAxisAngle > PI && anAxisAngle <= 3 * PI / 2) || (anAxisAngle > -1 * PI && anAxisAngle <= -1 * PI / 2))
                {
                    return (float)(Math.Atan(Math.Tan(anAxisAngle) / aRatio) + PI);
                }
                else
                {
                    return (float)(Math.Atan(Math.Tan(anAxisAngle) / aRatio) + 2 * PI);
                }
            }
        }
        /// <summary>
        /// This method interprets all the characters in one graphic object and store it in a string.
        /// </summary>
        /// <param name="src">binary contents of one graphic object that contains the text.</param>
        /// <param name="aLengthString">total characters in the string</param>
        /// <param name="aLengthPosition">the position of the first character in record</param>
        /// <param name="aText">a reference where the text is stored</param>
        /// <returns>the text as rtf, or empty when the font is not available</returns>
        private string BindText(byte[] src, int aLengthString, int aLengthPosition, IxtadorText aText)
        {
            string aTextReturned = string.Empty;
            bool aIsSupported = false;
            List<CharacterSetting> anIandT = new List<CharacterSetting>();
            // Each byte becomes one character. The loop stops at the declared count or at the end
            // of the record.
            for (int counter = 0; counter < aLengthString && aLengthPosition + counter < src.Length; ++counter)
            {
                CharacterSetting anInfo = new CharacterSetting();
                anInfo.Character = (char)src[(aLengthPosition + counter)];
                anInfo.FontFaceName = this.mvarFontDetails.FontFaceName.Trim();
                anInfo.TextHeight = (float)this.mvarFontDetails.Height;
                anInfo.FontStyle = this.mvarFontDetails.TextFontStyle;
                anInfo.CharacterRotation = 0;
                anInfo.HorizontalCharGap = this.mvarExtraCharSpace;
                anIandT.Add(anInfo);
            }
            // Each face is looked up on the system once. The result is cached in either the found
            // list or the missing list.
            if (!this.mvarProcessedFaceList.Contains(this.mvarFontDetails.FontFaceName))
            {
                if (!this.mvarNotAvailableFaceList.Contains(this.mvarFontDetails.FontFaceName))
                {
                    if (FileConversionUtil.IsFontExist(this.mvarFontDetails.FontFaceName))
                    {
                        aIsSupported = true;
                        this.mvarProcessedFaceList.Add(this.mvarFontDetails.FontFaceName);
                    }
                    else
                    {
                        this.mvarNotAvailableFaceList.Add(this.mvarFontDetails.FontFaceName);
                    }
                }
            }
            else
            {
                aIsSupported = true;
            }
            // Text in a missing font keeps empty contents and is queued for substitution later.
            if (!aIsSupported)
            {
                UnprocessedText aMappedText = new UnprocessedText(aText, anIandT);
                this.mvarMappedText.Add(aMappedText);
            }
            else
            {
                RtfGenerator aDocument = new RtfGenerator();
                aTextReturned = aDocument.GenerateRtf(anIandT);
            }
            return aTextReturned;
        }
        /// <summary>
        /// This method inserts shape object of input graphic object into the documents element list.
        /// </summary>
        /// <param name="aCreatePenIndirectAndBNBrushIndirect">the graphic object to be inserted into documents element list.</param>
        private void InsertIntoGraphicObjectList(GraphicObject aCreatePenIndirectAndBNBrushIndirect)
        {
            // Queued indices past the end of the table are dropped. An index equal to Count is
            // allowed, and it appends.
            while (this.mvarObjectIndextobedeleted.Count > 0
                && (this.mvarObjectIndextobedeleted[0] < 0 || this.mvarObjectIndextobedeleted[0] > this.mvarTargetGraphicObjectList.Count))
            {
                this.mvarObjectIndextobedeleted.RemoveAt(0);
            }
            if (this.mvarObjectIndextobedeleted.Count > 0)
            {
                // The new object replaces the entry in the freed slot, so later slots keep their
                // indices.
                int aSlot = this.mvarObjectIndextobedeleted[0];
                if (aSlot < this.mvarTargetGraphicObjectList.Count)
                {
                    this.mvarTargetGraphicObjectList[aSlot] = aCreatePenIndirectAndBNBrushIndirect;
                }
                else
                {
                    this.mvarTargetGraphicObjectList.Add(aCreatePenIndirectAndBNBrushIndirect);
                }
                this.mvarObjectIndextobedeleted.RemoveAt(0);
            }
            else
            {
                this.mvarTargetGraphicObjectList.Add(aCreatePenIndirectAndBNBrushIndirect);
            }
        }
        /// <summary>
        /// This method is to create a partial ellipse
        /// </summary>
        /// <param name="aCenterPoint">the center point of the ellipse</param>
        /// <param name="aMinorLength">minor axis of the ellipse</param>
        /// <param name="aMajorLength">major axis of the ellipse</param>
        /// <param name="aStartAngle">the angle on ellipse where the partial ellipse starts.</param>
        /// <param name="aSweepAngle">the angle on ellipse to measure where the partial ellipse ends.</param>
        /// <returns>an partial ellipse</returns>
        private IxtadorEllipticalArc PaintArc(IxtadorPoint aCenterPoint, float aMinorLength, float aMajorLength, float aStartAngle, float aSweepAngle)
        {
            IxtadorShape aObject = ShapeFactory.CreateShape(IxtadorShapeType.EllipticalArc);              
            IxtadorEllipticalArc aEllipticalArc = (IxtadorEllipticalArc)aObject;
            aObject.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.Ellipse);
            aEllipticalArc.CenterPoint.X = aCenterPoint.X;
            aEllipticalArc.CenterPoint.Y = aCenterPoint.Y;            
            aEllipticalArc.AxisAngle = 0;
            aEllipticalArc.MajorLength = aMajorLength;
            // The minor and major lengths are given as vertical and horizontal radii. The ratio
            // can exceed 1 when the corner is taller than it is wide.
            aEllipticalArc.RatioMinorMajor = aMinorLength / aMajorLength;
            aEllipticalArc.StartAngle = aStartAngle;
            // aSweepAngle is an end angle, so the sweep is the difference between the two angles.
            aEllipticalArc.SweepAngle = aSweepAngle - aStartAngle;
            aObject.Color = this.mvarPenColor;
            aObject.Thickness = this.mvarPenWidth;
            if (this.mvarIsFileFrame)
            {
                aObject.ShapeFlag = IxtadorShapeFlags.None | IxtadorShapeFlags.None;
            }
            return aEllipticalArc;
        }
        /// <summary>
        /// This method updates the scale and the relative move from the window and viewport extents.
        /// </summary>
        private void UpdateMapModeOfFileList()
        {
            // A negative vertical extent flips the y axis to bottom-to-top. Nothing here flips it
            // back.
            if (this.mvarViewPortExt[1] < 0 || this.mvarWindowExt[1] < 0)
            {
                YAxisOrientation = YAxisOrientation.BottomToTop;
            }
            if (MapModeOfFile == MapMode.MMAnisoTropic || MapModeOfFile == MapMode.MMIsoTropic)
            {
                if (this.mvarWindowExt[0] != 0)
                {
                    // The scale is the viewport size divided by the window size, converted from
                    // 96-dpi pixels to inches. For example, a viewport of 960 over a window of 100
                    // gives 0.1 inch per unit.
                    this.mvarXScale = Math.Abs(this.mvarViewPortExt[0]) / Math.Abs(this.mvarWindowExt[0]);
                    this.mvarXScale /= 96f;
                }
                if (this.mvarWindowExt[1] != 0)
                {
                    this.mvarYScale = Math.Abs(this.mvarViewPortExt[1]) / Math.Abs(this.mvarWindowExt[1]);
                    this.mvarYScale /= 96f;
                }
            }
            if (MapModeOfFile == MapMode.MMIsoTropic)
            {
                // Isotropic mode uses the smaller scale for both axes, so the aspect ratio is
                // kept.
                this.mvarXScale = Math.Min(this.mvarYScale, this.mvarXScale);
                this.mvarYScale = this.mvarXScale;
            }
            this.mvarRelativeXMove = -1 * this.mvarWindowOrigin.X * this.mvarXScale + this.mvarViewPortOrigin.X / 96.0f;
            this.mvarRelativeYMove = -1 * this.mvarWindowOrigin.Y * this.mvarYScale + this.mvarViewPortOrigin.Y / 96.0f;
            if (this.mvarXScale * this.mvarXScale < 1e-8)
            {
                this.mvarXScale = 1;
            }
            if (this.mvarYScale * this.mvarYScale < 1e-8)
            {
                this.mvarYScale = 1;
            }
        }
        #endregion
    }
}
