using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Markup;

// General Information about an assembly is controlled through the following
// set of attributes. Change these attribute values to modify the information
// associated with an assembly.
[assembly: AssemblyTitle("ScanMasterDesigner.Framework")]
[assembly: AssemblyDescription("")]
[assembly: AssemblyConfiguration("")]
[assembly: AssemblyCompany("Example Company")]
[assembly: AssemblyProduct("ScanMasterDesigner")]
[assembly: AssemblyCopyright("Copyright © Example Company 2011-2014")]
[assembly: AssemblyTrademark("")]
[assembly: AssemblyCulture("")]

// Set ComVisible to false to make this assembly's types invisible to COM components. 
// If you need to access a type in this assembly from COM, set the ComVisible attribute to true on that type.
[assembly: ComVisible(false)]

//The following GUID is for the ID of the typelib if this project is exposed to COM
[assembly: Guid("6b2d7441-e5bf-48fc-9e1e-ca92748b1dcd")]

// Version information for an assembly consists of the following four values:
//
//      Major Version
//      Minor Version 
//      Build Number
//      Revision
//
[assembly: AssemblyVersion("4.1.14.21305")]
[assembly: AssemblyFileVersion("4.1.14.21305")]

//local namespace for use inside this solution.
[assembly: XmlnsDefinition("urn:logic-devices-and-controls:scanmaster:desiger.framework", "ScanMasterDesigner.Framework")]
[assembly: XmlnsDefinition("urn:logic-devices-and-controls:scanmaster:desiger.framework", "ScanMasterDesigner.Framework.Controls")]
[assembly: XmlnsDefinition("urn:logic-devices-and-controls:scanmaster:desiger.framework", "ScanMasterDesigner.Framework.Converters")]
[assembly: XmlnsDefinition("urn:logic-devices-and-controls:scanmaster:desiger.framework", "ScanMasterDesigner.Framework.Converters.ObjectTemplateConverters")]
[assembly: XmlnsDefinition("urn:logic-devices-and-controls:scanmaster:desiger.framework", "ScanMasterDesigner.Framework.Display")]
[assembly: XmlnsDefinition("urn:logic-devices-and-controls:scanmaster:desiger.framework", "ScanMasterDesigner.Framework.Graphics")]
[assembly: XmlnsDefinition("urn:logic-devices-and-controls:scanmaster:desiger.framework", "ScanMasterDesigner.Framework.Graphics.Text")]
[assembly: XmlnsDefinition("urn:logic-devices-and-controls:scanmaster:desiger.framework", "ScanMasterDesigner.Framework.Models")]
[assembly: XmlnsDefinition("urn:logic-devices-and-controls:scanmaster:desiger.framework", "ScanMasterDesigner.Framework.CommandPanel.Application")]
[assembly: XmlnsDefinition("urn:logic-devices-and-controls:scanmaster:desiger.framework", "ScanMasterDesigner.Framework.CommandPanel.Conversions")]
[assembly: XmlnsDefinition("urn:logic-devices-and-controls:scanmaster:desiger.framework", "ScanMasterDesigner.Framework.CommandPanel.Data")]
[assembly: XmlnsDefinition("urn:logic-devices-and-controls:scanmaster:desiger.framework", "ScanMasterDesigner.Framework.CommandPanel.Display")]
[assembly: XmlnsDefinition("urn:logic-devices-and-controls:scanmaster:desiger.framework", "ScanMasterDesigner.Framework.CommandPanel.Gs1Symbols")]
[assembly: XmlnsDefinition("urn:logic-devices-and-controls:scanmaster:desiger.framework", "ScanMasterDesigner.Framework.CommandPanel.Imager")]
[assembly: XmlnsDefinition("urn:logic-devices-and-controls:scanmaster:desiger.framework", "ScanMasterDesigner.Framework.CommandPanel.Ocr")]
[assembly: XmlnsDefinition("urn:logic-devices-and-controls:scanmaster:desiger.framework", "ScanMasterDesigner.Framework.CommandPanel.Save")]
[assembly: XmlnsDefinition("urn:logic-devices-and-controls:scanmaster:desiger.framework", "ScanMasterDesigner.Framework.CommandPanel.Scan")]
[assembly: XmlnsDefinition("urn:logic-devices-and-controls:scanmaster:desiger.framework", "ScanMasterDesigner.Framework.CommandPanel.Scanner")]
[assembly: XmlnsDefinition("urn:logic-devices-and-controls:scanmaster:desiger.framework", "ScanMasterDesigner.Framework.CommandPanel.Ui")]
[assembly: XmlnsDefinition("urn:logic-devices-and-controls:scanmaster:desiger.framework", "ScanMasterDesigner.Framework.Storage")]
[assembly: XmlnsDefinition("urn:logic-devices-and-controls:scanmaster:desiger.framework", "ScanMasterDesigner.Framework.Storage.Data")]
[assembly: XmlnsDefinition("urn:logic-devices-and-controls:scanmaster:desiger.framework", "ScanMasterDesigner.Framework.Storage.WorkOrderAsWatchFolder")]
[assembly: XmlnsDefinition("urn:logic-devices-and-controls:scanmaster:desiger.framework", "ScanMasterDesigner.Framework.Scripts")]
[assembly: XmlnsDefinition("urn:logic-devices-and-controls:scanmaster:desiger.framework", "ScanMasterDesigner.Framework.Scanning")]
[assembly: XmlnsDefinition("urn:logic-devices-and-controls:scanmaster:desiger.framework", "ScanMasterDesigner.Framework.Editors")]
[assembly: XmlnsDefinition("urn:logic-devices-and-controls:scanmaster:desiger.framework", "ScanMasterDesigner.Framework.Editors.Imager")]
[assembly: XmlnsDefinition("urn:logic-devices-and-controls:scanmaster:desiger.framework", "ScanMasterDesigner.Framework.Editors.Ocr")]
[assembly: XmlnsDefinition("urn:logic-devices-and-controls:scanmaster:desiger.framework", "ScanMasterDesigner.Framework.Editors.Report")]
[assembly: XmlnsDefinition("urn:logic-devices-and-controls:scanmaster:desiger.framework", "ScanMasterDesigner.Framework.UsersAndGroups")]

