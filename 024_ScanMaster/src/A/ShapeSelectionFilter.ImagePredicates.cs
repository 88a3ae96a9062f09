/*
 * Predicates that test an IxtadorShape's image properties against values held in the enclosing
 * instance. Each method first checks whether shape.ShapeType equals ejs. If it does not, the
 * method returns a fixed result read from ROK.A. If it does, the shape is cast to IxtadorImage,
 * and the method compares ImageAngle, ImageWidth or ImageHeight with ejt, or with values from
 * WBK.A, using eju.bpd as the tolerance. Any exception is passed to QPK.D along with the instance
 * and the shape, then rethrown unchanged.
 */
using Ixtador.Framework.Shapes;
using System;

namespace A {
internal partial class ShapeSelectionFilter {
	private sealed partial class ImagePredicates {
		/// <summary>
		/// The angle is compared with three values. The first two are subtracted and the third is
		/// added, so it is matched against its negation. The third comparison decides the result
		/// only when the angle is outside tolerance of both of the first two.
		/// </summary>
		internal bool Y(IxtadorShape shape) {
			try {
				if (shape.ShapeType != ejs) {
					return ROK.A(170969) != 0;
				}
				if (Math.Abs(((IxtadorImage)shape).ImageAngle - WBK.A(ROK.esw(170953))) > eju.bpd && Math.Abs(((IxtadorImage)shape).ImageAngle - WBK.A(ROK.esw(170957))) > eju.bpd) {
					return Math.Abs(((IxtadorImage)shape).ImageAngle + WBK.A(ROK.esw(170961))) > eju.bpd;
				}
				// This fixed result is returned when the angle lies within eju.bpd of either of
				// the first two values.
				return ROK.A(170965) != 0;
			} catch (Exception ex) {
				QPK.D(ex, this, shape);
				throw;
			}
		}

		internal bool Z(IxtadorShape shape) {
			try {
				if (shape.ShapeType != ejs) {
					return ROK.A(171001) != 0;
				}
				// The angle is tested for closeness to five values, one of them negated. Only if
				// it matches none of them does the sixth, negated value decide the result.
				if (!(Math.Abs(((IxtadorImage)shape).ImageAngle - WBK.A(ROK.esw(170973))) < eju.bpd) && !(Math.Abs(((IxtadorImage)shape).ImageAngle - WBK.A(ROK.esw(170977))) < eju.bpd) && !(Math.Abs(((IxtadorImage)shape).ImageAngle + WBK.A(ROK.esw(170981))) < eju.bpd) && !(Math.Abs(((IxtadorImage)shape).ImageAngle - WBK.A(ROK.esw(170985))) < eju.bpd) && !(Math.Abs(((IxtadorImage)shape).ImageAngle - WBK.A(ROK.esw(170989))) < eju.bpd)) {
					return Math.Abs(((IxtadorImage)shape).ImageAngle + WBK.A(ROK.esw(170993))) < eju.bpd;
				}
				return ROK.A(170997) != 0;
			} catch (Exception ex) {
				QPK.D(ex, this, shape);
				throw;
			}
		}

		internal bool AB(IxtadorShape shape) {
			try {
				if (shape.ShapeType != ejs) {
					return ROK.A(171013) != 0;
				}
				// Because the test is written as !(w <= ejt), a NaN width produces 1 here, the
				// same as a width greater than ejt.
				return (!(((IxtadorImage)shape).ImageWidth <= ejt) ? 1 : 0) == ROK.A(171005);
			} catch (Exception ex) {
				QPK.D(ex, this, shape);
				throw;
			}
		}

		internal bool BB(IxtadorShape shape) {
			try {
				if (shape.ShapeType != ejs) {
					return ROK.A(171021) != 0;
				}
				// This is a strict comparison, so a width exactly equal to ejt returns false.
				return ((IxtadorImage)shape).ImageWidth < ejt;
			} catch (Exception ex) {
				QPK.D(ex, this, shape);
				throw;
			}
		}

		internal bool CB(IxtadorShape shape) {
			try {
				if (shape.ShapeType != ejs) {
					return ROK.A(171033) != 0;
				}
				// Because the test is written as !(w >= ejt), a NaN width produces 1, the same as
				// a width below ejt.
				return (!(((IxtadorImage)shape).ImageWidth >= ejt) ? 1 : 0) == ROK.A(171025);
			} catch (Exception ex) {
				QPK.D(ex, this, shape);
				throw;
			}
		}

		internal bool DB(IxtadorShape shape) {
			try {
				if (shape.ShapeType != ejs) {
					return ROK.A(171041) != 0;
				}
				return ((IxtadorImage)shape).ImageWidth > ejt;
			} catch (Exception ex) {
				QPK.D(ex, this, shape);
				throw;
			}
		}

		internal bool EB(IxtadorShape shape) {
			try {
				if (shape.ShapeType != ejs) {
					return ROK.A(171049) != 0;
				}
				// This is true when the width differs from ejt by more than the tolerance. For
				// example, with ejt=100 and bpd=0.5, a width of 100.3 gives false.
				return Math.Abs(((IxtadorImage)shape).ImageWidth - ejt) > eju.bpd;
			} catch (Exception ex) {
				QPK.D(ex, this, shape);
				throw;
			}
		}

		internal bool FB(IxtadorShape shape) {
			try {
				if (shape.ShapeType != ejs) {
					return ROK.A(171061) != 0;
				}
				// This is the height counterpart of AB. A NaN height also produces 1.
				return (!(((IxtadorImage)shape).ImageHeight <= ejt) ? 1 : 0) == ROK.A(171053);
			} catch (Exception ex) {
				QPK.D(ex, this, shape);
				throw;
			}
		}

		internal bool GB(IxtadorShape shape) {
			try {
				if (shape.ShapeType != ejs) {
					return ROK.A(171069) != 0;
				}
				// This is a strict comparison, so a height equal to ejt returns false.
				return ((IxtadorImage)shape).ImageHeight < ejt;
			} catch (Exception ex) {
				QPK.D(ex, this, shape);
				throw;
			}
		}

		internal bool HB(IxtadorShape shape) {
			try {
				if (shape.ShapeType != ejs) {
					return ROK.A(171081) != 0;
				}
				// This is the height counterpart of CB. A NaN height produces 1.
				return (!(((IxtadorImage)shape).ImageHeight >= ejt) ? 1 : 0) == ROK.A(171073);
			} catch (Exception ex) {
				QPK.D(ex, this, shape);
				throw;
			}
		}

		internal bool IB(IxtadorShape shape) {
			try {
				if (shape.ShapeType != ejs) {
					return ROK.A(171089) != 0;
				}
				// This is a strict comparison, so a height equal to ejt returns false.
				return ((IxtadorImage)shape).ImageHeight > ejt;
			} catch (Exception ex) {
				QPK.D(ex, this, shape);
				throw;
			}
		}

		internal bool JB(IxtadorShape shape) {
			try {
				if (shape.ShapeType != ejs) {
					return ROK.A(171097) != 0;
				}
				// This is true only when the height lies outside ejt ± eju.bpd.
				return Math.Abs(((IxtadorImage)shape).ImageHeight - ejt) > eju.bpd;
			} catch (Exception ex) {
				QPK.D(ex, this, shape);
				throw;
			}
		}
	}

}
}
