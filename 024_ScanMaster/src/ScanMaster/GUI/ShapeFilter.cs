/*
 * Predicates that test an IxtadorShape against one numeric threshold, grouped in two nested
 * criteria classes of ShapeFilter. CandidateArcCriteria checks ShapeUtilities.IsCandidate first
 * and then IsArc, and compares minor length or axis angle against ejl. ArcCriteria checks only
 * IsArc, and compares centre coordinates, major and minor lengths, and start, sweep and axis
 * angles against its Value field, using Owner.Tolerance for near-equality. A shape that fails a
 * check gets its result from a NumericConstants.Get lookup rather than a fixed true or false.
 * Every predicate reports any exception through ErrorReporter, with itself and the shape, and then
 * rethrows it.
 */
using A;
using Ixtador.Framework.Shapes;
using System;

namespace ScanMaster.GUI
{
	internal partial class ShapeFilter
	{
		private sealed partial class CandidateArcCriteria
		{
			/// <summary>
			/// Returns whether a shape that passes both checks has a minor length strictly below
			/// ejl. The length is read through ShapeUtilities.GetMinorLength on the uncast shape,
			/// so this method makes no cast of its own. The candidate check runs first, so IsArc is
			/// consulted only for candidates.
			/// </summary>
			internal bool MinorLengthLess(IxtadorShape shape)
			{
				try
				{
					if (ShapeUtilities.IsCandidate(shape))
					{
						if (ShapeUtilities.IsArc(shape))
						{
							return ShapeUtilities.GetMinorLength(shape) < ejl;
						}
						// A candidate that is not an arc gets whether NumericConstants.Get(169505)
						// is nonzero. A shape that is not a candidate at all falls through to a
						// different key, so the two kinds of rejection can give different answers.
						return NumericConstants.Get(169505) != 0;
					}
					return NumericConstants.Get(169509) != 0;
				}
				catch (Exception ex)
				{
					// The exception is reported with this criteria object and the shape as
					// context. The bare throw then rethrows the same exception object with its
					// original stack trace, so callers still see the failure.
					ErrorReporter.Report(ex, this, shape);
					throw;
				}
			}

			/// <summary>
			/// The comparison here is folded into an indicator: 1 when the minor length is below
			/// ejl and 0 when it is at least ejl. The method returns true only when that indicator
			/// equals NumericConstants.Get(169513), so the sense of the test follows that lookup.
			/// </summary>
			internal bool MinorLengthAtLeast(IxtadorShape shape)
			{
				try
				{
					if (ShapeUtilities.IsCandidate(shape))
					{
						if (ShapeUtilities.IsArc(shape))
						{
							// Example: a minor length of 4 and an ejl of 3 make the test hold, so
							// the indicator is 0 and the result is true exactly when Get(169513)
							// returns 0. A NaN on either side makes the test fail and the
							// indicator 1.
							return (!(ShapeUtilities.GetMinorLength(shape) >= ejl) ? 1 : 0) == NumericConstants.Get(169513);
						}
						return NumericConstants.Get(169517) != 0;
					}
					return NumericConstants.Get(169521) != 0;
				}
				catch (Exception ex)
				{
					ErrorReporter.Report(ex, this, shape);
					throw;
				}
			}

			/// <summary>
			/// This is the strict counterpart of MinorLengthLess: a minor length equal to ejl makes
			/// both methods return false.
			/// </summary>
			internal bool MinorLengthGreater(IxtadorShape shape)
			{
				try
				{
					if (ShapeUtilities.IsCandidate(shape))
					{
						if (ShapeUtilities.IsArc(shape))
						{
							return ShapeUtilities.GetMinorLength(shape) > ejl;
						}
						return NumericConstants.Get(169525) != 0;
					}
					return NumericConstants.Get(169529) != 0;
				}
				catch (Exception ex)
				{
					ErrorReporter.Report(ex, this, shape);
					throw;
				}
			}

			/// <summary>
			/// The signed difference, not its absolute value, is compared with ejm.Tolerance. Only
			/// minor lengths above ejl by more than the tolerance pass.
			/// </summary>
			internal bool MinorLengthExceeds(IxtadorShape shape)
			{
				try
				{
					if (ShapeUtilities.IsCandidate(shape))
					{
						if (ShapeUtilities.IsArc(shape))
						{
							// Example: with ejl 10 and a tolerance of 0.5, a minor length of 10.6
							// passes because the difference is 0.6. A length of 10.5 fails because
							// the difference is exactly 0.5 and the test is strict, and 9.0 fails
							// because the difference is negative.
							return ShapeUtilities.GetMinorLength(shape) - ejl > ejm.Tolerance;
						}
						return NumericConstants.Get(169533) != 0;
					}
					return NumericConstants.Get(169537) != 0;
				}
				catch (Exception ex)
				{
					ErrorReporter.Report(ex, this, shape);
					throw;
				}
			}

