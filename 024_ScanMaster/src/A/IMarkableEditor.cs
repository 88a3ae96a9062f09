namespace A
{
    using Ixtador.Framework;
    using Ixtador.Framework.Shapes;
    using WelveVex.ScanDevice;

    /// <summary>
    /// An editor whose content the scan document builder (ScanDocumentBuilder) marks in batch and job mode: its
    /// checks, the bounds and units that the margin check reads, and the images and outlines it
    /// writes into the document. Batch mode marks the whole content (G, K, M; outline N, O), job
    /// mode the selected part (I, L, P; outline Q, R); the flags overloads pass the shape flags
    /// the outline skips.
    /// </summary>
    internal interface IMarkableEditor
    {
        /// <summary>
        /// The content can be marked in batch mode.
        /// </summary>
        bool E(ITwoDScanProjectService scanMode, HKJ services);

        /// <summary>
        /// The content can be marked in job mode (something is selected).
        /// </summary>
        bool F(ITwoDScanProjectService scanMode, HKJ services);

        IxtadorRectangle G(ITwoDScanProjectService scanMode, HKJ services);

        IxtadorRectangle H(ITwoDScanProjectService scanMode, HKJ services, IxtadorShapeFlags flags);

        IxtadorRectangle I(ITwoDScanProjectService scanMode, HKJ services);

        IxtadorRectangle J(ITwoDScanProjectService scanMode, HKJ services, IxtadorShapeFlags flags);

        Unit K(ITwoDScanProjectService scanMode, HKJ services);

        Unit L(ITwoDScanProjectService scanMode, HKJ services);

        void M(ScanDocument document, ITwoDScanProjectService scanMode, HKJ services);

        void N(ScanDocument document, ITwoDScanProjectService scanMode, HKJ services);

        void O(ScanDocument document, ITwoDScanProjectService scanMode, HKJ services, IxtadorShapeFlags flags);

        void P(ScanDocument document, ITwoDScanProjectService scanMode, HKJ services);

        void Q(ScanDocument document, ITwoDScanProjectService scanMode, HKJ services);

        void R(ScanDocument document, ITwoDScanProjectService scanMode, HKJ services, IxtadorShapeFlags flags);
    }
}
