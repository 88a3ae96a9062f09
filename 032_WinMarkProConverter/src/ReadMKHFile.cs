/*
 * Command-line entry point and reader for WinMark .mkh drawings. ReadDrawing takes a path or asks
 * for one in a dialog, then ReadFile checks the drawing version and reads the builder number and
 * header. It then walks the entity lists recursively, building one ICommand per record and
 * descending into groups. Every entity updates the single commonProp passed by reference, which is
 * then written as JSON into a "WinMark To SMD" folder beside the drawing. The shapes of its first
 * layer are then collected for preview. The converter state is reset after each file, so one
 * instance can read several drawings in turn.
 */
using WelveVex.Extension.SMAPI.License;
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using WinMarkProConverter.Tools;
using WinMarkProConverter.Variables;

namespace WinMarkProConverter
{
    public class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            // Any exception thrown outside ReadFile's own handler is swallowed here, so the
            // process simply exits.
            ReadMKHFile rmkh = new ReadMKHFile();
            try
            {
                if (args.Length != 0)
                {
                    rmkh.ReadDrawing(args[0]);
                }
                else
                { // Users can select file to use the dll if there is no file path argument
                    rmkh.ReadDrawing();
                }
            }
            catch (Exception)
            {
            }
     
        }
    }

    public class ReadMKHFile : BaseMarkEntity
    {
        // SMD
        private int nVersion;
        /// <summary>
        /// Read from the header before any entity list, so it is set by the time SurfacePlaneEntity
        /// instances are created.
        /// </summary>
        private int lBuilderNumber;
        private List<ICommand> iCommandList;
        private List<GlobalLaserProperties> laserPropertyList;

        // Command type
        public const string GroupedEntity = "GroupedEntity";
        public const string TextEnity = "TextEntity";
        public const string PolylineEntity = "PolylineEntity";
        public const string BitmapEntity = "BitmapEntity";
        public const string VectImpEntity = "VectImpEntity";
        public const string ArcEntity = "ArcEntity";
        /// <summary>
        /// The string must match the type name stored in the file exactly, because CreateEntityType
        /// switches on it.
        /// </summary>
        public const string BarCodeEntity = "BareCodeEntity"; // lack of D
        public const string BarCodeEntity2D = "2D BarCodeEntity";
        public const string SpotEntity = "SpotEntity";
        public const string SurfacePlaneEntity = "SurfacePlaneEntity";

        // LaserProperties and CommonProperties in one
        private ICommand iCommand = null;
        /// <summary>
        /// Shared by reference with every entity's ReadEntity and ReadHeader, so all entities
        /// accumulate into one object.
        /// </summary>
        private GlobalLaserProperties commonProp = null;

        // Hold shape list that parse from mkh
        List<ScanShape> listOfShape = new List<ScanShape>();

        // Construction
        public ReadMKHFile()
        {
            InitializeConverter();
        }

        // Property
        private string TextPathName { get; set; }
        public string FullFileName { get; set; }
        public string MKHPathName { get; set; }
        /// <summary>
        /// Getter Property for list of ScanShape
        /// </summary>
        public IEnumerable<ScanShape> ListOfShapeBase { get { return listOfShape; } }

        /// <summary>
        /// Rebuilds the lists and a fresh commonProp; listOfShape is left alone and is only cleared
        /// by AddShapeToCanvas.
        /// </summary>
        private void InitializeConverter()
        {
            DeInitializeConverter();

            laserPropertyList = new List<GlobalLaserProperties>();
            iCommandList = new List<ICommand>();
            commonProp = new GlobalLaserProperties();
        }
        private void DeInitializeConverter()
        {
            laserPropertyList = null;
            iCommandList = null;

            iCommand = null;
            commonProp = null;
        }

        // ICommnd 
        private ICommand CreateEntityType(string strEntityType)
        {
            // Unknown type strings return null, so the ReadEntity call that follows throws.
            // ReadFile's catch then reports it for that file.
            switch (strEntityType)
            {
                case GroupedEntity: return new GroupEntity();
                case TextEnity: return new TextEntity();             
                case PolylineEntity: return new PolylineEntity();
                case BitmapEntity: return new BitmapEntity();
                case VectImpEntity: return new VectImpEntity();
                case ArcEntity: return new ArcEntity();
                case BarCodeEntity:  return new BarcodeEntity();
                case BarCodeEntity2D: return new TwoDBarcodeEntity(); 
                case SpotEntity: return new SpotEntity();  
                case SurfacePlaneEntity: return new SurfacePlaneEntity(lBuilderNumber);
            }
            return null;
        }

        // Read file
        private void ReadEnityLists(Archive ar, int nEntityCount)
        {
            // Each record is a type name followed by that entity's data; an empty name is skipped
            // without reading anything more.
            for (int i = 0; i < nEntityCount; i++)
            {
                ar.Read(out string strEntityType);
                if (!String.IsNullOrEmpty(strEntityType))
                {
                    iCommand = CreateEntityType(strEntityType); //new command class
                    iCommand.ReadEntity(ar, iCommand, ref commonProp); // read command

                    //Group need to read more to seperate date, but all other just create shape and add to list.
                    if (iCommand.CommandType == MagicNumber.GroupMagicNumber)
                    {
                        // get nGroupDepth
                        if (ReadSubVersion(ar, MagicNumber.ENTITYLISTMAGICNUM1) == 1)
                        {
                             ar.Read(out int nGroupDepth);
                             ReadEnityLists(ar, nGroupDepth);
                        }
                        // let group know that is the end 
                        ReadHeader(ar, ref commonProp); // should be null
                    }
                    else
                    {
                        CreateSMDShape(iCommand, ref commonProp);
                    } 
                }
            }
        }

        /// <summary>
        /// Loads the file with the MKH extension
        /// </summary>
        public bool LoadFile()
        {
            OpenFileDialog markingFile = new OpenFileDialog();
            markingFile.Filter = "Marking Files (*.mkh)|*.mkh";
            markingFile.FileName = "";
            markingFile.DefaultExt = ".mkh";
            markingFile.CheckFileExists = true;
            markingFile.CheckPathExists = true;

            DialogResult successful = markingFile.ShowDialog();

            if (successful == DialogResult.OK)
            {
                // Only the ".mkh" and ".MKH" spellings are accepted; a mixed case such as ".Mkh"
                // is rejected.
                if (!markingFile.FileName.EndsWith(".mkh") && !markingFile.FileName.EndsWith(".MKH"))
                    MessageBox.Show("Unexpected file format", "Scribble", MessageBoxButtons.OK);
                else
                {
                    FullFileName = Path.GetFileNameWithoutExtension(markingFile.FileName); // changes to current file with filepath
                    MKHPathName = markingFile.FileName; 

                    if (MKHPathName.IndexOf("mkh") != -1)
                    {
                        // Replaces everything from the first "mkh" onwards. For example,
                        // "C:\jobs\a.mkh" becomes "C:\jobs\a.txt".
                        TextPathName = MKHPathName.Substring(0, MKHPathName.IndexOf("mkh")) + "txt";
                    }
                    else
                    {
                        TextPathName = MKHPathName.Substring(0, MKHPathName.IndexOf("MKH")) + "txt";
                    }
                }

                return true; 
            }
            else
            {
                return false;
            }
        }

        // Important
        private void ReadFile()
        {
            // Set before parsing because BitmapEntity reads this base member to size-check images
            // and place its .bmp files.
            MKHFullFillName = MKHPathName;

            // FileShare.ReadWrite lets the drawing be opened while another process still has it
            // open for writing.
            FileStream fs = File.Open(MKHPathName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);

            try
            {
                Archive ar = new Archive(fs, ArchiveOp.load);
                nVersion = ReadSubVersion(ar, MagicNumber.MARKDRAWINGMAGICNUM1);

                //Reads in header of the file based on the file version
                switch (nVersion)
                {
                    case 3: ar.Read(out lBuilderNumber); // v3
                        ReadHeader(ar, ref commonProp);
                        if (ReadSubVersion(ar, MagicNumber.ENTITYLISTMAGICNUM1) == 1)
                        {
                            ar.Read(out int nEntityCount);
                            ReadEnityLists(ar, nEntityCount);
                        }
                        break;
                    case 4: ar.Read(out lBuilderNumber); // v4
                        // Read only to move past the field so the header is read from the right
                        // position.
                        ar.Read(out int numberSurfaceSets);
                        ReadHeader(ar, ref commonProp);
                        if (ReadSubVersion(ar, MagicNumber.SURFACELISTMAGICNUM1) == 1)
                        {
                            ar.Read(out int nSurfaceCount);
                            ReadEnityLists(ar, nSurfaceCount);
                        }
                        break;
                    case 5:
                    case 6:
                        ar.Read(out lBuilderNumber); // v5
                        ReadHeader(ar, ref commonProp);
                        if (ReadSubVersion(ar, MagicNumber.ENTITYLISTMAGICNUM1) == 1)
                        {
                            ar.Read(out int nEntityCount);
                            ReadEnityLists(ar, nEntityCount);
                        }
                        break;
                    case 7:
                        ar.Read(out lBuilderNumber); // v5
                        ReadHeader(ar, ref commonProp);
                        if (ReadSubVersion(ar, MagicNumber.SURFACELISTMAGICNUM1) == 1)
                        {
                            ar.Read(out int nSurfaceCount); //read until empty entity then read header
                            ReadEnityLists(ar, nSurfaceCount);
                        }

                        if (ReadSubVersion(ar, MagicNumber.SURFACELISTMAGICNUM1) == 1)
                        {
                            ar.Read(out int nEntityCount);
                            ReadEnityLists(ar, nEntityCount);
                        }
                        break;
                    // The unsupported-version message reaches the user through the catch below.
                    default: throw new Exception($"Synrad WinMark - (v{nVersion}) is not supported!");
                }

                #region Print Json file
                // Runs after all entities so it sees everything they added to commonProp.
                AfterMark(ref commonProp);

                // Convert commonProp to json
                string json = "";
                json += JsonConvert.SerializeObject(commonProp, Formatting.Indented);

                string pathFile = Path.GetDirectoryName(MKHPathName);
                // Output goes into a "WinMark To SMD" folder next to the drawing.
                string parentFolderName = Path.Combine(pathFile, "WinMark To SMD");
                if (!System.IO.Directory.Exists(parentFolderName))
                {
                    System.IO.Directory.CreateDirectory(parentFolderName);
                }

                string jsonFilename = Path.Combine(parentFolderName, $"{FullFileName}.json");

                // File.CreateText overwrites an existing JSON file of the same name.
                using (StreamWriter sw = File.CreateText(jsonFilename))
                {
                    sw.WriteLine(json);
                }  
                #endregion

                #region Preview on Canvas

                AddShapeToCanvas();
                string output = "Canvas has some limitations on previewing shapes.\n" +
                    "Please use SMD to import a json file for more detail!\n";
                OnMessageReceived(output);

                #endregion
            }
            catch (Exception ex)
            {
                string output = $"File: {FullFileName} - {ex.Message}";
                MessageBox.Show(output, "Warning");
            }
            finally
            {
                // InitializeConverter runs even after a failure, so the next drawing never
                // inherits half-read state.
                if (fs != null) { fs.Close(); fs.Dispose(); }

                // Deinit all lists since we are not done, this will be reused to read multipule mkh
                InitializeConverter();
            }
        }
        /// <summary>
        /// Only Layers[0] is previewed, so commonProp must have at least one layer by this point.
        /// </summary>
        public void AddShapeToCanvas()
        {
            listOfShape.Clear();
            foreach (var iShape in commonProp.Layers[0].Shapes)
            {
                iShape.AddShapeFromExtentionDLL(listOfShape);
            }
        }

        public void ReadDrawing(string path)
        {

            #region License
            LicenseManager.EnableSoftwareLicense(); // For testing purpose - open SMAPI for further updates with shape
            #endregion

            // A rejected path shows the message box and reads nothing.
            if (!path.EndsWith(".mkh") && !path.EndsWith(".MKH"))
            {
                MessageBox.Show("Unexpected file format", "Scribble", MessageBoxButtons.OK);
            }
            else
            {
                FullFileName = Path.GetFileNameWithoutExtension(path); // changes to current file with filepath
                MKHPathName = path;
                ReadFile();
            }

        }

        // Use an open file dialog when no path is given
        public void ReadDrawing()
        {
            #region License
            LicenseManager.EnableSoftwareLicense(); // For testing purpose - open SMAPI for further updates with shape
            #endregion

            //LoadFile Function 
            if (!LoadFile()) return; //opens a dialg box to select file to open

            ReadFile();
        }

    }
}