			/// <summary>
			/// The axis-angle tests read AxisAngle from the shape cast to IxtadorEllipticalArc.
			/// They compare it with ShapeUtilities.ConvertAngle(ejl), which is recomputed on every
			/// evaluation; ejl itself is never compared with the angle directly.
			/// </summary>
			internal bool AxisAngleAtMost(IxtadorShape shape)
			{
				try
				{
					if (ShapeUtilities.IsCandidate(shape))
					{
						if (ShapeUtilities.IsArc(shape))
						{
							// This uses the same indicator scheme as MinorLengthAtLeast: 0 when
							// AxisAngle is at most the converted threshold and 1 otherwise,
							// matched against Get(169541).
							return (!(((IxtadorEllipticalArc)shape).AxisAngle <= ShapeUtilities.ConvertAngle(ejl)) ? 1 : 0) == NumericConstants.Get(169541);
						}
						return NumericConstants.Get(169545) != 0;
					}
					return NumericConstants.Get(169549) != 0;
				}
				catch (Exception ex)
				{
					ErrorReporter.Report(ex, this, shape);
					throw;
				}
			}

			internal bool AxisAngleLess(IxtadorShape shape)
			{
				try
				{
					if (ShapeUtilities.IsCandidate(shape))
					{
						if (ShapeUtilities.IsArc(shape))
						{
							// AxisAngle is read from the cast arc, so a shape that passes IsArc
							// but is not a IxtadorEllipticalArc throws InvalidCastException, which
							// is reported and rethrown.
							return ((IxtadorEllipticalArc)shape).AxisAngle < ShapeUtilities.ConvertAngle(ejl);
						}
						return NumericConstants.Get(169553) != 0;
					}
					return NumericConstants.Get(169557) != 0;
				}
				catch (Exception ex)
				{
					ErrorReporter.Report(ex, this, shape);
					throw;
				}
			}

			/// <summary>
			/// The indicator is 1 only when AxisAngle is below the converted threshold. The result
			/// is whether that indicator equals Get(169561).
			/// </summary>
			internal bool AxisAngleAtLeast(IxtadorShape shape)
			{
				try
				{
					if (ShapeUtilities.IsCandidate(shape))
					{
						if (ShapeUtilities.IsArc(shape))
						{
							return (!(((IxtadorEllipticalArc)shape).AxisAngle >= ShapeUtilities.ConvertAngle(ejl)) ? 1 : 0) == NumericConstants.Get(169561);
						}
						return NumericConstants.Get(169565) != 0;
					}
					return NumericConstants.Get(169569) != 0;
				}
				catch (Exception ex)
				{
					ErrorReporter.Report(ex, this, shape);
					throw;
				}
			}

			/// <summary>
			/// This is the strict greater-than form. An AxisAngle equal to the converted ejl gives
			/// false, as it does in AxisAngleLess.
			/// </summary>
			internal bool AxisAngleGreater(IxtadorShape shape)
			{
				try
				{
					if (ShapeUtilities.IsCandidate(shape))
					{
						if (ShapeUtilities.IsArc(shape))
						{
							return ((IxtadorEllipticalArc)shape).AxisAngle > ShapeUtilities.ConvertAngle(ejl);
						}
						return NumericConstants.Get(169573) != 0;
					}
					return NumericConstants.Get(169577) != 0;
				}
				catch (Exception ex)
				{
					ErrorReporter.Report(ex, this, shape);
					throw;
				}
			}

			/// <summary>
			/// As in MinorLengthExceeds, the difference is signed and compared strictly with
			/// ejm.Tolerance. The subtraction is taken against the converted angle, not against
			/// ejl.
			/// </summary>
			internal bool AxisAngleExceeds(IxtadorShape shape)
			{
				try
				{
					if (ShapeUtilities.IsCandidate(shape))
					{
						if (ShapeUtilities.IsArc(shape))
						{
							return ((IxtadorEllipticalArc)shape).AxisAngle - ShapeUtilities.ConvertAngle(ejl) > ejm.Tolerance;
						}
						return NumericConstants.Get(169581) != 0;
					}
					return NumericConstants.Get(169585) != 0;
				}
				catch (Exception ex)
				{
					ErrorReporter.Report(ex, this, shape);
					throw;
				}
			}
		}

		private sealed partial class ArcCriteria
		{
			/// <summary>
			/// This is the threshold for every ArcCriteria predicate, and it is read on each call,
			/// so changing it alters later results. Angle predicates pass it through
			/// ShapeUtilities.ConvertAngle, while centre and length predicates compare it as
			/// stored.
			/// </summary>
			public float Value;

			/// <summary>
			/// This is the ShapeFilter whose Tolerance the Equals and Exceeds predicates read; no
			/// other predicate touches it. With a null Owner, only those predicates throw, and the
			/// NullReferenceException is reported and rethrown like any other exception.
			/// </summary>
			public ShapeFilter Owner;

			/// <summary>
			/// ArcCriteria predicates check only IsArc and have no candidate check, so every kind
			/// of non-arc shape shares one fallback key per method. CenterPoint is read from the
			/// shape cast to IxtadorEllipticalArc.
			/// </summary>
			internal bool CenterXGreater(IxtadorShape shape)
			{
				try
				{
					if (ShapeUtilities.IsArc(shape))
					{
						return ((IxtadorEllipticalArc)shape).CenterPoint.X > Value;
					}
					// A non-arc shape gets whether NumericConstants.Get(169589) is nonzero, not a
					// fixed false.
					return NumericConstants.Get(169589) != 0;
				}
				catch (Exception ex)
				{
					ErrorReporter.Report(ex, this, shape);
					throw;
				}
			}

