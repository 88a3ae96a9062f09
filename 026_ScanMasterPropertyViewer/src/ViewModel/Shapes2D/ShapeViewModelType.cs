namespace ScanMaster.PropertyViewer.ViewModel.Shapes2D
{
    /// <summary>
    /// The kind of shape a Shape2DViewModel stands for; code switches on it.
    /// </summary>
    internal enum ShapeViewModelType
    {
        Line,
        Arc,
        Circle,
        Ellipse,
        EllipticalArc,
        PolyLine,
        Polygon,
        BezierPath,
        Dot,
        Image,
        Group,
        Hatch,
        BarCode2D,
        DynamicText,
        DynamicPathText,
        DrillShape,
        CutterCompensationShape,
        LeadInLeadOutShape,
        Spiral,
        Text,
        ScanCommand,
        PolarArray,
        RectangularArray
    }
}
