/*
 * Builds native serialization instances from managed serial-number settings and declares the
 * P/Invoke entry points of the library that holds them. AddSerializationVariable is the entry
 * point. It removes any native instance the settings already hold and creates a new handle. It
 * then walks the item list in order and sends each item, chosen by its SerialItemType, to a native
 * Add call. Number and text items are copied into structs marshalled into unmanaged memory by the
 * Get...Pointer helpers; date and time items instead pass increments and an ANSI format string,
 * and user-name and new-line items pass only the handle. The new handle is stored back on the
 * settings and returned, while SetCurrentUser separately sends the logged-in user's name through a
 * call that takes no handle.
 */
using A;
using ScanMasterDesigner.Framework.UsersAndGroups;
using System;
using System.Runtime.InteropServices;

namespace ScanMaster.SerialNumber
{
    public static class SerialNumberNativeMethods
    {
        /// <summary>
        /// Every import names this library, which the runtime loads on the first call to any
        /// extern, so a missing or unloadable DLL surfaces as an exception at that call rather than
        /// at startup.
        /// </summary>
        private   const string serializationEngineDllName = "SerializationEngine.dll";
        
        /// <summary>
        /// All imports use the cdecl convention, so the native exports must match it. The handle
        /// returned here is the one every handle-taking call below expects.
        /// </summary>
        [DllImport(serializationEngineDllName, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        public static extern IntPtr CreateSerializationInstance();

        /// <summary>
        /// Releases a handle from CreateSerializationInstance; AddSerializationVariable calls it on
        /// the settings' old handle before creating a replacement.
        /// </summary>
        [DllImport(serializationEngineDllName, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        public static extern void RemoveSerializationInstance(IntPtr handle);

        /// <summary>
        /// Receives a pointer to the NumberSerialItemInfo block built by
        /// GetNumberSerialItemTypePointer.
        /// </summary>
        [DllImport(serializationEngineDllName, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        public static extern void AddSerialNumber(IntPtr handle, IntPtr serialNumberInfo);

        /// <summary>
        /// Receives a pointer to the FixedLengthSerialItemInfo block built by
        /// GetTextSerialItemTypePointer.
        /// </summary>
        [DllImport(serializationEngineDllName, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        public static extern void AddFixedLengthText(IntPtr handle, IntPtr fixedLengthTextInfo);

        [DllImport(serializationEngineDllName, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        public static extern void AddFixedLengthNewLine(IntPtr handle);

        /// <summary>
        /// Takes a pointer to a DateSerialItemInfo block, the layout GetDateSerialItemTypePointer
        /// produces.
        /// </summary>
        [DllImport(serializationEngineDllName, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        public static extern void AddDateCode(IntPtr handle, IntPtr dateCodeInfo);

        [DllImport(serializationEngineDllName, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        public static extern void AddTimeCode(IntPtr handle, IntPtr timeCodeInfo);

        /// <summary>
        /// The return value has no MarshalAs, so it is read as a 4-byte Win32 BOOL, the P/Invoke
        /// default for bool.
        /// </summary>
        [DllImport(serializationEngineDllName, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        public static extern bool CreateNextState(IntPtr handle);

        /// <summary>
        /// ignoreControlChars is marshalled explicitly as a 4-byte BOOL. The result is a raw
        /// pointer that the caller must convert itself.
        /// </summary>
        [DllImport(serializationEngineDllName, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        public static extern IntPtr GetState(IntPtr handle, [MarshalAs(UnmanagedType.Bool)] bool ignoreControlChars);

        /// <summary>
        /// Takes no handle, so the name is not tied to any one instance; SetCurrentUser passes a
        /// UTF-16 string here.
        /// </summary>
        [DllImport(serializationEngineDllName, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        public static extern void SetUserName(IntPtr userName);

        /// <summary>
        /// Passes no name data, only the handle; the only name input in this class is SetUserName.
        /// </summary>
        [DllImport(serializationEngineDllName, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        public static extern void AddFixedLengthUserName(IntPtr handle);

        /// <summary>
        /// Increments come smallest unit first (second, minute, hour), and codeFormat is the ANSI
        /// string pointer made in AddSerialNumberItemToCurrenState.
        /// </summary>
        [DllImport(serializationEngineDllName, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        public static extern void AddCurrentTime(IntPtr handle, int secondIncrement, int minuteIncrement, int hourIncrement, IntPtr codeFormat);

        /// <summary>
        /// Same pattern as AddCurrentTime, in the order day, week, month, year; at most one
        /// increment is non-zero when called from this class.
        /// </summary>
        [DllImport(serializationEngineDllName, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        public static extern void AddCurrentDate(IntPtr handle, int dayIncrement, int weekIncrement, int monthIncrement, int yearIncrement, IntPtr codeFormat);

        [DllImport(serializationEngineDllName, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        public static extern void ResetState(IntPtr handle);

        [DllImport(serializationEngineDllName, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        public static extern void ReleaseState(IntPtr handle);

        [DllImport(serializationEngineDllName, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        public static extern void HoldState(IntPtr handle);

        /// <summary>
        /// Turns a reset-time setting into an unmanaged SerialNumberResetTime block, or returns
        /// IntPtr.Zero when the reset is disabled, so a null pointer in the number struct means "no
        /// reset". Only the time of day is kept; the date part of ResetTime is discarded.
        /// </summary>
        static IntPtr GetSerialNumberResetTimeHandler(ScanMaster.Data.SerialNumber.ResetNumberInfo numberResetTime)
        {
            IntPtr resetTimePointer = default;
            SerialNumberResetTime resetTime = default;
            int hour = default;
            int minute = default;
            int second = default;
            DateTime resetDateTime = default;

            try
            {
                resetTimePointer = IntPtr.Zero;

                // Returning before any allocation means every block that does get allocated has
                // IsEnabled set to true.
                if (numberResetTime.IsEnabled == false)
                {
                    return resetTimePointer;
                }

                resetTime = new SerialNumberResetTime();
                resetTime.IsEnabled = numberResetTime.IsEnabled;

                resetDateTime = numberResetTime.ResetTime;
                hour = resetDateTime.Hour;
                minute = resetDateTime.Minute;
                second = resetDateTime.Second;
                // At is seconds since midnight, so 14:30:15 gives 14*3600 + 30*60 + 15 = 52215,
                // and every value falls in 0..86399.
                resetTime.At = (hour * 3600) + (minute * 60) + second;

                // SizeOf measures the unmanaged layout, which can differ from the managed size.
                // Passing false to StructureToPtr skips freeing the old contents, as it must for a
                // freshly allocated, uninitialised block.
                resetTimePointer = Marshal.AllocHGlobal(Marshal.SizeOf(resetTime));
                Marshal.StructureToPtr(resetTime, resetTimePointer, false);
                return resetTimePointer;
            }
            catch (Exception ex)
            {
                // The exception and the locals go to QPK.D, and the bare throw then rethrows with
                // the original stack trace.
                QPK.D(ex, numberResetTime, resetTimePointer, resetTime, hour, minute, second, resetDateTime);
                throw;
            }
        }

        /// <summary>
        /// Copies a number item's settings into a NumberSerialItemInfo tagged SERIAL_NUMBER and
        /// marshals it into a new unmanaged block for AddSerialNumber. Each of the three reset
        /// settings is first turned into its own block, or zero, and the struct stores those
        /// pointers, so the native side receives pointers to the reset structs rather than inline
        /// copies.
        /// </summary>
        static IntPtr GetNumberSerialItemTypePointer(ScanMaster.Data.SerialNumber.NumberSerialItemData numberData)
        {
            NumberSerialItemInfo serialNumber = default;
            string filterText = default;

            IntPtr serialNumberPointer = default;
            IntPtr resetTime_2 = default;
            IntPtr resetTime_3 = default;

            try
            {
                serialNumber = new NumberSerialItemInfo();
                serialNumber.SerializationType = SerialInfoType.SERIAL_NUMBER;
                serialNumber.CurrentNumber = numberData.CurrentNumber;
                serialNumber.EndNumber = numberData.EndNumber;

                filterText = numberData.FilterText;
                // FilterText stays at its default unless the text is non-empty and its length is
                // greater than the value of ROK.A(45567); shorter text is dropped without any
                // error.
                if (string.IsNullOrEmpty(filterText) == false)
                {
                    int dataLength = filterText.Length;
                    if (dataLength > ROK.A(45567))
                    {
                        serialNumber.FilterText = filterText;
                    }
                }

                serialNumber.FixedLength = numberData.FixedLength;
                serialNumber.Increment = numberData.Increment;
                serialNumber.IsCurrentNumberEnabled = numberData.IsCurrentNumberEnabled;
                serialNumber.IsEndNumberEnabled = numberData.IsEndNumberEnabled;
                serialNumber.IsRemoveLeadingZero = numberData.IsRemoveLeadingZero;
                serialNumber.NumarelRepresentation = numberData.NumarelRepresentation;
                serialNumber.RepeatCount = numberData.RepeatCount;

                // The local reused for all three reset settings holds a ResetNumberInfo, not a
                // pointer. Each call allocates its own block, so enabled resets never share
                // memory.
                var resetTimePointer1 = numberData.ResetTime1;
                serialNumber.ResetTime_1 = SerialNumberNativeMethods.GetSerialNumberResetTimeHandler(resetTimePointer1);

                resetTimePointer1 = numberData.ResetTime2;
                resetTime_2 = SerialNumberNativeMethods.GetSerialNumberResetTimeHandler(resetTimePointer1);
                serialNumber.ResetTime_2 = resetTime_2;

                resetTimePointer1 = numberData.ResetTime3;
                resetTime_3 = SerialNumberNativeMethods.GetSerialNumberResetTimeHandler(resetTimePointer1);
                serialNumber.ResetTime_3 = resetTime_3;
                serialNumber.StartNumber = numberData.StartNumber;

                // The generic SizeOf overload gives the unmanaged size of the filled struct, used
                // for the allocation below.
                var size = Marshal.SizeOf<NumberSerialItemInfo>(serialNumber);
                IntPtr dataPointer = Marshal.AllocHGlobal(size);
                serialNumberPointer = dataPointer;
                Marshal.StructureToPtr(serialNumber, serialNumberPointer, false);
                return serialNumberPointer;
            }
            catch (Exception exception)
            {
                QPK.E(exception, numberData, serialNumber, filterText, serialNumberPointer);
                throw;
            }
        }

        /// <summary>
        /// Wraps the text in a FixedLengthSerialItemInfo tagged FIXED_LENGTH_TEXT. How the string
        /// field is laid out in unmanaged memory is decided by that struct's own marshalling
        /// attributes.
        /// </summary>
        private static IntPtr GetTextSerialItemTypePointer(ScanMaster.Data.SerialNumber.TextSerialItemData textData)
        {
            IntPtr text = default;
            try
            {
                FixedLengthSerialItemInfo item = new FixedLengthSerialItemInfo();
                item.SerializationType = SerialInfoType.FIXED_LENGTH_TEXT;
                item.Text = textData.Text;
                text = Marshal.AllocHGlobal(Marshal.SizeOf(item));
                Marshal.StructureToPtr(item, text, false);
                return text;
            }
            catch (Exception exception)
            {
                QPK.D(exception, textData, text);
                throw;
            }
        }

        /// <summary>
        /// Builds a DateSerialItemInfo tagged DATE_CODE with the fixed day, month, year and format,
        /// plus one increment field chosen by ModifyStyle; the other increment fields keep their
        /// defaults.
        /// </summary>
        private static IntPtr GetDateSerialItemTypePointer(ScanMaster.Data.SerialNumber.DateSerialItemData dateData)
        {
            DateSerialItemInfo item = default;
            IntPtr date = default;
            ScanMaster.Data.SerialNumber.DateCodeModifyStyle style = default;
            try
            {
                item = new DateSerialItemInfo();
                item.SerializationType = SerialInfoType.DATE_CODE;
                item.Day = dateData.Day;
                item.Month = dateData.Month;
                item.Year = dateData.Year;
                item.CodeFormat = dateData.CodeFormat;

                style = dateData.ModifyStyle;
                // For example, Month with Increment 3 sets only MonthIncrement = 3. A style
                // outside the four listed cases sets no increment at all.
                switch (style)
                {
                    case ScanMaster.Data.SerialNumber.DateCodeModifyStyle.Day:
                        item.DayIncrement = dateData.Increment;
                        break;
                    case ScanMaster.Data.SerialNumber.DateCodeModifyStyle.Week:
                        item.WeekIncrement = dateData.Increment;
                        break;
                    case ScanMaster.Data.SerialNumber.DateCodeModifyStyle.Month:
                        item.MonthIncrement = dateData.Increment;
                        break;
                    case ScanMaster.Data.SerialNumber.DateCodeModifyStyle.Year:
                        item.YearIncrement = dateData.Increment;
                        break;
                    default:
                        break;
                }

                date = Marshal.AllocHGlobal(Marshal.SizeOf(item));
                Marshal.StructureToPtr(item, date, false);
                return date;
            }
            catch (Exception ex)
            {
                QPK.E(ex, dateData, item, date, style);
                throw;
            }
        }

        /// <summary>
        /// Same pattern as the date builder for TIME_CODE: fixed hour, minute, second and format,
        /// plus one increment chosen by ModifyStyle.
        /// </summary>
        private static IntPtr GetTimeSerialItemTypePointer(ScanMaster.Data.SerialNumber.TimeSerialItemData timeData)
        {
            TimeSerialItemInfo item = default;
            IntPtr time = default;
            ScanMaster.Data.SerialNumber.TimeCodeModifyStyle style = default;
            try
            {
                item = new TimeSerialItemInfo();
                item.SerializationType = SerialInfoType.TIME_CODE;
                item.Hour = timeData.Hour;
                item.Minute = timeData.Minute;
                item.Second = timeData.Second;
                item.CodeFormat = timeData.CodeFormat;

                style = timeData.ModifyStyle;
                // For example, Minute with Increment 15 sets only MinuteIncrement = 15; any
                // unlisted style leaves all increments at their defaults.
                switch (style)
                {
                    case ScanMaster.Data.SerialNumber.TimeCodeModifyStyle.Second:
                        item.SecondIncrement = timeData.Increment;
                        break;
                    case ScanMaster.Data.SerialNumber.TimeCodeModifyStyle.Minute:
                        item.MinuteIncrement = timeData.Increment;
                        break;
                    case ScanMaster.Data.SerialNumber.TimeCodeModifyStyle.Hour:
                        item.HourIncrement = timeData.Increment;
                        break;
                    default:
                        break;
                }

                time = Marshal.AllocHGlobal(Marshal.SizeOf(item));
                Marshal.StructureToPtr(item, time, false);
                return time;
            }
            catch (Exception ex)
            {
                QPK.E(ex, timeData, item, time, style);
                throw;
            }
        }

        /// <summary>
        /// Adds one item to the native instance behind handle, choosing the native call from
        /// SerialItemType. Each cast assumes the runtime type matches that tag, and a mismatch
        /// throws InvalidCastException, which the catch rethrows. Tags not listed fall to default
        /// and add nothing, so those items are left out of the instance without any error.
        /// </summary>
        private static void AddSerialNumberItemToCurrenState(IntPtr handle, ScanMaster.Data.SerialNumber.SerialItemData item)
        {
            IntPtr itemPointer = default;
            ScanMaster.Data.SerialNumber.DateSerialItemData data = default;
            IntPtr allocHGlobalStringPointer = default;
            int day = default; int week = default; int month = default; int year = default;

            ScanMaster.Data.SerialNumber.TimeSerialItemData time = default;
            IntPtr allocHGlobaltime = default;
            int second = default; int minute = default; int hour = default;

            ScanMaster.Data.SerialNumber.SerialItemDataStyle type = default;
            ScanMaster.Data.SerialNumber.DateCodeModifyStyle timeModifyStyle = default;
            ScanMaster.Data.SerialNumber.TimeCodeModifyStyle dateModifyStyle = default;

            try
            {
                itemPointer = IntPtr.Zero;
                type = item.SerialItemType;
                switch (type)
                {
                    case ScanMaster.Data.SerialNumber.SerialItemDataStyle.FixedText:
                        {
                            itemPointer = SerialNumberNativeMethods.GetTextSerialItemTypePointer((ScanMaster.Data.SerialNumber.TextSerialItemData)item);
                            AddFixedLengthText(handle, itemPointer);
                            break;
                        }
                    // UserName and NewLine items carry no data of their own; only the handle
                    // crosses to the native side.
                    case ScanMaster.Data.SerialNumber.SerialItemDataStyle.UserName:
                        {
                            AddFixedLengthUserName(handle);
                            break;
                        }
                    case ScanMaster.Data.SerialNumber.SerialItemDataStyle.NewLine:
                        {
                            AddFixedLengthNewLine(handle);
                            break;
                        }
                    case ScanMaster.Data.SerialNumber.SerialItemDataStyle.SerialNumeber:
                        {
                            itemPointer = SerialNumberNativeMethods.GetNumberSerialItemTypePointer((ScanMaster.Data.SerialNumber.NumberSerialItemData)item);
                            AddSerialNumber(handle, itemPointer);
                            break;
                        }
                    // Date codes are not sent as a DateSerialItemInfo here. Only the chosen
                    // increment and the format string reach AddCurrentDate, so the item's Day,
                    // Month and Year are not passed.
                    case ScanMaster.Data.SerialNumber.SerialItemDataStyle.DateCode:
                        {
                            data = (ScanMaster.Data.SerialNumber.DateSerialItemData)item;
                            // The format is copied into unmanaged memory as ANSI, one byte per
                            // character in the system code page, unlike the UTF-16 user name in
                            // SetCurrentUser.
                            allocHGlobalStringPointer = Marshal.StringToHGlobalAnsi(data.CodeFormat);
                            // The increments are zeroed for each item so that only the selected
                            // unit is non-zero; for example, Week with Increment 2 calls
                            // AddCurrentDate(handle, 0, 2, 0, 0, format).
                            day = 0;
                            week = 0;
                            month = 0;
                            year = 0;

                            timeModifyStyle = data.ModifyStyle;
                            switch (timeModifyStyle)
                            {
                                case ScanMaster.Data.SerialNumber.DateCodeModifyStyle.Day:
                                    day = data.Increment;
                                    break;
                                case ScanMaster.Data.SerialNumber.DateCodeModifyStyle.Week:
                                    week = data.Increment;
                                    break;
                                case ScanMaster.Data.SerialNumber.DateCodeModifyStyle.Month:
                                    month = data.Increment;
                                    break;
                                case ScanMaster.Data.SerialNumber.DateCodeModifyStyle.Year:
                                    year = data.Increment;
                                    break;
                                default:
                                    break;
                            }

                            AddCurrentDate(handle, day, week, month, year, allocHGlobalStringPointer);
                            break;
                        }
                    case ScanMaster.Data.SerialNumber.SerialItemDataStyle.TimeCode:
                        {
                            time = (ScanMaster.Data.SerialNumber.TimeSerialItemData)item;
                            allocHGlobaltime = Marshal.StringToHGlobalAnsi(time.CodeFormat);
                            // Same zeroing as the date case; for example, Hour with Increment 1
                            // calls AddCurrentTime(handle, 0, 0, 1, format).
                            second = 0;
                            minute = 0;
                            hour = 0;

                            dateModifyStyle = time.ModifyStyle;
                            switch (dateModifyStyle)
                            {
                                case ScanMaster.Data.SerialNumber.TimeCodeModifyStyle.Second:
                                    second = time.Increment;
                                    break;
                                case ScanMaster.Data.SerialNumber.TimeCodeModifyStyle.Minute:
                                    minute = time.Increment;
                                    break;
                                case ScanMaster.Data.SerialNumber.TimeCodeModifyStyle.Hour:
                                    hour = time.Increment;
                                    break;
                                default:
                                    break;
                            }

                            AddCurrentTime(handle, second, minute, hour, allocHGlobaltime);
                            break;
                        }
                    default:
                        {
                            break;
                        }
                }
            }
            catch (Exception exception)
            {
                // Every local, including the pointers and increments set before the failure, is
                // passed with the exception ahead of the rethrow.
                QPK.A(exception, new object[]
                {
                    handle,
                    item,
                    itemPointer,
                    data,
                    allocHGlobalStringPointer,
                    day,
                    week,
                    month,
                    year,
                    time,
                    allocHGlobaltime,
                    second,
                    minute,
                    hour,
                    type,
                    timeModifyStyle,
                    dateModifyStyle
                });

                throw;
            }
        }

        /// <summary>
        /// Rebuilds the native instance for one settings object and returns its handle. Null
        /// settings return IntPtr.Zero without any call into the library. The old handle is removed
        /// before the new one is created, and the new handle is stored only after every item has
        /// been added. If an item throws, the rethrow skips SetSerializationVariableHandler, so the
        /// new handle is neither stored nor returned.
        /// </summary>
        public static IntPtr AddSerializationVariable(ScanMaster.Data.SerialNumber.SerialNumberVariableSettings serializationVariable)
        {
            IntPtr newSerializationHandler = default;
            int itemCount = 0;
            try
            {
                newSerializationHandler = IntPtr.Zero;
                if (serializationVariable is null)
                {
                    return newSerializationHandler;
                }

                // The check means a settings object that has never had an instance does not pass a
                // handle to RemoveSerializationInstance.
                if (serializationVariable.IsVariableHandlerAvaiable)
                {
                    SerialNumberNativeMethods.RemoveSerializationInstance(serializationVariable.VariableHandler);
                }
                newSerializationHandler = SerialNumberNativeMethods.CreateSerializationInstance();

                itemCount = 0;
                // Items are sent in list order, one AddSerialNumberItemToCurrenState call each,
                // and an empty list yields a handle with no items.
                while (itemCount < serializationVariable.SerializationItemList.Count)
                {
                    SerialNumberNativeMethods.AddSerialNumberItemToCurrenState(newSerializationHandler, serializationVariable.SerializationItemList[itemCount]);
                    ++itemCount;
                }
                // The settings now refer to the new handle, which a later call to this method will
                // remove before building another.
                serializationVariable.SetSerializationVariableHandler(newSerializationHandler);
                return newSerializationHandler;
            }
            catch (Exception exception)
            {
                QPK.B(exception, serializationVariable, newSerializationHandler, itemCount);
                throw;
            }
        }

        /// <summary>
        /// Sends the current user's name to the library as a UTF-16 copy made by
        /// StringToHGlobalUni. With no current user, or a null or empty name, SetUserName is not
        /// called and no name is sent.
        /// </summary>
        public static void SetCurrentUser()
        {
            string userName = default;
            try
            {
                userName = string.Empty;
                if (UserManager.CurrentUser != null)
                {
                    userName = UserManager.CurrentUser.UserName;
                    if (!string.IsNullOrEmpty(userName))
                    {
                        SerialNumberNativeMethods.SetUserName(Marshal.StringToHGlobalUni(userName));
                    }
                }
            }
            catch (Exception ex)
            {
                // The user name read so far is passed with the exception, which is then rethrown
                // unchanged.
                QPK.A(ex, userName);
                throw;
            }
        }
    }
}
