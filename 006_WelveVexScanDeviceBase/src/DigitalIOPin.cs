/*
 * Holds one digital input or output pin's category, name, number and value, which the constructor
 * sets once and which are exposed read-only, with the class visible to COM through a generated
 * dual interface.
 */
namespace WelveVex.ScanDevice.Base
{
    using System.Runtime.InteropServices;

    // digital IO pin information for digital input or output device
    [ComVisible(true), ClassInterface(ClassInterfaceType.AutoDual)]
    public class DigitalIOPin
    {
        private bool pinValue;
        private string category;
        private string pinName;
        private int pinNumber;
        public bool PinValue
        {
            get { return pinValue; }
        }

        public string Category
        {
            get { return category; }
        }

        public string PinName
        {
            get { return pinName; }
        }

        public int PinNumber
        {
            get { return pinNumber; }
        }

        /// <summary>
        /// Arguments are stored as given without checks, so null strings and any pin number are
        /// accepted.
        /// </summary>
        public DigitalIOPin(string category, string pinName, int pinNumber, bool pinValue)
        {
            this.category = category;
            this.pinName = pinName;
            this.pinNumber = pinNumber;
            this.pinValue = pinValue;
        }
    }

   }
