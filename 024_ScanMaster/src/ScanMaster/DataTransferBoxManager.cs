/*
 * Holds four fixed string key/value pairs, each made from a QOK.A call in the constructor, and
 * hands them out in the order they were added.
 */
using System;
using System.Collections.Generic;
using A;

namespace ScanMaster
{
	internal class DataTransferBoxManager
	{
		#region Constructors

		internal DataTransferBoxManager()
		{
			// The list must exist before the AddDataTransferBoxItem calls append to it.
			dataTransferBoxValueList = new List<System.Collections.Generic.KeyValuePair<string, string>>();
			AddDataTransferBoxItem(QOK.A(81933), QOK.A(81992));
			AddDataTransferBoxItem(QOK.A(82081), QOK.A(82114));
			AddDataTransferBoxItem(QOK.A(82203), QOK.A(82272));
			AddDataTransferBoxItem(QOK.A(82361), QOK.A(82416));
		}

		#endregion

		#region Methods

		private void AddDataTransferBoxItem(string key, string value)
		{
			try
			{
				dataTransferBoxValueList.Add(new System.Collections.Generic.KeyValuePair<string, string>(key, value));
			}
			catch (Exception e)
			{
				QPK.B(e, this, key, value);
				throw;
			}
		}

		#endregion

		#region Properties

		/// <summary>
		/// Returns the backing list itself, not a copy.
		/// </summary>
		public IEnumerable<System.Collections.Generic.KeyValuePair<string, string>> DataTransferBoxValueList
		{
			get
			{
				try
				{
					return dataTransferBoxValueList;
				}
				catch (Exception e)
				{
					var data = new object[1] { this };
					A.QPK.A(e, data);
					throw;
				}
			}
		}

		#endregion

		#region Fields

		private System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, string>> dataTransferBoxValueList;

		#endregion
	}
}
