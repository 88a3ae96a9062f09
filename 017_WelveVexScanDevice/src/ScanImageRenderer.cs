/*
 * Adapts a VectorImage to IScanImageRenderer by forwarding dots, lines and arcs unchanged and by
 * reporting the image's distance unit.
 */
using System.Collections.Generic;
using WelveVex.ScanDevice.Base;
namespace WelveVex.ScanDevice
{
	internal class ScanImageRenderer : IScanImageRenderer
	{
		private VectorImage vectorImage;

		public DistanceUnit DistanceUnit => vectorImage.DistanceUnit;

		public ScanImageRenderer(VectorImage vectorImage)
		{
			this.vectorImage = vectorImage;
		}

		public void AddDot(float x, float y, float z, int durationOfStay)
		{
			vectorImage.AddDot(x, y, z, durationOfStay);
		}

		public void AddLine(float startX, float startY, float startZ, float endX, float endY, float endZ)
		{
			vectorImage.AddLine(startX, startY, startZ, endX, endY, endZ);
		}

		public void AddArc(float centerX, float centerY, float centerZ, float radius, float startAngle, float sweepAngle)
		{
			vectorImage.AddArc(centerX, centerY, centerZ, radius, startAngle, sweepAngle);
		}

		/// <summary>
		/// The closed flag chooses the call: true goes to AddPolygon and false to AddPolyline, with
		/// the vertex sequence passed on as given.
		/// </summary>
		public void AddPolyline(IEnumerable<Point3D> vertices, bool closed)
		{
			if (closed)
			{
				vectorImage.AddPolygon(vertices);
			}
			else
			{
				vectorImage.AddPolyline(vertices);
			}
		}
	}
}
