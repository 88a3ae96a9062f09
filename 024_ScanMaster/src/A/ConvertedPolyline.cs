/*
 * Turns a polyline mark entity, or a bare list of points, into a PolylineShape for the scan
 * device. Both constructors copy the points, closed flag, laser properties and hatch patterns into
 * fields. The getters therefore return those stored references, not whatever the entity holds
 * later. AddShapeFromExtentionDLL scales each point by one FYJ factor and adds the points as
 * vertices in list order. It then appends the single finished shape to the caller's collection.
 */
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;
using ScanMaster.ViewModel.WinMarkProConverter;
using ScanMaster.ViewModel.WinMarkProConverter.Variables;
using System;
using System.Collections.Generic;

namespace A
{
	internal class ConvertedPolyline : IShape
	{
		/// <summary>
		/// Only the entity constructor sets this field; the point-list constructor leaves it null,
		/// and nothing after construction reads it.
		/// </summary>
		private ScanMaster.Model.Entity.TargetDLL.PolylineMarkEntity source;

		private List<List<float>> points;

		private bool isClosed;

		private List<WinMarkProConverter.Tools.LinePattern> hatchPatterns;

		private LaserProperties laserProperties;

		public string Shape
		{
			get
			{
				try
				{
					return EYJ.A(90261);
				}
				catch (Exception ex)
				{
					EZJ.A(ex, this);
					throw;
				}
			}
		}

		public List<List<float>> Points
		{
			get
			{
				try
				{
					return points;
				}
				catch (Exception ex)
				{
					EZJ.A(ex, this);
					throw;
				}
			}
		}

		public bool Is_Closed
		{
			get
			{
				try
				{
					return isClosed;
				}
				catch (Exception ex)
				{
					EZJ.A(ex, this);
					throw;
				}
			}
		}

		public LaserProperties Laser_Properties
		{
			get
			{
				try
				{
					return laserProperties;
				}
				catch (Exception ex)
				{
					EZJ.A(ex, this);
					throw;
				}
			}
		}

		public List<WinMarkProConverter.Tools.LinePattern> Hatch_Patterns
		{
			get
			{
				try
				{
					return hatchPatterns;
				}
				catch (Exception ex)
				{
					EZJ.A(ex, this);
					throw;
				}
			}
		}

		public ConvertedPolyline(ScanMaster.Model.Entity.TargetDLL.PolylineMarkEntity source)
		{
			this.source = source;
			this.points = this.source.Points;
			this.isClosed = this.source.Is_closed;
			this.laserProperties = this.source.Laser_Properties;
			this.hatchPatterns = this.source.Hatch_Patterns;
		}

		public ConvertedPolyline(List<List<float>> points, bool isClosed, LaserProperties laserProperties)
		{
			this.points = points;
			this.isClosed = isClosed;
			this.laserProperties = laserProperties;
			// Shapes built from bare points have null hatch patterns, so callers of Hatch_Patterns
			// must allow for null.
			this.hatchPatterns = null;
		}

		public void AddShapeFromExtentionDLL(ICollection<ScanShape> iShapeBase)
		{
			// The locals are declared before the try so that the catch can pass their values at
			// the moment of failure to EZJ.F.
			float unitScale = default(float);
			PolylineShape polylineShape = null;
			List<List<float>>.Enumerator enumerator = default(List<List<float>>.Enumerator);
			List<float> current = default(List<float>);
			try
			{
				// Every coordinate is multiplied by this factor. For example, a factor of 2 turns
				// a point at 1, 3, 0 into a vertex at 2, 6, 0.
				unitScale = FYJ.egw(33827);
				polylineShape = new PolylineShape();
				polylineShape.Closed = Is_Closed;
				enumerator = Points.GetEnumerator();
				while (enumerator.MoveNext())
				{
					current = enumerator.Current;
					// Each inner list is indexed at three FYJ-supplied positions for X, Y and Z. A
					// list that is too short makes the indexer throw. An empty Points list yields
					// a shape with no vertices, and that shape is still added.
					polylineShape.AddVertex(new Point3D(current[FYJ.A(33831)] * unitScale, current[FYJ.A(33835)] * unitScale, current[FYJ.A(33839)] * unitScale));
				}
				// The shape is added only after every vertex succeeds, so an exception above
				// leaves the caller's collection unchanged.
				iShapeBase.Add(polylineShape);
			}
			catch (Exception ex)
			{
				EZJ.F(ex, this, iShapeBase, unitScale, polylineShape, enumerator, current);
				throw;
			}
		}
	}
}
