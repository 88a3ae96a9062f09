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
        bool IsLaserMarkingExecutionModeTypeEnabled(ITwoDScanProjectService scanMode, IScanProjectContext services);

        /// <summary>
        /// The content can be marked in job mode (something is selected).
        /// </summary>
        bool AreShapesSelectedForLaserMarkingExecutionType(ITwoDScanProjectService scanMode, IScanProjectContext services);

        IxtadorRectangle RetrieveMarkingArea(ITwoDScanProjectService scanMode, IScanProjectContext services);

        IxtadorRectangle RetrieveMarkingArea(ITwoDScanProjectService scanMode, IScanProjectContext services, IxtadorShapeFlags flags);

        IxtadorRectangle RetrieveLaserMarkingBoundingBox(ITwoDScanProjectService scanMode, IScanProjectContext services);

        IxtadorRectangle RetrieveLaserMarkingBoundingBox(ITwoDScanProjectService scanMode, IScanProjectContext services, IxtadorShapeFlags flags);

        Unit RetrieveShapeDocumentUnit(ITwoDScanProjectService scanMode, IScanProjectContext services);

        Unit RetrieveLaserMarkingBoundingBoxUnit(ITwoDScanProjectService scanMode, IScanProjectContext services);

        void WriteMarkScripting(ScanDocument document, ITwoDScanProjectService scanMode, IScanProjectContext services);

        void WriteArrowMarkScripting(ScanDocument document, ITwoDScanProjectService scanMode, IScanProjectContext services);

        void WriteArrowMarkScripting(ScanDocument document, ITwoDScanProjectService scanMode, IScanProjectContext services, IxtadorShapeFlags flags);

        void WriteMarkScriptingForSelectedShapes(ScanDocument document, ITwoDScanProjectService scanMode, IScanProjectContext services);

        void WriteArrowMarkScriptingForSelectedShapes(ScanDocument document, ITwoDScanProjectService scanMode, IScanProjectContext services);

        void WriteArrowMarkScriptingForSelectedShapes(ScanDocument document, ITwoDScanProjectService scanMode, IScanProjectContext services, IxtadorShapeFlags flags);
    }
}
