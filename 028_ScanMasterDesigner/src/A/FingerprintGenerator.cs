/*
 * Builds an 8-byte value by splitting a fresh random 31-bit number and a caller-supplied check
 * number into two 16-bit parts each, using mask and shift, and XOR-mixing them with two fixed
 * 16-bit values. Callers reach it through a delegate set in the static constructor, or by
 * reflection through FingerprintRoutineMethod.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Security.Cryptography;

namespace A
{
	internal static class FingerprintGenerator
	{
		private delegate byte[] FingerprintRoutine(int checkNumber);

		/// <summary>
		/// Assigned once in the static constructor, before any call through
		/// GenerateScanMasterFingerprintRoutine.
		/// </summary>
		private static FingerprintRoutine routine;

		public static MethodInfo FingerprintRoutineMethod
		{
			get
			{
				try
				{
					return typeof(FingerprintGenerator).GetMethod(CAL.A(20427), (BindingFlags)DAL.A(4528));
				}
				catch (Exception ex)
				{
					CBL.C(ex);
					throw;
				}
			}
		}

		static FingerprintGenerator()
		{
			routine = CreateFingerprint;
		}

		private static byte[] GenerateScanMasterFingerprintRoutine(int checkNumber)
		{
			try
			{
				return routine(checkNumber);
			}
			catch (Exception ex)
			{
				CBL.A(ex, checkNumber);
				throw;
			}
		}

		private static byte[] CreateFingerprint(int checkNumber)
		{
			// Declared outside the try so the catch can pass them to CBL.D, and any not yet
			// assigned are still zero.
			ushort value = default(ushort);
			ushort value2 = default(ushort);
			ushort value3 = default(ushort);
			ushort value4 = default(ushort);
			ushort value5 = default(ushort);
			ushort value6 = default(ushort);
			try
			{
				byte[] randomBytes = new byte[4];
				using (RandomNumberGenerator generator = RandomNumberGenerator.Create())
				{
					generator.GetBytes(randomBytes);
				}
				// Masking with int.MaxValue clears the sign bit, so num is in 0..2147483647. For
				// bytes FF FF FF FF, ToInt32 gives -1 and num becomes 2147483647.
				int num = BitConverter.ToInt32(randomBytes, 0) & int.MaxValue;
				value = (ushort)DAL.A(4532);
				value2 = (ushort)DAL.A(4536);
				value3 = (ushort)((num & (uint)DAL.A(4540)) >> DAL.A(4544));
				value4 = (ushort)(num & DAL.A(4548));
				value5 = (ushort)((checkNumber & (uint)DAL.A(4552)) >> DAL.A(4556));
				value6 = (ushort)(checkNumber & DAL.A(4560));
				List<byte> list = new List<byte>();
				// The four words come out in BitConverter's platform byte order. Because num is
				// redrawn on every call, the same checkNumber gives a different result each time.
				list.AddRange(BitConverter.GetBytes((ushort)(value3 ^ value)));
				list.AddRange(BitConverter.GetBytes((ushort)(value3 ^ value4 ^ value2)));
				list.AddRange(BitConverter.GetBytes((ushort)(value4 ^ value5 ^ value)));
				list.AddRange(BitConverter.GetBytes((ushort)(value4 ^ value6 ^ value2)));
				return list.ToArray();
			}
			catch (Exception ex)
			{
				CBL.D(ex, checkNumber, value, value2, value3, value4, value5, value6);
				throw;
			}
		}
	}
}
