/*
 * Backs the property page for a Bezier path shape. It exposes whether the path is closed, a shared
 * elevation, and a list of vertex view models with one entry per anchor. Each public property
 * passes a per-shape getter or setter delegate (IsClosed, SetClosed, GetElevation, SetElevation)
 * to base-class helpers and copies a successful result into the property store. The control-point
 * list is rebuilt on every read. Each vertex model is handed RefreshControlPointProperties, so
 * editing one vertex re-raises the path-level properties. Closing a path appends three control
 * points and opening it removes the last three, so the two undo each other.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using System.Windows.Controls;
using Ixtador.Framework.Shapes;
using ScanMaster.PropertyViewer.View.Shapes2D;
using ScanMaster.PropertyViewer.ViewModel;
using ScanMaster.PropertyViewer.ViewModel.PropertyPages2D;
using ScanMaster.PropertyViewer.ViewModel.Shapes2D;
using ScanMasterDesigner.Framework.Wpf.Controls.Docking;
using A;

namespace ScanMaster.PropertyViewer.ViewModel.PropertyPages2D
{
	[DataTemplateViewAttribute(typeof(BezierPathPropertyPage))]
	class BezierPathPropertyPageVM : TwoDShapePropertyPageVM
	{
		public BezierPathPropertyPageVM(ObservableCollection<Shape2DViewModel> shapeList, IShape2DPropertyPageService propertyPageService)
			: base(shapeList, propertyPageService)
		{
			// The first message is the hidden-information text. The ControlPoints getter replaces
			// it when a path has more than 50 control points.
			BezierPathControlPointsVisibleMessage = VPK.BezierPathProperty_ControlPointInformationAreHidden;
		}

		public bool? Closed
		{
			get
			{
				// IsClosed reports closed when the first and last control points match in X and Y.
				try
				{
					bool? result = GetBoolPropertyValue(IsClosed);
					return result;
				}
				catch (Exception ex)
				{
					ZWK.A(ex, this);
					throw;
				}
			}
			set
			{
				try
				{
					// Only when the base helper reports success are the store, the control-point
					// list and the reference-position display refreshed. Closing or opening
					// changes the point count, so the vertex list must be rebuilt.
					if (SetBoolPropertyValue(SetClosed, value))
					{
						SetToStore(() => Closed, value);
						RaisePropertyChanged(() => ControlPoints);
						UpdateReferencePositionUI();
					}
				}
				catch (Exception ex)
				{
					ZWK.D(ex, this, value);
					throw;
				}
			}
		}

		/// <summary>
		/// This is written as a side effect of reading ControlPoints, so it reflects the last build
		/// of that list. It is false for a selection of more than one shape, or for a path with
		/// more than 50 control points.
		/// </summary>
		public bool CanShowProperties
		{
			get
			{
				try
				{
					bool result = GetFromStore(() => CanShowProperties);
					return result;
				}
				catch (Exception ex)
				{
					ZWK.A(ex, this);
					throw;
				}
			}
			set
			{
				try
				{
					SetToStore(() => CanShowProperties, value);
				}
				catch (Exception ex)
				{
					ZWK.D(ex, this, value);
					throw;
				}
			}
		}

		public List<Polyline2DVertex2DPropertyPageVM> ControlPoints
		{
			get
			{
				List<Polyline2DVertex2DPropertyPageVM> points = default(List<Polyline2DVertex2DPropertyPageVM>);
				IxtadorBezierPath bezierPath = default(IxtadorBezierPath);
				int index = default(int);
				IxtadorPoint point = default(IxtadorPoint);
				try
				{
					// A fresh list is built on each read. An empty selection gives an empty list,
					// and CanShowProperties stays true.
					points = new List<Polyline2DVertex2DPropertyPageVM>();
					CanShowProperties = true;
					if (ShapeList.Count > 0)
					{
						if (ShapeList.Count > 1)
						{
							CanShowProperties = false;
						}
						if (CanShowProperties)
						{
							// This direct cast throws InvalidCastException if the first selected
							// shape is not an IxtadorBezierPath.
							bezierPath = (IxtadorBezierPath)ShapeList[0].Shape;
							// With 51 or more control points no vertex models are built, and the
							// message is switched to explain why.
							if (bezierPath.ControlPoints.Count > 50)
							{
								CanShowProperties = false;
								BezierPathControlPointsVisibleMessage = VPK.BezierPathProperty_NumberOfControlPointsTooMuch;
							}
							else
							{
								// Index 0 and a stride of 3 list one entry per anchor. With 7
								// control points the indices are 0, 3 and 6.
								for (index = 0; index < bezierPath.ControlPoints.Count; index += 3)
								{
									point = bezierPath.ControlPoints[index];
									// Every vertex model shares the same path object and gets
									// RefreshControlPointProperties as its callback. An edit made
									// through any vertex then re-raises ControlPoints, Closed and
									// Elevation on this page.
									points.Add(new Polyline2DVertex2DPropertyPageVM
									{
										Model2DServices = Shape2DPropertyPageService,
										UpdateShapePropertyPageVM = RefreshControlPointProperties,
										Shape = bezierPath,
										ParentShape = ShapeList[0].ParentShape,
										RealPoint = point,
										PointIndex = index
									});
								}
							}
						}
					}
					return points;
				}
				catch (Exception ex)
				{
					ZWK.C(ex, this, points, bezierPath, index, point);
					throw;
				}
			}
		}

		public string BezierPathControlPointsVisibleMessage
		{
			get
			{
				try
				{
					string result = GetFromStore(() => BezierPathControlPointsVisibleMessage);
					return result;
				}
				catch (Exception ex)
				{
					ZWK.A(ex, this);
					throw;
				}
			}
			set
			{
				try
				{
					SetToStore(() => BezierPathControlPointsVisibleMessage, value);
				}
				catch (Exception ex)
				{
					ZWK.D(ex, this, value);
					throw;
				}
			}
		}

		public override ScrollBarVisibility IsAutoScrollNeed
		{
			get
			{
				try
				{
					// The getter returns Auto whatever the selection is.
					return ScrollBarVisibility.Auto;
				}
				catch (Exception ex)
				{
					ZWK.A(ex, this);
					throw;
				}
			}
		}

		public float? Elevation
		{
			get
			{
				try
				{
					float? result = GetNullableFloatPropertyValue(GetElevation);
					return result;
				}
				catch (Exception ex)
				{
					ZWK.A(ex, this);
					throw;
				}
			}
			set
			{
				try
				{
					// A null value is ignored. The getter can return null, for example when the
					// control points differ in Z. After the Z values are written, ControlPoints is
					// re-raised so the vertex rows show the new elevation.
					if (value.HasValue)
					{
						if (ValidateLocationProperty(value.Value) && SetFloatPropertyValue(SetElevation, value.Value))
						{
							SetToStore(() => Elevation, value);
							RaisePropertyChanged(() => ControlPoints);
						}
					}
				}
				catch (Exception ex)
				{
					ZWK.D(ex, this, value);
					throw;
				}
			}
		}

		void SetClosed(IxtadorShape shape, bool closed)
		{
			IxtadorBezierPath bezierPath = default(IxtadorBezierPath);
			try
			{
				bezierPath = shape as IxtadorBezierPath;
				if (closed)
				{
					ClosePath(bezierPath);
				}
				else
				{
					OpenPath(bezierPath);
				}
			}
			catch (Exception ex)
			{
				ZWK.E(ex, this, shape, closed, bezierPath);
				throw;
			}
		}

		bool IsClosed(IxtadorShape shape)
		{
			try
			{
				return IsPathClosed(shape as IxtadorBezierPath);
			}
			catch (Exception ex)
			{
				ZWK.D(ex, this, shape);
				throw;
			}
		}

		/// <summary>Data used for z value (elevation)</summary>
		float? GetElevation(IxtadorShape shape)
		{
			IxtadorBezierPath bezierPath = default(IxtadorBezierPath);
			float? elevation = default(float?);
			float firstZ = default(float);
			int index = default(int);
			try
			{
				bezierPath = shape as IxtadorBezierPath;
				elevation = 0f;
				firstZ = 0f;
				// This returns the Z shared by every control point, handles included, or null when
				// any point differs. With Z values 2, 2, 3: index 1 sets the result to 2, and
				// index 2 differs, so the result is null. An empty path gives 0.
				if (bezierPath.ControlPoints.Count > 0)
				{
					firstZ = bezierPath.ControlPoints[0].Z;
					for (index = 1; index < bezierPath.ControlPoints.Count; index++)
					{
						if (firstZ != bezierPath.ControlPoints[index].Z)
						{
							elevation = null;
							break;
						}
						elevation = firstZ;
					}
				}
				return elevation;
			}
			catch (Exception ex)
			{
				ZWK.F(ex, this, shape, bezierPath, elevation, firstZ, index);
				throw;
			}
		}

		void SetElevation(IxtadorShape shape, float elevation)
		{
			IxtadorBezierPath bezierPath = default(IxtadorBezierPath);
			int index = default(int);
			try
			{
				bezierPath = shape as IxtadorBezierPath;
				// Only anchors at indices 0, 3, 6 and so on receive the new Z. Handle points keep
				// their own Z, yet GetElevation still compares them.
				for (index = 0; index < bezierPath.ControlPoints.Count; index += 3)
				{
					bezierPath.ControlPoints[index].Z = elevation;
				}
			}
			catch (Exception ex)
			{
				ZWK.C(ex, this, shape, elevation, bezierPath, index);
				throw;
			}
		}

		protected override void UpdatePropertyPageUIAccoringToReferencePositionChange()
		{
			try
			{
				// The vertex rows show point coordinates, so a change of reference position only
				// needs the list raised again.
				RaisePropertyChanged(() => ControlPoints);
			}
			catch (Exception ex)
			{
				ZWK.A(ex, this);
				throw;
			}
		}

		static bool IsPathClosed(IxtadorBezierPath bezierPath)
		{
			IList<IxtadorPoint> points = default(IList<IxtadorPoint>);
			bool closed = default(bool);
			try
			{
				points = bezierPath.ControlPoints;
				closed = false;
				// points[0] is read unconditionally, so an empty control-point list throws here.
				if (points[0].EqualXY(points[points.Count - 1]))
				{
					closed = true;
				}
				return closed;
			}
			catch (Exception ex)
			{
				ZWK.B(ex, bezierPath, points, closed);
				throw;
			}
		}

		static void ClosePath(IxtadorBezierPath bezierPath)
		{
			IList<IxtadorPoint> points = default(IList<IxtadorPoint>);
			IxtadorPoint firstHandle = default(IxtadorPoint);
			IxtadorPoint lastHandle = default(IxtadorPoint);
			IxtadorPoint firstPoint = default(IxtadorPoint);
			IxtadorPoint lastPoint = default(IxtadorPoint);
			float angle = default(float);
			float distance = default(float);
			try
			{
				// Indices 1 and Count-4 are read, so the path needs at least 4 control points.
				if (!IsPathClosed(bezierPath))
				{
					points = bezierPath.ControlPoints;
					firstHandle = new IxtadorPoint();
					lastHandle = new IxtadorPoint();
					// The new handle before the first anchor takes the length of segment 0–1 and
					// the direction from point 1 to point 0, measured from point 0.
					distance = points[0].DistanceTo(points[1]);
					angle = points[1].DirectionAngleTo(points[0]);
					firstPoint = points[0].Clone();
					firstHandle.X = (float)(firstPoint.X + distance * Math.Cos(angle));
					firstHandle.Y = (float)(firstPoint.Y + distance * Math.Sin(angle));
					// With 7 points, the end handle takes the length from point 3 to point 5 and
					// the direction from point 4 to point 5, measured from point 5.
					distance = points[points.Count - 4].DistanceTo(points[points.Count - 2]);
					angle = points[points.Count - 3].DirectionAngleTo(points[points.Count - 2]);
					lastPoint = points[points.Count - 2].Clone();
					lastHandle.X = (float)(lastPoint.X + distance * Math.Cos(angle));
					lastHandle.Y = (float)(lastPoint.Y + distance * Math.Sin(angle));
					// The three appended points are the end handle, the start handle and a copy of
					// point 0. A path with 7 points grows to 10 points. Only X and Y are set on
					// the handles, so their Z stays at the value of a new IxtadorPoint.
					bezierPath.ControlPoints.Add(lastHandle.Clone());
					bezierPath.ControlPoints.Add(firstHandle.Clone());
					bezierPath.ControlPoints.Add(firstPoint.Clone());
				}
			}
			catch (Exception ex)
			{
				ZWK.G(ex, bezierPath, points, firstHandle, lastHandle, firstPoint, lastPoint, angle, distance);
				throw;
			}
		}

		static void OpenPath(IxtadorBezierPath bezierPath)
		{
			int removeIndex = default(int);
			int count = default(int);
			try
			{
				if (IsPathClosed(bezierPath))
				{
					// Closed paths with fewer than 7 points are left unchanged.
					if (bezierPath.ControlPoints.Count >= 7)
					{
						// Removing at the same index three times drops the last three points,
						// because each removal shifts the later points down. A 10-point path loses
						// indices 7, 8 and 9 and returns to 7 points, which undoes ClosePath.
						removeIndex = bezierPath.ControlPoints.Count - 3;
						count = 0;
						while (count < 3)
						{
							bezierPath.ControlPoints.RemoveAt(removeIndex);
							count++;
						}
					}
				}
			}
			catch (Exception ex)
			{
				ZWK.B(ex, bezierPath, removeIndex, count);
				throw;
			}
		}

		void RefreshControlPointProperties()
		{
			try
			{
				// Raising ControlPoints makes the getter build new vertex models. Closed and
				// Elevation are raised too, because a vertex edit can change whether the ends meet
				// and whether every Z is equal.
				RaisePropertyChanged(() => ControlPoints);
				RaisePropertyChanged(() => Closed);
				RaisePropertyChanged(() => Elevation);
				UpdateReferencePositionUI();
			}
			catch (Exception ex)
			{
				ZWK.A(ex, this);
				throw;
			}
		}
	}
}
