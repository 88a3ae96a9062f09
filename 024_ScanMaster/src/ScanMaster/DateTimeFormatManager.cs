/*
 * Builds two fixed lookup tables of DateTimeDataProvider entries, 22 date formats and 22 time
 * formats, and turns a format code into its description. Convert picks the table from the
 * DateTimeType argument, scans it in insertion order and returns the description of the first
 * entry whose caption equals the code, or an empty string when none does. Captions come from
 * ScanMasterDesignerMessage and descriptions from MJJ, so the pairing written in the constructor
 * decides every result Convert gives.
 */
using ScanMaster.Designer.Framework;
using System;
using System.Collections.ObjectModel;
using A;

namespace ScanMaster
{
	internal class DateTimeFormatManager
	{
		#region Constructors

		/// <summary>
		/// Both tables are filled once, here; the order of the Add calls is the search order in
		/// Convert, so if two entries share a caption the earlier one is the one returned.
		/// </summary>
		public DateTimeFormatManager()
		{
			// Searched only when Convert is called with DateTimeType.Date.
			dateFormatList = new Collection<DateTimeDataProvider>();
			dateFormatList.Add(new DateTimeDataProvider(ScanMasterDesignerMessage.DynamicUIData_DateTImeFormatsCode_DMYY, MJJ.DynamicUIData_DateTImeFormats_DMYY));
			dateFormatList.Add(new DateTimeDataProvider(ScanMasterDesignerMessage.DynamicUIData_DateTImeFormatsCode_DMYY1, MJJ.DynamicUIData_DateTImeFormats_DMYY1));
			dateFormatList.Add(new DateTimeDataProvider(ScanMasterDesignerMessage.DynamicUIData_DateTImeFormatsCode_DMYYYY, MJJ.DynamicUIData_DateTImeFormats_DMYYYY));
			dateFormatList.Add(new DateTimeDataProvider(ScanMasterDesignerMessage.DynamicUIData_DateTImeFormatsCode_DMYYYY1, MJJ.DynamicUIData_DateTImeFormats_DMYYYY1));
			dateFormatList.Add(new DateTimeDataProvider(ScanMasterDesignerMessage.DynamicUIData_DateTImeFormatsCode_DDMMYY, MJJ.DynamicUIData_DateTImeFormats_DDMMYYYY));
			dateFormatList.Add(new DateTimeDataProvider(ScanMasterDesignerMessage.DynamicUIData_DateTImeFormatsCode_DDMMYY1, MJJ.DynamicUIData_DateTImeFormats_DDMMYY));
			dateFormatList.Add(new DateTimeDataProvider(ScanMasterDesignerMessage.DynamicUIData_DateTImeFormatsCode_DDMMYYYY, MJJ.DynamicUIData_DateTImeFormats_DDMMYY1));
			dateFormatList.Add(new DateTimeDataProvider(ScanMasterDesignerMessage.DynamicUIData_DateTImeFormatsCode_DDMMYYYY1, MJJ.DynamicUIData_DateTImeFormats_DDMMYYYY1));
			dateFormatList.Add(new DateTimeDataProvider(ScanMasterDesignerMessage.DynamicUIData_DateTImeFormatsCode_DDMMMYYYY, MJJ.DynamicUIData_DateTImeFormats_DDMMMYYYY));
			dateFormatList.Add(new DateTimeDataProvider(ScanMasterDesignerMessage.DynamicUIData_DateTImeFormatsCode_DDDDDDMMMYYYY, MJJ.DynamicUIData_DateTImeFormats_DDDDDDMMMYYYY));
			dateFormatList.Add(new DateTimeDataProvider(ScanMasterDesignerMessage.DynamicUIData_DateTImeFormatsCode_DDDDDDMMMMYYYY, MJJ.DynamicUIData_DateTImeFormats_DDDDDDMMMMYYYY));
			dateFormatList.Add(new DateTimeDataProvider(ScanMasterDesignerMessage.DynamicUIData_DateTImeFormatsCode_D, MJJ.DynamicUIData_DateTImeFormats_D));
			dateFormatList.Add(new DateTimeDataProvider(ScanMasterDesignerMessage.DynamicUIData_DateTImeFormatsCode_DD, MJJ.DynamicUIData_DateTImeFormats_DD));
			dateFormatList.Add(new DateTimeDataProvider(ScanMasterDesignerMessage.DynamicUIData_DateTImeFormatsCode_DDD, MJJ.DynamicUIData_DateTImeFormats_DDD));
			dateFormatList.Add(new DateTimeDataProvider(ScanMasterDesignerMessage.DynamicUIData_DateTImeFormatsCode_DDDD, MJJ.DynamicUIData_DateTImeFormats_DDDD));
			dateFormatList.Add(new DateTimeDataProvider(ScanMasterDesignerMessage.DynamicUIData_DateTImeFormatsCode_DOY, MJJ.DynamicUIData_DateTImeFormats_DOY));
			dateFormatList.Add(new DateTimeDataProvider(ScanMasterDesignerMessage.DynamicUIData_DateTImeFormatsCode_M, MJJ.DynamicUIData_DateTImeFormats_M));
			dateFormatList.Add(new DateTimeDataProvider(ScanMasterDesignerMessage.DynamicUIData_DateTImeFormatsCode_MM, MJJ.DynamicUIData_DateTImeFormats_MM));
			dateFormatList.Add(new DateTimeDataProvider(ScanMasterDesignerMessage.DynamicUIData_DateTImeFormatsCode_MMM, MJJ.DynamicUIData_DateTImeFormats_MMM));
			dateFormatList.Add(new DateTimeDataProvider(ScanMasterDesignerMessage.DynamicUIData_DateTImeFormatsCode_MMMM, MJJ.DynamicUIData_DateTImeFormats_MMMM));
			dateFormatList.Add(new DateTimeDataProvider(ScanMasterDesignerMessage.DynamicUIData_DateTImeFormatsCode_YY, MJJ.DynamicUIData_DateTImeFormats_YY));
			dateFormatList.Add(new DateTimeDataProvider(ScanMasterDesignerMessage.DynamicUIData_DateTImeFormatsCode_YYYY, MJJ.DynamicUIData_DateTImeFormats_YYYY));
			// Searched only for DateTimeType.Time; a code that appears only here yields
			// string.Empty when requested as a date.
			timeFormatList = new Collection<DateTimeDataProvider>();
			timeFormatList.Add(new DateTimeDataProvider(ScanMasterDesignerMessage.DynamicUIData_DateTImeFormatsCode_hhmmss, MJJ.DynamicUIData_DateTImeFormats_hhmmss));
			timeFormatList.Add(new DateTimeDataProvider(ScanMasterDesignerMessage.DynamicUIData_DateTImeFormatsCode_hhmmss1, MJJ.DynamicUIData_DateTImeFormats_hhmmss1));
			timeFormatList.Add(new DateTimeDataProvider(ScanMasterDesignerMessage.DynamicUIData_DateTImeFormatsCode_hms, MJJ.DynamicUIData_DateTImeFormats_hms));
			timeFormatList.Add(new DateTimeDataProvider(ScanMasterDesignerMessage.DynamicUIData_DateTImeFormatsCode_hms1, MJJ.DynamicUIData_DateTImeFormats_hms1));
			timeFormatList.Add(new DateTimeDataProvider(ScanMasterDesignerMessage.DynamicUIData_DateTImeFormatsCode_hm, MJJ.DynamicUIData_DateTImeFormats_hm));
			timeFormatList.Add(new DateTimeDataProvider(ScanMasterDesignerMessage.DynamicUIData_DateTImeFormatsCode_hm1, MJJ.DynamicUIData_DateTImeFormats_hm1));
			timeFormatList.Add(new DateTimeDataProvider(ScanMasterDesignerMessage.DynamicUIData_DateTImeFormatsCode_hhmm, MJJ.DynamicUIData_DateTImeFormats_hhmm));
			timeFormatList.Add(new DateTimeDataProvider(ScanMasterDesignerMessage.DynamicUIData_DateTImeFormatsCode_hhmm1, MJJ.DynamicUIData_DateTImeFormats_hhmm1));
			timeFormatList.Add(new DateTimeDataProvider(ScanMasterDesignerMessage.DynamicUIData_DateTImeFormatsCode_HHmm2, MJJ.DynamicUIData_DateTImeFormats_HHmm2));
			timeFormatList.Add(new DateTimeDataProvider(ScanMasterDesignerMessage.DynamicUIData_DateTImeFormatsCode_HHmm3, MJJ.DynamicUIData_DateTImeFormats_HHmm3));
			timeFormatList.Add(new DateTimeDataProvider(ScanMasterDesignerMessage.DynamicUIData_DateTImeFormatsCode_hmstt, MJJ.DynamicUIData_DateTImeFormats_hmstt));
			timeFormatList.Add(new DateTimeDataProvider(ScanMasterDesignerMessage.DynamicUIData_DateTImeFormatsCode_hhmmsstt, MJJ.DynamicUIData_DateTImeFormats_hhmmsstt));
			timeFormatList.Add(new DateTimeDataProvider(ScanMasterDesignerMessage.DynamicUIData_DateTImeFormatsCode_hhmmtt, MJJ.DynamicUIData_DateTImeFormats_hhmmtt));
			timeFormatList.Add(new DateTimeDataProvider(ScanMasterDesignerMessage.DynamicUIData_DateTImeFormatsCode_h, MJJ.DynamicUIData_DateTImeFormats_h));
			timeFormatList.Add(new DateTimeDataProvider(ScanMasterDesignerMessage.DynamicUIData_DateTImeFormatsCode_hh, MJJ.DynamicUIData_DateTImeFormats_hh));
			timeFormatList.Add(new DateTimeDataProvider(ScanMasterDesignerMessage.DynamicUIData_DateTImeFormatsCode_h1, MJJ.DynamicUIData_DateTImeFormats_H1));
			timeFormatList.Add(new DateTimeDataProvider(ScanMasterDesignerMessage.DynamicUIData_DateTImeFormatsCode_hh1, MJJ.DynamicUIData_DateTImeFormats_HH1));
			timeFormatList.Add(new DateTimeDataProvider(ScanMasterDesignerMessage.DynamicUIData_DateTImeFormatsCode_m2, MJJ.DynamicUIData_DateTImeFormats_m1));
			timeFormatList.Add(new DateTimeDataProvider(ScanMasterDesignerMessage.DynamicUIData_DateTImeFormatsCode_mm1, MJJ.DynamicUIData_DateTImeFormats_mm1));
			timeFormatList.Add(new DateTimeDataProvider(ScanMasterDesignerMessage.DynamicUIData_DateTImeFormatsCode_s, MJJ.DynamicUIData_DateTImeFormats_s));
			timeFormatList.Add(new DateTimeDataProvider(ScanMasterDesignerMessage.DynamicUIData_DateTImeFormatsCode_ss, MJJ.DynamicUIData_DateTImeFormats_ss));
			timeFormatList.Add(new DateTimeDataProvider(ScanMasterDesignerMessage.DynamicUIData_DateTImeFormatsCode_tt, MJJ.DynamicUIData_DateTImeFormats_tt));
		}