			internal bool CenterXAtLeast(IxtadorShape shape)
			{
				try
				{
					if (ShapeUtilities.IsArc(shape))
					{
						// The indicator is 0 when CenterPoint.X is at least Value and 1 otherwise.
						// The result is whether that indicator equals Get(169593).
						return (!(((IxtadorEllipticalArc)shape).CenterPoint.X >= Value) ? 1 : 0) == NumericConstants.Get(169593);
					}
					return NumericConstants.Get(169597) != 0;
				}
				catch (Exception ex)
				{
					ErrorReporter.Report(ex, this, shape);
					throw;
				}
			}

			/// <summary>
			/// If Value is NaN, every ordered comparison is false. The Greater and Less forms then
			/// return false, and the indicator forms compute 1.
			/// </summary>
			internal bool CenterXLess(IxtadorShape shape)
			{
				try
				{
					if (ShapeUtilities.IsArc(shape))
					{
						return ((IxtadorEllipticalArc)shape).CenterPoint.X < Value;
					}
					return NumericConstants.Get(169601) != 0;
				}
				catch (Exception ex)
				{
					ErrorReporter.Report(ex, this, shape);
					throw;
				}
			}

			internal bool CenterXAtMost(IxtadorShape shape)
			{
				try
				{
					if (ShapeUtilities.IsArc(shape))
					{
						// The indicator is 1 only when CenterPoint.X is above Value, and the
						// result is whether it equals Get(169605).
						return (!(((IxtadorEllipticalArc)shape).CenterPoint.X <= Value) ? 1 : 0) == NumericConstants.Get(169605);
					}
					return NumericConstants.Get(169609) != 0;
				}
				catch (Exception ex)
				{
					ErrorReporter.Report(ex, this, shape);
					throw;
				}
			}

			/// <summary>
			/// For near-equality, the absolute gap between CenterPoint.X and Value must be strictly
			/// below Owner.Tolerance. Example: with Value 10 and a tolerance of 0.5, the test
			/// accepts 10.4 and 9.6 but rejects 10.5. A tolerance of zero or less accepts nothing,
			/// since an absolute value is never below zero.
			/// </summary>
			internal bool CenterXEquals(IxtadorShape shape)
			{
				try
				{
					if (ShapeUtilities.IsArc(shape))
					{
						return Math.Abs(((IxtadorEllipticalArc)shape).CenterPoint.X - Value) < Owner.Tolerance;
					}
					return NumericConstants.Get(169613) != 0;
				}
				catch (Exception ex)
				{
					ErrorReporter.Report(ex, this, shape);
					throw;
				}
			}

			/// <summary>
			/// The Y predicates repeat the X ones on CenterPoint.Y, and each has its own fallback
			/// and indicator keys.
			/// </summary>
			internal bool CenterYGreater(IxtadorShape shape)
			{
				try
				{
					if (ShapeUtilities.IsArc(shape))
					{
						return ((IxtadorEllipticalArc)shape).CenterPoint.Y > Value;
					}
					return NumericConstants.Get(169617) != 0;
				}
				catch (Exception ex)
				{
					ErrorReporter.Report(ex, this, shape);
					throw;
				}
			}

			internal bool CenterYAtLeast(IxtadorShape shape)
			{
				try
				{
					if (ShapeUtilities.IsArc(shape))
					{
						// The indicator is 0 when CenterPoint.Y is at least Value, and it is
						// matched against Get(169621).
						return (!(((IxtadorEllipticalArc)shape).CenterPoint.Y >= Value) ? 1 : 0) == NumericConstants.Get(169621);
					}
					return NumericConstants.Get(169625) != 0;
				}
				catch (Exception ex)
				{
					ErrorReporter.Report(ex, this, shape);
					throw;
				}
			}

			internal bool CenterYLess(IxtadorShape shape)
			{
				try
				{
					if (ShapeUtilities.IsArc(shape))
					{
						return ((IxtadorEllipticalArc)shape).CenterPoint.Y < Value;
					}
					return NumericConstants.Get(169629) != 0;
				}
				catch (Exception ex)
				{
					ErrorReporter.Report(ex, this, shape);
					throw;
				}
			}

			internal bool CenterYAtMost(IxtadorShape shape)
			{
				try
				{
					if (ShapeUtilities.IsArc(shape))
					{
						return (!(((IxtadorEllipticalArc)shape).CenterPoint.Y <= Value) ? 1 : 0) == NumericConstants.Get(169633);
					}
					return NumericConstants.Get(169637) != 0;
				}
				catch (Exception ex)
				{
					ErrorReporter.Report(ex, this, shape);
					throw;
				}
			}

			internal bool CenterYEquals(IxtadorShape shape)
			{
				try
				{
					if (ShapeUtilities.IsArc(shape))
					{
						// This applies the same strict absolute-gap test as CenterXEquals, on the
						// Y coordinate.
						return Math.Abs(((IxtadorEllipticalArc)shape).CenterPoint.Y - Value) < Owner.Tolerance;
					}
					return NumericConstants.Get(169641) != 0;
				}
				catch (Exception ex)
				{
					ErrorReporter.Report(ex, this, shape);
					throw;
				}
			}

