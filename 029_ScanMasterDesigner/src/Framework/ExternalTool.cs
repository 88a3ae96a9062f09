/*
 * Describes one external program the user can launch: its title, executable path, command-line
 * arguments, working directory, and two flags for where it is offered. XmlSerialize writes a tool
 * as a "Tool" element with one child element per value, and XmlDeserialize reads that shape back.
 * CreateButton builds a ribbon button whose Tag holds the tool and whose click handler passes it
 * to ExecuteExternalTool. ExecuteExternalTool starts the process and shows some start failures in
 * a message box instead of throwing them. Icons come from the executable's associated icon when
 * the command path names an existing file, and are null otherwise.
 */
using System;
using System.Linq;
using System.Xml.XPath;
using System.Xml;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Ixtador.Framework;
using System.ComponentModel;
using System.Globalization;
using System.Diagnostics;
using DevComponents.DotNetBar;

namespace ScanMasterDesigner.Framework
{
    /// <summary>
    /// Class to setup external tool options.
    /// for a exe it creates a button with an option to execute it.
    /// </summary>
    public class ExternalTool
    {
        #region Private Variables
        /// <summary>
        /// The four strings stay null until a property setter or XmlDeserialize assigns them, so
        /// Command, Arguments and WorkingDir may reach ProcessStartInfo as null.
        /// </summary>
        private string title;
        private string command;
        private string arguments;
        private string workingDir;
        /// <summary>It indicates if the tool should be shown in the main toolbar</summary>
        private bool showInMainToolBar;
        /// <summary>Indicates if the tool should be shown in the device contextual menu</summary>
        private bool showInDeviceMenu;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="ExternalTool"/> class.
        /// </summary>
        public ExternalTool()
        {
            // Both flags start false; showInDeviceMenu keeps its field default because only
            // showInMainToolBar is assigned here.
            showInMainToolBar = false;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExternalTool"/> class.
        /// </summary>
        /// <param name="title">Title/short cut name of the tool.</param>
        public ExternalTool(string title)
        {
            // Only the title is set; the command and the other strings are normally filled through
            // the properties or by XmlDeserialize.
            showInMainToolBar = false;
            this.title = title;
        }
        #endregion

        #region Public accessors
        /// <summary>
        /// Gets the menu icon.
        /// </summary>
        /// <value>The menu icon.</value>
        public Bitmap MenuIcon
        {
            get
            {
                try
                {
                    // The icon is extracted again on every read and a new Bitmap is returned each
                    // time, so the caller owns and should dispose it; the result is null when
                    // Command does not name an existing file.
                    return ExtractIconFromExe(this.command);
                }
                catch (Exception ex)
                {
                    Logger.Log(ex, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// Title/short cut name of the tool. 
        /// </summary>
        public string Title
        {
            // Like every accessor in this class, the getter and setter only wrap the field in a
            // try/catch that logs the instance (and the value when setting) and rethrows.
            get
            {
                try
                {
                    return title;
                }
                catch (Exception ex)
                {
                    Logger.Log(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    title = value;
                }
                catch (Exception ex)
                {
                    Logger.Log(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Path to the executable file
        /// </summary>
        public string Command
        {
            get
            {
                try
                {
                    return command;
                }
                catch (Exception ex)
                {
                    Logger.Log(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    command = value;
                }
                catch (Exception ex)
                {
                    Logger.Log(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Command line arguments
        /// </summary>
        public string Arguments
        {
            get
            {
                try
                {
                    return arguments;
                }
                catch (Exception ex)
                {
                    Logger.Log(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    arguments = value;
                }
                catch (Exception ex)
                {
                    Logger.Log(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Working directory for this tool.
        /// </summary>
        public string WorkingDir
        {
            get
            {
                try
                {
                    return workingDir;
                }
                catch (Exception ex)
                {
                    Logger.Log(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    workingDir = value;
                }
                catch (Exception ex)
                {
                    Logger.Log(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// It indicates if the tool should be shown in the main toolbar
        /// </summary>
        /// <value><c>true</c> if [show in main tool bar]; otherwise, <c>false</c>.</value>
        public bool ShowInMainToolBar
        {
            get
            {
                try
                {
                    return showInMainToolBar;
                }
                catch (Exception ex)
                {
                    Logger.Log(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    showInMainToolBar = value;
                }
                catch (Exception ex)
                {
                    Logger.Log(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Indicates if the tool should be shown in the device contextual menu
        /// </summary>
        /// <value><c>true</c> if [show in device menu]; otherwise, <c>false</c>.</value>
        public bool ShowInDeviceMenu
        {
            get
            {
                try
                {
                    return showInDeviceMenu;
                }
                catch (Exception ex)
                {
                    Logger.Log(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    showInDeviceMenu = value;
                }
                catch (Exception ex)
                {
                    Logger.Log(ex, this, value);
                    throw;
                }
            }
        }
        #endregion

        /// <summary>
        /// Executes the external tool.
        /// </summary>
        /// <remarks>
        /// <see cref="System.Diagnostics.ProcessStartInfo"/>
        /// </remarks>
        /// <param name="externalTool">The external tool.</param>
        public static void ExecuteExternalTool(ExternalTool externalTool)
        {
            MessageBoxOptions MsgBoxOption = default(MessageBoxOptions);
            ProcessStartInfo processStartInfo = null;

            try
            {
                // Message boxes from this method appear on the active desktop, and in a
                // right-to-left UI culture they also use right-to-left reading order.
                if (System.Globalization.CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft == false)
                    MsgBoxOption = MessageBoxOptions.DefaultDesktopOnly;
                else
                    MsgBoxOption = MessageBoxOptions.DefaultDesktopOnly | MessageBoxOptions.RtlReading;

                // Values are copied from the tool as they are, with no check that the command path
                // exists.
                processStartInfo = new ProcessStartInfo();
                processStartInfo.FileName = externalTool.Command;
                processStartInfo.Arguments = externalTool.Arguments;
                processStartInfo.WorkingDirectory = externalTool.WorkingDir;

                try
                {
                    // The tool is started without waiting for it, and the returned Process is not
                    // kept.
                    Process process = System.Diagnostics.Process.Start(processStartInfo);
                }

                catch (System.InvalidOperationException e)
                {
                    // Process.Start throws InvalidOperationException when no file name is set, for
                    // example a tool whose Command was never assigned; the message is shown and
                    // the exception goes no further.
                    DialogResult result2 = MessageBox.Show(e.Message,
                    Ixtador.Framework.ApplicationInformation.ApplicationName,
                    MessageBoxButtons.OK, MessageBoxIcon.Error,
                    MessageBoxDefaultButton.Button1, MsgBoxOption);
                }
                catch (System.ArgumentException e)
                {
                    // Each of these three catches shows the error and returns normally, so only
                    // exceptions of other types reach the outer catch, which logs and rethrows
                    // them.
                    DialogResult result2 = MessageBox.Show(e.Message,
                    Ixtador.Framework.ApplicationInformation.ApplicationName,
                    MessageBoxButtons.RetryCancel, MessageBoxIcon.Error,
                    MessageBoxDefaultButton.Button1, MsgBoxOption);
                }
                catch (System.ComponentModel.Win32Exception e)
                {
                    // A Win32Exception is raised when the system cannot start the file, such as a
                    // missing or non-executable path; the user's choice in the dialog is not acted
                    // on.
                    DialogResult result2 = MessageBox.Show(e.Message,
                    Ixtador.Framework.ApplicationInformation.ApplicationName,
                    MessageBoxButtons.YesNoCancel, MessageBoxIcon.Exclamation,
                    MessageBoxDefaultButton.Button3, MsgBoxOption);
                }
            }
            catch (Exception ex)
            {
                Logger.Log(ex, externalTool, MsgBoxOption, processStartInfo);
                throw;
            }
        }

        #region Serializatio/DeserializatioUpdate

        /// <summary>
        /// Serializes the object to XML node.
        /// </summary>
        /// <param name="xmlDoc">The XML doc.</param>
        /// <param name="node">The  node to be updated.</param>
        public void XmlSerialize(IXPathNavigable xmlDoc, IXPathNavigable node)
        {
            XmlDocument partDoc = null;
            XmlElement partElement = null;
            XmlElement xmlToolElem = null;
            XmlNode dummyNode;

            try
            {
                partDoc = xmlDoc as XmlDocument;
                XmlElement parentElement = node as XmlElement;

                // The arguments must be an XmlDocument and an XmlElement; anything else makes the
                // "as" casts yield null, and the resulting NullReferenceException is logged and
                // rethrown. A new "Tool" element is appended on every call, so serializing twice
                // into the same parent adds two entries.
                partElement = partDoc.CreateElement("Tool");
                parentElement.AppendChild(partElement);

                xmlToolElem = partDoc.CreateElement("Title");
                xmlToolElem.InnerText = this.Title;
                dummyNode = partElement.AppendChild(xmlToolElem);

                xmlToolElem = partDoc.CreateElement("Command");
                xmlToolElem.InnerText = this.Command;
                dummyNode = partElement.AppendChild(xmlToolElem);

                xmlToolElem = partDoc.CreateElement("Arguments");
                xmlToolElem.InnerText = this.Arguments;
                dummyNode = partElement.AppendChild(xmlToolElem);

                xmlToolElem = partDoc.CreateElement("WorkingDir");
                xmlToolElem.InnerText = this.WorkingDir;
                dummyNode = partElement.AppendChild(xmlToolElem);

                xmlToolElem = partDoc.CreateElement("ShowInMainToolBar");
                // XmlConvert writes the booleans as "true" or "false", which XmlDeserialize reads
                // back with XmlConvert.ToBoolean.
                xmlToolElem.InnerText = XmlConvert.ToString(this.ShowInMainToolBar);
                dummyNode = partElement.AppendChild(xmlToolElem);

                xmlToolElem = partDoc.CreateElement("ShowInDeviceMenu");
                xmlToolElem.InnerText = XmlConvert.ToString(this.ShowInDeviceMenu);
                dummyNode = partElement.AppendChild(xmlToolElem);
            }
            catch (Exception ex)
            {
                Logger.Log(ex, this, xmlDoc, node, partDoc, partElement, xmlToolElem);
                throw;
            }
        }

        /// <summary>
        /// Deserializes the XML node to object.
        /// </summary>
        /// <param name="node">The node to be used to the refresh the object.</param>
        /// <returns>Object serialized from the XML node</returns>
        public static ExternalTool XmlDeserialize(IXPathNavigable node)
        {
            ExternalTool externalTool = null;
            XmlNode xmlToolNode = null;
            int index = 0;
            XmlNode childNode = null;
            string name = null;

            try
            {
                externalTool = null;

                xmlToolNode = node as XmlNode;
                // Null is returned unless the node is an element named "Tool"; a node that is not
                // an XmlNode makes the cast null and the property access throws.
                if (xmlToolNode.NodeType == System.Xml.XmlNodeType.Element)
                {
                    if (xmlToolNode.Name == "Tool")
                    {
                        externalTool = new ExternalTool();
                        for (index = 0; index < xmlToolNode.ChildNodes.Count; index += 1)
                        {
                            // Child order does not matter. Comments and whitespace are skipped,
                            // unknown element names are ignored, a repeated element overwrites the
                            // earlier value, and a missing element leaves that member at its
                            // constructor default.
                            childNode = xmlToolNode.ChildNodes[index];
                            if (childNode.NodeType == XmlNodeType.Element)
                            {
                                name = childNode.Name;
                                switch (name)
                                {
                                    case "Title":
                                        externalTool.Title = childNode.InnerText;
                                        break;

                                    case "Command":
                                        externalTool.Command = childNode.InnerText;
                                        break;

                                    case "WorkingDir":
                                        externalTool.WorkingDir = childNode.InnerText;
                                        break;

                                    case "Arguments":
                                        externalTool.Arguments = childNode.InnerText;
                                        break;

                                    case "ShowInMainToolBar":
                                        // XmlConvert.ToBoolean accepts "true", "false", "1" and
                                        // "0"; any other text throws FormatException, which is
                                        // logged and rethrown with the partly filled tool.
                                        externalTool.ShowInMainToolBar = XmlConvert.ToBoolean(childNode.InnerText);
                                        break;

                                    case "ShowInDeviceMenu":
                                        externalTool.ShowInDeviceMenu = XmlConvert.ToBoolean(childNode.InnerText);
                                        break;
                                }
                            }
                        }
                    }
                }
                return externalTool;
            }
            catch (Exception ex)
            {
                Logger.Log(ex, node, externalTool, xmlToolNode, index, childNode, name);
                throw;
            }
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Extracts associated icon from EXE or DLL
        /// </summary>
        /// <param name="filePath">Path of the executable or library.</param>
        /// <returns>Bitmap of the associated icon</returns>
        private static Bitmap ExtractIconFromExe(string filePath)
        {
            const int Zero = 0;
            Bitmap bm = null;
            Icon toolIcon = null;

            try
            {
                bm = null;
                // File.Exists returns false for null, empty or missing paths, so those cases
                // return null instead of throwing.
                if (File.Exists(filePath) == true)
                {
                    toolIcon = Icon.ExtractAssociatedIcon(filePath);
                    // The bitmap is sized to the icon and the icon is drawn at the origin, so the
                    // whole icon fits.
                    bm = new Bitmap(toolIcon.Width, toolIcon.Height);
                    Graphics grp = Graphics.FromImage(bm);
                    grp.DrawIcon(toolIcon, Zero, Zero);
                    grp.Dispose();
                }
                return bm;
            }
            catch (Exception ex)
            {
                Logger.Log(ex, filePath, bm, toolIcon);
                throw;
            }
        }
        #endregion

        #region Create button
        /// <summary>
        /// Creates the button.
        /// </summary>
        /// <param name="tool">The tool.</param>
        /// <returns>Button which has the tool information</returns>
        public static ButtonItem CreateButton(ExternalTool tool)
        {
            // This padding is overwritten by the later assignment of 8, so 8 is the padding the
            // button keeps.
            const int topDown = 2;
            ButtonItem btn = null;
            try
            {
                btn = new ButtonItem();
                btn.ImagePaddingHorizontal = topDown;
                // The button name is built from the title, so two tools with the same title
                // produce buttons with the same Name.
                btn.Name = "btnExternalTools" + tool.Title;
                // Tag carries the tool itself, which is how BtnToolsClick finds what to run
                // without any lookup.
                btn.Tag = tool;
                btn.Text = tool.Title;
                btn.SubItemsExpandWidth = 0x18;
                // The image comes from CreateIconImage rather than MenuIcon and is null when the
                // command file does not exist, giving a button with text only.
                btn.Image = CreateIconImage(tool.Command);
                btn.ImagePaddingHorizontal = 8;
                btn.ButtonStyle = eButtonStyle.ImageAndText;
                btn.ImagePosition = eImagePosition.Right;
                // Every button shares this static handler; the tool to run is taken from the
                // clicked button's Tag.
                btn.Click += new EventHandler(BtnToolsClick);
                return btn;
            }
            catch (Exception ex)
            {
                Logger.Log(ex, tool);
                throw;
            }
        }

        /// <summary>
        /// Creates the icon image.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        /// <returns>Image of the icon</returns>
        public static Image CreateIconImage(string filePath)
        {
            Bitmap bm = null;
            Icon toolIcon = null;
            try
            {
                bm = null;
                if (File.Exists(filePath))
                {
                    toolIcon = Icon.ExtractAssociatedIcon(filePath);
                    bm = new Bitmap(toolIcon.Width, toolIcon.Height);
                    Graphics grp = Graphics.FromImage(bm);
                    // Unlike ExtractIconFromExe, the icon is drawn one pixel right and down inside
                    // a bitmap of the icon's own size. For a 32x32 icon, that drops the last row
                    // and column.
                    grp.DrawIcon(toolIcon, 1, 1);
                    grp.Dispose();
                }
                return bm;
            }
            catch (Exception ex)
            {
                Logger.Log(ex, filePath, bm, toolIcon);
                throw;
            }
        }
        #endregion

        #region Event handle
        private static void BtnToolsClick(Object sender, System.EventArgs e)
        {
            ExternalTool externalTool = null;
            try
            {
                // A Tag that is not an ExternalTool yields null and nothing runs; a sender that is
                // not a ButtonItem makes the Tag access throw, which is logged and rethrown.
                externalTool = (sender as ButtonItem).Tag as ExternalTool;
                if (externalTool != null)
                {
                    ExecuteExternalTool(externalTool);
                }
            }
            catch (Exception ex)
            {
                Logger.Log(ex, sender, e, externalTool);
                throw;
            }
        }
        #endregion
    }
}
