/*
 * Converts a WinMark project file (.mkh or .mk16) into a ShapeDocument of Ixtador shapes. Convert
 * checks the extension and stores the path. ConvertMKHToSMD then opens an Archive over the file
 * and reads the major version, the minor version and the header, followed by one or two
 * version-specific command blocks. ReadCommands turns each command into an ICommand, recurses into
 * grouped entities, and collects the results into the shared GLProperty. After AfterMark runs, one
 * document layer receives the before-mark IO shapes, then every converted shape, then the
 * after-mark IO shapes. Init runs in the constructor and again after each conversion, so no
 * reading state carries over from one file to the next.
 */
using Archive = WinMarkProConverter.Archive;
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;
using Ixtador.Framework;
using Ixtador.Framework.Barcode;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Hatch;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Shapes.Manipulator;
using Ixtador.Framework.Text;
using Ixtador.Framework.Util;
using ScanMaster.Data.Project;
using ScanMaster.ViewModel.WinMarkProConverter;
using ScanMaster.ViewModel.WinMarkProConverter.Variables;
using ScanMasterDesigner.Framework;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using HatchPattern = Ixtador.Framework.Hatch.HatchPattern;
using BarcodeHatchPattern = Ixtador.Framework.Barcode.BarcodeHatchPattern;

namespace ScanMaster.ViewModel.WinMarkProConverter
{
    /// <summary>
    /// Holds the parsing state of one conversion in fields that ReadCommands, ReadHeader and
    /// AfterMark share, so one instance should not run two conversions at the same time. Dispose
    /// does not close anything itself, because the file stream is closed inside ConvertMKHToSMD.
    /// </summary>
    internal class MKHConverter : BaseMarkEntity, IDisposable
    {
        #region WinMarkEntity
        /// <summary>
        /// Set from the first sub-version read in ConvertMKHToSMD. It selects which switch branch
        /// lays out the rest of the file; values 16 to 20 are handled and any other value throws.
        /// </summary>
        private int mVersionMajor;   // WinMark Version Major
        /// <summary>
        /// Read straight after the major version, in every branch, and before ReadCommands runs.
        /// CreateInstance passes it to SurfacePlaneCommandEntity, so reading commands before this
        /// value is set would build those commands with the old or default minor version.
        /// </summary>
        private int mVersionMinor;   // WinMark Version Minor

        /// <summary>
        /// Holds the command currently being read. Each iteration of ReadCommands overwrites it,
        /// nested group calls included, so it is only meaningful between CreateInstance and the
        /// following ReadEntity/CreateSMDShape calls.
        /// </summary>
        private ICommand PropCommand;
        private List<ICommand> _items = null;    // All Command
        List<GlobalLaserProperties> GlobalProp = null;   //Item List
        /// <summary>
        /// Accumulates everything read from the file. ReadHeader, each command's ReadEntity,
        /// CreateSMDShape and AfterMark all receive it by ref, and ConvertMKHToSMD afterwards reads
        /// its Unit and Layers to build the document. Init replaces it with a new instance, so its
        /// content is valid only until the conversion's finally block runs.
        /// </summary>
        private GlobalLaserProperties GLProperty;
        #endregion

        #region System Command
        /// <summary>
        /// Command type names as read from the archive. The switch in CreateInstance compares them
        /// by exact, case-sensitive equality, so the spelling here, including "BareCodeEntity", has
        /// to match the file byte for byte.
        /// </summary>
        public const string CMD_GroupedEntity = "GroupedEntity";
        public const string CMD_TextEntity = "TextEntity";
        public const string CMD_PolylineEntity = "PolylineEntity";
        public const string CMD_BitmapEntity = "BitmapEntity";
        public const string CMD_VectImpEntity = "VectImpEntity";
        public const string CMD_ArcEntity = "ArcEntity";
        public const string CMD_BareCodeEntity = "BareCodeEntity";
        /// <summary>
        /// This name contains a space, unlike the others, and has to stay that way to match the
        /// stored command type.
        /// </summary>
        public const string CMD_2DBarCodeEntity = "2D BarCodeEntity";
        public const string CMD_SpotEntity = "SpotEntity";
        public const string CMD_SurfacePlaneEntity = "SurfacePlaneEntity";
        #endregion
        /// <summary>
        /// Set only by SelectMKHFile. It is derived from the chosen path and is not set by Convert.
        /// </summary>
        private string TextPathName = null;
        private bool disposed;
        /// <summary>
        /// Filled by CreateShapeList and handed out unchanged through ListOfShapeBase. Each
        /// CreateShapeList call clears it first, so earlier enumerations see the new content.
        /// </summary>
        private List<ScanShape> _shape = new List<ScanShape>();

        #region Public Properties
        // Full file name of the project.
        private string _FullFileName = null;
        private string _MKHPathName = null;

        public string FullFileName
        {
            get { return _FullFileName; }
            set { _FullFileName = value; }
        }

        public string MKHPathName
        {
            get { return _MKHPathName; }
            set { _MKHPathName = value; }
        }

        /// <summary>
        /// Returns the live list field itself, typed as IEnumerable, so callers see later changes
        /// made by CreateShapeList.
        /// </summary>
        public IEnumerable<ScanShape> ListOfShapeBase
        {
            get
            {
                return _shape;
            }
        }


        #endregion

        /// <summary>
        /// Constructor．
        /// </summary>
        public MKHConverter()
        {
            // Init must run before any read, because ReadCommands and ConvertMKHToSMD pass
            // GLProperty by ref and it starts out null.
            Init();
        }
        #region Private Method
        /// <summary>
        /// Initiallize of global variable．
        /// </summary>
        private void Init()
        {
            // Delete of item list
            DeleteList();

            // Create instance of class
            GlobalProp = new List<GlobalLaserProperties>();   // Global Laser Proeperties
            // A fresh list is created on each Init. DeleteList nulls these fields first, so
            // nothing from a previous conversion stays reachable through them.
            _items = new List<ICommand>();              // New Command List

            // Creating a new instance here is what makes the next conversion start with no layers,
            // unit or header data left over from the last file.
            GLProperty = new GlobalLaserProperties();      // Global Laser Properties Instance

            // These five IO pin strings are inherited from BaseMarkEntity. Resetting them to empty
            // means AddBeforeMarkShapes and AddAfterMarkShapes add no write-port or wait shapes
            // unless the current file set them.
            WaitBeforePiece = String.Empty;
            SetDigitalBeforeMark = String.Empty;
            SetDigitalBeforePiece = String.Empty;
            WaitDigitalAfterPiece = String.Empty;
            SetDigitalAfterMark = String.Empty;
        }

        /// <summary>
        /// Only drops references. Init then rebuilds every field it clears, so calling DeleteList
        /// on its own leaves GLProperty null and makes the next ReadCommands call fail.
        /// </summary>
        private void DeleteList()
        {
            GlobalProp = null;
            _items = null;
            PropCommand = null;
            GLProperty = null;
        }

        /// <summary>
        /// Create Mark List．
        /// </summary>
        private ICommand CreateInstance(string commandType)
        {
            // Maps a command type name to a new, empty command object that ReadEntity then fills
            // from the archive. A name with no matching case yields null.
            switch (commandType)
            {
                // Grouped Entity
                case CMD_GroupedEntity:
                    return new GroupEntityCommand();

                // TEXT Entity
                case CMD_TextEntity:
                    return new TextCommandEntity();
                // PolyLine Entity
                case CMD_PolylineEntity:
                    return new PolyLineCommandEntityEntity();
                // Bitmap Entity
                case CMD_BitmapEntity:
                    return new BitmapEntityCommand();
                // Vector linport Entityt
                case CMD_VectImpEntity:
                    return new VectorLinportEntityCommand();
                // Arc Emtity
                case CMD_ArcEntity:
                    return new ArcCommandEntityEntity();
                // BarCode
                case CMD_BareCodeEntity:
                    return new BarCodeCommandEntity();
                // 2D BarCode
                case CMD_2DBarCodeEntity:
                    return new BarCode2DCommandEntity();
                // Spot
                case CMD_SpotEntity:
                    return new SpotCommandEntity();
                // Surface Plane
                case CMD_SurfacePlaneEntity:
                    // The surface plane command is the only one given the minor version, so its
                    // reading depends on mVersionMinor having been read earlier in
                    // ConvertMKHToSMD.
                    return new SurfacePlaneCommandEntity(mVersionMinor);

                //------------------------------
                default:
                    // 該当するｺﾏﾝﾄﾞがない場合には、Null
                    return null;
            }
        }

