/*
 * Converts this library's hatch pattern objects into the matching hatch pattern types of the
 * Ixtador framework. Both public methods switch on the pattern's Style, downcast to the matching
 * subtype and build a new framework object by copying each setting across. Enum values are cast by
 * number, and every angle is converted into radians. Distances are copied untouched, so they stay
 * in whatever DistanceUnit the source pattern carries. Patterns read by
 * GetHatchPatternsFromJsonText take their AngleUnit from the profile file, which defaults to
 * radians, and that unit drives the conversions here.
 */
namespace WelveVex.ScanDevice.Base
{
	/// <summary>
	/// Extensions to convert WelveVex.ScanDevice.Base.HatchPattern class objects to Ixtador.Framework.Hatch.HatchPattern class objects.
	/// </summary>
	public static class HatchPatternExtensions
	{
		/// <summary>
		/// Gives the hatch angle relative to the text's own rotation by subtracting the text angle.
		/// For example, hatchingAngle 1.0 and textAngle 0.25 give 0.75. Both inputs must be in the
		/// same unit, and the result is not wrapped into any range, so hatchingAngle 0.25 with
		/// textAngle 1.0 gives -0.75.
		/// </summary>
		private static float GetCorrectedHatchParametersOfTexts(float textAngle, float hatchingAngle)
		{
			return hatchingAngle - textAngle;
		}

