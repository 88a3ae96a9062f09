using Ixtador.Conversion.Files.Readers.Dxf;
using Ixtador.Framework.Shapes;
namespace App.Fonts
{
	/// <summary>
	/// Class to resemble IxtadorShape Object Model.
	/// This class has two points
	///  1. Start Point
	///		Ixtador.Framework.Shapes.IxtadorPoint
	///  2. End Point
	///		Ixtador.Framework.Shapes.IxtadorPoint
	/// </summary>
	internal sealed class LineShape : LorderiaDxfShape
	{
		/// <summary>
		/// Line entity with two endpoints.
		/// </summary>
		private IxtadorPoint m_pStartPoint;
		private IxtadorPoint m_pEndPoint;

		/// <summary>
		/// Constructor for Line, set type of shape
		/// </summary>
		public LineShape()
		{
			SetShapeType(DxfShapeType.Line);
			// Endpoints have no setters, so readers fill these point objects in place.
			// getHatchLine passes the same point objects on.
			m_pStartPoint = new IxtadorPoint();
			m_pEndPoint = new IxtadorPoint();
		}

        public IxtadorPoint EndPoint
        {
            get
            {
                return m_pEndPoint;
            }
        }

        public IxtadorPoint StartPoint
        {
            get
            {
                return m_pStartPoint;
            }
        }
	}
}
