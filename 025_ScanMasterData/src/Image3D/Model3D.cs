/*
 * Stores a 3D model (its id, name, unit, a list of ThreeDCore shapes and its lights) and reads and
 * writes them as a versioned binary record. Serialize always writes the newest layout, starting
 * with the version number. Deserialize reads that number first. For records older than 21.00 it
 * takes a legacy path: it writes an embedded byte block to a temporary file, opens that file
 * through the ThreeDCoreMain project and applies a double array to the result. Newer records hold
 * a typed shape list instead. Clone reuses the same writer and reader, and the temp-path helpers
 * pick a folder whose path has no character above 255 and that accepts a new file.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;

using System.Windows.Forms;

using Ixtador.Framework;
using Ixtador.Framework.Serialize;
using ScanMaster.Data.Image3D.Lighting;
using ThreeDCore;

namespace ScanMaster.Data.Image3D
{
    public class Model3D
    {
        /// <summary>
        /// Version thresholds compared against the float read at the start of Deserialize.
        /// </summary>
        private const float Model3DVersion2000 = 20.00f;
        private const float Model3DVersion2100 = 21.00f; // Added mutli stl shapes
        private static float LatestModel3DVersion => Model3DVersion2100;

        public Guid Id { get; set; }

        public string Name { get; set; }

        public Boolean KeepDefaultLighting { get; set; }

        /// <summary>
        /// Deserialize's new-format branch replaces this with a fresh ObservableCollection; the
        /// legacy branch leaves it untouched.
        /// </summary>
        public Collection<ThreeDCore.Shape3D> Shape3DList { get;private set; }

        public ThreeDCore.Unit Unit { get; set; }

        /// <summary>
        /// Handle returned by ThreeDCoreMain.Open for a legacy record. It is set only in
        /// Deserialize's pre-21.00 branch and is not carried by Serialize or Clone.
        /// </summary>
        public IntPtr DataModelOld { get; private set; }

        //All lights of the model 
        public ObservableCollection<LightBase> LightList { get; private set; }
              
        /// <summary>
        /// Default Constructor
        /// </summary>
        public Model3D()
        {            
            Id = Guid.NewGuid();
            LightList = new ObservableCollection<LightBase>();
            Shape3DList = new Collection<Shape3D>();
            KeepDefaultLighting = true;
        }        

        /// <summary>
        /// Serialize Model3D data
        /// </summary>
        public void Serialize(BinaryWriter writer)
        {
            // Write model ID and version
            writer.Write(LatestModel3DVersion);
            // Id is written and read back as exactly 16 bytes.
            writer.Write(Id.ToByteArray(), 0, 16);

            // Model name
            byte[] m = System.Text.Encoding.Unicode.GetBytes(Name);
            // The prefix is the UTF-16 byte count, not the character count; Deserialize reads that
            // many bytes and decodes them with the same encoding.
            writer.Write(m.Length);
            writer.Write(m);

            writer.Write(((int)Unit));

            // Deserialize reads a ShapeType int before each shape's data and uses it to create the
            // instance, so each shape record must begin with that int.
            writer.Write(Shape3DList.Count);
            foreach (Shape3D shape in Shape3DList)
            {
                shape.Serialize(writer);
            }

            // Lights
            writer.Write(KeepDefaultLighting);
            writer.Write(LightList.Count);
            foreach (var light in LightList)
            {
                light.Serialize(writer);
            }
        }

        public void Deserialize(BinaryReader reader, ThreeDCoreMain threeDCoreProject)
        {
            float serializingVersion = reader.ReadSingle();

            // id and name            
            Id = new Guid(reader.ReadBytes(16));
            int nameSize = reader.ReadInt32();
            // A zero or negative length yields an empty name and reads no bytes.
            if (nameSize <= 0)
            {
                Name = string.Empty;
            }
            else
            {
                EnsureAvailable(reader, nameSize, sizeof(byte));
                byte[] m = reader.ReadBytes(nameSize);
                Name = System.Text.Encoding.Unicode.GetString(m);
            }

            Unit = (ThreeDCore.Unit)reader.ReadInt32();

            // Legacy layout: a length-prefixed byte block followed by a count-prefixed array of
            // doubles. Both are consumed even when they cannot be used, which keeps the reader
            // positioned at the lighting data that follows.
            if(serializingVersion < Model3DVersion2100)
            {                
                int length = reader.ReadInt32();
                EnsureAvailable(reader, length, sizeof(byte));
                byte[] buffer = reader.ReadBytes(length);
                int len2 = reader.ReadInt32();
                EnsureAvailable(reader, len2, sizeof(double));
                double[] b = new double[len2];
                for (int i = 0; i < len2; i++)
                {
                    b[i] = reader.ReadDouble();
                }

                string tempPath = GetTempPath();

                // With no usable temp folder, nothing is loaded and no message appears beyond
                // GetTempPath's own. An empty block shows a cannot-open message instead.
                if (tempPath != null && length > 0)
                {
                    // The model Id and the current tick count go into the file name, so files from
                    // different models or calls get different paths.
                    string temp = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}SMD_model3dTempD_{1}_{2}.std", tempPath, Id, DateTime.Now.Ticks);
                    using (FileStream fs = new FileStream(temp, FileMode.Create, FileAccess.Write))
                    {
                        fs.Write(buffer, 0, length);
                        fs.Close();
                        // The file is opened after Close has written all bytes and is deleted
                        // right after, so it exists only for the Open call.
                        DataModelOld = threeDCoreProject.Open(temp);
                        File.Delete(temp);
                    }

                    ThreeDCoreMain.SetStlShapesFromBuffer(DataModelOld, b, len2);
                }
                else if (length == 0)
                {
                    ShowErrorMsgBox(string.Format(System.Globalization.CultureInfo.CurrentCulture, LocalizingResources.Model3D_ErrMsg_CantOpen, Name));
                }
            }
            else
            {
                Shape3DList = new ObservableCollection<Shape3D>();
                // Only shapes for which CreateShapeInstanceFromType returns an instance are
                // deserialized and added.
                var cnt = reader.ReadInt32();
                for (int i = 0; i < cnt; ++i)
                {
                    var type = (ShapeType)reader.ReadInt32();
                    var shape = Shape3D.CreateShapeInstanceFromType(type);
                    if (shape != null)
                    {
                        shape.Deserialize(reader);
                        Shape3DList.Add(shape);
                    }
                }
            }

            // Lighting
            KeepDefaultLighting = reader.ReadBoolean();
            LightList = new ObservableCollection<LightBase>();
            int lightNumber = reader.ReadInt32();
            for (int i = 0; i < lightNumber; i++)
            {
                LightType type = (LightType)reader.ReadInt32();
                LightBase light = null;

                // The LightType int selects the concrete light class. A value not listed leaves
                // light null and adds nothing.
                switch (type)
                {
                    case LightType.Ambient:
                        light = new AmbientLight();
                        break;
                    case LightType.Directional:
                        light = new DirectionalLight();
                        break;
                    case LightType.Point:
                        light = new PointLight();
                        break;
                    case LightType.Spot:
                        light = new Spotlight();
                        break;
                }

                if (light != null)
                {
                    light.Deserialize(reader);
                    LightList.Add(light);
                }
            }
        }
        

        /// <summary>
        /// Clone a new Model3D from this
        /// </summary>
        internal Model3D Clone()
        {            
            // The new Model3D gets a fresh Id in its constructor, but Deserialize overwrites it,
            // so the clone ends up with the same Id as this model.
            Model3D clone = new Model3D();
            using (MemoryStream stream = new MemoryStream())
            {
                BinaryWriter writer = new BinaryWriter(stream);
                Serialize(writer);
                writer.Flush();
                stream.Seek(0, SeekOrigin.Begin);

                using (BinaryReader reader = new BinaryReader(stream))
                {
                    // Serialize always writes version 21.00, so the clone takes the shape-list
                    // branch and the null ThreeDCoreMain is never used.
                    clone.Deserialize(reader, null);
                }
                writer.Close();
            }
            return clone;
        }

        /// <summary>
        /// Find a good path by checking if a path is compatible with stl loader's Unicode 
        /// restrictions and permissions of this app from high to low
        /// 1. Originall temporary path
        /// 2. %SystemRoot%\Temp
        /// </summary>
        /// <returns>Good path with control like "\"</returns>
        private string GetTempPath()
        {
            // 1. Path from Windows
            string tempPath = Path.GetTempPath();
            // The Windows temp path is tried first. If it holds a character above 255,
            // %SystemRoot%\Temp is tried next. The chosen path must then pass a write test. When
            // neither path is usable, the method shows an error message and returns null.
            if (HasUnicodeCharacter(tempPath))
            {
                // 2. Default path if path form Windows is unusable
                tempPath = System.Environment.ExpandEnvironmentVariables("%SystemRoot%\\Temp") + "\\";
                if (HasUnicodeCharacter(tempPath))
                {
                    ShowErrorMsgBox(string.Format(System.Globalization.CultureInfo.CurrentCulture, LocalizingResources.Model3D_ErrMsg_UnicodeInTempPath, Name, tempPath));
                    tempPath = null;
                }
            }
            if (!HasAccessPermisson(tempPath))
            {
                ShowErrorMsgBox(string.Format(System.Globalization.CultureInfo.CurrentCulture, LocalizingResources.Model3D_ErrMsg_NoPermissionToTempPath, Name, tempPath));
                tempPath = null;
            }
            return tempPath;
        }

        /// <summary>
        /// Ensures that the stream still holds enough data for the given number of elements
        /// </summary>
        private static void EnsureAvailable(BinaryReader reader, int count, int elementSize)
        {
            Stream stream = reader.BaseStream;
            // Dividing the remaining byte count by elementSize, instead of multiplying count by
            // it, keeps the check free of int overflow. For example, with 10 bytes left and
            // elementSize 8 at most 1 element fits, so a count of 2 throws. Zero or negative
            // counts and non-seekable streams pass.
            if (count > 0 && stream.CanSeek && count > (stream.Length - stream.Position) / elementSize)
            {
                throw new InvalidDataException();
            }
        }

        /// <summary>
        /// If the input string have Unicode charactor except English
        /// </summary>
        private static bool HasUnicodeCharacter(string inputString)
        {
            // Any char above 255 counts, so Latin-1 letters such as accented vowels pass while
            // other scripts fail.
            return inputString.Any(c => c > 255);
        }

        /// <summary>
        /// Whether this app has writing permission to save stl contents as a temporary stl file
        /// </summary>
        private bool HasAccessPermisson(string directory)
        {
            try
            {
                // Creates and deletes an empty file. Only UnauthorizedAccessException turns into
                // false; other I/O errors reach the caller.
                string temp = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}SMD_model3dTemp_AccessTest_{1}_{2}.tmp", directory, Id, DateTime.Now.Ticks);
                using (FileStream fs = new FileStream(temp, FileMode.Create, FileAccess.Write))
                {
                }
                File.Delete(temp);
                return true;
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }
        }

        /// <summary>
        /// Shows message box of Error type
        /// </summary>
        private static System.Windows.Forms.DialogResult ShowErrorMsgBox(string message)
        {
            // Right-to-left UI cultures get RTL reading and right alignment; all others use no
            // options.
            System.Windows.Forms.MessageBoxOptions options = 0;
            if (System.Globalization.CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
            {
                options = System.Windows.Forms.MessageBoxOptions.RtlReading | System.Windows.Forms.MessageBoxOptions.RightAlign;
            }
            return MessageBox.Show(message, ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, options);
        }
    }
}