			/// <summary>
			/// Major length comes straight from the cast arc's MajorLength property. The
			/// minor-length predicates below go through ShapeUtilities.GetMinorLength instead.
			/// </summary>
			internal bool MajorLengthGreater(IxtadorShape shape)
			{
				try
				{
					if (ShapeUtilities.IsArc(shape))
					{
						return ((IxtadorEllipticalArc)shape).MajorLength > Value;
					}
					return NumericConstants.Get(169645) != 0;
				}
				catch (Exception ex)
				{
					ErrorReporter.Report(ex, this, shape);
					throw;
				}
			}

			internal bool MajorLengthAtLeast(IxtadorShape shape)
			{
				try
				{
					if (ShapeUtilities.IsArc(shape))
					{
						// The indicator is 1 when MajorLength is below Value, and the result is
						// whether it equals Get(169649).
						return (!(((IxtadorEllipticalArc)shape).MajorLength >= Value) ? 1 : 0) == NumericConstants.Get(169649);
					}
					return NumericConstants.Get(169653) != 0;
				}
				catch (Exception ex)
				{
					ErrorReporter.Report(ex, this, shape);
					throw;
				}
			}

			internal bool MajorLengthLess(IxtadorShape shape)
			{
				try
				{
					if (ShapeUtilities.IsArc(shape))
					{
						return ((IxtadorEllipticalArc)shape).MajorLength < Value;
					}
					return NumericConstants.Get(169657) != 0;
				}
				catch (Exception ex)
				{
					ErrorReporter.Report(ex, this, shape);
					throw;
				}
			}

			internal bool MajorLengthAtMost(IxtadorShape shape)
			{
				try
				{
					if (ShapeUtilities.IsArc(shape))
					{
						return (!(((IxtadorEllipticalArc)shape).MajorLength <= Value) ? 1 : 0) == NumericConstants.Get(169661);
					}
					return NumericConstants.Get(169665) != 0;
				}
				catch (Exception ex)
				{
					ErrorReporter.Report(ex, this, shape);
					throw;
				}
			}

			internal bool MajorLengthEquals(IxtadorShape shape)
			{
				try
				{
					if (ShapeUtilities.IsArc(shape))
					{
						// Example: with Value 8 and a tolerance of 0.25, a major length of 8.2
						// passes (gap 0.2) and 8.3 fails (gap 0.3).
						return Math.Abs(((IxtadorEllipticalArc)shape).MajorLength - Value) < Owner.Tolerance;
					}
					return NumericConstants.Get(169669) != 0;
				}
				catch (Exception ex)
				{
					ErrorReporter.Report(ex, this, shape);
					throw;
				}
			}

			/// <summary>
			/// Minor length is taken from ShapeUtilities.GetMinorLength on the uncast shape, so the
			/// minor-length predicates make no cast themselves.
			/// </summary>
			internal bool MinorLengthGreater(IxtadorShape shape)
			{
				try
				{
					if (ShapeUtilities.IsArc(shape))
					{
						return ShapeUtilities.GetMinorLength(shape) > Value;
					}
					return NumericConstants.Get(169673) != 0;
				}
				catch (Exception ex)
				{
					ErrorReporter.Report(ex, this, shape);
					throw;
				}
			}

			internal bool MinorLengthAtLeast(IxtadorShape shape)
			{
				try
				{
					if (ShapeUtilities.IsArc(shape))
					{
						// The indicator is 0 when the minor length is at least Value, and it is
						// matched against Get(169677).
						return (!(ShapeUtilities.GetMinorLength(shape) >= Value) ? 1 : 0) == NumericConstants.Get(169677);
					}
					return NumericConstants.Get(169681) != 0;
				}
				catch (Exception ex)
				{
					ErrorReporter.Report(ex, this, shape);
					throw;
				}
			}

			internal bool MinorLengthLess(IxtadorShape shape)
			{
				try
				{
					if (ShapeUtilities.IsArc(shape))
					{
						return ShapeUtilities.GetMinorLength(shape) < Value;
					}
					return NumericConstants.Get(169685) != 0;
				}
				catch (Exception ex)
				{
					ErrorReporter.Report(ex, this, shape);
					throw;
				}
			}

			internal bool MinorLengthAtMost(IxtadorShape shape)
			{
				try
				{
					if (ShapeUtilities.IsArc(shape))
					{
						return (!(ShapeUtilities.GetMinorLength(shape) <= Value) ? 1 : 0) == NumericConstants.Get(169689);
					}
					return NumericConstants.Get(169693) != 0;
				}
				catch (Exception ex)
				{
					ErrorReporter.Report(ex, this, shape);
					throw;
				}
			}

			internal bool MinorLengthEquals(IxtadorShape shape)
			{
				try
				{
					if (ShapeUtilities.IsArc(shape))
					{
						// This is the same strict absolute-gap test as CenterXEquals, applied to
						// the minor length.
						return Math.Abs(ShapeUtilities.GetMinorLength(shape) - Value) < Owner.Tolerance;
					}
					return NumericConstants.Get(169697) != 0;
				}
				catch (Exception ex)
				{
					ErrorReporter.Report(ex, this, shape);
					throw;
				}
			}

			/// <summary>
			/// Start-angle predicates compare the cast arc's StartAngle with
			/// ShapeUtilities.ConvertAngle(Value). Value is converted on every call, and the
			/// property is used as read.
			/// </summary>
			internal bool StartAngleGreater(IxtadorShape shape)
			{
				try
				{
					if (ShapeUtilities.IsArc(shape))
					{
						return ((IxtadorEllipticalArc)shape).StartAngle > ShapeUtilities.ConvertAngle(Value);
					}
					return NumericConstants.Get(169701) != 0;
				}
				catch (Exception ex)
				{
					ErrorReporter.Report(ex, this, shape);
					throw;
				}
			}

