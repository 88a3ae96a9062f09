using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace WelveVex.ScanDevice.Base
{
    /// <summary>
    /// The digital IO pins of a device, built from parallel arrays of categories, names, numbers
    /// and values.
    /// </summary>
    [ComVisible(true), ClassInterface(ClassInterfaceType.AutoDual)]
    public class DigitalIOPinsCollection
    {
        private readonly List<DigitalIOPin> pins = new List<DigitalIOPin>();

        public DigitalIOPinsCollection(string[] categories, string[] pinNames, int[] pinNumbers, bool[] pinValues)
        {
            for (int i = 0; i < pinNames.Length; i++)
            {
                pins.Add(new DigitalIOPin(categories[i], pinNames[i], pinNumbers[i], pinValues[i]));
            }
        }

        public int Count
        {
            get { return pins.Count; }
        }

        public DigitalIOPin this[int index]
        {
            get { return pins[index]; }
        }

        /// <summary>
        /// True when both hold the same pins, in the same order, with the same values.
        /// </summary>
        public bool IsEqual(DigitalIOPinsCollection other)
        {
            if (other == null || other.Count != Count)
            {
                return false;
            }
            for (int i = 0; i < pins.Count; i++)
            {
                DigitalIOPin a = pins[i];
                DigitalIOPin b = other[i];
                if (a.Category != b.Category || a.PinName != b.PinName || a.PinNumber != b.PinNumber || a.PinValue != b.PinValue)
                {
                    return false;
                }
            }
            return true;
        }

        public DigitalIOPinsCollection Clone()
        {
            DigitalIOPinsCollection copy = new DigitalIOPinsCollection(new string[0], new string[0], new int[0], new bool[0]);
            foreach (DigitalIOPin pin in pins)
            {
                copy.pins.Add(new DigitalIOPin(pin.Category, pin.PinName, pin.PinNumber, pin.PinValue));
            }
            return copy;
        }
    }
}
