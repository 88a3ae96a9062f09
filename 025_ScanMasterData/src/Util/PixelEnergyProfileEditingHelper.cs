using System;
using System.Collections.Generic;
using System.Linq;
using Ixtador.Framework;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Util;
using Ixtador.Framework.Hatch;
using Ixtador.Framework.Algorithms;
using ScanMaster.Data.Shapes;
using WelveVex.ScanDevice.Base;

namespace ScanMaster.Data.Util
{
	public static class PixelEnergyProfileEditingHelper
	{
		/// <summary>
		/// The profile is a chain of cubic Bezier segments of 4 points each, where each segment
		/// shares its last point with the next one, hence the stride of 3. Each segment is sampled,
		/// simplified, and then linearly read at 256 X positions i/255 between 0 and 1. Y is
		/// clamped to at least 0. When usedGrayLevels is given, levels not listed in it get 0.
		/// </summary>
		public static float[] ConvertEnergyProfileToPoints(IList<IxtadorPoint> energyProfile, int[] usedGrayLevels)
		{
			List<IxtadorPoint> controlPoints = new List<IxtadorPoint>();

			for (int i = 0; i < energyProfile.Count; i = i + 3)
			{
				if (energyProfile.Count < i + 3)
				{
					break;
				}

				IxtadorPoint P0 = energyProfile[i];
				IxtadorPoint P1 = energyProfile[i + 1];
				IxtadorPoint P2 = energyProfile[i + 2];
				IxtadorPoint P3 = energyProfile[i + 3];

				// Eleven samples are taken at t = 0, 0.1, ..., 1. The point shared by adjacent
				// segments is therefore added twice.
				for (float sample = 0; sample <= 10; sample++)
				{
					float t = sample * 0.1f;
					IxtadorPoint curvePoint = new IxtadorPoint();
					curvePoint.X = P0.X * (1 - t) * (1 - t) * (1 - t) + P1.X * (1 - t) * (1 - t) * t * 3 + P2.X * (1 - t) * t * t * 3 + P3.X * t * t * t;
					curvePoint.Y = P0.Y * (1 - t) * (1 - t) * (1 - t) + P1.Y * (1 - t) * (1 - t) * t * 3 + P2.Y * (1 - t) * t * t * 3 + P3.Y * t * t * t;
					controlPoints.Add(curvePoint);
				}
			}

			PolylineSimplifier.SimplifyPolyline(controlPoints, 0.01F);

			float step = (float)1 / 255;

			float[] energyValues = new float[256];

			int nCount = 0;

			// Search for the next X resumes at the last matched index, which relies on X rising
			// along the curve.
			int j = 0;

			for (float i = 0; i <= 1; i = i + step)
			{
				for (int index = j; index < controlPoints.Count; index++)
				{
					if (controlPoints[index].X <= i && controlPoints[index + 1].X >= i)
					{
						j = index;

						float x1 = controlPoints[index].X;
						float y1 = controlPoints[index].Y;
						float x2 = controlPoints[index + 1].X;
						float y2 = controlPoints[index + 1].Y;

						if (usedGrayLevels != null)
						{
							if (ArrayContainsValue(usedGrayLevels, nCount))
							{
								// Linear interpolation between the two neighbouring points. For
								// example, x1=0.2, y1=0.4, x2=0.3, y2=0.6 and i=0.25 gives 0.5.
								energyValues[nCount++] = Math.Max((y2 - y1) * (i - x1) / (x2 - x1) + y1, 0);
							}
							else
							{
								energyValues[nCount++] = 0;
							}
						}
						else
						{
							energyValues[nCount++] = Math.Max((y2 - y1) * (i - x1) / (x2 - x1) + y1, 0);
						}

						break;
					}
				}
			}

			return energyValues;
		}

		public static float[] ConvertEnergyProfileToPoints(IList<IxtadorPoint> energyProfile)
		{
			return ConvertEnergyProfileToPoints(energyProfile, null);
		}

