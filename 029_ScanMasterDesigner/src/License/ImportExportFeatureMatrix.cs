/*
 * Exposes the file import and export features as FeatureInfo objects. Each getter reads one Int32
 * slot between 684 and 704. Generate adds the base read at 680 and tags the result with the group
 * string from HDL.A(2657). This table follows the hatch table directly in ConstantTable's data.
 */
using System;
using ScanMasterDesigner.License;
using System.CodeDom.Compiler;
using System.Resources;
using A;
namespace ScanMasterDesigner.License
{
	public sealed class ImportExportFeatureMatrix
	{
		internal ImportExportFeatureMatrix()
		{
		}

		private static FeatureInfo Generate(int featureId, string featureName)
		{
			FeatureInfo result;
			try
			{
				// The id is base plus slot and is computed afresh on each call. A failure here
				// goes to HEL.D with featureId and featureName, then to the getter's HEL.A, before
				// the caller sees it.
				result = new FeatureInfo(HDL.A(2657), ConstantTable.GetInt32(680) + featureId, featureName);
			}
			catch (Exception e)
			{
				HEL.D(e, featureId, featureName);
				throw;
			}
			return result;
		}

		public FeatureInfo ImportDxf
		{
			get
			{
				FeatureInfo result;
				try
				{
					result = ImportExportFeatureMatrix.Generate(ConstantTable.GetInt32(684), HDL.A(2698));
				}
				catch (Exception e)
				{
					HEL.A(e, this);
					throw;
				}
				return result;
			}
		}

		public FeatureInfo ImportAi
		{
			get
			{
				FeatureInfo result;
				try
				{
					result = ImportExportFeatureMatrix.Generate(ConstantTable.GetInt32(688), HDL.A(2717));
				}
				catch (Exception e)
				{
					HEL.A(e, this);
					throw;
				}
				return result;
			}
		}

		public FeatureInfo ImportPlt
		{
			get
			{
				FeatureInfo result;
				try
				{
					result = ImportExportFeatureMatrix.Generate(ConstantTable.GetInt32(692), HDL.A(2734));
				}
				catch (Exception e)
				{
					HEL.A(e, this);
					throw;
				}
				return result;
			}
		}

		public FeatureInfo ImportSvi
		{
			get
			{
				FeatureInfo result;
				try
				{
					result = ImportExportFeatureMatrix.Generate(ConstantTable.GetInt32(696), HDL.A(2753));
				}
				catch (Exception e)
				{
					HEL.A(e, this);
					throw;
				}
				return result;
			}
		}

		public FeatureInfo ExportSvi
		{
			get
			{
				FeatureInfo result;
				try
				{
					// ExportSvi at 700 and ImportSvg at 704 read the last two slots. Each getter
					// in this class reads a different slot.
					result = ImportExportFeatureMatrix.Generate(ConstantTable.GetInt32(700), HDL.A(2772));
				}
				catch (Exception e)
				{
					HEL.A(e, this);
					throw;
				}
				return result;
			}
		}

		public FeatureInfo ImportSvg
		{
			get
			{
				FeatureInfo result;
				try
				{
					result = ImportExportFeatureMatrix.Generate(ConstantTable.GetInt32(704), HDL.A(2791));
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
