using System;
using System.Data;

namespace Ixtador.Framework.Security
{
	/// <summary>
	/// Typed data set of a license file: one customer row and the authorization rows.
	/// </summary>
	[Serializable]
	public class DataSetAuthorizationInfo : DataSet
	{
		private CustomerInfoDataTable tableCustomerInfo;
		private AuthorizationInfoDataTable tableAuthorizationInfo;

		public DataSetAuthorizationInfo()
		{
			DataSetName = "DataSetAuthorizationInfo";
			tableCustomerInfo = new CustomerInfoDataTable();
			tableAuthorizationInfo = new AuthorizationInfoDataTable();
			Tables.Add(tableCustomerInfo);
			Tables.Add(tableAuthorizationInfo);
		}

		public CustomerInfoDataTable CustomerInfo
		{
			get { return tableCustomerInfo; }
		}

		public AuthorizationInfoDataTable AuthorizationInfo
		{
			get { return tableAuthorizationInfo; }
		}

		public class CustomerInfoDataTable : DataTable
		{
			public CustomerInfoDataTable()
				: base("CustomerInfo")
			{
				Columns.Add("Company_Name", typeof(string));
				Columns.Add("Email_Address", typeof(string));
				Columns.Add("ValidFrom", typeof(DateTime));
				Columns.Add("Expiration", typeof(DateTime));
				Columns.Add("LicenseCategory", typeof(string));
				Columns.Add("FingerPrint", typeof(string));
			}

			public CustomerInfoRow AddCustomerInfoRow(string companyName, string emailAddress, DateTime validFrom,
				DateTime expiration, string licenseCategory, string fingerPrint)
			{
				CustomerInfoRow row = (CustomerInfoRow)NewRow();
				row.ItemArray = new object[] { companyName, emailAddress, validFrom, expiration, licenseCategory, fingerPrint };
				Rows.Add(row);
				return row;
			}

			protected override Type GetRowType()
			{
				return typeof(CustomerInfoRow);
			}

			protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
			{
				return new CustomerInfoRow(builder);
			}
		}

		public class CustomerInfoRow : DataRow
		{
			internal CustomerInfoRow(DataRowBuilder builder)
				: base(builder)
			{
			}

			public DateTime Expiration
			{
				get { return (DateTime)this["Expiration"]; }
				set { this["Expiration"] = value; }
			}

			public string LicenseCategory
			{
				get { return (string)this["LicenseCategory"]; }
				set { this["LicenseCategory"] = value; }
			}

			public string FingerPrint
			{
				get { return (string)this["FingerPrint"]; }
				set { this["FingerPrint"] = value; }
			}
		}

		public class AuthorizationInfoDataTable : DataTable
		{
			public AuthorizationInfoDataTable()
				: base("AuthorizationInfo")
			{
				Columns.Add("AuthorizationCategory", typeof(string));
				Columns.Add("Workstation_ID", typeof(string));
				Columns.Add("EnableProbeCoreManager", typeof(bool));
				Columns.Add("EnableBugTracker", typeof(bool));
				Columns.Add("EnableWorkstation", typeof(bool));
				Columns.Add("UsePublicKey", typeof(bool));
				Columns.Add("ValidTo", typeof(string));
				Columns.Add("FingerPrint", typeof(string));
			}

			public AuthorizationInfoRow AddAuthorizationInfoRow(string authorizationCategory, string workstationId,
				bool enableProbeCoreManager, bool enableBugTracker, bool enableWorkstation, bool usePublicKey, string validTo)
			{
				AuthorizationInfoRow row = (AuthorizationInfoRow)NewRow();
				row.ItemArray = new object[] { authorizationCategory, workstationId, enableProbeCoreManager, enableBugTracker,
					enableWorkstation, usePublicKey, validTo, null };
				Rows.Add(row);
				return row;
			}

			protected override Type GetRowType()
			{
				return typeof(AuthorizationInfoRow);
			}

			protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
			{
				return new AuthorizationInfoRow(builder);
			}
		}

		public class AuthorizationInfoRow : DataRow
		{
			internal AuthorizationInfoRow(DataRowBuilder builder)
				: base(builder)
			{
			}

			public string Workstation_ID
			{
				get { return (string)this["Workstation_ID"]; }
				set { this["Workstation_ID"] = value; }
			}
		}
	}
}
