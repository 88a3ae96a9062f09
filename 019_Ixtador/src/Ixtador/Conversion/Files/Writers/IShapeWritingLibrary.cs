using Ixtador.Framework.Shapes;

namespace Ixtador.Conversion.Files.Writers
{
    /// <summary>
    /// Writes each kind of shape to a writer's stream. FileWriter implements it and hands itself to
    /// CustomShapeWriting handlers, which may write parts of a custom shape through it.
    /// </summary>
    public interface IShapeWritingLibrary
    {
        void WriteLine(IxtadorLine line);
        void WritePolyline(IxtadorPolyline polyline);
        void WriteEllipticalArc(IxtadorEllipticalArc ellipticalArc);
        void WriteEllipse(IxtadorEllipticalArc ellipse);
        void WriteCircularArc(IxtadorEllipticalArc circularArc);
        void WriteCircle(IxtadorEllipticalArc circle);
        void WriteText(IxtadorText text);
        void WriteBezierPath(IxtadorBezierPath bezierPath);
        void WriteDot(IxtadorDot dot);
        void WriteGroup(IxtadorGroup group);
        void WritePath(IxtadorPath path);
        void WriteHatch(IxtadorHatch hatch);
        void WritePolarArray(IxtadorPolarArray polarArray);
        void WriteRectangularArray(IxtadorRectangularArray rectangularArray);
        void WriteLogo(IxtadorLogo logo);
        void WriteImage(IxtadorImage image);
        void WriteBarcode(IxtadorBarcode barcode);
        void WritePathText(IxtadorPathText pathText);
        void WriteSimpleText(IxtadorSimpleText simpleText);
        void WriteSpiral(IxtadorSpiral spiral);
        void WriteThreeDFace(Ixtador3DFace threeDFace);
    }
}