        /// <summary>
        /// Create shape of WinMark
        /// </summary>
        private void ReadCommands(Archive archive, int cmdNumber)
        {
            // Reads exactly cmdNumber commands at the current archive position. Nested groups read
            // their own count and their own commands before this loop continues, so the archive
            // stays aligned as long as each command consumes exactly its own bytes.
            for (int commandIndex = 0; commandIndex < cmdNumber; commandIndex += 1)
            {
                string commandType;

                // Every command starts with its type name. An empty name still uses up one of the
                // cmdNumber slots, but nothing further is read for it.
                archive.Read(out commandType);

                // A null or empty type name is skipped without creating a command, and the loop
                // moves on to the next count.
                if (!string.IsNullOrEmpty(commandType))
                {
                    PropCommand = CreateInstance(commandType);
                    // ReadEntity consumes this command's body from the archive and may update the
                    // shared GLProperty, which is why it is passed by ref.
                    PropCommand.ReadEntity(archive, PropCommand, ref GLProperty);

                    // Group commands create no shape themselves. Their children follow in the
                    // archive as a counted block.
                    if (PropCommand.CommandType == CommandTable.GroupedEntity)
                    {
                        // The nested count and child commands are read only when the group's
                        // sub-version equals 2. With any other value the children are not read
                        // here and ReadHeader runs next.
                        if (ReadSubVersion(archive, MagicNumber.ggrp_CommandEntity) == 2)
                        {
                            int grpCmdNumber;
                            archive.Read(out grpCmdNumber);

                            // Recursion handles groups nested at any depth. Each level reads its
                            // own count, so a group of 3 children whose second child is a group of
                            // 2 consumes 1 + 3 + 2 commands in total.
                            ReadCommands(archive, grpCmdNumber);
                        }
                        // After a group's children, ReadHeader reads from the archive into
                        // GLProperty, the same call ConvertMKHToSMD makes before the top-level
                        // block. Leaving it out would shift every later read.
                        ReadHeader(archive, ref GLProperty);
                    }
                    else
                    {
                        // Every non-group command is handed to the base class together with
                        // GLProperty, which is where the shapes that later appear in
                        // GLProperty.Layers are expected to be added.
                        CreateSMDShape(PropCommand, ref GLProperty);
                    }
                }
            }
        }


        /// <summary>
        /// Select a WinMark file．
        /// </summary>
        public bool SelectMKHFile()
        {
            // Show the File dialog box
            OpenFileDialog openFileMKHDialog = new OpenFileDialog();
            // The filter lists only *.mkh, although the check after the dialog also accepts .mk16
            // names.
            openFileMKHDialog.Filter = "*.mkh|*.mkh";
            openFileMKHDialog.FileName = "";
            openFileMKHDialog.DefaultExt = ".mkh";
            openFileMKHDialog.CheckFileExists = true;
            openFileMKHDialog.CheckPathExists = true;
            
            // Only sets FullFileName, MKHPathName and TextPathName; the file is not read here.
            // Convert must be called afterwards to produce a document.
            if (openFileMKHDialog.ShowDialog() == DialogResult.OK)
            {
                // Load and read a WinMark Pro file and convert it to ScanMaster Designer
                if (!openFileMKHDialog.FileName.EndsWith(".mkh") && !openFileMKHDialog.FileName.EndsWith(".mk16"))
                {
                    DialogResult dgres = MessageBox.Show("Cannot Open File! Not *.mkh.", "message");
                }
                else
                {
                    // EndsWith is case-sensitive here, so a name ending in ".MKH" is rejected by
                    // the check above. An accepted path gives FullFileName without folder or
                    // extension, for example C:\Jobs\Mark.mkh gives "Mark".
                    FullFileName = Path.GetFileNameWithoutExtension(openFileMKHDialog.FileName);
                    MKHPathName = openFileMKHDialog.FileName;
                    // The text folder is taken from the path up to the first "Mark" when it is
                    // present, otherwise up to the first "mkh" (or "mk16" when there is no "mkh"),
                    // with "Text\" appended. For example, C:\Jobs\Mark.mkh gives C:\Jobs\Text\.
                    if (MKHPathName.IndexOf("Mark") != -1)
                    {
                        TextPathName = MKHPathName.Substring(0, MKHPathName.IndexOf("Mark")) + @"Text\";
                    }
                    else
                    {
                        int extIndex = MKHPathName.IndexOf("mkh");
                        if (extIndex == -1)
                        {
                            extIndex = MKHPathName.IndexOf("mk16");
                        }
                        TextPathName = MKHPathName.Substring(0, extIndex) + @"Text\";
                    }
                }

                // Returns true whenever the dialog was confirmed, including when the extension
                // check rejected the name, so a true result does not guarantee that the path
                // fields were set.
                return true;
            }

            return false;
        }

