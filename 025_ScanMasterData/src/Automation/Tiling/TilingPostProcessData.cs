/*
 * Stores tiling post-process options: a flag for re-applying hatch, four script file paths and an
 * auto-generate flag. Serialize writes all six fields. Deserialize reads only what the given
 * profile version contains, and for version 20.2 it also checks the owning project's version
 * numbers to decide how to consume the stream. Only the ScanProject constructor sets the
 * scanProject field.
 */
using System.IO;
using ScanMaster.Data;
using ScanMaster.Data.Project;
namespace ScanMaster.Data.Automation.Tiling
{
    public class TilingPostProcessData
    {
        /// <summary>
        /// Only the ScanProject constructor sets this, and Clone does not copy it, so a clone reads
        /// 20.2 data through the null-project branch.
        /// </summary>
        private ScanProject scanProject;
 
        #region Public Properties

        public bool ReApplyHatchForClosedShapes { get; set; }

        public string PreTileScriptFilePath { get; set; }

        public string PostTileScriptFilePath { get; set; }

        public string PreCellScriptFilePath { get; set; }

        public string PostCellScriptFilePath { get; set; }

        public bool AutoGenerateTilingNCellFunctions { get; set; }
  
        #endregion

        #region Constructors

        public TilingPostProcessData()
        {
            // These are empty rather than null because BinaryWriter.Write(string) throws on null
            // and Serialize writes these paths directly.
            PreTileScriptFilePath = string.Empty;
            PostTileScriptFilePath = string.Empty;
            PreCellScriptFilePath = string.Empty;
            PostCellScriptFilePath = string.Empty;
            AutoGenerateTilingNCellFunctions = false;
        }

        public TilingPostProcessData(ScanProject scanProject):this()
        {
            this.scanProject = scanProject; 
        }
        #endregion

        public TilingPostProcessData Clone()
        {
            return new TilingPostProcessData()
            {
                ReApplyHatchForClosedShapes = ReApplyHatchForClosedShapes,
                PreTileScriptFilePath = PreTileScriptFilePath,
                PostTileScriptFilePath = PostTileScriptFilePath,
                PreCellScriptFilePath = PreCellScriptFilePath,         
                PostCellScriptFilePath = PostCellScriptFilePath,
                AutoGenerateTilingNCellFunctions = AutoGenerateTilingNCellFunctions
            };
        }

        #region Serialization

        public void Serialize(BinaryWriter writer, float serializeVersion)
        {
            writer.Write(ReApplyHatchForClosedShapes);
            // The paths are written as BinaryWriter's length-prefixed strings and read back with
            // ReadString, not through SerializeHelper.
            writer.Write(PreTileScriptFilePath);
            writer.Write(PostTileScriptFilePath);
            writer.Write(PreCellScriptFilePath);
            writer.Write(PostCellScriptFilePath);
            writer.Write(AutoGenerateTilingNCellFunctions);
        }

        public void Deserialize(BinaryReader reader, float deserializeVersion)
        {
            // Version 20.2 data holds only the hatch flag. The exception is projects at 2.3 build
            // 10 or 11, where eight values (three booleans, a float, an int, a float and two ints)
            // are read and discarded, and the flag keeps its current value.
            if (deserializeVersion == 20.2f) // For old version
            {
                if (scanProject != null)
                {
                    if ((scanProject.Major == 2) && (scanProject.Minor == 3))
                    {
                        if ((scanProject.Build == 10) || (scanProject.Build == 11)) // Not good to hard code here. But looks like there was a data alignment issue
                        {
                            reader.ReadBoolean();
                            reader.ReadBoolean();
                            reader.ReadBoolean();
                            reader.ReadSingle();
                            reader.ReadInt32();
                            reader.ReadSingle();
                            reader.ReadInt32();
                            reader.ReadInt32();
                        }
                        else
                            ReApplyHatchForClosedShapes = reader.ReadBoolean();
                        return;
                    }
                    ReApplyHatchForClosedShapes = reader.ReadBoolean();
                    return;
                }

                ReApplyHatchForClosedShapes = reader.ReadBoolean();
                return;
            }

            // Every other version starts with the hatch flag, and the remaining fields follow only
            // from 41.01. Example: version 40.5 reads just the flag, and the paths keep their
            // empty defaults.
            ReApplyHatchForClosedShapes = reader.ReadBoolean();

            //added from profile version 41.01
            if(deserializeVersion >= 41.01f)
            {
                PreTileScriptFilePath = reader.ReadString();
                PostTileScriptFilePath = reader.ReadString();
                PreCellScriptFilePath = reader.ReadString();
                PostCellScriptFilePath = reader.ReadString();
                AutoGenerateTilingNCellFunctions = reader.ReadBoolean();
            }
        }
        #endregion
    }
}
