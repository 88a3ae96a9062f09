/*
 * Builds merged XML configuration files by overlaying values from a backup copy onto the current
 * local configuration. MergeConfigFiles copies every local config file into a ConfigMerge folder,
 * then takes each backup .xml file and pairs it with a local file by name and Data type, or by
 * type with one of the local template files. For each pair, MergeConfigFile walks the backup XML
 * and writes its attribute and text values into the local XML through ECUtils.WriteToXML. Each
 * merged result goes into ConfigMerge under the backup file's name. Two parallel tables map a
 * template index to a data type number and a file name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Collections;
using System.Globalization;
using LorneLor.ECUtilsMain;

namespace Renbetix.FirmwareLoader
{
    class ConfigFiles
    {
        public enum eFixDataType
        {
            ADMIN = 10,
            CONTROL = 5,
            LENS = 2,
            LASER = 6,
            USER = 15,
            CORRECTION = 13,
            PERFORMANCE = 16,
            SERVO = 32,
            SCANPACK = 33,
            POLYGON = 12,
            MOTION = 34,
            SYNCMASTER = 11
        }

        /// <summary>
        /// This is the length of both iFixDataType and strTemplateStorageName, and it bounds the
        /// template search in MergeConfigFiles.
        /// </summary>
        public const int FIXEDDATACOUNT = 12;

        private ECUtils oECUtils;
        private CultureInfo usCulture = new CultureInfo("en-US", false);

        /// <summary>
        /// Entry i lines up with strTemplateStorageName[i] and uses the eFixDataType numbers in the
        /// same order.
        /// </summary>
        private int[] iFixDataType = new int[]{10, 5, 2, 6, 15, 13, 16, 32,
                                                33, 12, 34, 11 };

        private string[] strTemplateStorageName = new string[]{	"AdminConfig.xml",
                                                    "ControlConfig.xml",
                                                    "LensGeneric.xml",
                                                    "LaserGeneric.xml",
                                                    "UserGeneric.xml",
                                                    "NoCorrection.xml",
                                                    "GlobalConfigGeneric.xml",
                                                    "ServoParams.xml",
                                                    "ScanPackConfigGeneric.xml",
                                                    "PolygonConfigGeneric.xml",
                                                    "MotionConfigGeneric.xml",
                                                    "SyncMasterConfigGeneric.xml" };

        /// <summary>
        /// Index 2 gives 2, which is LENS, and TemplateStorageName(2) gives "LensGeneric.xml". An
        /// index outside 0 to 11 throws IndexOutOfRangeException.
        /// </summary>
        public eFixDataType FixDataType(int i)
        {
            return (eFixDataType)iFixDataType[i];
        }

        public string TemplateStorageName(int i)
        {
            return strTemplateStorageName[i];
        }
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="poECUtils"></param>
        public ConfigFiles(ECUtils poECUtils)
        {
            oECUtils = poECUtils;
        }

        public void MergeConfigFile(ref string strNewFixedData, string strOldFixedData)
        {
            //
            //Use this method to extract values of existing elements in Seed file.
            //This values will be used to merge with the new version. values like Adj or postiion
            //require to be updated after a calibration on ngerprint.
            //
            string strOldPName = "";
            // With no old data there is nothing to overlay, so strNewFixedData is returned
            // unchanged.
            if (strOldFixedData.Length == 0)
                return;

            System.IO.StringReader srOld = new System.IO.StringReader(strOldFixedData);

            XmlTextReader textReader = new XmlTextReader(srOld);

            //Create Dictionary to keep track of Field/Occurance
            Hashtable occurances = new Hashtable();

            //Create Stack to keep track of Parent
            Stack<string> nameStack = new Stack<string>();

            // Read and process only the first instance of a field occurance in a set of parent 

            do
            {
                /* NodeType defined how to Set and Get Xml text */
                switch (textReader.NodeType)
                {
                    case XmlNodeType.Element: /* The node is an element. */
                        // The top of the stack is the enclosing element's name, or "" at the root;
                        // the key is "parent-name", for example "Lens-Adj".
                        strOldPName = nameStack.Count == 0 ? "" : nameStack.Peek();

                        string strOldKey = string.Format("{0}-{1}", strOldPName, textReader.Name);

                        // The counter tells repeated siblings apart: the first Adj under Lens gets
                        // occurrence 0 and the second gets 1. WriteToXML receives this number to
                        // choose the matching instance.
                        if (occurances.ContainsKey(strOldKey))
                        {
                            occurances[strOldKey] = ((int)occurances[strOldKey]) + 1;
                        }
                        else
                        {
                            occurances.Add(strOldKey, 0);
                        }

                        nameStack.Push(textReader.Name);
                        int iOldOccurance = occurances.Count == 0 ? 0 : (int)occurances[strOldKey];
                        string strOldName = nameStack.Count == 0 ? "" : nameStack.Peek();

                        // An empty element gets no EndElement node, so its name is popped right
                        // away to keep the stack in step with nesting.
                        if (textReader.IsEmptyElement)
                        {
                            nameStack.Pop();
                        }

                        if (textReader.HasAttributes) /* attribute should be written in same line */
                        {
                            for (int attCount = 0; attCount < textReader.AttributeCount; attCount++)
                            {
                                textReader.MoveToAttribute(attCount);
                                // Every attribute except rev (any case) is copied into the new
                                // document under the same parent, name and occurrence.
                                if (textReader.Name.ToLower() != "rev")
                                {
                                    oECUtils.WriteToXML(ref strNewFixedData, iOldOccurance, strOldPName, strOldName, textReader.Name, textReader.Value);
                                }
                            }
                        }
                        break;
                    case XmlNodeType.EndElement: /* The node is an end element. */ 
                        nameStack.Pop();
                        break;
                    // Text is written to the element that contains it, using the parent name and
                    // occurrence key set by that element's Element case. A null key is passed
                    // where attributes pass their name.
                    case XmlNodeType.Text:
                        string strKey = null;
                        string strValue = textReader.Value;
                        string strpName = nameStack.Peek();
                        string strKeyOcc = string.Format("{0}-{1}", strOldPName, strpName);
                        int iOccurance = occurances.Count == 0 ? 0 : (int)occurances[strKeyOcc];
                        oECUtils.WriteToXML(ref strNewFixedData, iOccurance, strOldPName, nameStack.Peek(), strKey, strValue);
                        break;

                    case XmlNodeType.EndEntity: break; /* The node is an entity reference. */

                    case XmlNodeType.XmlDeclaration: break; /*The node is an Xml document node. Xml header. */
                }

            }
            while (textReader.Read());
            textReader.Close();
            srOld.Close();
        }

       public bool MergeConfigFiles(string localDirectory, string strLocalBackupDir, ref string strStatus)
        {
            bool bRc = true;
            // These two listings run outside any try, so a missing Config folder throws out of the
            // method.
            string[] SeedfilesArray = Directory.GetFiles(strLocalBackupDir + "\\SMC\\Config\\");
            string[] Localfiles = Directory.GetFiles(localDirectory + "\\SMC\\Config\\");
            try
            {
                System.IO.Directory.CreateDirectory(strLocalBackupDir + "\\SMC\\ConfigMerge\\");
            }
            catch (Exception e)
            {
                strStatus = "ERROR: Creating config files Dir \\Backup...\\SMC\\ConfigMerge \n" + e.Message;
                oECUtils.LogWrite(0, strStatus);

                return false;
            }
            //Copy Local config files in ConfigMerge dir to guarantee versions updated with changes on posiion&adjustments.
            // Exception form this requirement: ServoParams
            for (int i = 0; i < Localfiles.Length; i++)
            {
                // Every local file is copied into ConfigMerge with overwrite before merging, so
                // files with no backup match still appear there unchanged.
                System.IO.File.Copy(Localfiles[i], strLocalBackupDir + "\\SMC\\ConfigMerge\\" + Path.GetFileName(Localfiles[i]), true);
            }
            //Copy ServoParams to ConfigMerge dir
            if(File.Exists(strLocalBackupDir + "\\SMC\\Config\\ServoParams.xml"))
                File.Copy(strLocalBackupDir + "\\SMC\\Config\\ServoParams.xml", strLocalBackupDir + "\\SMC\\ConfigMerge\\ServoParams.xml", true);
            for (int i = 0; i < SeedfilesArray.Length; i++)
            {
                bool bSeedFileMatchFound = false;
                string strMatchLocalFile = "";
                string strSeedFileXML = "";
                string strLocalFileXML = "";
                string strSeedFileType = "";
                string strLocalFileType = "";
                if (System.IO.Path.GetExtension(SeedfilesArray[i]).ToLower() != ".xml") continue;

                //Read Seed XML
                StreamReader readerNew;
                string strFileSeed = SeedfilesArray[i];
                try
                {
                    readerNew = new StreamReader(strFileSeed);
                    strSeedFileXML = readerNew.ReadToEnd();
                    readerNew.Close();
                    // The Data element's type attribute identifies the kind of config and is used
                    // to pair files.
                    oECUtils.ReadFromXML(strSeedFileXML, 0, "Data", "type", out strSeedFileType);

                }
                catch (Exception e)
                {
                    strStatus = "ERROR: Reading config file: " + Path.GetFileName(SeedfilesArray[i]) + "\n" + e.Message;
                    oECUtils.LogWrite(0, strStatus);
                    bRc = false;
                    continue;
                }


                // Find matching file among existing files
                for (int j = 0; j < Localfiles.Length; j++)
                {
                    string strFileOld = Localfiles[j];
                    // A local file pairs only if its base name and its Data type both match and
                    // the type is not ServoConfigData, so ServoParams is never merged.
                    if (Path.GetFileNameWithoutExtension(strFileSeed) == Path.GetFileNameWithoutExtension(Localfiles[j]))
                    {
                        try
                        {
                            StreamReader readerOld = new StreamReader(strFileOld);
                            strLocalFileXML = readerOld.ReadToEnd();
                            readerOld.Close();
                            oECUtils.ReadFromXML(strLocalFileXML, 0, "Data", "type", out strLocalFileType);
                            if (strLocalFileType != "ServoConfigData" && strLocalFileType == strSeedFileType)
                            {
                                bSeedFileMatchFound = true;
                                break;
                            }
                        }
                        catch (Exception e)
                        {
                            // Read errors from files whose names contain ".cor" are ignored and do
                            // not change the status or result.
                            if (Localfiles[j].Contains(".cor")) continue;

                            strStatus = "ERROR: Reading config file: " + Path.GetFileName(Localfiles[j]) + "\n" + e.Message;
                            oECUtils.LogWrite(0, strStatus);
                            strLocalFileXML = "";
                            bRc = false;
                        }
                    }
                }
                if (!bSeedFileMatchFound)
                {
                    // Without a name match, the local template files are tried in table order, and
                    // the first one whose type matches the backup file is used.
                    for (int iTemplate = 0; iTemplate < ConfigFiles.FIXEDDATACOUNT; iTemplate++)
                    {
                        string strFileNameUsed = TemplateStorageName(iTemplate);
                        try
                        {
                            StreamReader rOld = new StreamReader(localDirectory + "\\SMC\\Config\\" + strFileNameUsed);
                            strLocalFileXML = rOld.ReadToEnd();
                            rOld.Close();

                            oECUtils.ReadFromXML(strLocalFileXML, 0, "Data", "type", out strLocalFileType);
                            if (strLocalFileType != "ServoConfigData" && strLocalFileType == strSeedFileType)
                            {
                                bSeedFileMatchFound = true;
                                break;
                            }

                        }
                        catch (Exception e)
                        {
                            strStatus = "WARNING: Error reading template config file: " + strFileNameUsed + "  Continuing...\n" + e.Message;
                            oECUtils.LogWrite(0, strStatus);
                            strLocalFileXML = "";
                        }
                    }
                }

                // A merge happens only when a match was found; an unmatched backup file writes
                // nothing to ConfigMerge.
                if (strLocalFileXML.Length != 0 || strSeedFileXML.Length != 0)
                {
                    if (bSeedFileMatchFound)
                    {
                        if (strLocalFileXML.Length == 0)
                        {
                            strLocalFileXML = strSeedFileXML;
                        }
                        if (strSeedFileXML.Length == 0)
                        {
                            strSeedFileXML = strLocalFileXML;
                        }
                        try
                        {
                            //It will return updated values for positions and adjustments of seed config file
                            MergeConfigFile(ref strLocalFileXML, strSeedFileXML);
                        }
                        catch (Exception e)
                        {
                            strStatus = "ERROR: Merging config file: " + Path.GetFileName(SeedfilesArray[i]) + "\n" + e.Message;
                            oECUtils.LogWrite(0, strStatus);
                            strLocalFileXML = "";
                            bRc = false;
                            // A merge failure leaves the whole loop, so later backup files are not
                            // merged.
                            break;
                        }
                        // The output is UTF-8 and named after the backup file, so it replaces the
                        // local copy made earlier when both have the same name.
                        StreamWriter writer = new StreamWriter(strLocalBackupDir + "\\SMC\\ConfigMerge\\" + Path.GetFileName(SeedfilesArray[i]), false, System.Text.Encoding.UTF8);
                        if (writer != null)
                        {
                            writer.AutoFlush = true;
                            writer.WriteLine(strLocalFileXML);
                            writer.Flush();
                            writer.Close();
                        }

                    }
                }
            }
            if (!bRc)
            {
                // The warning is appended to the last error text so the caller gets both.
                strStatus += "\nWARNING: Some of the Config files are missing and could not be Merged. \nSee Loader.log for more details.";
            }
            return bRc;
        }


    }
}