        /// <summary>
        /// Read the WinMark file and add its shapes to the document.
        /// </summary>
        /// <param name="doc">ScanMasterDesignerのDocumentオブジェクト</param>
        /// <param name="presenter">プレゼンタオブジェクト</param>
        private void ConvertMKHToSMD(ShapeDocument doc, IScanProjectPresenter presenter)
        {
            FileStream fs = null;
            Archive arc = null;
            string layerName;
            IxtadorLayer layer;

            // Stored in a static member of BaseMarkEntity, so it is visible to all command objects
            // created during this conversion.
            BaseMarkEntity.MKHFullFillName = MKHPathName; // WinMark Project File Name
            // File.Open runs before the try block, so a missing or locked file throws out of this
            // method to the caller of Convert, without the message box or the Init call in
            // finally.
            fs = File.Open(MKHPathName, FileMode.Open, FileAccess.Read);  // Read Stream
            try
            {
                // The archive is opened for loading and every read below pulls the next value in
                // file order. The sequence of Read calls is therefore the file layout and must not
                // be reordered.
                arc = new Archive(fs, global::WinMarkProConverter.ArchiveOp.load);       // WinMark Object Stream

                // The first sub-version of the file selects the layout of everything after it. For
                // example 17 adds an extra size field, and 20 has two command blocks.
                mVersionMajor = ReadSubVersion(arc, MagicNumber.WinmarkProject); // WinMark main Version.
                switch (mVersionMajor)
                {
                    case 16:
                        {
                            // Version 16 layout: minor version, then the header, then, when the
                            // root sub-version is 2, a command count and that many commands.
                            arc.Read(out mVersionMinor);

                            ReadHeader(arc, ref GLProperty);
                            if (ReadSubVersion(arc, MagicNumber.root_CommandEntity) == 2)
                            {
                                int cmdNumber;
                                arc.Read(out cmdNumber);

                                ReadCommands(arc, cmdNumber);
                            }
                            break;
                        }
                    case 17:
                        {
                            int tempSize;
                            arc.Read(out mVersionMinor);

                            // Version 17 stores a size after the minor version. It is read only to
                            // move past it, and its value is not used.
                            arc.Read(out tempSize);
                            ReadHeader(arc, ref GLProperty);
                            if (ReadSubVersion(arc, MagicNumber.WMP_entity) == 2)
                            {
                                int cmdNumber;
                                arc.Read(out cmdNumber);

                                ReadCommands(arc, cmdNumber);
                            }
                            break;
                        }
                    // Versions 18 and 19 share one layout and differ from 16 only in the
                    // sub-version key read before the command count.
                    case 18:
                    case 19:
                        {
                            arc.Read(out mVersionMinor);

                            ReadHeader(arc, ref GLProperty);
                            if (ReadSubVersion(arc, MagicNumber.MKH18_Version) == 2)
                            {
                                int cmdNumber;
                                arc.Read(out cmdNumber);

                                ReadCommands(arc, cmdNumber);
                            }

                            break;
                        }
                    // Version 20 has two counted command blocks, a header block and a content
                    // block, read one after the other into the same GLProperty. Each block is read
                    // only when its own sub-version equals 2.
                    case 20:
                        {
                            arc.Read(out mVersionMinor);

                            ReadHeader(arc, ref GLProperty);
                            if (ReadSubVersion(arc, MagicNumber.MKH20_Header) == 2)
                            {
                                int MKH20Size;
                                arc.Read(out MKH20Size);

                                ReadCommands(arc, MKH20Size);
                            }
                            if (ReadSubVersion(arc, MagicNumber.MKH20_Content) == 2)
                            {
                                int contentSize;
                                arc.Read(out contentSize);

                                ReadCommands(arc, contentSize);
                            }

                            break;
                        }
                    default:
                        // Any other major version aborts the conversion. The catch below turns
                        // this into a message box, and the document is returned with no layer
                        // added.
                        throw new Exception(string.Format("Mark.mkh File version unknown.(Version:{0})", mVersionMajor));
                }
                // Runs once after all commands have been read, and before units and layers are
                // taken from GLProperty, so this order has to stay.
                AfterMark(ref GLProperty); // All Processing

                // The unit string is matched without regard to case: "mm" or "MM" selects
                // millimeters and "in" selects inches. Any other value leaves the document's
                // default units in place.
                if (GLProperty.Unit.ToLower() == "mm")
                {
                    doc.Units = Unit.Millimeters;
                }
                else if (GLProperty.Unit.ToLower() == "in")
                {
                    doc.Units = Unit.Inches;
                }

                // The single document layer takes the name of the first source layer, or
                // "LayerOne" when the file defined no layers.
                layerName = "LayerOne";
                if (GLProperty.Layers.Count > 0)
                {
                    layerName = GLProperty.Layers[0].Name;
                }

                layer = ConvertDesignerHelper.CreateNewLayer(layerName, doc.LayerList);
                // Convert removed the default layer beforehand, so this new layer sits at index 0.
                // Every shape and IO step below is added to LayerList[0].
                doc.LayerList.Add(layer);

                // IO steps are added before any geometry, so in the layer's shape list they come
                // ahead of the marks.
                AddBeforeMarkShapes(doc);

                // Shapes from every source layer are flattened into the one document layer,
                // keeping source layer order and then shape order. Shape type names are compared
                // in lower case, and a type that matches none of the branches is skipped without
                // notice.
                foreach (LayerLaserProperties it_Layer in GLProperty.Layers)
                {
                    foreach (IShape it_Shape in it_Layer.Shapes)
                    {
                        string shapeType = it_Shape.Shape.ToLower();
                        if (shapeType == "bpline")
                        {
                            // bpline :            Polyline of BMT
                            global::A.ConvertedPolyline bline = (global::A.ConvertedPolyline)it_Shape;
                            IxtadorPolyline pline = ConvertPolyline(bline, presenter);
                            doc.LayerList[0].ShapeList.Add(pline);
                        }
                        else if (shapeType == "rect")
                        {
                            // rect                rect of BMT
                            global::A.ConvertedRectangle rect = (global::A.ConvertedRectangle)it_Shape;
                            IList<IxtadorShape> shape = ConvertRectangle(rect, presenter);
                            // Rectangles can produce a polyline plus up to two hatches, so they go
                            // through AddShapeRectangle instead of a direct Add.
                            AddShapeRectangle(shape, doc);
                        }
                        else if (shapeType == "dot")
                        {
                            // dot                 dot of BMT
                            global::A.DotWMShape dot = (global::A.DotWMShape)it_Shape;
                            IxtadorDot ixtadorDot = ConvertDot(dot, presenter);
                            doc.LayerList[0].ShapeList.Add(ixtadorDot);
                        }
                        else if (shapeType == "rellipse")
                        {
                            // rellipse          RadialEllipse(Circle) of BMT
                            global::A.CircleWMShape radialEllipse = (global::A.CircleWMShape)it_Shape;
                            IxtadorEllipticalArc ixtadorEllipse = ConvertRadialEllipse(radialEllipse, presenter);
                            doc.LayerList[0].ShapeList.Add(ixtadorEllipse);
                        }
                        else if (shapeType == "ellipse")
                        {
                            //  ellips             Ellipse of BMT
                            global::A.EllipseWMShape ellipse = (global::A.EllipseWMShape)it_Shape;
                            IxtadorEllipticalArc ixtadorEllipse = ConvertEllipse(ellipse, presenter);
                            doc.LayerList[0].ShapeList.Add(ixtadorEllipse);
                        }
                        else if (shapeType == "arc")
                        {
                            // arc                   arc of BMT
                            global::A.ArcShapeModel arcShape = (global::A.ArcShapeModel)it_Shape;
                            IxtadorEllipticalArc ixtadorArc = ConvertArc(arcShape, presenter);
                            doc.LayerList[0].ShapeList.Add(ixtadorArc);
                        }
                        else if (shapeType == "text")
                        {
                            // Text                 Text of BMT
                            Text text = (Text)it_Shape;
                            IxtadorText ixtadorText = ConvertText(text, presenter);
                            doc.LayerList[0].ShapeList.Add(ixtadorText);
                        }
                        else if (shapeType == "barc")
                        {
                            // BarCode           BarCode of BMT
                            BarCode barcode = (BarCode)it_Shape;
                            IxtadorBarcode ixtadorBarCode = ConvertBarcode(it_Shape, presenter);
                            doc.LayerList[0].ShapeList.Add(ixtadorBarCode);
                        }
                        else if (shapeType == "ellipticalarc")
                        {
                            // Elliptical arc     Elliptical arc of BMT
                            global::A.ArcEntityShape ellipticalArc = (global::A.ArcEntityShape)it_Shape;
                            IxtadorEllipticalArc ixtadorEllipticalArc = ConvertEllipticalArc(ellipticalArc, presenter);
                            doc.LayerList[0].ShapeList.Add(ixtadorEllipticalArc);
                        }
                    }
                }

                // Added last, so these IO steps follow all converted shapes in the layer's shape
                // list.
                AddAfterMarkShapes(doc);
            }
            catch (Exception ex)
            {
                // Any failure during reading or conversion, unknown versions included, ends up
                // here. The document keeps whatever was added before the failure and Convert still
                // returns it.
                DialogResult dr = MessageBox.Show(string.Format("Cannot Open File! Mark.mhk File Error({0}) {1}", FullFileName, ex.Message), "Error");
            }
            finally
            {
                // Close to read file
                if (fs != null)
                {
                    fs.Close();
                    fs.Dispose();
                }

                // Resets all parsing state after both success and failure. As a result GLProperty
                // no longer holds this file's data once Convert returns.
                Init();
            }
        }

        /// <summary>
        /// calucurate of correction value
        /// </summary>
        /// <param name="n_Value"></param>
        private int CalcCorrectionValue(int n_Value)
        {
            int ret;

            // Rule: 0 maps to 7, 1 to 7 are lowered by one, and a value above 7 is returned
            // unchanged. For example, 0 gives 7, 3 gives 2 and 9 gives 9.
            ret = n_Value - 1;
            if (n_Value == 0)
            {
                ret = 7;
            }
            else if (n_Value > 7)
            {
                ret = n_Value;
            }

            return ret;
        }

