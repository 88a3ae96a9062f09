using Ixtador.Framework.Shapes;

namespace Ixtador.Conversion.Files.Readers.Dxf
{
    /// <summary>
    /// An <see cref="LorderiaDxfShape"/> object that maps to the DXF Line entity.
    /// </summary>
    internal sealed class DxfLine : LorderiaDxfShape
    {
        private IxtadorPoint startPoint;
        private IxtadorPoint endpoint;

        /// <summary>
        /// Gets the endpoint of the line.
        /// </summary>
        public IxtadorPoint Endpoint
        {
            get { return endpoint; }
        }

        /// <summary>
        /// Gets the start point of the line.
        /// </summary>
        public IxtadorPoint StartPoint
        {
            get { return startPoint; }
        }

        /// <summary>
        /// Initialize an instance of <see cref="DxfLine"/>
        /// </summary>
        public DxfLine()
        {
            // The points start as empty instances and the getters return those same instances, so
            // the reader fills coordinates through StartPoint and Endpoint.
            SetShapeType(DxfShapeType.Line);
            startPoint = new IxtadorPoint();
            endpoint = new IxtadorPoint();
        }
    }
}