		/// <summary>
		/// Extension to convert the WelveVex.ScanDevice.Base.HatchPattern class
		/// object to Ixtador.Framework.Hatch.HatchPattern class object
		/// </summary>
		/// <param name="hatchPattern">WelveVex.ScanDevice.Base.HatchPattern class object
		/// that has to be converted</param>
		/// <returns>Ixtador.Framework.Hatch.HatchPattern class object</returns>
		public static Ixtador.Framework.Hatch.HatchPattern ToFrameworkHatchPattern(
			this WelveVex.ScanDevice.Base.HatchPattern hatchPattern)
		{
			// Style chooses the subtype to downcast to, so it must agree with the object's runtime
			// type. If it does not, the 'as' cast below leaves the local null and the first
			// property read throws NullReferenceException. A null hatchPattern throws at this
			// switch for the same reason.
			switch(hatchPattern.Style)
			{
				// Helix patterns carry no angle, so each setting is copied or enum-cast as it
				// stands.
				case HatchingStyle.Helix:
					HatchPatternHelix helix = hatchPattern as HatchPatternHelix;
					// Enum casts keep the numeric value, so each framework enum must give its
					// members the same underlying values as the local enum. A member with a
					// different value would silently map to a different style.
					return new Ixtador.Framework.Hatch.HatchPatternHelix()
					{
						ReferenceId = helix.ReferenceId,
						HelixGap = helix.HelixGap,
						CornerStyle = (Ixtador.Framework.Hatch.HatchCornerStyle)helix.CornerStyle,
						OffsetAlgorithm = (Ixtador.Framework.Hatch.HatchOffsetAlgorithm)helix.OffsetAlgorithm,
						HelixStyle = (Ixtador.Framework.Hatch.HelixStyle)helix.HelixStyle,
						ApplySmoothing = helix.ApplySmoothing,
						IndividualHatchLineRepeatCount = helix.IndividualHatchLineRepeatCount,
						IsShapeLevelHatch = helix.IsShapeLevelHatch,
					};

				case HatchingStyle.Line:
					HatchPatternLine line = hatchPattern as HatchPatternLine;
					// Angle, IncrementalStepAngle and IncrementalStartAngle are each converted
					// from the pattern's AngleUnit to radians. With AngleUnit Degrees and Angle
					// 45, the call is ConvertAngleUnits(Degrees, Radians, 45). Spacing, BaseX,
					// BaseY and BorderGap are copied without conversion, and IncrementalStepCount
					// is a count that passes through unchanged.
					return new Ixtador.Framework.Hatch.HatchPatternLine()
					{
						ReferenceId = line.ReferenceId,
						Angle = UnitSupporter.ConvertAngleUnits(line.AngleUnit, Base.AngleUnit.Radians, line.Angle),
						BaseX = line.BaseX,
						BaseY = line.BaseY,
						BorderGap = line.BorderGap,
						BorderGapDirection = (Ixtador.Framework.Hatch.HatchLineBorderGapDirection)line.BorderGapDirection,
						CornerStyle = (Ixtador.Framework.Hatch.HatchCornerStyle)line.CornerStyle,
						LineStyle = (Ixtador.Framework.Hatch.HatchLineStyle)line.LineStyle,
						Spacing = line.Spacing,
						WithOffset = line.WithOffset,
						OffsetAlgorithm = (Ixtador.Framework.Hatch.HatchOffsetAlgorithm)line.OffsetAlgorithm,
						ApplySmoothing = line.ApplySmoothing,
						IndividualHatchLineRepeatCount = line.IndividualHatchLineRepeatCount,
						IsIncrementalRotationEnabled = line.IsIncrementalRotationEnabled,
						IncrementalStepAngle = UnitSupporter.ConvertAngleUnits(line.AngleUnit, Base.AngleUnit.Radians, line.IncrementalStepAngle),
						IncrementalStartAngle = UnitSupporter.ConvertAngleUnits(line.AngleUnit, Base.AngleUnit.Radians, line.IncrementalStartAngle),
						IncrementalStepCount = line.IncrementalStepCount,
						IsShapeLevelHatch = line.IsShapeLevelHatch,
					};

				// Offset fill copies its gap and styles directly. Among the styles mapped here,
				// only this one copies EnableRandomStartings.
				case HatchingStyle.OffsetFill:
					HatchPatternOffset offset = hatchPattern as HatchPatternOffset;
					return new Ixtador.Framework.Hatch.HatchPatternOffset()
					{
						ReferenceId = offset.ReferenceId,
						OffsetGap = offset.OffsetGap,
						CornerStyle = (Ixtador.Framework.Hatch.HatchCornerStyle)offset.CornerStyle,
						OffsetAlgorithm = (Ixtador.Framework.Hatch.HatchOffsetAlgorithm)offset.OffsetAlgorithm,
						OffsetStyle = (Ixtador.Framework.Hatch.HatchOffsetStyle)offset.OffsetStyle,
						ApplySmoothing = offset.ApplySmoothing,
						IndividualHatchLineRepeatCount = offset.IndividualHatchLineRepeatCount,
						EnableRandomStartings = offset.EnableRandomStartings,
						IsShapeLevelHatch = offset.IsShapeLevelHatch,
					};

				// Inside and outside rings are mapped as separate count and gap pairs, so the two
				// sides can differ. No angle is involved.
				case HatchingStyle.OffsetInOut:
					HatchPatternOffsetInOut offsetInOut = hatchPattern as HatchPatternOffsetInOut;
					return new Ixtador.Framework.Hatch.HatchPatternOffsetInOut()
					{
						ReferenceId = offsetInOut.ReferenceId,
						InsideOffsetCount = offsetInOut.InsideOffsetCount,
						InsideOffsetGap = offsetInOut.InsideOffsetGap,
						OutsideOffsetCount = offsetInOut.OutsideOffsetCount,
						OutsideOffsetGap = offsetInOut.OutsideOffsetGap,
						CornerStyle = (Ixtador.Framework.Hatch.HatchCornerStyle)offsetInOut.CornerStyle,
						OffsetAlgorithm = (Ixtador.Framework.Hatch.HatchOffsetAlgorithm)offsetInOut.OffsetAlgorithm,
						ApplySmoothing = offsetInOut.ApplySmoothing,
						IndividualHatchLineRepeatCount = offsetInOut.IndividualHatchLineRepeatCount,
						IsShapeLevelHatch = offsetInOut.IsShapeLevelHatch,
					};

				// The rect-line type carries every line setting, converted the same way as in the
				// Line case. It also has StartOffset, EndOffset, EqualizeDistance and
				// LineReduction, which are copied in the source distance unit.
				case HatchingStyle.Rectangular:
					HatchPatternRectLine rectLine = hatchPattern as HatchPatternRectLine;
					return new Ixtador.Framework.Hatch.HatchPatternRectLine
					{
						ReferenceId = rectLine.ReferenceId,
						StartOffset = rectLine.StartOffset,
						EndOffset = rectLine.EndOffset,
						EqualizeDistance = rectLine.EqualizeDistance,
						LineReduction = rectLine.LineReduction,
						Angle = UnitSupporter.ConvertAngleUnits(rectLine.AngleUnit, Base.AngleUnit.Radians, rectLine.Angle),
						BaseX = rectLine.BaseX,
						BaseY = rectLine.BaseY,
						BorderGap = rectLine.BorderGap,
						BorderGapDirection = (Ixtador.Framework.Hatch.HatchLineBorderGapDirection)rectLine.BorderGapDirection,
						CornerStyle = (Ixtador.Framework.Hatch.HatchCornerStyle)rectLine.CornerStyle,
						LineStyle = (Ixtador.Framework.Hatch.HatchLineStyle)rectLine.LineStyle,
						Spacing = rectLine.Spacing,
						WithOffset = rectLine.WithOffset,
						OffsetAlgorithm = (Ixtador.Framework.Hatch.HatchOffsetAlgorithm)rectLine.OffsetAlgorithm,
						ApplySmoothing = rectLine.ApplySmoothing,
						IndividualHatchLineRepeatCount = rectLine.IndividualHatchLineRepeatCount,
						IsIncrementalRotationEnabled = rectLine.IsIncrementalRotationEnabled,
						IncrementalStepAngle = UnitSupporter.ConvertAngleUnits(rectLine.AngleUnit, Base.AngleUnit.Radians, rectLine.IncrementalStepAngle),
						IncrementalStartAngle = UnitSupporter.ConvertAngleUnits(rectLine.AngleUnit, Base.AngleUnit.Radians, rectLine.IncrementalStartAngle),
						IncrementalStepCount = rectLine.IncrementalStepCount,
						IsShapeLevelHatch = rectLine.IsShapeLevelHatch,
					};
			}
			// Reached only when Style matches none of the five cases. Callers get null rather than
			// an exception and must check for it before using the result.
			return null;
		}