        /// <summary>
        /// Add a write port shape for the pin states.
        /// </summary>
        private void AddWritePortShape(string pins, ShapeDocument doc)
        {
            // A write port always has eight pin slots, all starting as NoChange. Only characters
            // '1' or '0' in the pin string change a slot, and any other character leaves its slot
            // at NoChange.
            IxtadorWritePort writePort = ShapeFactory.CreateShape(IxtadorShapeType.WritePort) as IxtadorWritePort;
            writePort.WritePortStyle = WritePortStyle.Pin;
            writePort.StausList.Add(WritePinStatus.NoChange);
            writePort.StausList.Add(WritePinStatus.NoChange);
            writePort.StausList.Add(WritePinStatus.NoChange);
            writePort.StausList.Add(WritePinStatus.NoChange);
            writePort.StausList.Add(WritePinStatus.NoChange);
            writePort.StausList.Add(WritePinStatus.NoChange);
            writePort.StausList.Add(WritePinStatus.NoChange);
            writePort.StausList.Add(WritePinStatus.NoChange);

            bool hasPin = false;
            for (int index = 0; index < pins.Length; index += 1)
            {
                char pin = pins[index];
                // CalcCorrectionValue rotates positions: character 0 drives slot 7 and characters
                // 1 to 7 drive slots 0 to 6. For example "10" sets slot 7 High and slot 0 Low, and
                // leaves the rest at NoChange.
                int pinIndex = CalcCorrectionValue(index);
                if (pin == '1')
                {
                    writePort.StausList[pinIndex] = WritePinStatus.High;
                    hasPin = true;
                }
                else if (pin == '0')
                {
                    writePort.StausList[pinIndex] = WritePinStatus.Low;
                    hasPin = true;
                }
            }

            // A write port is added only when at least one character was '0' or '1'. A string such
            // as "xxxxxxxx" therefore adds nothing to the document.
            if (writePort != null && hasPin)
            {
                doc.LayerList[0].ShapeList.Add(writePort);
            }
        }

        /// <summary>
        /// Add wait for IO shapes for the pin states.
        /// </summary>
        private void AddWaitForIOShape(string pins, ShapeDocument doc)
        {
            // Unlike the write port, this creates one wait shape per '0' or '1' character, in
            // string order, and does not remap positions.
            for (int index = 0; index < pins.Length; index += 1)
            {
                char pin = pins[index];
                IxtadorWaitForIO waitForIO = null;
                if (pin == '1')
                {
                    waitForIO = ShapeFactory.CreateShape(IxtadorShapeType.WaitForIO) as IxtadorWaitForIO;
                    // Pin numbers are 1-based string positions. For example "x0" yields one wait
                    // shape on pin 2 with trigger value 0, and the 'x' is skipped.
                    waitForIO.SelectedPin.PinIndex = index + 1;
                    waitForIO.SelectedTrigger.TriggerValue = 1;
                }
                else if (pin == '0')
                {
                    waitForIO = ShapeFactory.CreateShape(IxtadorShapeType.WaitForIO) as IxtadorWaitForIO;
                    waitForIO.SelectedPin.PinIndex = index + 1;
                    waitForIO.SelectedTrigger.TriggerValue = 0;
                }

                if (waitForIO != null)
                {
                    doc.LayerList[0].ShapeList.Add(waitForIO);
                }
            }
        }

        /// <summary>
        /// Add the IO shapes that run before marking.
        /// </summary>
        private void AddBeforeMarkShapes(ShapeDocument doc)
        {
            // Order before marking: set outputs for the piece, wait for the piece inputs, then set
            // outputs for the mark. These checks compare against string.Empty rather than using
            // IsNullOrEmpty.
            if (SetDigitalBeforePiece != string.Empty)
            {
                AddWritePortShape(SetDigitalBeforePiece, doc);
            }
            if (WaitBeforePiece != string.Empty)
            {
                AddWaitForIOShape(WaitBeforePiece, doc);
            }
            if (SetDigitalBeforeMark != string.Empty)
            {
                AddWritePortShape(SetDigitalBeforeMark, doc);
            }
        }

        /// <summary>
        /// Add the IO shapes that run after marking.
        /// </summary>
        private void AddAfterMarkShapes(ShapeDocument doc)
        {
            // Order after marking: wait for the inputs, then set outputs. Null and empty strings
            // are both skipped.
            if (!string.IsNullOrEmpty(WaitDigitalAfterPiece))
            {
                AddWaitForIOShape(WaitDigitalAfterPiece, doc);
            }
            if (!string.IsNullOrEmpty(SetDigitalAfterMark))
            {
                AddWritePortShape(SetDigitalAfterMark, doc);
            }
        }

        /// <summary>
        /// Set the laser properties of the shape.
        /// </summary>
        private void SetLaserProperties(IScanProjectPresenter presenter, Variables.LaserProperties source, IxtadorShape shape)
        {
            // Without a presenter the properties start from a new default object. With a presenter
            // they start from the project's laser settings for its laser type and default unit,
            // and the fields below then overwrite most of them.
            ScanMaster.Data.Laser.LaserProperties laserProperties = new ScanMaster.Data.Laser.LaserProperties();
            if (presenter != null)
            {
                ScanProject project = presenter.ScanProject;
                laserProperties = LaserPropertyUtil.GetLaserProperties(presenter.TwoDScanProjectService.ApplicationService.GetLaserSettingOfLaserType(project.ProjectSettings.LaserType), project.ProjectSettings.DefaultUnit);
            }
            // Each value is copied from the file's laser settings. Delays and repeat count are
            // cast to int, so fractional values are truncated toward zero, for example 12.7
            // becomes 12.
            laserProperties.MarkingSpeed = source.Marking_Speed;
            laserProperties.JumpSpeed = source.Jump_Speed;
            laserProperties.Power = source.Power_Percentage;
            laserProperties.PulseWaveform = (int)source.Pulse_Waveform;
            laserProperties.ModulationFrequency = source.Modulation_Frequency;
            laserProperties.WobbleOverlapPercentage = source.Wobble.Overlap_Percentage;
            laserProperties.WobbleThickness = source.Wobble.Thickness;
            laserProperties.RepeatCount = (int)source.Repeat_Count;
            laserProperties.MarkDelay = (int)source.Mark_Delay;
            laserProperties.JumpDelay = (int)source.Jump_Delay;
            laserProperties.PolyDelay = (int)source.Poly_Delay;
            laserProperties.LaserOnDelay = (int)source.Laser_On_Delay;
            laserProperties.LaserOffDelay = (int)source.Laser_Off_Delay;
            laserProperties.PipelineDelay = (int)source.Pipeline_Delay;
            laserProperties.VelocityCompensationLimit = source.Velocity_Compensation.Limit;
            laserProperties.VelocityCompensationAggressiveness = (float)source.Velocity_Compensation.Aggressiveness;
            laserProperties.MaxRadialError = source.Max_Radial_Error;
            laserProperties.BreakAngle = source.Break_Angle;
            laserProperties.DutyCycleOne = source.Duty_Cycle_CH1;
            laserProperties.DutyCycleTwo = source.Duty_Cycle_CH2;

            // A shape created without an extender gets one, so the property can be stored in every
            // case.
            if (shape.Extender == null)
            {
                shape.Extender = new PropertyExtender();
            }
            // SetProperty replaces an existing entry and RegisterProperty creates one. Calling
            // this twice on the same shape therefore leaves only the second set of values.
            if (shape.Extender.IsPropertyRegistered(ScanMaster.Data.Laser.LaserProperties.LaserPropertiesPropertyName))
            {
                shape.Extender.SetProperty(ScanMaster.Data.Laser.LaserProperties.LaserPropertiesPropertyName, laserProperties.Clone());
                return;
            }
            shape.Extender.RegisterProperty(ScanMaster.Data.Laser.LaserProperties.LaserPropertiesPropertyName, laserProperties.Clone());
        }

        /// <summary>
        /// Read a point from the coordinate list.
        /// </summary>
        private void ReadPoint(ref float x, ref float y, ref float z, List<float> coordinates)
        {
            // Expects a list of at least two numbers, x then y. A third number becomes z and any
            // further entries are ignored, so [1, 2] gives (1, 2, 0).
            x = coordinates[0];
            y = coordinates[1];
            z = 0f;
            if (coordinates.Count > 2)
            {
                z = coordinates[2];
            }
        }

