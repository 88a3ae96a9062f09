/*
 * Exposes the canvas editing features as FeatureInfo objects, with one read-only property for each
 * feature. Each getter reads its own Int32 from ConstantTable at offsets 568 through 656, 4 bytes
 * apart, takes a name string from HDL.A and passes both to Generate. Generate adds the shared base
 * read at offset 564 and tags the result with the group string from HDL.A(2056). Every access
 * builds a new FeatureInfo, since nothing is cached, and the internal constructor keeps instances
 * inside the assembly.
 */
using System;
using System.Runtime.CompilerServices;
using Microsoft.Win32;
using A;
namespace ScanMasterDesigner.License
{
	public sealed class CanvasOperationsFeatureMatrix
	{
		internal CanvasOperationsFeatureMatrix()
		{
		}

		/// <summary>
		/// The final id is base plus featureId: if offset 564 holds B and a getter's slot holds r,
		/// the FeatureInfo carries B + r. The group string and the base are read again on every
		/// call. A failure goes to HEL.D with featureId and featureName and is rethrown, so it then
		/// also passes through the calling getter's catch.
		/// </summary>
		private static FeatureInfo Generate(int featureId, string featureName)
		{
			FeatureInfo result;
			try
			{
				result = new FeatureInfo(HDL.A(2056), ConstantTable.GetInt32(564) + featureId, featureName);
			}
			catch (Exception e)
			{
				HEL.D(e, featureId, featureName);
				throw;
			}
			return result;
		}

		public FeatureInfo Rotate
		{
			get
			{
				FeatureInfo result;
				try
				{
					// Rotate reads the slot at 568, the first one after the base at 564. The later
					// getters follow at 572, 576 and so on.
					result = CanvasOperationsFeatureMatrix.Generate(ConstantTable.GetInt32(568), HDL.A(2105));
				}
				catch (Exception e)
				{
					// HEL.A receives the exception and this instance. The bare throw rethrows the
					// same exception with its stack trace intact.
					HEL.A(e, this);
					throw;
				}
				return result;
			}
		}

		public FeatureInfo Scale
		{
			get
			{
				FeatureInfo result;
				try
				{
					result = CanvasOperationsFeatureMatrix.Generate(ConstantTable.GetInt32(572), HDL.A(2118));
				}
				catch (Exception e)
				{
					HEL.A(e, this);
					throw;
				}
				return result;
			}
		}

		public FeatureInfo Move
		{
			get
			{
				FeatureInfo result;
				try
				{
					result = CanvasOperationsFeatureMatrix.Generate(ConstantTable.GetInt32(576), HDL.A(2129));
				}
				catch (Exception e)
				{
					HEL.A(e, this);
					throw;
				}
				return result;
			}
		}

		public FeatureInfo MoveToOrigin
		{
			get
			{
				FeatureInfo result;
				try
				{
					result = CanvasOperationsFeatureMatrix.Generate(ConstantTable.GetInt32(580), HDL.A(2138));
				}
				catch (Exception e)
				{
					HEL.A(e, this);
					throw;
				}
				return result;
			}
		}

		public FeatureInfo Group
		{
			get
			{
				FeatureInfo result;
				try
				{
					result = CanvasOperationsFeatureMatrix.Generate(ConstantTable.GetInt32(584), HDL.A(2163));
				}
				catch (Exception e)
				{
					HEL.A(e, this);
					throw;
				}
				return result;
			}
		}

		public FeatureInfo RectangularArray
		{
			get
			{
				FeatureInfo result;
				try
				{
					// RectangularArray and PolarArray read the adjacent slots 588 and 592.
					// Exchanging the two offsets would silently exchange their ids, because both
					// reads return a plain integer.
					result = CanvasOperationsFeatureMatrix.Generate(ConstantTable.GetInt32(588), HDL.A(2174));
				}
				catch (Exception e)
				{
					HEL.A(e, this);
					throw;
				}
				return result;
			}
		}

		public FeatureInfo PolarArray
		{
			get
			{
				FeatureInfo result;
				try
				{
					result = CanvasOperationsFeatureMatrix.Generate(ConstantTable.GetInt32(592), HDL.A(2207));
				}
				catch (Exception e)
				{
					HEL.A(e, this);
					throw;
				}
				return result;
			}
		}

		public FeatureInfo Mirror
		{
			get
			{
				FeatureInfo result;
				try
				{
					result = CanvasOperationsFeatureMatrix.Generate(ConstantTable.GetInt32(596), HDL.A(2228));
				}
				catch (Exception e)
				{
					HEL.A(e, this);
					throw;
				}
				return result;
			}
		}

		public FeatureInfo Trim
		{
			get
			{
				FeatureInfo result;
				try
				{
					result = CanvasOperationsFeatureMatrix.Generate(ConstantTable.GetInt32(600), HDL.A(2241));
				}
				catch (Exception e)
				{
					HEL.A(e, this);
					throw;
				}
				return result;
			}
		}

		public FeatureInfo Extend
		{
			get
			{
				FeatureInfo result;
				try
				{
					result = CanvasOperationsFeatureMatrix.Generate(ConstantTable.GetInt32(604), HDL.A(2250));
				}
				catch (Exception e)
				{
					HEL.A(e, this);
					throw;
				}
				return result;
			}
		}