			internal bool StartAngleAtLeast(IxtadorShape shape)
			{
				try
				{
					if (ShapeUtilities.IsArc(shape))
					{
						// The indicator is 1 when StartAngle is below the converted Value, and the
						// result is whether it equals Get(169705).
						return (!(((IxtadorEllipticalArc)shape).StartAngle >= ShapeUtilities.ConvertAngle(Value)) ? 1 : 0) == NumericConstants.Get(169705);
					}
					return NumericConstants.Get(169709) != 0;
				}
				catch (Exception ex)
				{
					ErrorReporter.Report(ex, this, shape);
					throw;
				}
			}

			internal bool StartAngleLess(IxtadorShape shape)
			{
				try
				{
					if (ShapeUtilities.IsArc(shape))
					{
						return ((IxtadorEllipticalArc)shape).StartAngle < ShapeUtilities.ConvertAngle(Value);
					}
					return NumericConstants.Get(169713) != 0;
				}
				catch (Exception ex)
				{
					ErrorReporter.Report(ex, this, shape);
					throw;
				}
			}

			internal bool StartAngleAtMost(IxtadorShape shape)
			{
				try
				{
					if (ShapeUtilities.IsArc(shape))
					{
						return (!(((IxtadorEllipticalArc)shape).StartAngle <= ShapeUtilities.ConvertAngle(Value)) ? 1 : 0) == NumericConstants.Get(169717);
					}
					return NumericConstants.Get(169721) != 0;
				}
				catch (Exception ex)
				{
					ErrorReporter.Report(ex, this, shape);
					throw;
				}
			}

			internal bool StartAngleEquals(IxtadorShape shape)
			{
				try
				{
					if (ShapeUtilities.IsArc(shape))
					{
						// The gap is taken after conversion, so Owner.Tolerance is measured
						// against StartAngle minus the converted Value, not against Value itself.
						return Math.Abs(((IxtadorEllipticalArc)shape).StartAngle - ShapeUtilities.ConvertAngle(Value)) < Owner.Tolerance;
					}
					return NumericConstants.Get(169725) != 0;
				}
				catch (Exception ex)
				{
					ErrorReporter.Report(ex, this, shape);
					throw;
				}
			}

			/// <summary>
			/// The sweep-angle predicates mirror the start-angle ones on SweepAngle, again
			/// converting Value before each comparison.
			/// </summary>
			internal bool SweepAngleGreater(IxtadorShape shape)
			{
				try
				{
					if (ShapeUtilities.IsArc(shape))
					{
						return ((IxtadorEllipticalArc)shape).SweepAngle > ShapeUtilities.ConvertAngle(Value);
					}
					return NumericConstants.Get(169729) != 0;
				}
				catch (Exception ex)
				{
					ErrorReporter.Report(ex, this, shape);
					throw;
				}
			}

			internal bool SweepAngleAtLeast(IxtadorShape shape)
			{
				try
				{
					if (ShapeUtilities.IsArc(shape))
					{
						// The indicator is 0 when SweepAngle is at least the converted Value, and
						// it is matched against Get(169733).
						return (!(((IxtadorEllipticalArc)shape).SweepAngle >= ShapeUtilities.ConvertAngle(Value)) ? 1 : 0) == NumericConstants.Get(169733);
					}
					return NumericConstants.Get(169737) != 0;
				}
				catch (Exception ex)
				{
					ErrorReporter.Report(ex, this, shape);
					throw;
				}
			}

			internal bool SweepAngleLess(IxtadorShape shape)
			{
				try
				{
					if (ShapeUtilities.IsArc(shape))
					{
						return ((IxtadorEllipticalArc)shape).SweepAngle < ShapeUtilities.ConvertAngle(Value);
					}
					return NumericConstants.Get(169741) != 0;
				}
				catch (Exception ex)
				{
					ErrorReporter.Report(ex, this, shape);
					throw;
				}
			}

			internal bool SweepAngleAtMost(IxtadorShape shape)
			{
				try
				{
					if (ShapeUtilities.IsArc(shape))
					{
						return (!(((IxtadorEllipticalArc)shape).SweepAngle <= ShapeUtilities.ConvertAngle(Value)) ? 1 : 0) == NumericConstants.Get(169745);
					}
					return NumericConstants.Get(169749) != 0;
				}
				catch (Exception ex)
				{
					ErrorReporter.Report(ex, this, shape);
					throw;
				}
			}

			internal bool SweepAngleEquals(IxtadorShape shape)
			{
				try
				{
					if (ShapeUtilities.IsArc(shape))
					{
						// The absolute gap between SweepAngle and the converted Value must be
						// strictly below Owner.Tolerance.
						return Math.Abs(((IxtadorEllipticalArc)shape).SweepAngle - ShapeUtilities.ConvertAngle(Value)) < Owner.Tolerance;
					}
					return NumericConstants.Get(169753) != 0;
				}
				catch (Exception ex)
				{
					ErrorReporter.Report(ex, this, shape);
					throw;
				}
			}