[assembly: XmlnsDefinition("urn:logic-devices-and-controls:scanmaster:desiger.framework", "ScanMasterDesigner.Framework.Editors")]
[assembly: XmlnsDefinition("urn:logic-devices-and-controls:scanmaster:desiger.framework", "ScanMasterDesigner.Framework.Editors.Imager")]
[assembly: XmlnsDefinition("urn:logic-devices-and-controls:scanmaster:desiger.framework", "ScanMasterDesigner.Framework.Editors.Ocr")]
[assembly: XmlnsDefinition("urn:logic-devices-and-controls:scanmaster:desiger.framework", "ScanMasterDesigner.Framework.Editors.Report")]
[assembly: XmlnsDefinition("urn:logic-devices-and-controls:scanmaster:desiger.framework", "ScanMasterDesigner.Framework.Interfaces")]
[assembly: XmlnsDefinition("urn:logic-devices-and-controls:scanmaster:desiger.framework", "ScanMasterDesigner.Framework.JobManager")]
[assembly: XmlnsDefinition("urn:logic-devices-and-controls:scanmaster:desiger.framework", "ScanMasterDesigner.Framework.Languages")]
[assembly: XmlnsDefinition("urn:logic-devices-and-controls:scanmaster:desiger.framework", "ScanMasterDesigner.Framework.UsersAndGroups")]
[assembly: XmlnsDefinition("urn:logic-devices-and-controls:scanmaster:desiger.framework", "ScanMasterDesigner.Framework.Validation")]
[assembly: InternalsVisibleTo("Tests")]
