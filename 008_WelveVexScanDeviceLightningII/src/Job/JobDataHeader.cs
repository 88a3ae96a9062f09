/*
 * Holds the job-level settings of a scan job and writes them as a binary header. Callers assign
 * values through the setters, then call Serialize, which writes them in a fixed order: 32-bit
 * flags and numbers first, then zero-terminated ASCII strings padded to 4-byte boundaries, then
 * the creation date. Serialize reads members of the preview, before-start and after-completion
 * values, so those should be assigned first.
 */
using System;
using System.IO;
using System.Text;
using WelveVex.ScanDevice.Base;

namespace WelveVex.ScanDevice.LightningII.Job
{
    class JobDataHeader
    {
        /// <summary>
        /// Captured in local time at construction; Serialize writes it only down to the minute.
        /// </summary>
        DateTime createdDate;

        string password;
        string notes;

        PreviewInfo previewInfo;
        DistanceUnit distanceUnitType;
        ScanningCompletionState afterCompletion;
        ScanningStartingState beforeStart;
        /// <summary>
        /// Defaults to one pass and is written as-is, with no range check.
        /// </summary>
        int iterations = 1;
        string userName;

        public ScanningStartingState BeforeStart
        {
            set
            {
                this.beforeStart = value;
            }
        }

        public ScanningCompletionState AfterCompletion
        {
            set
            {
                this.afterCompletion = value;
            }
        }

        public string Password
        {
            get
            {
                return password;
            }
        }
        

        public string Notes
        {
            get
            {
                return notes;
            }
        }

        public DistanceUnit DistanceUnitType
        {
            get
            {
                return distanceUnitType;
            }

            set
            {
                distanceUnitType = value;
            }
        }

        public PreviewInfo PreviewInfo
        {
            set
            {
                this.previewInfo = value;
            }
        }

        public int Iterations
        {
            get
            {
                return iterations;
            }

            set
            {
                iterations = value;
            }
        }

        public string UserName
        {
            get
            {
                return userName;
            }

            set
            {
                userName = value;
            }
        }

        /// <summary>
        /// Password and Notes have no setters, so these empty defaults are what Serialize encodes;
        /// UserName has no default and is written as empty when null.
        /// </summary>
        public JobDataHeader()
        {
            notes = string.Empty;
            password = string.Empty;
            createdDate = DateTime.Now;
        }

        public void Serialize(BinaryWriter writer, Version version)
        {
            // Booleans are written as 32-bit ints, 1 or 0.
            writer.Write(previewInfo.Enabled ? 1 : 0);

            writer.Write((int)DistanceUnitType);

            writer.Write(previewInfo.UseSpeedOverride ? 1 : 0);
            writer.Write(previewInfo.Speed);

            writer.Write(afterCompletion.DisableLaser ? 1 : 0);
            writer.Write(afterCompletion.BeamHomeEnabled ? 1 : 0);
            writer.Write(afterCompletion.BeamHomePosition.X);
            writer.Write(afterCompletion.BeamHomePosition.Y);
            writer.Write(afterCompletion.BeamHomePosition.Z);
            writer.Write(afterCompletion.SetLaserOn ? 1 : 0);
            writer.Write(beforeStart.ResetLaserOn ? 1 : 0);
            writer.Write(iterations);

            // Encoding.ASCII turns non-ASCII characters into '?'; each string ends with a single
            // zero byte.
            byte[] userNameBytes = Encoding.ASCII.GetBytes(this.UserName ?? string.Empty);

            writer.Write(userNameBytes);
            writer.Write((byte)0);

            byte[] passwordBytes = Encoding.ASCII.GetBytes(this.Password);

            writer.Write(passwordBytes);
            writer.Write((byte)0);

            // Padding is based on the base stream's absolute position, not the start of the
            // header. For example, position 53 gets three zeros and reaches 56.
            while ((writer.BaseStream.Position % 4) != 0)
                writer.Write((byte)0);

            byte[] noteBytes = Encoding.ASCII.GetBytes(this.Notes);

            writer.Write(noteBytes);
            writer.Write((byte)0);

            while ((writer.BaseStream.Position % 4) != 0)
                writer.Write((byte)0);

            // Each date part is written as a 32-bit int.
            writer.Write(this.createdDate.Year);
            writer.Write(this.createdDate.Month);
            writer.Write(this.createdDate.Day);
            writer.Write(this.createdDate.Hour);
            writer.Write(this.createdDate.Minute);
        }

    }
}