			/// <summary>
			/// These are the axis-angle predicates on Value. They differ from
			/// CandidateArcCriteria's versions in having no candidate check and in using
			/// Owner.Tolerance for near-equality.
			/// </summary>
			internal bool AxisAngleGreater(IxtadorShape shape)
			{
				try
				{
					if (ShapeUtilities.IsArc(shape))
					{
						return ((IxtadorEllipticalArc)shape).AxisAngle > ShapeUtilities.ConvertAngle(Value);
					}
					return NumericConstants.Get(169757) != 0;
				}
				catch (Exception ex)
				{
					ErrorReporter.Report(ex, this, shape);
					throw;
				}
			}

			internal bool AxisAngleAtLeast(IxtadorShape shape)
			{
				try
				{
					if (ShapeUtilities.IsArc(shape))
					{
						return (!(((IxtadorEllipticalArc)shape).AxisAngle >= ShapeUtilities.ConvertAngle(Value)) ? 1 : 0) == NumericConstants.Get(169761);
					}
					return NumericConstants.Get(169765) != 0;
				}
				catch (Exception ex)
				{
					ErrorReporter.Report(ex, this, shape);
					throw;
				}
			}

			internal bool AxisAngleLess(IxtadorShape shape)
			{
				try
				{
					if (ShapeUtilities.IsArc(shape))
					{
						return ((IxtadorEllipticalArc)shape).AxisAngle < ShapeUtilities.ConvertAngle(Value);
					}
					return NumericConstants.Get(169769) != 0;
				}
				catch (Exception ex)
				{
					ErrorReporter.Report(ex, this, shape);
					throw;
				}
			}

			internal bool AxisAngleAtMost(IxtadorShape shape)
			{
				try
				{
					if (ShapeUtilities.IsArc(shape))
					{
						// The indicator is 1 when AxisAngle is above the converted Value, and the
						// result is whether it equals Get(169773).
						return (!(((IxtadorEllipticalArc)shape).AxisAngle <= ShapeUtilities.ConvertAngle(Value)) ? 1 : 0) == NumericConstants.Get(169773);
					}
					return NumericConstants.Get(169777) != 0;
				}
				catch (Exception ex)
				{
					ErrorReporter.Report(ex, this, shape);
					throw;
				}
			}

			internal bool AxisAngleEquals(IxtadorShape shape)
			{
				try
				{
					if (ShapeUtilities.IsArc(shape))
					{
						// The conversion happens before the subtraction, so the tolerance applies
						// to the converted angle difference.
						return Math.Abs(((IxtadorEllipticalArc)shape).AxisAngle - ShapeUtilities.ConvertAngle(Value)) < Owner.Tolerance;
					}
					return NumericConstants.Get(169781) != 0;
				}
				catch (Exception ex)
				{
					ErrorReporter.Report(ex, this, shape);
					throw;
				}
			}

			/// <summary>
			/// The ArcCenterX predicates repeat the CenterX comparisons nested inside two IsArc
			/// checks on the same shape, and each branch has its own fallback key. A shape that
			/// fails the outer check returns whether Get(169793) is nonzero.
			/// </summary>
			internal bool ArcCenterXAtMost(IxtadorShape shape)
			{
				try
				{
					if (ShapeUtilities.IsArc(shape))
					{
						if (ShapeUtilities.IsArc(shape))
						{
							// The indicator is 1 when CenterPoint.X is above Value, and the result
							// is whether it equals Get(169785).
							return (!(((IxtadorEllipticalArc)shape).CenterPoint.X <= Value) ? 1 : 0) == NumericConstants.Get(169785);
						}
						return NumericConstants.Get(169789) != 0;
					}
					return NumericConstants.Get(169793) != 0;
				}
				catch (Exception ex)
				{
					ErrorReporter.Report(ex, this, shape);
					throw;
				}
			}

			internal bool ArcCenterXLess(IxtadorShape shape)
			{
				try
				{
					if (ShapeUtilities.IsArc(shape))
					{
						if (ShapeUtilities.IsArc(shape))
						{
							return ((IxtadorEllipticalArc)shape).CenterPoint.X < Value;
						}
						return NumericConstants.Get(169797) != 0;
					}
					return NumericConstants.Get(169801) != 0;
				}
				catch (Exception ex)
				{
					ErrorReporter.Report(ex, this, shape);
					throw;
				}
			}

			internal bool ArcCenterXAtLeast(IxtadorShape shape)
			{
				try
				{
					if (ShapeUtilities.IsArc(shape))
					{
						if (ShapeUtilities.IsArc(shape))
						{
							return (!(((IxtadorEllipticalArc)shape).CenterPoint.X >= Value) ? 1 : 0) == NumericConstants.Get(169805);
						}
						return NumericConstants.Get(169809) != 0;
					}
					return NumericConstants.Get(169813) != 0;
				}
				catch (Exception ex)
				{
					ErrorReporter.Report(ex, this, shape);
					throw;
				}
			}

			internal bool ArcCenterXGreater(IxtadorShape shape)
			{
				try
				{
					if (ShapeUtilities.IsArc(shape))
					{
						if (ShapeUtilities.IsArc(shape))
						{
							return ((IxtadorEllipticalArc)shape).CenterPoint.X > Value;
						}
						return NumericConstants.Get(169817) != 0;
					}
					return NumericConstants.Get(169821) != 0;
				}
				catch (Exception ex)
				{
					ErrorReporter.Report(ex, this, shape);
					throw;
				}
			}