		#endregion

		#region Properties

		/// <summary>
		/// Returns the live collection rather than a copy, so items a caller adds or removes change
		/// what Convert finds.
		/// </summary>
		public Collection<DateTimeDataProvider> DateFormatList
		{
			get
			{
				try
				{
					return dateFormatList;
				}
				catch (Exception e)
				{
					var data = new object[1] { this };
					QPK.A(e, data);
					throw;
				}
			}
		}

		/// <summary>
		/// Like DateFormatList, this is the very collection Convert searches for time codes.
		/// </summary>
		public Collection<DateTimeDataProvider> TimeFormatList
		{
			get
			{
				try
				{
					return timeFormatList;
				}
				catch (Exception e)
				{
					var data = new object[1] { this };
					QPK.A(e, data);
					throw;
				}
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Matches code against captions with ==, so the comparison is ordinal and case-sensitive,
		/// and a null code matches only a provider whose caption is null. Example: a code equal to
		/// the caption of the third time entry, passed with DateTimeType.Time, returns that entry's
		/// description; the same code passed with DateTimeType.Date searches only the date table
		/// and returns string.Empty unless some date caption also equals it.
		/// </summary>
		public string Convert(string code, DateTimeType definition)
		{
			System.Collections.Generic.IEnumerator<DateTimeDataProvider> enumerator = null;
			DateTimeDataProvider item = default;
			string result = default;
			DateTimeDataProvider usedItem = default;
			try
			{
				// A hit returns from inside the loop; a miss falls through to the Time test, which
				// is false for a Date request, so control reaches the empty-string return.
				if (definition == DateTimeType.Date)
				{
					enumerator = dateFormatList.GetEnumerator();
					try
					{
						while (enumerator.MoveNext())
						{
							item = enumerator.Current;
							if (item.FormatCaption == code)
							{
								result = item.Description;
								return result;
							}
						}
					}
					finally
					{
						enumerator.Dispose();
					}
				}
				// A DateTimeType value other than Date or Time skips both loops and goes straight
				// to the empty-string return.
				if (definition == DateTimeType.Time)
				{
					enumerator = timeFormatList.GetEnumerator();
					try
					{
						while (enumerator.MoveNext())
						{
							usedItem = enumerator.Current;
							if (usedItem.FormatCaption == code)
							{
								result = usedItem.Description;
								return result;
							}
						}
					}
					finally
					{
						enumerator.Dispose();
					}
				}
				// string.Empty, not null, signals no match, so a caller cannot tell an unknown
				// code from an entry whose description is empty.
				return string.Empty;
			}
			catch (Exception e)
			{
				QPK.D(e, this, code, definition, enumerator, item, result, usedItem);
				throw;
			}
		}
		#endregion

		#region Fields

		/// <summary>
		/// Assigned only in the constructor and never null afterwards.
		/// </summary>
		private System.Collections.ObjectModel.Collection<ScanMaster.DateTimeDataProvider> dateFormatList;

		private System.Collections.ObjectModel.Collection<ScanMaster.DateTimeDataProvider> timeFormatList;
		#endregion
	}
}