		/// <summary>
		/// Extension to convert the WelveVex.ScanDevice.Base.HatchPattern class object
		/// to Ixtador.Framework.Hatch.HatchPattern class object
		/// </summary>
		/// <param name="hatchPattern">WelveVex.ScanDevice.Base.HatchPattern class object that has to be converted</param>
		/// <returns>Ixtador.Framework.Hatch.HatchPattern class object</returns>
		public static Ixtador.Framework.Hatch.HatchPattern ToFrameworkTextShapeHatchPattern(this WelveVex.ScanDevice.Base.HatchPattern hatchPattern, float textAngle)
		{
			// Each case below copies the same settings in the same way as the matching case in
			// ToFrameworkHatchPattern. A change to one of those mappings has to be repeated here
			// so that text shapes and other shapes are hatched alike.
			switch (hatchPattern.Style)
			{
				// Helix, offset fill and in-out patterns have no angles, so none of these three
				// cases converts anything.
				case HatchingStyle.Helix:
					HatchPatternHelix helix = hatchPattern as HatchPatternHelix;
					return new Ixtador.Framework.Hatch.HatchPatternHelix()
					{
						ReferenceId = helix.ReferenceId,
						HelixGap = helix.HelixGap,
						CornerStyle = (Ixtador.Framework.Hatch.HatchCornerStyle)helix.CornerStyle,
						OffsetAlgorithm = (Ixtador.Framework.Hatch.HatchOffsetAlgorithm)helix.OffsetAlgorithm,
						HelixStyle = (Ixtador.Framework.Hatch.HelixStyle)helix.HelixStyle,
						ApplySmoothing = helix.ApplySmoothing,
						IndividualHatchLineRepeatCount = helix.IndividualHatchLineRepeatCount,
						IsShapeLevelHatch = helix.IsShapeLevelHatch,
					};

				// Angles again go through ConvertAngleUnits into radians, starting from the
				// pattern's own AngleUnit.
				case HatchingStyle.Line:
					HatchPatternLine line = hatchPattern as HatchPatternLine;
					return new Ixtador.Framework.Hatch.HatchPatternLine()
					{
						ReferenceId = line.ReferenceId,
						Angle = UnitSupporter.ConvertAngleUnits(line.AngleUnit, Base.AngleUnit.Radians, line.Angle),
						BaseX = line.BaseX,
						BaseY = line.BaseY,
						BorderGap = line.BorderGap,
						BorderGapDirection = (Ixtador.Framework.Hatch.HatchLineBorderGapDirection)line.BorderGapDirection,
						CornerStyle = (Ixtador.Framework.Hatch.HatchCornerStyle)line.CornerStyle,
						LineStyle = (Ixtador.Framework.Hatch.HatchLineStyle)line.LineStyle,
						Spacing = line.Spacing,
						WithOffset = line.WithOffset,
						OffsetAlgorithm = (Ixtador.Framework.Hatch.HatchOffsetAlgorithm)line.OffsetAlgorithm,
						ApplySmoothing = line.ApplySmoothing,
						IndividualHatchLineRepeatCount = line.IndividualHatchLineRepeatCount,
						IsIncrementalRotationEnabled = line.IsIncrementalRotationEnabled,
						IncrementalStepAngle = UnitSupporter.ConvertAngleUnits(line.AngleUnit, Base.AngleUnit.Radians, line.IncrementalStepAngle),
						IncrementalStartAngle = UnitSupporter.ConvertAngleUnits(line.AngleUnit, Base.AngleUnit.Radians, line.IncrementalStartAngle),
						IncrementalStepCount = line.IncrementalStepCount,
						IsShapeLevelHatch = line.IsShapeLevelHatch,
					};

				case HatchingStyle.OffsetFill:
					HatchPatternOffset offset = hatchPattern as HatchPatternOffset;
					return new Ixtador.Framework.Hatch.HatchPatternOffset()
					{
						ReferenceId = offset.ReferenceId,
						OffsetGap = offset.OffsetGap,
						CornerStyle = (Ixtador.Framework.Hatch.HatchCornerStyle)offset.CornerStyle,
						OffsetAlgorithm = (Ixtador.Framework.Hatch.HatchOffsetAlgorithm)offset.OffsetAlgorithm,
						OffsetStyle = (Ixtador.Framework.Hatch.HatchOffsetStyle)offset.OffsetStyle,
						ApplySmoothing = offset.ApplySmoothing,
						IndividualHatchLineRepeatCount = offset.IndividualHatchLineRepeatCount,
						EnableRandomStartings = offset.EnableRandomStartings,
						IsShapeLevelHatch = offset.IsShapeLevelHatch,
					};

				case HatchingStyle.OffsetInOut:
					HatchPatternOffsetInOut offsetInOut = hatchPattern as HatchPatternOffsetInOut;
					return new Ixtador.Framework.Hatch.HatchPatternOffsetInOut()
					{
						ReferenceId = offsetInOut.ReferenceId,
						InsideOffsetCount = offsetInOut.InsideOffsetCount,
						InsideOffsetGap = offsetInOut.InsideOffsetGap,
						OutsideOffsetCount = offsetInOut.OutsideOffsetCount,
						OutsideOffsetGap = offsetInOut.OutsideOffsetGap,
						CornerStyle = (Ixtador.Framework.Hatch.HatchCornerStyle)offsetInOut.CornerStyle,
						OffsetAlgorithm = (Ixtador.Framework.Hatch.HatchOffsetAlgorithm)offsetInOut.OffsetAlgorithm,
						ApplySmoothing = offsetInOut.ApplySmoothing,
						IndividualHatchLineRepeatCount = offsetInOut.IndividualHatchLineRepeatCount,
						IsShapeLevelHatch = offsetInOut.IsShapeLevelHatch,
					};

				// As in the Line case, only the three angle fields are converted. The
				// rectangle-specific offsets and the reduction are copied unchanged.
				case HatchingStyle.Rectangular:
					HatchPatternRectLine rectLine = hatchPattern as HatchPatternRectLine;
					return new Ixtador.Framework.Hatch.HatchPatternRectLine
					{
						ReferenceId = rectLine.ReferenceId,
						StartOffset = rectLine.StartOffset,
						EndOffset = rectLine.EndOffset,
						EqualizeDistance = rectLine.EqualizeDistance,
						LineReduction = rectLine.LineReduction,
						Angle = UnitSupporter.ConvertAngleUnits(rectLine.AngleUnit, Base.AngleUnit.Radians, rectLine.Angle),
						BaseX = rectLine.BaseX,
						BaseY = rectLine.BaseY,
						BorderGap = rectLine.BorderGap,
						BorderGapDirection = (Ixtador.Framework.Hatch.HatchLineBorderGapDirection)rectLine.BorderGapDirection,
						CornerStyle = (Ixtador.Framework.Hatch.HatchCornerStyle)rectLine.CornerStyle,
						LineStyle = (Ixtador.Framework.Hatch.HatchLineStyle)rectLine.LineStyle,
						Spacing = rectLine.Spacing,
						WithOffset = rectLine.WithOffset,
						OffsetAlgorithm = (Ixtador.Framework.Hatch.HatchOffsetAlgorithm)rectLine.OffsetAlgorithm,
						ApplySmoothing = rectLine.ApplySmoothing,
						IndividualHatchLineRepeatCount = rectLine.IndividualHatchLineRepeatCount,
						IsIncrementalRotationEnabled = rectLine.IsIncrementalRotationEnabled,
						IncrementalStepAngle = UnitSupporter.ConvertAngleUnits(rectLine.AngleUnit, Base.AngleUnit.Radians, rectLine.IncrementalStepAngle),
						IncrementalStartAngle = UnitSupporter.ConvertAngleUnits(rectLine.AngleUnit, Base.AngleUnit.Radians, rectLine.IncrementalStartAngle),
						IncrementalStepCount = rectLine.IncrementalStepCount,
						IsShapeLevelHatch = rectLine.IsShapeLevelHatch,
					};
			}
			// Unrecognised styles return null here too.
			return null;
		}
	}
}