			/// <summary>
			/// This uses the signed difference CenterPoint.X minus Value against Owner.Tolerance.
			/// Unlike CenterXEquals, it passes only values above Value by more than the tolerance.
			/// </summary>
			internal bool ArcCenterXExceeds(IxtadorShape shape)
			{
				try
				{
					if (ShapeUtilities.IsArc(shape))
					{
						if (ShapeUtilities.IsArc(shape))
						{
							// Example: with Value 10 and a tolerance of 0.5, 10.6 passes, while
							// 10.5 fails (not strictly greater) and 9.0 fails (negative
							// difference).
							return ((IxtadorEllipticalArc)shape).CenterPoint.X - Value > Owner.Tolerance;
						}
						return NumericConstants.Get(169825) != 0;
					}
					return NumericConstants.Get(169829) != 0;
				}
				catch (Exception ex)
				{
					ErrorReporter.Report(ex, this, shape);
					throw;
				}
			}

			/// <summary>
			/// The ArcCenterY predicates follow the ArcCenterX pattern on CenterPoint.Y, each with
			/// separate fallback keys for its two IsArc branches.
			/// </summary>
			internal bool ArcCenterYAtMost(IxtadorShape shape)
			{
				try
				{
					if (ShapeUtilities.IsArc(shape))
					{
						if (ShapeUtilities.IsArc(shape))
						{
							return (!(((IxtadorEllipticalArc)shape).CenterPoint.Y <= Value) ? 1 : 0) == NumericConstants.Get(169833);
						}
						return NumericConstants.Get(169837) != 0;
					}
					return NumericConstants.Get(169841) != 0;
				}
				catch (Exception ex)
				{
					ErrorReporter.Report(ex, this, shape);
					throw;
				}
			}

			internal bool ArcCenterYLess(IxtadorShape shape)
			{
				try
				{
					if (ShapeUtilities.IsArc(shape))
					{
						if (ShapeUtilities.IsArc(shape))
						{
							return ((IxtadorEllipticalArc)shape).CenterPoint.Y < Value;
						}
						return NumericConstants.Get(169845) != 0;
					}
					return NumericConstants.Get(169849) != 0;
				}
				catch (Exception ex)
				{
					ErrorReporter.Report(ex, this, shape);
					throw;
				}
			}

			internal bool ArcCenterYAtLeast(IxtadorShape shape)
			{
				try
				{
					if (ShapeUtilities.IsArc(shape))
					{
						if (ShapeUtilities.IsArc(shape))
						{
							return (!(((IxtadorEllipticalArc)shape).CenterPoint.Y >= Value) ? 1 : 0) == NumericConstants.Get(169853);
						}
						return NumericConstants.Get(169857) != 0;
					}
					return NumericConstants.Get(169861) != 0;
				}
				catch (Exception ex)
				{
					ErrorReporter.Report(ex, this, shape);
					throw;
				}
			}

			internal bool ArcCenterYGreater(IxtadorShape shape)
			{
				try
				{
					if (ShapeUtilities.IsArc(shape))
					{
						if (ShapeUtilities.IsArc(shape))
						{
							return ((IxtadorEllipticalArc)shape).CenterPoint.Y > Value;
						}
						return NumericConstants.Get(169865) != 0;
					}
					return NumericConstants.Get(169869) != 0;
				}
				catch (Exception ex)
				{
					ErrorReporter.Report(ex, this, shape);
					throw;
				}
			}

			/// <summary>
			/// This is a one-sided tolerance test on the Y coordinate. A centre below Value by any
			/// amount gives a negative difference and returns false.
			/// </summary>
			internal bool ArcCenterYExceeds(IxtadorShape shape)
			{
				try
				{
					if (ShapeUtilities.IsArc(shape))
					{
						if (ShapeUtilities.IsArc(shape))
						{
							return ((IxtadorEllipticalArc)shape).CenterPoint.Y - Value > Owner.Tolerance;
						}
						return NumericConstants.Get(169873) != 0;
					}
					return NumericConstants.Get(169877) != 0;
				}
				catch (Exception ex)
				{
					ErrorReporter.Report(ex, this, shape);
					throw;
				}
			}

			/// <summary>
			/// The ArcMajorLength predicates apply the nested IsArc pattern to the cast arc's
			/// MajorLength property.
			/// </summary>
			internal bool ArcMajorLengthAtMost(IxtadorShape shape)
			{
				try
				{
					if (ShapeUtilities.IsArc(shape))
					{
						if (ShapeUtilities.IsArc(shape))
						{
							return (!(((IxtadorEllipticalArc)shape).MajorLength <= Value) ? 1 : 0) == NumericConstants.Get(169881);
						}
						return NumericConstants.Get(169885) != 0;
					}
					return NumericConstants.Get(169889) != 0;
				}
				catch (Exception ex)
				{
					ErrorReporter.Report(ex, this, shape);
					throw;
				}
			}

			internal bool ArcMajorLengthLess(IxtadorShape shape)
			{
				try
				{
					if (ShapeUtilities.IsArc(shape))
					{
						if (ShapeUtilities.IsArc(shape))
						{
							return ((IxtadorEllipticalArc)shape).MajorLength < Value;
						}
						return NumericConstants.Get(169893) != 0;
					}
					return NumericConstants.Get(169897) != 0;
				}
				catch (Exception ex)
				{
					ErrorReporter.Report(ex, this, shape);
					throw;
				}
			}

