/*
 * Pairs a mask string with a value string taken from one control-file line. Both start as empty
 * strings, and WinMarkProTeldenoReader sets them together only when a line supplies both halves.
 * The properties store text unchanged, inside the same try/rethrow wrapping used by the other data
 * classes.
 */
using System;

namespace A
{
    class TeldenoMaskValue
    {
        private String                          mask;
        private String                          maskValue;

        public                                          TeldenoMaskValue    ()
        {
            // Empty rather than null, so a pair that no line has set reads as two empty strings
            // and can be tested with String.IsNullOrEmpty.
            Mask                                        = "";
            Value                                       = "";
        }

        public string                   Mask
        {
            get
            {
                try
                {
                    return mask;
                }
                catch (Exception En_e) { QPK.A (En_e, this);  throw; }
            }
            set
            {
                try
                {
                    mask                        = value;
                }
                catch (Exception En_e) { QPK.D (En_e, this, value);  throw; }
            }
        }

        public string                   Value
        {
            get
            {
                try
                {
                    return maskValue;
                }
                catch (Exception En_e) { QPK.A (En_e, this);  throw; }
            }
            set
            {
                try
                {
                    maskValue                   = value;
                }
                catch (Exception En_e) { QPK.D (En_e, this, value);  throw; }
            }
        }
    } // class TeldenoMaskValue
} // of namespace A