		public FeatureInfo Explode
		{
			get
			{
				FeatureInfo result;
				try
				{
					result = CanvasOperationsFeatureMatrix.Generate(ConstantTable.GetInt32(608), HDL.A(2263));
				}
				catch (Exception e)
				{
					HEL.A(e, this);
					throw;
				}
				return result;
			}
		}

		public FeatureInfo Fillet
		{
			get
			{
				FeatureInfo result;
				try
				{
					// Slots are spaced by the size of an Int32. An offset that is not a multiple
					// of 4 from 564 would read bytes that straddle two neighbouring values.
					result = CanvasOperationsFeatureMatrix.Generate(ConstantTable.GetInt32(612), HDL.A(2278));
				}
				catch (Exception e)
				{
					HEL.A(e, this);
					throw;
				}
				return result;
			}
		}

		public FeatureInfo Chamfer
		{
			get
			{
				FeatureInfo result;
				try
				{
					result = CanvasOperationsFeatureMatrix.Generate(ConstantTable.GetInt32(616), HDL.A(2291));
				}
				catch (Exception e)
				{
					HEL.A(e, this);
					throw;
				}
				return result;
			}
		}

		public FeatureInfo Join
		{
			get
			{
				FeatureInfo result;
				try
				{
					result = CanvasOperationsFeatureMatrix.Generate(ConstantTable.GetInt32(620), HDL.A(2306));
				}
				catch (Exception e)
				{
					HEL.A(e, this);
					throw;
				}
				return result;
			}
		}

		public FeatureInfo Break
		{
			get
			{
				FeatureInfo result;
				try
				{
					result = CanvasOperationsFeatureMatrix.Generate(ConstantTable.GetInt32(624), HDL.A(2315));
				}
				catch (Exception e)
				{
					HEL.A(e, this);
					throw;
				}
				return result;
			}
		}

		public FeatureInfo Divide
		{
			get
			{
				FeatureInfo result;
				try
				{
					result = CanvasOperationsFeatureMatrix.Generate(ConstantTable.GetInt32(628), HDL.A(2326));
				}
				catch (Exception e)
				{
					HEL.A(e, this);
					throw;
				}
				return result;
			}
		}

		public FeatureInfo RemoveOverlaps
		{
			get
			{
				FeatureInfo result;
				try
				{
					// RemoveOverlaps reads offset 632. In this class, each offset from 568 to 656
					// is read by exactly one property.
					result = CanvasOperationsFeatureMatrix.Generate(ConstantTable.GetInt32(632), HDL.A(2339));
				}
				catch (Exception e)
				{
					HEL.A(e, this);
					throw;
				}
				return result;
			}
		}

		public FeatureInfo PolylineSmooth
		{
			get
			{
				FeatureInfo result;
				try
				{
					result = CanvasOperationsFeatureMatrix.Generate(ConstantTable.GetInt32(636), HDL.A(2368));
				}
				catch (Exception e)
				{
					HEL.A(e, this);
					throw;
				}
				return result;
			}
		}

		public FeatureInfo Clone
		{
			get
			{
				FeatureInfo result;
				try
				{
					result = CanvasOperationsFeatureMatrix.Generate(ConstantTable.GetInt32(640), HDL.A(2397));
				}
				catch (Exception e)
				{
					HEL.A(e, this);
					throw;
				}
				return result;
			}
		}

		public FeatureInfo MarkingQuality
		{
			get
			{
				FeatureInfo result;
				try
				{
					// MarkingQuality, MarkingOrder, CycleTimeOptimize and CutterCompensation read
					// 644, 648, 652 and 656, the last four slots of this class.
					result = CanvasOperationsFeatureMatrix.Generate(ConstantTable.GetInt32(644), HDL.A(2408));
				}
				catch (Exception e)
				{
					HEL.A(e, this);
					throw;
				}
				return result;
			}
		}

		public FeatureInfo MarkingOrder
		{
			get
			{
				FeatureInfo result;
				try
				{
					result = CanvasOperationsFeatureMatrix.Generate(ConstantTable.GetInt32(648), HDL.A(2437));
				}
				catch (Exception e)
				{
					HEL.A(e, this);
					throw;
				}
				return result;
			}
		}

		public FeatureInfo CycleTimeOptimize
		{
			get
			{
				FeatureInfo result;
				try
				{
					result = CanvasOperationsFeatureMatrix.Generate(ConstantTable.GetInt32(652), HDL.A(2462));
				}
				catch (Exception e)
				{
					HEL.A(e, this);
					throw;
				}
				return result;
			}
		}

		public FeatureInfo CutterCompensation
		{
			get
			{
				FeatureInfo result;
				try
				{
					// Offset 656 is the last slot read here. The next 4 bytes, at 660, hold the
					// base that HatchFeatureMatrix reads, so the two classes' tables sit back to
					// back in the shared array.
					result = CanvasOperationsFeatureMatrix.Generate(ConstantTable.GetInt32(656), HDL.A(2497));
				}
				catch (Exception e)
				{
					HEL.A(e, this);
					throw;
				}
				return result;
			}
		}
	}
}
