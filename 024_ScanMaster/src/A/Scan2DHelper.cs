namespace A
{
    using System.IO;
    using System.Linq;
    using WelveVex.ScanDevice.Base;
    using WelveVex.ScanDevice;
    using ScanMaster.NewStructure;
    using ScanMaster.ViewModel;
    using ScanMasterDesigner.Framework.Scanning;

    /// <summary>
    /// The scanning side of a 2D project: the helper that takes the selected device for the
    /// project, the project's images written into a scan document, and that document kept as the
    /// device independent scanning data of the project file.
    /// </summary>
    internal class Scan2DHelper
    {
        private readonly TwoDScanProjectEditorVM project;
        private ScanningHelper scanningHelper;

        public Scan2DHelper(TwoDScanProjectEditorVM project)
        {
            this.project = project;
        }

        public ScanningHelper ScanningHelper
        {
            get
            {
                if (scanningHelper == null)
                {
                    scanningHelper = new ScanningHelper(project);
                    scanningHelper.SetScanningService(project.TwoDScanProjectService.ApplicationService);
                }
                return scanningHelper;
            }
        }

        /// <summary>
        /// The unit the scan documents of the project are written in.
        /// </summary>
        public DistanceUnit DistanceUnit
        {
            get { return ScanMaster.PropertyViewer.ShapePropertyUtil.GetDistanceUnit(project.ScanProject.ProjectSettings.DefaultUnit.UnitType); }
        }

        /// <summary>
        /// Writes the images a scan command marks: the selected shapes or the whole of the active
        /// image, or every image of the project.
        /// </summary>
        public void WriteImages(ScanDocument scanDocument, OpenEditorImageTypes command)
        {
            ImageVM activeImage = project.ActiveEditor as ImageVM;
            switch (command)
            {
                case OpenEditorImageTypes.ScanSelectedShapes:
                    if (activeImage != null)
                    {
                        activeImage.WriteMarkScriptingForSelectedShapes(scanDocument, project.TwoDScanProjectService, project);
                    }
                    break;
                case OpenEditorImageTypes.ScanActiveImage:
                case OpenEditorImageTypes.ScanActiveLayer:
                case OpenEditorImageTypes.TraceAlignActiveImage:
                    if (activeImage != null)
                    {
                        activeImage.WriteMarkScripting(scanDocument, project.TwoDScanProjectService, project);
                    }
                    break;
                default:
                    foreach (ScanImageVM image in project.ScanImageVMCollection.Where(i => i.IsMarkable))
                    {
                        image.WriteMarkScripting(scanDocument, project.TwoDScanProjectService, project);
                    }
                    break;
            }
        }

        /// <summary>
        /// The project's images as a stored scan document of the selected device's class, when the
        /// application keeps device independent scanning data with the project (null otherwise,
        /// or with no device to take the class from).
        /// </summary>
        public byte[] GetScanningDataInBinary()
        {
            if (!project.TwoDScanProjectService.ApplicationService.ApplicationPreference.SaveWithDeviceIndependentScanningData)
            {
                return null;
            }
            var scanningService = project.TwoDScanProjectService.ApplicationService.ScanningService;
            if (scanningService.SelectedDevice == null)
            {
                return null;
            }
            ScanDocument scanDocument = ScanningHelper.CreateOfflineScanDocument(scanningService.GetDeviceClass(scanningService.SelectedDevice), DistanceUnit, project.TwoDScanProjectService.ApplicationService.ApplicationPreference.KeepScanShapesWithLsjFile);
            WriteImages(scanDocument, OpenEditorImageTypes.ScanProject);
            using (MemoryStream stream = new MemoryStream())
            {
                scanDocument.StoreScanDocument(stream);
                return stream.ToArray();
            }
        }
    }
}
