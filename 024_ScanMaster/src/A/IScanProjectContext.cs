namespace A
{
    using Ixtador.Framework.Shapes;
    using ScanMaster.Data.Project;

    /// <summary>
    /// The services a scan project gives its editors and actions: the session (ISessionContext)
    /// and the project's view model, with the requests the editors send to it.
    /// </summary>
    internal interface IScanProjectContext : ISessionContext
    {
        /// <summary>
        /// The project's view model (editors, images, models, marking processes).
        /// </summary>
        TwoDScanProjectEditorVM ProjectEditorVM { get; }

        /// <summary>
        /// Hands an image change of the composite image to the project.
        /// </summary>
        void ApplyImageChange(ScanMaster.Service.ImageExtensionParams request);

        /// <summary>
        /// Opens a document in the project under the given name for the given devices.
        /// </summary>
        void AddImageDocument(ShapeDocument document, string name, params DeviceLicenseKey[] licenseKeys);

        void RefreshDesign();

        void MarkProjectDirty();

        void UpdateLaserPropertiesOnUI();
    }
}
