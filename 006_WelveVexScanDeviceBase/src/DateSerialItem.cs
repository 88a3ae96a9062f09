/*
 * Describes a date serial item: either the current date, chosen by the parameterless constructor,
 * or a fixed day, month and year, together with day, week, month and year increments and a
 * CodeFormat string. Its style is always reported as DateCode.
 */
using WelveVex.ScanDevice.Base;

namespace WelveVex.ScanDevice.Base
{
    public class DateSerialItem : SerialItem
    {
        [SmapiCppIncluded]
        public string CodeFormat { get; set; }

        [SmapiCppIncluded]
        public int Day { get; set; }

        [SmapiCppIncluded]
        public int Month { get; set; }

        [SmapiCppIncluded]
        public int Year { get; set; }

        [SmapiCppIncluded]
        public int IncrementDays { get; set; }

        [SmapiCppIncluded]
        public int IncrementMonths { get; set; }

        [SmapiCppIncluded]
        public int IncrementYears { get; set; }

        [SmapiCppIncluded]
        public int IncrementWeeks { get; set; }

        [SmapiCppIncluded]
        public bool UseCurrentDate { get; set; }

        [SmapiCppIgnored]
        public override SerialItemStyle SerialItemType
        {
            get
            {
                return SerialItemStyle.DateCode;
            }
        }

        /// <summary>
        /// A new item built without a date uses the current date, and Day, Month and Year stay at
        /// 0.
        /// </summary>
        public DateSerialItem()
        {
            this.UseCurrentDate = true;
        }

        public DateSerialItem(int day, int month, int year)
        {
            this.UseCurrentDate = false;
            this.Day = day;
            this.Month = month;
            this.Year = year;
        }

        /// <summary>
        /// Each Adjust method assigns its increment rather than adding to it, so AdjustYear(2)
        /// followed by AdjustYear(3) leaves IncrementYears at 3.
        /// </summary>
        [SmapiCppIncluded]
        public void AdjustYear(int numberOfYears)
        {
            IncrementYears = numberOfYears;
        }

        [SmapiCppIncluded]
        public void AdjustMonth(int numberOfMonths)
        {
            IncrementMonths = numberOfMonths;
        }

        [SmapiCppIncluded]
        public void AdjustDay(int numberOfDays)
        {
            IncrementDays = numberOfDays;
        }

        [SmapiCppIncluded]
        public void AdjustWeek(int numberOfWeeks)
        {
            IncrementWeeks = numberOfWeeks;
        }
    }
}
