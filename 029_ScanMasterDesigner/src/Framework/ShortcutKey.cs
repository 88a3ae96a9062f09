/*
 * Pairs a command name with a CustomKeyGesture and a flag saying whether the user may change the
 * binding, and renders a gesture as display text. KeysToString appends one fixed piece for each
 * matching modifier test, in a fixed order, then a piece for the key. That key piece is either the
 * enum name, a fixed string for selected keys, or an enum name with a leading part cut off.
 * Gestures that fail the key tests come back as an empty string, even when modifier text was
 * already built.
 */
using ScanMasterDesigner.Framework.Wpf;
using System;
using System.Windows.Input;

namespace ScanMasterDesigner.Framework
{
    public class ShortcutKey
    {
        private string name;

        private CustomKeyGesture keys;

        private bool customizable = false;

        public ShortcutKey(string command, CustomKeyGesture keyGestures)
        {
            name = command;
            keys = keyGestures;
            // The two-argument constructor takes the flag from A.IDL.A(3784), true for any nonzero
            // result.
            customizable = A.IDL.A(3784) != 0;
        }

        public ShortcutKey(string command, CustomKeyGesture keyGestures, bool customizable)
        {
            name = command;
            keys = keyGestures;
            this.customizable = customizable;
        }

        public bool Customizable
        {
            get
            {
                try
                {
                    return customizable;
                }
                catch (Exception exception)
                {
                    A.HEL.A(exception, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    customizable = value;
                }
                catch (Exception exception)
                {
                    A.HEL.D(exception, this, value);
                    throw;
                }
            }
        }

        public string Command
        {
            get
            {
                try
                {
                    return name;
                }
                catch (Exception exception)
                {
                    A.HEL.A(exception, this);
                    throw;
                }
            }
        }

        public CustomKeyGesture Keys
        {
            get
            {
                try
                {
                    return keys;
                }
                catch (Exception exception)
                {
                    A.HEL.A(exception, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// A null keyGesture throws NullReferenceException on reading Modifiers; the exception goes
        /// to A.HEL.E and is rethrown.
        /// </summary>
        public static string KeysToString(CustomKeyGesture keyGesture)
        {
            string retVal = null;
            Key key = default(Key);
            ModifierKeys modifier = default(ModifierKeys);
            try
            {
                retVal = string.Empty;
                // Each test masks the modifier bits and compares the result with an expected
                // value. The three tests run in a fixed order, so modifier pieces always appear in
                // the same order regardless of how the gesture was created.
                if (((int)keyGesture.Modifiers & A.IDL.A(3696)) == A.IDL.A(3700))
                {
                    retVal += A.HDL.A(31282);
                }
                if (((int)keyGesture.Modifiers & A.IDL.A(3704)) == A.IDL.A(3708))
                {
                    retVal += A.HDL.A(31293);
                }
                if (((int)keyGesture.Modifiers & A.IDL.A(3712)) == A.IDL.A(3716))
                {
                    retVal += A.HDL.A(31302);
                }
                key = keyGesture.Key;
                modifier = keyGesture.Modifiers;
                // A key whose value lies in the inclusive range from A.IDL.A(3720) to
                // A.IDL.A(3724) is appended by its enum name whether or not any modifier is set.
                if ((int)key >= A.IDL.A(3720) && (int)key <= A.IDL.A(3724))
                {
                    retVal += key.ToString();
                }
                else if ((int)modifier != 0 && (int)key != 0 && (int)key != A.IDL.A(3728) && (int)key != A.IDL.A(3732) && (int)key != A.IDL.A(3736) && (int)key != A.IDL.A(3740) && (int)key != A.IDL.A(3744) && (int)key != A.IDL.A(3748) && (int)key != A.IDL.A(3752) && (int)key != A.IDL.A(3756))
                {
                    // Reached only when a modifier is set, the key is not Key.None, and it is none
                    // of the eight excluded values. Any other gesture falls to the final else,
                    // where the result is reset to empty. named stays true only when a fixed
                    // string was appended.
                    bool named = true;
                    if ((int)key != A.IDL.A(3760))
                    {
                        // Offsets 0, 1, 3 and 5 from A.IDL.A(3764) get fixed strings, and offsets
                        // 2 and 4 fall back to the enum name. For example, a key equal to
                        // A.IDL.A(3764)+3 appends A.HDL.A(31375).
                        switch ((int)key - A.IDL.A(3764))
                        {
                            case 2:
                            case 4:
                            {
                                named = false;
                                break;
                            }
                            case 5:
                            {
                                retVal += A.HDL.A(31342);
                                break;
                            }
                            case 0:
                            {
                                retVal += A.HDL.A(31353);
                                break;
                            }
                            case 1:
                            {
                                retVal += A.HDL.A(31364);
                                break;
                            }
                            case 3:
                            {
                                retVal += A.HDL.A(31375);
                                break;
                            }
                            default:
                            {
                                // Keys outside the first group are measured from a second base.
                                // Offsets 0 to 6 and 9 to 12 get fixed strings, while 7, 8,
                                // negative offsets and anything larger fall back to the enum name.
                                // For example, A.IDL.A(3768)+10 appends A.HDL.A(31330).
                                switch ((int)key - A.IDL.A(3768))
                                {
                                    case 0:
                                    {
                                        retVal += A.HDL.A(31315);
                                        break;
                                    }
                                    case 1:
                                    {
                                        retVal += A.HDL.A(31318);
                                        break;
                                    }
                                    case 2:
                                    {
                                        retVal += A.HDL.A(11849);
                                        break;
                                    }
                                    case 3:
                                    {
                                        retVal += A.HDL.A(31321);
                                        break;
                                    }
                                    case 5:
                                    {
                                        retVal += A.HDL.A(31324);
                                        break;
                                    }
                                    case 6:
                                    {
                                        retVal += A.HDL.A(31327);
                                        break;
                                    }
                                    case 4:
                                    {
                                        retVal += A.HDL.A(32);
                                        break;
                                    }
                                    case 10:
                                    {
                                        retVal += A.HDL.A(31330);
                                        break;
                                    }
                                    case 9:
                                    {
                                        retVal += A.HDL.A(31333);
                                        break;
                                    }
                                    case 11:
                                    {
                                        retVal += A.HDL.A(31336);
                                        break;
                                    }
                                    case 12:
                                    {
                                        retVal += A.HDL.A(31339);
                                        break;
                                    }
                                    default:
                                    {
                                        named = false;
                                        break;
                                    }
                                }
                                break;
                            }
                        }
                    }
                    else
                    {
                        retVal += A.HDL.A(2315);
                    }
                    // In the fallback, keys within the A.IDL.A(3772) to A.IDL.A(3776) range lose
                    // the leading characters of their enum name up to index A.IDL.A(3780). All
                    // other keys keep the full name, and Substring throws if that index exceeds
                    // the name's length.
                    if (!named)
                    {
                        if ((int)key >= A.IDL.A(3772) && (int)key <= A.IDL.A(3776))
                        {
                            retVal += key.ToString().Substring(A.IDL.A(3780));
                        }
                        else
                        {
                            retVal += key.ToString();
                        }
                    }
                }
                else
                {
                    // Discards any modifier text appended above, so a gesture whose key fails both
                    // tests renders as an empty string.
                    retVal = string.Empty;
                }
                return retVal;
            }
            catch (Exception exception)
            {
                A.HEL.E(exception, keyGesture, retVal, key, modifier);
                throw;
            }
        }
    }
}