        /// <summary>
        /// Parses case-insensitively and falls back to default(TEnum), the value 0, when the text
        /// matches no member, instead of throwing.
        /// </summary>
        private TEnum ParseEnum<TEnum>(string value) where TEnum : struct
        {
            TEnum result = default(TEnum);
            TEnum parsed = default(TEnum);
            if (Enum.TryParse<TEnum>(value, true, out parsed))
            {
                result = parsed;
            }
            return result;
        }

        /// <summary>
        /// The polyline keeps the source point order and its closed flag. Each point may carry two
        /// or three coordinates, with z defaulting to 0.
        /// </summary>
        private IxtadorPolyline ConvertPolyline(global::A.ConvertedPolyline bline, IScanProjectPresenter presenter)
        {
            IxtadorPolyline pline = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
            pline.Closed = bline.Is_Closed;
            foreach (List<float> point in bline.Points)
            {
                float x = point[0];
                float y = point[1];
                float z = 0f;
                if (point.Count > 2)
                {
                    z = point[2];
                }
                pline.Vertices.Add(new IxtadorPoint(x, y, z));
            }

            // Laser settings are optional. When they are absent the shape keeps whatever
            // properties the factory gave it.
            Variables.LaserProperties laserProperties = bline.Laser_Properties;
            if (laserProperties != null)
            {
                SetLaserProperties(presenter, laserProperties, pline);
            }
            return pline;
        }

        /// <summary>
        /// Builds a closed four-corner polyline from the lower-left corner, width and height, plus
        /// any line hatch and any fill hatch bounded by that polyline. Laser properties are
        /// attached to the polyline only, not to the hatches.
        /// </summary>
        private IList<IxtadorShape> ConvertRectangle(global::A.ConvertedRectangle rect, IScanProjectPresenter presenter)
        {
            IList<IxtadorShape> shapes = new List<IxtadorShape>();
            IxtadorPolyline pline = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
            float x = 0f;
            float y = 0f;
            float z = 0f;
            ReadPoint(ref x, ref y, ref z, rect.Lower_Left);
            float width = rect.Width;
            float height = rect.Height;

            pline.Vertices.Add(new IxtadorPoint(x, y, z));
            // Corner order sets the direction. For x=0, y=0, width 10, height 5, clockwise gives
            // (0,0),(0,5),(10,5),(10,0), and counter-clockwise gives (0,0),(10,0),(10,5),(0,5).
            if (rect.Is_Clockwise)
            {
                pline.Vertices.Add(new IxtadorPoint(x, y + height, z));
                pline.Vertices.Add(new IxtadorPoint(x + width, y + height, z));
                pline.Vertices.Add(new IxtadorPoint(x + width, y, z));
            }
            else
            {
                pline.Vertices.Add(new IxtadorPoint(x + width, y, z));
                pline.Vertices.Add(new IxtadorPoint(x + width, y + height, z));
                pline.Vertices.Add(new IxtadorPoint(x, y + height, z));
            }
            pline.Closed = true;

            if (pline.Vertices.Count == 4)
            {
                // With four corners in place the polyline receives the rectangle manipulator, so
                // it can be edited as a rectangle rather than as a free polyline.
                pline.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.Rectangle);
                if (rect.Angle != 0f)
                {
                    // The angle is stored in degrees and rotated in radians about the midpoint of
                    // corners 0 and 2. For the 10 by 5 example and 90 degrees, the centre is (5,
                    // 2.5) and the angle is about 1.571 radians.
                    float angle = rect.Angle * (float)Math.PI / 180f;
                    float centerX = (pline.Vertices[0].X + pline.Vertices[2].X) / 2f;
                    float centerY = (pline.Vertices[0].Y + pline.Vertices[2].Y) / 2f;
                    IxtadorPoint center = new IxtadorPoint(centerX, centerY);
                    pline.Rotate(angle, center);
                }
            }
            shapes.Add(pline);

            // The hatch is built after rotation, so its boundary is the rotated polyline.
            IxtadorHatch hatch = CreateHatch(rect.Hatch_Patterns, pline);
            if (hatch != null)
            {
                shapes.Add(hatch);
            }
            // The fill hatch's base point is the lower-left corner read from the file before
            // rotation, not the rotated corner.
            IxtadorHatch fillHatch = CreateFillHatch(rect, x, y, pline);
            if (fillHatch != null)
            {
                shapes.Add(fillHatch);
            }

            Variables.LaserProperties laserProperties = rect.Laser_Properties;
            if (laserProperties != null)
            {
                SetLaserProperties(presenter, laserProperties, pline);
            }
            return shapes;
        }

        /// <summary>
        /// When the list holds any hatch, only the hatches are added and marked associative, so the
        /// rectangle outline reaches the document only as their boundary. Without a hatch, every
        /// shape in the list, which is just the polyline, is added.
        /// </summary>
        private void AddShapeRectangle(IList<IxtadorShape> shapes, ShapeDocument doc)
        {
            bool hasHatch = false;
            foreach (IxtadorShape shape in shapes)
            {
                if (shape.ShapeType == IxtadorShapeType.Hatch)
                {
                    hasHatch = true;
                    ((IxtadorHatch)shape).Associativity = true;
                    doc.LayerList[0].ShapeList.Add(shape);
                }
            }

            if (!hasHatch)
            {
                foreach (IxtadorShape shape in shapes)
                {
                    doc.LayerList[0].ShapeList.Add(shape);
                }
            }
        }

        /// <summary>
        /// Returns null when the file had no pattern list. An empty list still produces a hatch,
        /// one with no patterns. Each pattern's angle is converted from degrees to radians.
        /// </summary>
        private IxtadorHatch CreateHatch(List<WinMarkProConverter.Tools.LinePattern> hatchProperties, IxtadorShape boundary)
        {
            IxtadorHatch hatch = null;
            IList<HatchPattern> patterns = null;
            if (hatchProperties != null)
            {
                patterns = new List<HatchPattern>();
                foreach (WinMarkProConverter.Tools.LinePattern item in hatchProperties)
                {
                    HatchPatternLine line = new HatchPatternLine();
                    float x = 0f;
                    float y = 0f;
                    float z = 0f;
                    ReadPoint(ref x, ref y, ref z, item.Base);
                    line.BaseX = x;
                    line.BaseY = y;
                    line.BorderGap = item.Border_Gap;
                    // The style names from the file are parsed case-sensitively by ParseEnumValue.
                    // A name that matches no member becomes the member with value 0.
                    line.BorderGapDirection = (HatchLineBorderGapDirection)ParseEnumValue(typeof(HatchLineBorderGapDirection), item.Border_Gap_Direction);
                    line.LineStyle = (HatchLineStyle)ParseEnumValue(typeof(HatchLineStyle), item.Hatch_Style);
                    line.CornerStyle = (HatchCornerStyle)ParseEnumValue(typeof(HatchCornerStyle), item.Corner_Style);
                    line.Spacing = item.Line_Gap;
                    line.Angle = item.Line_Angle * (float)Math.PI / 180f;
                    line.ApplySmoothing = item.Is_Apply_Smoothing;
                    line.WithOffset = item.With_Offset;
                    patterns.Add(line);
                }

                // The boundary list holds only the one shape passed in, so the hatch fills exactly
                // that outline.
                hatch = (IxtadorHatch)ShapeFactory.CreateShape(IxtadorShapeType.Hatch);
                hatch.AddHatchPatterns(patterns);
                IList<IxtadorShape> boundaries = new List<IxtadorShape>();
                boundaries.Add(boundary);
                hatch.AddBoundaryShapes(boundaries);
            }
            return hatch;
        }

