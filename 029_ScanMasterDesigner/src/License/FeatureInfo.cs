/*
 * Immutable feature descriptor holding a category, a numeric id and a name, set only by the
 * constructor. Each getter and ToString hands any exception to HEL.A along with this instance and
 * rethrows it.
 */
using System;

using ScanMasterDesigner.License;

namespace ScanMasterDesigner.License
{
	public sealed class FeatureInfo
	{
		public FeatureInfo(string featureCategory, int featureId, string featureName)
		{
			this.category = featureCategory;
			this.name = featureName;
			this.id = featureId;
		}

		public int FeatureId
		{
			get
			{
				try
				{
					return this.id;
				}
				catch (Exception ex)
				{
					Exception ex2 = ex;
					global::A.HEL.A(ex2, this);
					throw;
				}
			}
		}

		public string FeatureCategory
		{
			get
			{
				try
				{
					return this.category;
				}
				catch (Exception ex)
				{
					Exception ex2 = ex;
					global::A.HEL.A(ex2, this);
					throw;
				}
			}
		}

		public string FeatureName
		{
			get
			{
				try
				{
					return this.name;
				}
				catch (Exception ex)
				{
					Exception ex2 = ex;
					global::A.HEL.A(ex2, this);
					throw;
				}
			}
		}

		public override string ToString()
		{
			try
			{
				// Joins category and name with the HDL.A separator; a null part is concatenated as
				// an empty string.
				return this.category + global::A.HDL.A(32) + this.name;
			}
			catch (Exception ex)
			{
				Exception ex2 = ex;
				global::A.HEL.A(ex2, this);
				throw;
			}
		}

		private string category;

		private string name;

		private int id;
	}
}