		public static bool ContainsValue(int[] array, int value)
		{
			for (int index = 0; index < array.Length; index++)
			{
				if (array[index] == value)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Accepts text like "3,10-20", with every value from 0 to 255 and low &lt;= high. The
		/// output is flat low,high pairs in input order: "3,10-20" gives [3,3,10,20]. Null or empty
		/// input returns true with a null output, and any bad entry returns false.
		/// </summary>
		public static bool TryParseNonSelectedRegions(string nonSelectingRegions, out int[] nonMarkingIndexes)
		{
			nonMarkingIndexes = null;

			List<int> nonExcludedIndexes = new List<int>();

			if (!String.IsNullOrEmpty(nonSelectingRegions))
			{
				string[] regions = nonSelectingRegions.Split(new char[] { ',' });

				if (regions != null)
				{
					for (int index = regions.Length - 1; index >= 0; index--)
					{
						string[] regionParameters = regions[index].Split(new char[] { '-' });

						int lower = -1;
						int higer = -1;

						if (regionParameters.Length == 1)
						{
							if (!Int32.TryParse(regionParameters[0], out lower))
							{
								return false;
							}

							higer = lower;
						}
						else if (regionParameters.Length == 2)
						{
							if (!Int32.TryParse(regionParameters[0], out lower) ||
								!Int32.TryParse(regionParameters[1], out higer))
							{
								return false;
							}
						}
						else
						{
							return false;
						}

						if (lower >= 0 && higer >= 0 && lower <= 255 && higer <= 255 && lower <= higer)
						{
							// High is added before low while walking backwards, so the Reverse
							// below yields low,high pairs in the original order.
							nonExcludedIndexes.Add(higer);

							nonExcludedIndexes.Add(lower);
						}
						else
						{
							return false;
						}
					}
				}

				nonExcludedIndexes.Reverse();

				nonMarkingIndexes = nonExcludedIndexes.ToArray();

				return true;
			}

			return true;
		}

		public static ImageEnergyProfile GetImageEnergyProfile(RasterParameters profile)
		{
			ImageEnergyProfile imageProfile = null;

			float[] energyValue = profile.EnergyValues;

			if (profile.EnergyProfile != null)
			{
				// A bar profile is first filled with 256 zero-energy levels, then stored levels
				// overwrite them by IntensityValue. IntensityValue must therefore be from 0 to
				// 255.
				if (profile.EnergyProfile.EnergyProfileType == "Bar")
				{
					BarGraphEnergyProfile barGraphProfile = (BarGraphEnergyProfile)ImageEnergyProfile.CreateImageEnergyProfile(EnergyProfileEditMode.Bar);

					RasterParameterBarEnergyProfile radarBarGraphValues = profile.EnergyProfile as RasterParameterBarEnergyProfile;

					if (radarBarGraphValues != null)
					{
						for (int index = 0; index < 256; index++)
						{
							GrayLevelValue level = new GrayLevelValue();
							level.IntensityValue = index;
							level.EnergyValue = 0;
							level.OverlapEnabled = true;
							barGraphProfile.EnergyProfile.Add(level);
						}

						for (int index = 0; index < radarBarGraphValues.EnergyProfile.Count; index++)
						{
							BarGrayLevelValue radarLevel = radarBarGraphValues.EnergyProfile[index];
							GrayLevelValue level = new GrayLevelValue();
							level.IntensityValue = radarLevel.IntensityValue;
							level.EnergyValue = radarLevel.EnergyValue;
							level.OverlapEnabled = radarLevel.OverlapEnabled;
							barGraphProfile.EnergyProfile[level.IntensityValue] = level;
						}
					}

					imageProfile = barGraphProfile;
				}
				else if (profile.EnergyProfile.EnergyProfileType == "Bezier")
				{
					BezierCurveEnergyProfile bezierCurveProfile = (BezierCurveEnergyProfile)ImageEnergyProfile.CreateImageEnergyProfile(EnergyProfileEditMode.Bezier);

					RasterParameterBezierEnergyProfile radarBezierCurveValues = profile.EnergyProfile as RasterParameterBezierEnergyProfile;

					if (radarBezierCurveValues != null)
					{
						for (int index = 0; index < radarBezierCurveValues.EnergyProfile.Count; index++)
						{
							Point3D radarPoint = radarBezierCurveValues.EnergyProfile[index];
							IxtadorPoint ixtadorPoint = new IxtadorPoint(radarPoint.X, radarPoint.Y, radarPoint.Z);
							bezierCurveProfile.EnergyProfile.Add(ixtadorPoint);
						}
					}

					imageProfile = bezierCurveProfile;
				}

				// Skipping ranges are rebuilt into the "a,b-c" text that
				// TryParseNonSelectedRegions reads, and the trailing comma is removed.
				if (imageProfile != null && profile.SkippingColorRanges.Count > 0)
				{
					string selectedGrayLevels = String.Empty;
					for (int index = 0; index < profile.SkippingColorRanges.Count; index++)
					{
						int nonMarginLowValue = profile.SkippingColorRanges[index].LowValue;
						int nonMarginHighValue = profile.SkippingColorRanges[index].HighValue;

						if (nonMarginLowValue == nonMarginHighValue)
						{
							selectedGrayLevels = selectedGrayLevels + nonMarginLowValue.ToString() + ",";
						}
						else
						{
							selectedGrayLevels = selectedGrayLevels + nonMarginLowValue.ToString() + "-" + nonMarginHighValue.ToString() + ",";
						}
					}
					if (!String.IsNullOrEmpty(selectedGrayLevels))
					{
						selectedGrayLevels = selectedGrayLevels.Remove(selectedGrayLevels.Length - 1, 1);
					}

					imageProfile.NonMarkingGrayLevels = selectedGrayLevels;
				}
			}
			else if (energyValue.Length == 256)
			{
				BarGraphEnergyProfile barGraphProfile = (BarGraphEnergyProfile)ImageEnergyProfile.CreateImageEnergyProfile(EnergyProfileEditMode.Bar);

				for (int index = 0; index < energyValue.Length; index++)
				{
					GrayLevelValue level = new GrayLevelValue();
					level.IntensityValue = index;
					level.EnergyValue = energyValue[index];
					level.OverlapEnabled = false;
					barGraphProfile.EnergyProfile.Add(level);
				}

				imageProfile = barGraphProfile;

				if (profile.SkippingColorRanges.Count > 0)
				{
					string selectedGrayLevels = String.Empty;
					for (int index = 0; index < profile.SkippingColorRanges.Count; index++)
					{
						int nonMarginLowValue = profile.SkippingColorRanges[index].LowValue;
						int nonMarginHighValue = profile.SkippingColorRanges[index].HighValue;

						if (nonMarginLowValue == nonMarginHighValue)
						{
							selectedGrayLevels = selectedGrayLevels + nonMarginLowValue.ToString() + ",";
						}
						else
						{
							selectedGrayLevels = selectedGrayLevels + nonMarginLowValue.ToString() + "-" + nonMarginHighValue.ToString() + ",";
						}
					}
					if (!String.IsNullOrEmpty(selectedGrayLevels))
					{
						selectedGrayLevels = selectedGrayLevels.Remove(selectedGrayLevels.Length - 1, 1);
					}

					imageProfile.NonMarkingGrayLevels = selectedGrayLevels;
				}
			}

			return imageProfile;
		}

		/// <summary>
		/// For edit modes other than Bar and Bezier, profile.EnergyProfile is left unchanged, but
		/// energy values and skipping ranges are still replaced.
		/// </summary>
		public static void UpdateRasterProfile(RasterParameters profile, ImageEnergyProfile imageEnergyProfile)
		{
			RasterParameterEnergyProfile energyProfile = null;

			if (imageEnergyProfile.EnergyProfileEditMode == EnergyProfileEditMode.Bar)
			{
				BarGraphEnergyProfile barGraphProfile = (BarGraphEnergyProfile)imageEnergyProfile;

				RasterParameterBarEnergyProfile radarBarGraphProfile = new RasterParameterBarEnergyProfile();

				foreach (GrayLevelValue level in barGraphProfile.EnergyProfile)
				{
					BarGrayLevelValue radarLevel = new BarGrayLevelValue()
					{
						IntensityValue = level.IntensityValue,
						EnergyValue = level.EnergyValue,
						OverlapEnabled = level.OverlapEnabled
					};

					radarBarGraphProfile.EnergyProfile.Add(radarLevel);
				}

				energyProfile = radarBarGraphProfile;
			}
			else if (imageEnergyProfile.EnergyProfileEditMode == EnergyProfileEditMode.Bezier)
			{
				BezierCurveEnergyProfile bezierCurveProfile = (BezierCurveEnergyProfile)imageEnergyProfile;

				RasterParameterBezierEnergyProfile radarBezierCurveProfile = new RasterParameterBezierEnergyProfile();

				foreach (IxtadorPoint point in bezierCurveProfile.EnergyProfile)
				{
					Point3D radarPoint = new Point3D(point.X, point.Y, point.Z);
					radarBezierCurveProfile.EnergyProfile.Add(radarPoint);
				}

				energyProfile = radarBezierCurveProfile;
			}

			if (energyProfile != null)
			{
				profile.EnergyProfile = energyProfile;
				profile.EnergyProfile.Description = imageEnergyProfile.Description;
				profile.EnergyProfile.NonMarkingGrayLevels = imageEnergyProfile.NonMarkingGrayLevels;
			}

			profile.EnergyValues = imageEnergyProfile.GetEnergyValues();

			ICollection<SkippingColorRange> ranges = GetSkippingColorRanges(imageEnergyProfile);

			profile.SkippingColorRanges.Clear();

			foreach (SkippingColorRange range in ranges)
			{
				profile.SkippingColorRanges.Add(range);
			}
		}

		public static ICollection<SkippingColorRange> GetSkippingColorRanges(ImageEnergyProfile imageEnergyProfile)
		{
			ICollection<SkippingColorRange> ranges = new System.Collections.ObjectModel.Collection<SkippingColorRange>();

			if (imageEnergyProfile != null)
			{
				int[] nonSelectableGrayLevels = imageEnergyProfile.GetSelectedNonMarkingGrayLevels();

				if (nonSelectableGrayLevels != null)
				{
					int length = nonSelectableGrayLevels.Length;

					// The gray levels are read as flat low,high pairs, as produced by
					// TryParseNonSelectedRegions.
					for (int index = 0; index < length; index = index + 2)
					{
						SkippingColorRange range = new SkippingColorRange();
						range.LowValue = nonSelectableGrayLevels[index];
						range.HighValue = nonSelectableGrayLevels[index + 1];
						ranges.Add(range);
					}
				}
			}

			return ranges;
		}

		public static float[] GetLinearIncrementalEnergyProfile()
		{
			float[] linearIncrementalEnergyPercentages = new float[256];

			int maximumIntensity = 255;
			int minimumIntensity = 0;
			float maximumEnergyPercentage = 1.0f;
			float minimumEnergyPercentage = 0;

			// Energy equals index/255, so 0 gives 0, 51 gives 0.2 and 255 gives 1.
			for (int index = linearIncrementalEnergyPercentages.Length - 1; index >= 0; index--)
			{
				linearIncrementalEnergyPercentages[index] = minimumEnergyPercentage + (float)((index - minimumIntensity) * (maximumEnergyPercentage - minimumEnergyPercentage) / (maximumIntensity - minimumIntensity));
			}

			return linearIncrementalEnergyPercentages;
		}

		private static bool ArrayContainsValue(int[] grayLevels, int value)
		{
			for (int index = grayLevels.Length - 1; index >= 0; index--)
			{
				if (grayLevels[index] == value)
				{
					return true;
				}
			}

			return false;
		}
	}
}