			internal bool ArcMajorLengthAtLeast(IxtadorShape shape)
			{
				try
				{
					if (ShapeUtilities.IsArc(shape))
					{
						if (ShapeUtilities.IsArc(shape))
						{
							// The indicator is 0 when MajorLength is at least Value, and it is
							// matched against Get(169901).
							return (!(((IxtadorEllipticalArc)shape).MajorLength >= Value) ? 1 : 0) == NumericConstants.Get(169901);
						}
						return NumericConstants.Get(169905) != 0;
					}
					return NumericConstants.Get(169909) != 0;
				}
				catch (Exception ex)
				{
					ErrorReporter.Report(ex, this, shape);
					throw;
				}
			}

			internal bool ArcMajorLengthGreater(IxtadorShape shape)
			{
				try
				{
					if (ShapeUtilities.IsArc(shape))
					{
						if (ShapeUtilities.IsArc(shape))
						{
							return ((IxtadorEllipticalArc)shape).MajorLength > Value;
						}
						return NumericConstants.Get(169913) != 0;
					}
					return NumericConstants.Get(169917) != 0;
				}
				catch (Exception ex)
				{
					ErrorReporter.Report(ex, this, shape);
					throw;
				}
			}

			internal bool ArcMajorLengthExceeds(IxtadorShape shape)
			{
				try
				{
					if (ShapeUtilities.IsArc(shape))
					{
						if (ShapeUtilities.IsArc(shape))
						{
							// MajorLength must exceed Value by strictly more than Owner.Tolerance.
							// A negative tolerance lets values slightly below Value pass.
							return ((IxtadorEllipticalArc)shape).MajorLength - Value > Owner.Tolerance;
						}
						return NumericConstants.Get(169921) != 0;
					}
					return NumericConstants.Get(169925) != 0;
				}
				catch (Exception ex)
				{
					ErrorReporter.Report(ex, this, shape);
					throw;
				}
			}

			/// <summary>
			/// The ArcMinorLength predicates use the nested IsArc pattern but read the length
			/// through ShapeUtilities.GetMinorLength, with no cast.
			/// </summary>
			internal bool ArcMinorLengthAtMost(IxtadorShape shape)
			{
				try
				{
					if (ShapeUtilities.IsArc(shape))
					{
						if (ShapeUtilities.IsArc(shape))
						{
							return (!(ShapeUtilities.GetMinorLength(shape) <= Value) ? 1 : 0) == NumericConstants.Get(169929);
						}
						return NumericConstants.Get(169933) != 0;
					}
					return NumericConstants.Get(169937) != 0;
				}
				catch (Exception ex)
				{
					ErrorReporter.Report(ex, this, shape);
					throw;
				}
			}

			internal bool ArcMinorLengthLess(IxtadorShape shape)
			{
				try
				{
					if (ShapeUtilities.IsArc(shape))
					{
						if (ShapeUtilities.IsArc(shape))
						{
							return ShapeUtilities.GetMinorLength(shape) < Value;
						}
						return NumericConstants.Get(169941) != 0;
					}
					return NumericConstants.Get(169945) != 0;
				}
				catch (Exception ex)
				{
					ErrorReporter.Report(ex, this, shape);
					throw;
				}
			}

			internal bool ArcMinorLengthAtLeast(IxtadorShape shape)
			{
				try
				{
					if (ShapeUtilities.IsArc(shape))
					{
						if (ShapeUtilities.IsArc(shape))
						{
							// The indicator is 1 when the minor length is below Value, and the
							// result is whether it equals Get(169949).
							return (!(ShapeUtilities.GetMinorLength(shape) >= Value) ? 1 : 0) == NumericConstants.Get(169949);
						}
						return NumericConstants.Get(169953) != 0;
					}
					return NumericConstants.Get(169957) != 0;
				}
				catch (Exception ex)
				{
					ErrorReporter.Report(ex, this, shape);
					throw;
				}
			}

			internal bool ArcMinorLengthGreater(IxtadorShape shape)
			{
				try
				{
					if (ShapeUtilities.IsArc(shape))
					{
						if (ShapeUtilities.IsArc(shape))
						{
							return ShapeUtilities.GetMinorLength(shape) > Value;
						}
						return NumericConstants.Get(169961) != 0;
					}
					return NumericConstants.Get(169965) != 0;
				}
				catch (Exception ex)
				{
					ErrorReporter.Report(ex, this, shape);
					throw;
				}
			}

			internal bool ArcMinorLengthExceeds(IxtadorShape shape)
			{
				try
				{
					if (ShapeUtilities.IsArc(shape))
					{
						if (ShapeUtilities.IsArc(shape))
						{
							// Example: with Value 2 and a tolerance of 0.1, a minor length of 2.15
							// passes (difference 0.15) and 2.1 fails (difference exactly 0.1).
							return ShapeUtilities.GetMinorLength(shape) - Value > Owner.Tolerance;
						}
						return NumericConstants.Get(169969) != 0;
					}
					return NumericConstants.Get(169973) != 0;
				}
				catch (Exception ex)
				{
					ErrorReporter.Report(ex, this, shape);
					throw;
				}
			}
		}
	}
}
