/*
 * Preview settings exposed to COM with a dual class interface: an enable flag, a speed-override
 * flag and a speed. Serialize and Deserialize read and write the three fields directly, in one
 * fixed order.
 */
using System.IO;
using System.Runtime.InteropServices;

namespace WelveVex.ScanDevice.Base
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class PreviewInfo
    {
        private bool enabled;
        private bool useSpeedOverride;
        private float speed;

       

        #region Public Properties

        [SmapiCppIncluded]
        public bool Enabled
        {
            get { return enabled; }
            set
            {
                enabled = value;
            }
        }


        [SmapiCppIncluded]
        public bool UseSpeedOverride
        {
            get { return useSpeedOverride; }
            set
            {
                useSpeedOverride = value;
            }
        }

		/// <summary>
		/// Speed at which the preview should draw, in mm / sec, if use speed override is true
		/// </summary>

		[SmapiCppIncluded]
		public float Speed
        {
            get { return speed; }
            set
            {
                speed = value;
            }
        }

        #endregion

		public PreviewInfo()
		{
		}

        #region Public Methods

        [SmapiCppIgnored]
        public void Deserialize(BinaryReader reader)
        {
            // The order must match Serialize: two booleans, then a single-precision float.
            enabled = reader.ReadBoolean();
            useSpeedOverride = reader.ReadBoolean();
            speed = reader.ReadSingle();
        }

        [SmapiCppIgnored]
        public void Serialize(BinaryWriter writer)
        {
            writer.Write(enabled);
            writer.Write(useSpeedOverride);
            writer.Write(speed);
        }

        #endregion
    }
}
