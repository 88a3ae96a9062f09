/*
 * Reads a file so that every buffer returned by Read comes back XORed with a 32-bit mask, one
 * 4-byte word at a time. The mask is given to the constructor and can be changed through XorMask
 * between reads. A caller can therefore read a leading part with one mask, then switch masks for
 * the data after it.
 */
using A;
using System;
using System.IO;

namespace ScanMaster.Svi
{
    public class AdvanceFileStream : FileStream
    {
        private int mask;

        public AdvanceFileStream(string path, FileMode mode, FileAccess access, int xorMask) : base(path, mode, access)
        {
            this.XorMask = xorMask;
        }

        public int XorMask
        {
            set
            {
                try
                {
                    this.mask = value;
                }
                catch (Exception exception)
                {
                    QPK.D(exception, this, value);
                    throw;
                }
            }
            get
            {
                try
                {
                    return this.mask;
                }
                catch (Exception exception)
                {
                    QPK.A(exception, this);
                    throw;
                }
            }
        }

        public override int Read(byte[] array, int offset, int count)
        {
            try
            {
                int num = base.Read(array, offset, count);
                this.ApplyMask(array);
                return num;
            }
            catch (Exception exception)
            {
                QPK.E(exception, this, array, offset, count);
                throw;
            }
        }

        /// <summary>
        /// Treats the array as 32-bit integers in machine byte order and XORs each one with the
        /// mask. With Length 10 only the first 8 bytes change and the last 2 are left as they are.
        /// A zero mask leaves the data unchanged.
        /// </summary>
        private unsafe void ApplyMask(byte[] byteArray)
        {
            fixed (byte* p = byteArray)
            {
                int* numPtr = (int*) p;
                for (int i = 0; i < (byteArray.Length / 4); i++)
                {
                    *(numPtr + i) ^= this.mask;
                }
            }
        }
    }
}