        /// <summary>
        /// Builds a fill hatch only when PolylineFilled equals 1. It uses rectangle-line patterns
        /// that share the same base, gap and spacing and differ only in angle.
        /// </summary>
        private IxtadorHatch CreateFillHatch(global::A.ConvertedRectangle rect, float baseX, float baseY, IxtadorShape boundary)
        {
            IxtadorHatch hatch = null;
            IList<HatchPattern> patterns = null;
            if (rect != null)
            {
                if (rect.PolylineFilled == 1)
                {
                    patterns = new List<HatchPattern>();
                    // Angles step from the base angle: base 0, step 45 and HatchNumber 3 give 0,
                    // 45 and 90 degrees. A HatchNumber of 0 or less still yields a hatch, but with
                    // no patterns.
                    for (int index = 0; index < rect.HatchNumber; index += 1)
                    {
                        HatchPatternRectLine line = new HatchPatternRectLine();
                        line.BaseX = baseX;
                        line.BaseY = baseY;
                        line.BorderGap = rect.HatchOffset;
                        line.Spacing = rect.HatchSeparation;
                        // Offset is on only when PolylineMarkOutline equals exactly 1; any other
                        // value leaves it off.
                        line.WithOffset = rect.PolylineMarkOutline == 1;
                        line.Angle = (rect.HatchBaseAngle + rect.HatchStepAngle * index) * (float)Math.PI / 180f;
                        patterns.Add(line);
                    }

                    hatch = (IxtadorHatch)ShapeFactory.CreateShape(IxtadorShapeType.Hatch);
                    hatch.AddHatchPatterns(patterns);
                    IList<IxtadorShape> boundaries = new List<IxtadorShape>();
                    boundaries.Add(boundary);
                    hatch.AddBoundaryShapes(boundaries);
                }
            }
            return hatch;
        }

        /// <summary>
        /// Unlike ParseEnum, this parse is case-sensitive. Any exception, from a null, empty or
        /// unknown name, is swallowed and 0 is returned, which is then cast to the target enum
        /// type.
        /// </summary>
        private int ParseEnumValue(Type enumType, string value)
        {
            int result = 0;
            try
            {
                result = (int)Enum.Parse(enumType, value);
            }
            catch
            {
            }
            return result;
        }

        /// <summary>
        /// A dot takes its position from Location, with z defaulting to 0 when only x and y are
        /// given.
        /// </summary>
        private IxtadorDot ConvertDot(global::A.DotWMShape dot, IScanProjectPresenter presenter)
        {
            IxtadorDot ixtadorDot = (IxtadorDot)ShapeFactory.CreateShape(IxtadorShapeType.Dot);
            float x = 0f;
            float y = 0f;
            float z = 0f;
            ReadPoint(ref x, ref y, ref z, dot.Location);
            ixtadorDot.X = x;
            ixtadorDot.Y = y;
            ixtadorDot.Z = z;

            Variables.LaserProperties laserProperties = dot.Laser_Properties;
            if (laserProperties != null)
            {
                SetLaserProperties(presenter, laserProperties, ixtadorDot);
            }
            return ixtadorDot;
        }

        /// <summary>
        /// A closed ellipse: start 0 and sweep 2π radians, the axis angle converted from degrees,
        /// and the minor axis expressed as a ratio to the major axis.
        /// </summary>
        private IxtadorEllipticalArc ConvertEllipse(global::A.EllipseWMShape ellipse, IScanProjectPresenter presenter)
        {
            IxtadorEllipticalArc ixtadorEllipse = (IxtadorEllipticalArc)ShapeFactory.CreateShape(IxtadorShapeType.EllipticalArc);
            ixtadorEllipse.StartAngle = 0f;
            ixtadorEllipse.SweepAngle = (float)(Math.PI * 2);
            float x = 0f;
            float y = 0f;
            float z = 0f;
            ReadPoint(ref x, ref y, ref z, ellipse.Center);
            ixtadorEllipse.CenterPoint.X = x;
            ixtadorEllipse.CenterPoint.Y = y;
            ixtadorEllipse.CenterPoint.Z = z;
            ixtadorEllipse.Clockwise = ellipse.Is_Clockwise;
            ixtadorEllipse.AxisAngle = ellipse.Major_Axis_Angle * (float)Math.PI / 180f;
            ixtadorEllipse.MajorLength = ellipse.Major_Length;
            // For example major 10 and minor 4 give a ratio of 0.4. This is float division, so a
            // major length of 0 produces infinity or NaN rather than an exception.
            ixtadorEllipse.RatioMinorMajor = ellipse.Minor_Length / ellipse.Major_Length;

            Variables.LaserProperties laserProperties = ellipse.Laser_Properties;
            if (laserProperties != null)
            {
                SetLaserProperties(presenter, laserProperties, ixtadorEllipse);
            }
            return ixtadorEllipse;
        }

        /// <summary>
        /// Same as ConvertEllipse, except that the start and sweep come from the file and the
        /// Clockwise flag is not set here.
        /// </summary>
        private IxtadorEllipticalArc ConvertEllipticalArc(global::A.ArcEntityShape ellipticalArc, IScanProjectPresenter presenter)
        {
            IxtadorEllipticalArc ixtadorEllipse = (IxtadorEllipticalArc)ShapeFactory.CreateShape(IxtadorShapeType.EllipticalArc);
            ixtadorEllipse.StartAngle = 0f;
            ixtadorEllipse.SweepAngle = (float)(Math.PI * 2);
            float x = 0f;
            float y = 0f;
            float z = 0f;
            ReadPoint(ref x, ref y, ref z, ellipticalArc.Center);
            ixtadorEllipse.CenterPoint.X = x;
            ixtadorEllipse.CenterPoint.Y = y;
            ixtadorEllipse.CenterPoint.Z = z;
            ixtadorEllipse.AxisAngle = ellipticalArc.Major_Axis_Angle * (float)Math.PI / 180f;
            ixtadorEllipse.MajorLength = ellipticalArc.Major_Length;
            ixtadorEllipse.RatioMinorMajor = ellipticalArc.Minor_Length / ellipticalArc.Major_Length;
            // These replace the full-ellipse start and sweep set above. For example 30 and 120
            // degrees become about 0.524 and 2.094 radians.
            ixtadorEllipse.StartAngle = ellipticalArc.Start_Angle * (float)Math.PI / 180f;
            ixtadorEllipse.SweepAngle = ellipticalArc.Sweep_Angle * (float)Math.PI / 180f;

            Variables.LaserProperties laserProperties = ellipticalArc.Laser_Properties;
            if (laserProperties != null)
            {
                SetLaserProperties(presenter, laserProperties, ixtadorEllipse);
            }
            return ixtadorEllipse;
        }

        /// <summary>
        /// A circle is expressed as an elliptical arc with ratio 1 and a full 2π sweep. MajorLength
        /// takes the stored radius as it is.
        /// </summary>
        private IxtadorEllipticalArc ConvertRadialEllipse(global::A.CircleWMShape radialEllipse, IScanProjectPresenter presenter)
        {
            IxtadorEllipticalArc ixtadorEllipse = (IxtadorEllipticalArc)ShapeFactory.CreateShape(IxtadorShapeType.EllipticalArc);
            ixtadorEllipse.StartAngle = 0f;
            ixtadorEllipse.SweepAngle = (float)(Math.PI * 2);
            float x = 0f;
            float y = 0f;
            float z = 0f;
            ReadPoint(ref x, ref y, ref z, radialEllipse.Center);
            ixtadorEllipse.CenterPoint.X = x;
            ixtadorEllipse.CenterPoint.Y = y;
            ixtadorEllipse.CenterPoint.Z = z;
            ixtadorEllipse.MajorLength = radialEllipse.Radius;
            ixtadorEllipse.RatioMinorMajor = 1f;

            Variables.LaserProperties laserProperties = radialEllipse.Laser_Properties;
            if (laserProperties != null)
            {
                SetLaserProperties(presenter, laserProperties, ixtadorEllipse);
            }
            return ixtadorEllipse;
        }

