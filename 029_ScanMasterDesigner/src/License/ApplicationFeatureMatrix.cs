/*
 * Gathers the licensing feature descriptors of the device matrix it owns. GetAllFeatures passes
 * that matrix to CollectFeatures, which reads its properties by reflection and keeps the values of
 * those whose type is FeatureInfo. Errors in either step are handed to HEL together with the
 * current locals and then rethrown.
 */
using System;
using System.ComponentModel;

using System.Collections.Generic;

namespace ScanMasterDesigner.License
{
	public class ApplicationFeatureMatrix
	{
		internal ApplicationFeatureMatrix()
		{
			this.deviceFeatures = new DeviceFeatureMatrix();
		}

		public DeviceFeatureMatrix Device
		{
			get
			{
				try
				{
					return this.deviceFeatures;
				}
				catch (Exception ex)
				{
					Exception ex2 = ex;
					global::A.HEL.A(ex2, this);
					throw;
				}
			}
		}

		private static void CollectFeatures(object obj, List<FeatureInfo> featureInfos)
		{
			string fullName = null;
			System.Reflection.PropertyInfo[] array = null;
			int i = 0;
			System.Reflection.PropertyInfo propertyInfo = null;
			FeatureInfo featureInfo = null;
			try
			{
				System.Reflection.PropertyInfo[] properties = obj.GetType().GetProperties((global::System.Reflection.BindingFlags)global::A.IDL.A(28));
				fullName = typeof(FeatureInfo).FullName;
				array = properties;
				// The loop's start and step come from IDL.A, as do the binding flags used above.
				for (i = global::A.IDL.A(32); i < array.Length; i += global::A.IDL.A(36))
				{
					propertyInfo = array[i];
					// Types are matched by full name, so a matching property whose value is null
					// or not a FeatureInfo adds a null entry.
					bool flag = propertyInfo.PropertyType.FullName == fullName;
					if (flag)
					{
						featureInfo = (propertyInfo.GetValue(obj, null) as FeatureInfo);
						featureInfos.Add(featureInfo);
					}
				}
			}
			catch (Exception ex)
			{
				Exception ex2 = ex;
				global::A.HEL.D(ex2, obj, featureInfos, fullName, array, i, propertyInfo, featureInfo);
				throw;
			}
		}

		public global::System.Collections.Generic.ICollection<FeatureInfo> GetAllFeatures()
		{
			List<FeatureInfo> featureInfos = null;
			try
			{
				// A fresh list is built on each call, so callers may change it without affecting
				// the matrix.
				featureInfos = new List<FeatureInfo>();
				ApplicationFeatureMatrix.CollectFeatures(this.deviceFeatures, featureInfos);
				return featureInfos;
			}
			catch (Exception ex)
			{
				Exception ex2 = ex;
				global::A.HEL.D(ex2, this, featureInfos);
				throw;
			}
		}

		private DeviceFeatureMatrix deviceFeatures;
	}
}
