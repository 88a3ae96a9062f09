/*
 * Exposes the four hatch features as FeatureInfo objects, built the same way as in the canvas
 * matrix. Each getter reads its own Int32 slot from 664 to 676. Generate adds the base read at 660
 * and the group string from HDL.A(2534).
 */
using System;
using ScanMasterDesigner.License;
using A;
using System.Resources;
namespace ScanMasterDesigner.License
{
	public sealed class HatchFeatureMatrix
	{
		internal HatchFeatureMatrix()
		{
		}

		private static FeatureInfo Generate(int featureId, string featureName)
		{
			FeatureInfo result;
			try
			{
				// For example, with base B at 660 and slot value h at 664, LineHatch gets the id B
				// + h. A new object is built on every access.
				result = new FeatureInfo(HDL.A(2534), ConstantTable.GetInt32(660) + featureId, featureName);
			}
			catch (Exception e)
			{
				HEL.D(e, featureId, featureName);
				throw;
			}
			return result;
		}

		public FeatureInfo LineHatch
		{
			get
			{
				FeatureInfo result;
				try
				{
					result = HatchFeatureMatrix.Generate(ConstantTable.GetInt32(664), HDL.A(2561));
				}
				catch (Exception e)
				{
					HEL.A(e, this);
					throw;
				}
				return result;
			}
		}

		public FeatureInfo OffsetHatch
		{
			get
			{
				FeatureInfo result;
				try
				{
					result = HatchFeatureMatrix.Generate(ConstantTable.GetInt32(668), HDL.A(2580));
				}
				catch (Exception e)
				{
					HEL.A(e, this);
					throw;
				}
				return result;
			}
		}

		public FeatureInfo OffsetInOutHatch
		{
			get
			{
				FeatureInfo result;
				try
				{
					result = HatchFeatureMatrix.Generate(ConstantTable.GetInt32(672), HDL.A(2603));
				}
				catch (Exception e)
				{
					HEL.A(e, this);
					throw;
				}
				return result;
			}
		}

		public FeatureInfo HelixHatch
		{
			get
			{
				FeatureInfo result;
				try
				{
					// HelixHatch reads 676, the last hatch slot. The import and export table
					// begins at 680.
					result = HatchFeatureMatrix.Generate(ConstantTable.GetInt32(676), HDL.A(2636));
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
