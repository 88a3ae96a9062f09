/*
 * Collects 256-byte buffers from the members of a device-information set opened for a fixed class
 * GUID through SJE.A overloads. ReadLicenseDevices walks the set by index. It keeps members whose
 * first property bytes match a fixed prefix, that return a device ID, and that IsDeviceReady
 * accepts. For each kept member it calls ReadDeviceData with the same set and index, which returns
 * the buffer filled through the member's interface path, or null.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using Ixtador.Framework.Native;
using Microsoft.Win32.SafeHandles;

namespace A
{
	internal static class LicenseDeviceReader
	{
		/// <summary>
		/// Value the ID and status queries must return to count as success.
		/// </summary>
		private const uint CrSuccess = 0u;

		/// <summary>
		/// Passed as the buffer length on every property read into propertyBuffer.
		/// </summary>
		private const uint PropertyBufferSize = 16384u;

		private const uint DeviceIdBufferSize = 1024u;

		private const uint DeviceIdFlags = 22u;

		private const uint DeviceIdOffset = 0u;

		public static List<byte[]> ReadLicenseDevices()
		{
			// Stays empty when the set cannot be opened or no member passes every check.
			List<byte[]> list = new List<byte[]>();
			Guid guid;
			guid = new Guid("4d36e96b-e325-11ce-bfc1-08002be10318");
			// The handle is compared with -1 below; if it matches, nothing is enumerated and the
			// empty list is returned.
			IntPtr deviceInfoSet = SJE.A(ref guid, null, IntPtr.Zero, 2u);
			IntPtr invalidHandle = new IntPtr(-1);
			bool isValidSet = (deviceInfoSet != invalidHandle);
			if (isValidSet)
			{
				bool keepEnumerating = true;
				uint memberIndex = 0u;
				SJE.PJE deviceInfoData = default(SJE.PJE);
				// Both buffers are allocated once and reused, so each read overwrites the previous
				// member's bytes.
				byte[] deviceIdBuffer = new byte[DeviceIdBufferSize];
				byte[] propertyBuffer = new byte[PropertyBufferSize];
				while (keepEnumerating)
				{
					// The size field is set from the marshalled struct size before every call,
					// because the same struct is passed by ref on each pass.
					deviceInfoData.A = (uint)Marshal.SizeOf<SJE.PJE>(deviceInfoData);
					// A false return for the current index ends the loop through the break below.
					bool enumerationEnded = !SJE.A(deviceInfoSet, memberIndex, ref deviceInfoData);
					if (enumerationEnded)
					{
						break;
					}
					uint requiredSize = 0u;
					// Property 1 must read successfully and start with the bytes 67, 118, 105; any
					// other member is skipped but still advances the index.
					bool isMatchingDevice = SJE.A(deviceInfoSet, ref deviceInfoData, 1u, out requiredSize, propertyBuffer, PropertyBufferSize, out requiredSize) && propertyBuffer[0] == 67 && propertyBuffer[1] == 118 && propertyBuffer[2] == 105;
					if (isMatchingDevice)
					{
						// The ID read must return CrSuccess (0) for the member to be checked
						// further.
						bool hasDeviceId = (ulong)SJE.A(deviceInfoData.B, deviceIdBuffer, (int)DeviceIdOffset, (int)DeviceIdFlags) == CrSuccess;
						if (hasDeviceId)
						{
							bool propertyRead = SJE.A(deviceInfoSet, ref deviceInfoData, 12u, out requiredSize, propertyBuffer, PropertyBufferSize, out requiredSize);
							bool isReady = IsDeviceReady(deviceInfoData);
							if (isReady)
							{
								// The same memberIndex is passed on, so ReadDeviceData looks up
								// the interface at the position of the enumerated member; a null
								// result is not added.
								byte[] deviceData = ReadDeviceData(deviceInfoSet, memberIndex);
								bool hasData = deviceData != null;
								if (hasData)
								{
									list.Add(deviceData);
								}
							}
						}
					}
					// Advances for skipped members too, so every member is visited in index order.
					memberIndex += 1u;
				}
				// Releases the set once, after the loop, only when it was opened.
				SJE.A(deviceInfoSet);
			}
			return list;
		}

		/// <summary>
		/// Returns false if the device status query fails, or if the status is 1186 or 1146. It
		/// also returns false if the parent lookup and the parent status query both succeed and the
		/// parent's status is 15. In every other case, including a failed parent lookup, it returns
		/// true.
		/// </summary>
		public static bool IsDeviceReady(SJE.PJE deviceInfoData)
		{
			bool result = true;
			uint status;
			uint problem;
			bool statusFailed = SJE.A(out status, out problem, deviceInfoData.B, 23u) != CrSuccess;
			if (statusFailed)
			{
				result = false;
			}
			else
			{
				bool hasBlockingStatus = status == 1186u || status == 1146u;
				if (hasBlockingStatus)
				{
					result = false;
				}
				else
				{
					uint parent;
					// The && chain queries the parent's status only after the parent lookup
					// succeeds, and overwrites status with the parent's value.
					bool parentBlocked = SJE.A(out parent, deviceInfoData.B, 43u) == CrSuccess && SJE.A(out status, out problem, parent, 44u) == CrSuccess && status == 15u;
					if (parentBlocked)
					{
						result = false;
					}
				}
			}
			return result;
		}

		public static byte[] ReadDeviceData(IntPtr deviceInfoSet, uint memberIndex)
		{
			// The returned array is always 256 bytes long, whatever count the call reports in
			// bytesReturned.
			byte[] array = new byte[256];
			SJE.QJE interfaceData = default(SJE.QJE);
			interfaceData.A = Marshal.SizeOf<SJE.QJE>(interfaceData);
			Guid guid = new Guid("4d36e96b-e325-11ce-bfc1-08002be10318");
			uint bytesReturned = 0u;
			// Looks up the interface for the same class GUID at memberIndex; if none is found the
			// method returns null.
			bool interfaceFound = SJE.A(deviceInfoSet, IntPtr.Zero, ref guid, memberIndex, ref interfaceData);
			if (interfaceFound)
			{
				uint requiredSize = 0u;
				SJE.RJE detailData = default(SJE.RJE);
				int detailSize;
				// The detail struct's size field is 8 in a 64-bit process and 6 in a 32-bit one,
				// chosen by IntPtr.Size.
				if (IntPtr.Size != 4)
				{
					detailSize = 8;
				}
				else
				{
					detailSize = 6;
				}
				detailData.A = (uint)detailSize;
				// The first call passes no buffer and zero length to obtain requiredSize, which
				// the second call then receives as the buffer size.
				bool sizeQueried = SJE.A(deviceInfoSet, ref interfaceData, IntPtr.Zero, 0u, out requiredSize, IntPtr.Zero);
				bool detailRead = SJE.A(deviceInfoSet, ref interfaceData, ref detailData, requiredSize, out requiredSize, IntPtr.Zero);
				if (detailRead)
				{
					// Opens the path held in detailData.pq, requesting read/write access with no
					// sharing.
					SafeFileHandle safeFileHandle = SJE.A(detailData.pq, FileAccess.ReadWrite, FileShare.None, IntPtr.Zero, FileMode.Open, EFileAttributes.Normal, IntPtr.Zero);
					bool handleChecked = SJE.A(safeFileHandle);
					uint inputValue = 256u;
					// inputValue (256) is passed by ref with input length 16, and the output goes
					// into the 256-byte array. The buffer is returned only if this call succeeds
					// and the following handle check returns false.
					bool dataRead = SJE.A(safeFileHandle, 360032u, ref inputValue, 16u, array, 256u, ref bytesReturned, IntPtr.Zero) && !SJE.A(safeFileHandle);
					if (dataRead)
					{
						return array;
					}
					bool released = SJE.A(detailData.pq);
				}
			}
			return null;
		}
	}
}
