/*
 * Carries an adjustment command of X and Y offsets, X and Y gains, mark period and step, and a
 * mode, and converts it to and from a fixed 24-byte form. The byte constructor and ToBytes use the
 * same field order, so a change to one must be mirrored in the other.
 */
namespace LorneLor.CommonLib.Protocol
{
	public class AtAdjust 
	{
        #region Private variables

        short m_sXOffset;
        short m_sYOffset;
        short m_sMarkPeriod;
        short m_sMarkStep;
        AdjustType m_enumMode;
        /// <summary>
        /// The gains default to 1.0 only when the parameterless constructor is used; the byte
        /// constructor overwrites them.
        /// </summary>
        float m_fXGain = 1.0f;
        float m_fYGain = 1.0f;

		/// <summary>
		/// Written as the first 4 bytes by ToBytes; the byte constructor skips those bytes without
		/// comparing them to this value.
		/// </summary>
		public static readonly int ID = 1113;

        #endregion
        public AtAdjust(){}

        /// <summary>
        /// Reads at fixed offsets: XOffset at 4, YOffset at 6, XGain at 8, YGain at 12, MarkPeriod
        /// at 16, MarkStep at 18 and Mode at 20. The array must hold at least 24 bytes, or
        /// BitConverter throws.
        /// </summary>
        public AtAdjust(byte[] pbyteData)
        {
            int a_uiIndex = 4;//offset 4 due to opcode
            XOffset = System.BitConverter.ToInt16(pbyteData, a_uiIndex);
            a_uiIndex += 2;

            YOffset = System.BitConverter.ToInt16(pbyteData, a_uiIndex);
            a_uiIndex += 2;

            XGain = System.BitConverter.ToSingle(pbyteData, a_uiIndex);
            a_uiIndex += 4;

            YGain = System.BitConverter.ToSingle(pbyteData, a_uiIndex);
            a_uiIndex += 4;


            MarkPeriod = System.BitConverter.ToInt16(pbyteData, a_uiIndex);
            a_uiIndex += 2;

            MarkStep = System.BitConverter.ToInt16(pbyteData, a_uiIndex);
            a_uiIndex += 2;

            // The mode travels as a 4-byte int and is cast to AdjustType without a range check, so
            // an undefined number is kept as it is.
            Mode = (AdjustType)System.BitConverter.ToInt32(pbyteData, a_uiIndex);
            a_uiIndex += 4;

        }

        #region Properties
        public short XOffset
        {
            get { return m_sXOffset; }
            set { m_sXOffset = value; }
        }
        public short YOffset
        {
            get { return m_sYOffset; }
            set { m_sYOffset = value; }
        }
        public float XGain
        {
            get { return m_fXGain; }
            set { m_fXGain = value; }
        }
        public float YGain
        {
            get { return m_fYGain; }
            set { m_fYGain = value; }
        }

        public short MarkPeriod
        {
            get { return m_sMarkPeriod; }
            set { m_sMarkPeriod = value; }
        }

        public short MarkStep
        {
            get { return m_sMarkStep; }
            set { m_sMarkStep = value; }
        }

        public AdjustType Mode
        {
            get { return m_enumMode; }
            set { m_enumMode = value; }
        }
        #endregion	

		/// <summary>
		/// The sizes come from the GetBytes arrays: 4 + 2 + 2 + 4 + 4 + 2 + 2 + 4 = 24 bytes, with
		/// the ID first. All values use BitConverter's host byte order, so the receiver must use
		/// the same order.
		/// </summary>
		public byte[] ToBytes()
		{
			byte[] a_bytedataXOffset = System.BitConverter.GetBytes(XOffset);
			byte[] a_bytedataYOffset = System.BitConverter.GetBytes(YOffset);
			byte[] a_bytedataXGain = System.BitConverter.GetBytes(XGain);
			byte[] a_bytedataYGain = System.BitConverter.GetBytes(YGain);
			byte[] a_bytedataMarkPeriod = System.BitConverter.GetBytes(MarkPeriod);
			byte[] a_bytedataMarkStep= System.BitConverter.GetBytes(MarkStep);
			byte[] a_bytedataMode = System.BitConverter.GetBytes((int)Mode);
			
			byte[] rtnMessage = new byte[4 + a_bytedataXOffset.Length + a_bytedataYOffset.Length +
										a_bytedataXGain.Length +a_bytedataYGain.Length+ a_bytedataMarkPeriod.Length +
										a_bytedataMarkStep.Length+a_bytedataMode.Length];
			int index = 0;
			System.Array.Copy(System.BitConverter.GetBytes(ID), 0, rtnMessage, index, 4);
			//	end opcode
			index += 4;
			System.Array.Copy(a_bytedataXOffset, 0, rtnMessage, index, a_bytedataXOffset.Length);
			//	end XOffset
			index += a_bytedataXOffset.Length;
			
			System.Array.Copy(a_bytedataYOffset, 0, rtnMessage, index, a_bytedataYOffset.Length);
			//	end Yoffset
			index += a_bytedataYOffset.Length;
			
			System.Array.Copy(a_bytedataXGain, 0, rtnMessage, index, a_bytedataXGain.Length);
			//	end XGain
			index += a_bytedataXGain.Length;

			System.Array.Copy(a_bytedataYGain, 0, rtnMessage, index, a_bytedataYGain.Length);
			//	end Ygain
			index += a_bytedataYGain.Length;

			System.Array.Copy(a_bytedataMarkPeriod, 0, rtnMessage, index, a_bytedataMarkPeriod.Length);
			//	end MarkPeriod
			index += a_bytedataMarkPeriod.Length;

			System.Array.Copy(a_bytedataMarkStep, 0, rtnMessage, index, a_bytedataMarkStep.Length);
			//	end MarkStep
			index += a_bytedataMarkStep.Length;
			
			System.Array.Copy(a_bytedataMode, 0, rtnMessage, index, a_bytedataMode.Length);
			//	end Mode
			index += a_bytedataMode.Length;
		
			return (byte[]) rtnMessage;

		}

		
	}
}