        /// <summary>
        /// Like ConvertRadialEllipse, but the start and sweep angles come from the file and are
        /// converted from degrees. For example a sweep of 180 gives π.
        /// </summary>
        private IxtadorEllipticalArc ConvertArc(global::A.ArcShapeModel arcShape, IScanProjectPresenter presenter)
        {
            IxtadorEllipticalArc ixtadorArc = (IxtadorEllipticalArc)ShapeFactory.CreateShape(IxtadorShapeType.EllipticalArc);
            ixtadorArc.StartAngle = 0f;
            ixtadorArc.SweepAngle = (float)(Math.PI * 2);
            float x = 0f;
            float y = 0f;
            float z = 0f;
            ReadPoint(ref x, ref y, ref z, arcShape.Center);
            ixtadorArc.CenterPoint.X = x;
            ixtadorArc.CenterPoint.Y = y;
            ixtadorArc.CenterPoint.Z = z;
            ixtadorArc.MajorLength = arcShape.Radius;
            ixtadorArc.RatioMinorMajor = 1f;
            ixtadorArc.StartAngle = arcShape.Start_Angle * (float)Math.PI / 180f;
            ixtadorArc.SweepAngle = arcShape.Sweep_Angle * (float)Math.PI / 180f;

            Variables.LaserProperties laserProperties = arcShape.Laser_Properties;
            if (laserProperties != null)
            {
                SetLaserProperties(presenter, laserProperties, ixtadorArc);
            }
            return ixtadorArc;
        }

        /// <summary>
        /// Places the text box at Location with a bottom-left reference, then encodes the string as
        /// RTF built from per-character settings. Text_Box and Scale are each read at indexes 0 and
        /// 1.
        /// </summary>
        private IxtadorText ConvertText(Text text, IScanProjectPresenter presenter)
        {
            IxtadorText ixtadorText = (IxtadorText)ShapeFactory.CreateShape(IxtadorShapeType.Text);
            // The text angle is copied as stored, without the degree-to-radian conversion applied
            // to shapes above.
            ixtadorText.TextAngle = text.Angle;
            float x = 0f;
            float y = 0f;
            float z = 0f;
            ReadPoint(ref x, ref y, ref z, text.Location);
            ixtadorText.SetLocation(new IxtadorPoint(x, y, z));
            ixtadorText.VerticalAlign = (TextVerticalAlign)text.Vertical_Align;
            ixtadorText.HorizontalAlign = (TextHorizontalAlign)text.Horizontal_Align;
            ixtadorText.LineSpace = text.Line_Space;
            ixtadorText.LineSpaceStyle = text.Line_Space_Style;
            ixtadorText.SetReferencePointStyle(ReferencePositionStyle.BottomLeft, false);
            ixtadorText.TextBoxWidth = text.Text_Box[0];
            ixtadorText.TextBoxHeight = text.Text_Box[1];

            // One pattern list is built per text and attached to every character. It is null when
            // the file has no patterns, and the characters then carry no hatch.
            IList<HatchPattern> hatchPatterns = CreateTextHatchPatterns(text);
            List<CharacterSetting> characterSettings = new List<CharacterSetting>();
            string value = text.Text;
            // Every character gets identical font, size, scale, gap and slant. An empty string
            // yields an empty settings list, which is then passed to the RTF generator as it is.
            for (int index = 0; index < value.Length; index = index + 1)
            {
                CharacterSetting setting = new CharacterSetting();
                setting.Character = value[index];
                setting.FontFaceName = text.Font_Name;
                setting.FontStyle = text.Font_Style;
                setting.TextHeight = text.Height;
                setting.CharacterScaleX = text.Scale[0];
                setting.CharacterScaleY = text.Scale[1];
                setting.HorizontalCharGap = text.Character_Gap;
                setting.CharacterObliqueAngle = text.Italic_Angle;
                if (hatchPatterns != null)
                {
                    setting.HatchPatternList.AddRange(hatchPatterns);
                }
                characterSettings.Add(setting);
            }

            RtfGenerator generator = new RtfGenerator();
            ixtadorText.Text = generator.GenerateRtf(characterSettings);

            Variables.LaserProperties laserProperties = text.Laser_Properties;
            if (laserProperties != null)
            {
                SetLaserProperties(presenter, laserProperties, ixtadorText);
            }
            return ixtadorText;
        }

        /// <summary>
        /// Returns null when the text has no hatch patterns and an empty list when it has zero
        /// patterns. Callers check only for null.
        /// </summary>
        private IList<HatchPattern> CreateTextHatchPatterns(Text text)
        {
            IList<HatchPattern> patterns = null;
            if (text.Hatch_Patterns != null)
            {
                patterns = new List<HatchPattern>();
                foreach (WinMarkProConverter.Tools.LinePattern item in text.Hatch_Patterns)
                {
                    HatchPatternLine line = new HatchPatternLine();
                    float x = 0f;
                    float y = 0f;
                    float z = 0f;
                    ReadPoint(ref x, ref y, ref z, item.Base);
                    line.BaseX = x;
                    line.BaseY = y;
                    line.BorderGap = item.Border_Gap;
                    line.Spacing = item.Line_Gap;
                    // Unlike the rectangle hatch, only some of the fields are copied. The angle
                    // is converted from degrees to radians.
                    line.Angle = item.Line_Angle * (float)Math.PI / 180f;
                    line.ApplySmoothing = item.Is_Apply_Smoothing;
                    patterns.Add(line);
                }
            }
            return patterns;
        }

        /// <summary>
        /// These common fields are copied after the type-specific settings object exists, so they
        /// apply to every barcode type.
        /// </summary>
        private void ApplyBarcodeSettings(BarcodeSettings settings, BarCode barcode)
        {
            settings.Text = barcode.Text;
            settings.Height = barcode.Height;
            settings.InvertImage = barcode.Is_Invert;
            settings.QuietZone = barcode.Is_Enable_Quiet_Zone;
            settings.MarkingOrder = barcode.Marking_Order;
        }

        /// <summary>
        /// The pattern name is compared case-sensitively, and the stored hatch object is cast to
        /// the class that matches that name. An unrecognised name returns null, so the barcode gets
        /// no hatch pattern.
        /// </summary>
        private BarcodeHatchPattern CreateBarcodeHatchPattern(BarCode barcode)
        {
            BarcodeHatchPattern hatchPattern = null;
            string pattern = barcode.Hatch_Pattern.Pattern;
            if (pattern == "line")
            {
                LineBarcodeHatchPattern lineHatch = new LineBarcodeHatchPattern();
                BarCodeLineHatch line = (BarCodeLineHatch)barcode.Hatch_Pattern;
                lineHatch.LineSpace = line.Line_Gap;
                lineHatch.Serpentine = line.Is_Serpentine;
                lineHatch.Vertical = line.Is_Vertical;
                hatchPattern = lineHatch;
            }
            else if (pattern == "rellipse")
            {
                BarCodeCircleHatch circle = (BarCodeCircleHatch)barcode.Hatch_Pattern;
                hatchPattern = new CircleBarcodeHatchPattern() { CircleRadius = circle.Radius };
            }
            else if (pattern == "dot")
            {
                hatchPattern = new DotBarcodeHatchPattern();
            }
            else if (pattern == "helix")
            {
                HelixBarcodeHatchPattern helixHatch = new HelixBarcodeHatchPattern();
                BarCodeHelixHatch helix = (BarCodeHelixHatch)barcode.Hatch_Pattern;
                helixHatch.LineSpace = helix.Line_Gap;
                hatchPattern = helixHatch;
            }
            return hatchPattern;
        }

