namespace A
{
    using Ixtador.Framework;
    using Ixtador.Framework.Shapes;
    using WelveVex.ScanDevice;

    /// <summary>
    /// An editor whose content the scan document builder (ScanDocumentBuilder) marks in batch and job mode: its
    /// checks, the bounds and units that the margin check reads, and the images and outlines it
    /// writes into the document. Batch mode marks the whole content (RetrieveMarkingArea, RetrieveShapeDocumentUnit,
    /// WriteMarkScripting; outline WriteArrowMarkScripting), job
    /// mode the selected part (RetrieveLaserMarkingBoundingBox, RetrieveLaserMarkingBoundingBoxUnit,
    /// WriteMarkScriptingForSelectedShapes; outline WriteArrowMarkScriptingForSelectedShapes); the flags overloads pass the shape flags
    /// the outline skips.
    /// </summary>
    internal interface IMarkableEditor
    {
        /// <summary>
        /// The content can be marked in batch mode.
        /// </summary>
        bool IsLaserMarkingExecutionModeTypeEnabled(ITwoDScanProjectService scanMode, HKJ services);

        /// <summary>
        /// The content can be marked in job mode (something is selected).
        /// </summary>
        bool AreShapesSelectedForLaserMarkingExecutionType(ITwoDScanProjectService scanMode, HKJ services);

        IxtadorRectangle RetrieveMarkingArea(ITwoDScanProjectService scanMode, HKJ services);

        IxtadorRectangle RetrieveMarkingArea(ITwoDScanProjectService scanMode, HKJ services, IxtadorShapeFlags flags);

        IxtadorRectangle RetrieveLaserMarkingBoundingBox(ITwoDScanProjectService scanMode, HKJ services);

        IxtadorRectangle RetrieveLaserMarkingBoundingBox(ITwoDScanProjectService scanMode, HKJ services, IxtadorShapeFlags flags);

        Unit RetrieveShapeDocumentUnit(ITwoDScanProjectService scanMode, HKJ services);

        Unit RetrieveLaserMarkingBoundingBoxUnit(ITwoDScanProjectService scanMode, HKJ services);

        void WriteMarkScripting(ScanDocument document, ITwoDScanProjectService scanMode, HKJ services);

        void WriteArrowMarkScripting(ScanDocument document, ITwoDScanProjectService scanMode, HKJ services);

        void WriteArrowMarkScripting(ScanDocument document, ITwoDScanProjectService scanMode, HKJ services, IxtadorShapeFlags flags);

        void WriteMarkScriptingForSelectedShapes(ScanDocument document, ITwoDScanProjectService scanMode, HKJ services);

        void WriteArrowMarkScriptingForSelectedShapes(ScanDocument document, ITwoDScanProjectService scanMode, HKJ services);

        void WriteArrowMarkScriptingForSelectedShapes(ScanDocument document, ITwoDScanProjectService scanMode, HKJ services, IxtadorShapeFlags flags);
    }
}
