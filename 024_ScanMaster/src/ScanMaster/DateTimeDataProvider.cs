/*
 * Pairs a format caption with a description, both fixed at construction and read-only afterwards;
 * DateTimeFormatManager finds entries by caption and returns the description.
 */
using A;
using System;

namespace ScanMaster
{
	public class DateTimeDataProvider
	{
		#region Constructors

		public DateTimeDataProvider(string formatCaption, string description)
		{
			this.formatCaption = formatCaption;
			this.description = description;
		}

		#endregion

		#region Properties

		public string FormatCaption
		{
			get
			{
				try
				{
					return formatCaption;
				}
				catch (Exception e)
				{
					var data = new object[1] { this };
					A.QPK.A(e, data);
					throw;
				}
			}
		}

		public string Description
		{
			get
			{
				try
				{
					return description;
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

		/// <summary>
		/// Compared with == in DateTimeFormatManager.Convert, so matching is exact and
		/// case-sensitive.
		/// </summary>
		private string formatCaption;

		private string description;

		#endregion
	}
}