        /// <summary>
        /// Picks the settings class from the barcode type name in lower case. Anything other than
        /// the 2D names listed is tried as a linear BarcodeType member, and a name that matches
        /// nothing leaves settings null.
        /// </summary>
        private BarcodeSettings CreateBarcodeSettings(BarCode barcode)
        {
            BarcodeSettings settings = null;
            string barcodeType = barcode.Type.ToLower();
            if (barcodeType == "datamatrix")
            {
                DataMatrixBarCode dataMatrix = (DataMatrixBarCode)barcode;
                DataMatrixSettings dataMatrixSettings = new DataMatrixSettings();
                dataMatrixSettings.AutoExpand = dataMatrix.Is_Auto_Expand;
                dataMatrixSettings.HatchingDirection = dataMatrix.Hatching_Direction;
                dataMatrixSettings.HatchLineDirection = dataMatrix.Hatch_Line_Direction;
                dataMatrixSettings.DataMatrixSize = dataMatrix.DataMatrix_Size;
                dataMatrixSettings.DataMatrixFormat = dataMatrix.DataTrix_Format;
                settings = dataMatrixSettings;
            }
            else if (barcodeType == "qrcode")
            {
                QRCodeSettings qrCodeSettings = new QRCodeSettings();
                QRCodeBarCode qrCode = (QRCodeBarCode)barcode;
                qrCodeSettings.AutoExpand = qrCode.Is_Auto_Expand;
                qrCodeSettings.HatchingDirection = qrCode.Hatching_Direction;
                qrCodeSettings.HatchLineDirection = qrCode.Hatch_Line_Direction;
                qrCodeSettings.QRCodeSize = qrCode.QRCode_Size;
                qrCodeSettings.EncodingMode = qrCode.Encoding_Mode;
                qrCodeSettings.MaskPattern = qrCode.Mask;
                qrCodeSettings.ErrorCorrectionLevel = qrCode.Error_Correction_Level;
                settings = qrCodeSettings;
            }
            else if (barcodeType == "pdf417")
            {
            }
            else if (barcodeType == "microqrcode")
            {
                MicroQRCodeBarCode microQRCode = (MicroQRCodeBarCode)barcode;
                MicroQRCodeSettings microQRCodeSettings = new MicroQRCodeSettings();
                microQRCodeSettings.AutoExpand = microQRCode.Is_Auto_Expand;
                microQRCodeSettings.HatchingDirection = microQRCode.Hatching_Direction;
                microQRCodeSettings.HatchLineDirection = microQRCode.Hatch_Line_Direction;
                microQRCodeSettings.QRCodeSize = microQRCode.QRCode_Size;
                microQRCodeSettings.EncodingMode = microQRCode.Encoding_Mode;
                microQRCodeSettings.MaskPattern = microQRCode.Mask;
                microQRCodeSettings.ErrorCorrectionLevel = microQRCode.Error_Correction_Level;
                settings = microQRCodeSettings;
            }
            else
            {
                BarcodeType linearType = default(BarcodeType);
                // TryParse ignores case, so "code128" would match a member named Code128. A failed
                // parse leaves settings null, and ApplyBarcodeSettings is then skipped.
                if (Enum.TryParse<BarcodeType>(barcodeType, true, out linearType))
                {
                    LinearBarCode linearBarCode = (LinearBarCode)barcode;
                    LinearBarcodeSettings linearSettings = new LinearBarcodeSettings();
                    linearSettings.BarcodeType = linearType;
                    // Human-readable text starts hidden and is switched on only when the source
                    // barcode carries human-readable text settings.
                    linearSettings.HumanReadableTextData.ShowHumanReadableText = false;
                    linearSettings.PrintRatio = linearBarCode.Print_Ratio;
                    linearSettings.Width = linearBarCode.Width;

                    HumanReadableText humanReadableText = linearBarCode.Human_Readable_Text;
                    if (humanReadableText != null)
                    {
                        HumanReadableTextInfo textInfo = linearSettings.HumanReadableTextData;
                        textInfo.ShowHumanReadableText = true;
                        textInfo.HumanReadableFontName = humanReadableText.Font_Name;
                        textInfo.HumanReadableHatchLineAngle = humanReadableText.Hatch_Line_Angle;
                        textInfo.HumanReadableHatchLineGap = humanReadableText.Hatch_Line_Gap;
                        textInfo.HumanReadableTextHeight = humanReadableText.Height;
                        textInfo.JustifyText = humanReadableText.Is_Justify_Text;
                        textInfo.HumanReadableTextMarkingOrder = humanReadableText.Marking_Order;
                        // Margins are read by position in the order bottom, top, right, left, so
                        // the source array needs at least four entries.
                        textInfo.TextMargin.BottomMargin = humanReadableText.Margins[0];
                        textInfo.TextMargin.TopMargin = humanReadableText.Margins[1];
                        textInfo.TextMargin.RightMargin = humanReadableText.Margins[2];
                        textInfo.TextMargin.LeftMargin = humanReadableText.Margins[3];
                    }
                    settings = linearSettings;
                }
            }

            // Null settings, from an unrecognised type, skip the common fields and the hatch
            // pattern and are assigned to the barcode shape as null.
            if (settings != null)
            {
                ApplyBarcodeSettings(settings, barcode);
                settings.HatchPattern = CreateBarcodeHatchPattern(barcode);
            }
            return settings;
        }

        /// <summary>
        /// The barcode angle is copied as stored, and unlike the other converters no laser
        /// properties are attached here.
        /// </summary>
        private IxtadorBarcode ConvertBarcode(IShape shape, IScanProjectPresenter presenter)
        {
            IxtadorBarcode ixtadorBarcode = (IxtadorBarcode)ShapeFactory.CreateShape(IxtadorShapeType.Barcode);
            BarCode barcode = (BarCode)shape;
            BarcodeSettings settings = CreateBarcodeSettings(barcode);
            ixtadorBarcode.BarcodeSettings = settings;
            float x = 0f;
            float y = 0f;
            float z = 0f;
            ReadPoint(ref x, ref y, ref z, barcode.Location);
            ixtadorBarcode.Location = new IxtadorPoint(x, y, z);
            ixtadorBarcode.Angle = barcode.Angle;
            ixtadorBarcode.FlipHorizontally = barcode.Is_Flip_Horizontally;
            ixtadorBarcode.FlipVertically = barcode.Is_Flip_Vertically;
            return ixtadorBarcode;
        }

        #endregion

        /// <summary>
        /// Create the scan shapes of the first layer.
        /// </summary>
        public void CreateShapeList()
        {
            // Uses only the first layer of the current GLProperty. After a Convert call, Init has
            // already replaced GLProperty with a new instance.
            _shape.Clear();
            foreach (IShape shape in GLProperty.Layers[0].Shapes)
            {
                shape.AddShapeFromExtentionDLL(_shape);
            }
        }

        /// <summary>
        /// WinMarkProをＳｃａｎＭａｓｔｅｒのデータに変換する。   
        /// </summary>
        /// <param name="path">スキャンマスターデザイナーのパス</param>
        /// <param name="presenter">スキャンマスターデザイナーのプレゼンター</param>
        public ShapeDocument Convert(string path, IScanProjectPresenter presenter)
        {
            ShapeDocument doc = new ShapeDocument();
            // defaultのレイヤーを削除
            doc.LayerList.RemoveAt(0);

            if (!path.EndsWith(".mkh") && !path.EndsWith(".mk16"))
            {
                DialogResult dgres = MessageBox.Show("Cannot Open File! Not *.mkh.", "message");
                return doc;
            }

            // The path is stored before ConvertMKHToSMD runs, which opens MKHPathName and uses
            // FullFileName in its error message. The extension check above is case-sensitive, like
            // the one in SelectMKHFile.
            FullFileName = Path.GetFileNameWithoutExtension(path);
            MKHPathName = path;

            // Errors during reading are reported by a message box inside ConvertMKHToSMD, so the
            // returned document may be partly filled or have no layer.
            ConvertMKHToSMD(doc, presenter);

            return doc;
        }


        /// <summary>
        /// Mark.mkhのファイルを閉じる
        /// </summary>
        public void Dispose()
        {
            // Finalization is suppressed because Dispose holds no unmanaged resource. The stream
            // it might close is already closed in ConvertMKHToSMD's finally block.
            this.Dispose(true);

            GC.SuppressFinalize(this);
        }


        /// <summary>
        /// Mark.mkhのファイルを閉じる
        /// </summary>
        /// <param name="disposing"></param>
        private void Dispose(bool disposing)
        {
            // Only records that the instance was disposed. No field is released and no method
            // checks this flag.
            this.disposed = true;
        }
    }
}
