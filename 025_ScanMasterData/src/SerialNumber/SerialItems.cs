/*
 * Enums for serial items: each item's data style, the number system used for digits, and the
 * modify styles for time codes and date codes.
 */
using Ixtador.Framework;
using ScanMaster.Data.Project;
using System;

namespace ScanMaster.Data.SerialNumber
{
    public enum SerialItemDataStyle
    {
        FixedText = 0,
        UserName = 1,
        NewLine = 2,
        SerialNumeber = 3,
        DateCode = 4,
        TimeCode = 5,
        /// <summary>
        /// None is 6, the last value, rather than zero.
        /// </summary>
        None = 6
    }

    public enum NumberSystemStyle
    {
        Decimal = 0,
        Hexadecimal_Lowercase = 1,
        Hexadecimal_Uppercase = 2,
    }

    public enum TimeCodeModifyStyle
    {
        Second = 0,
        Minute = 1,
        Hour = 2,
        RevertToMidnight = 3,
    }

    public enum DateCodeModifyStyle
    {
        Day = 0,
        Week = 1,
        Month = 2,
        Year = 3,
    }
}
