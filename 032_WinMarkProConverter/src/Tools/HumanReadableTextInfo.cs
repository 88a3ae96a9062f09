/*
 * Settings bag for human-readable text, with constructor defaults: Arial, no justification, height
 * 0.2, Follow marking order, and a hatch gap and angle. All properties are settable.
 */
using System.Collections.Generic;
using WelveVex.ScanDevice.Base;

namespace WinMarkProConverter.Tools
{
    public class HumanReadableTextInfo
    {
        #region:- Constructors
        public HumanReadableTextInfo()
        {
            this.Font_Name = "Arial";
            this.Is_Justify_Text = false;
            this.Height = 0.2f;
            this.Marking_Order = MarkingOrder.Follow;
            this.Hatch_Line_Gap = 0.0003937008f;
            this.Hatch_Line_Angle = 0.0f;

        }
        #endregion

        #region:- Properties Decleration
        public string Font_Name { get; set; }
        public bool Is_Justify_Text { get; set; }
        public float Height { get; set; }
        /// <summary>
        /// The constructor does not set Margins, so it is null until a caller assigns a list.
        /// </summary>
        public List<float> Margins { get; set; }
        public MarkingOrder Marking_Order { get; set; }
        public float Hatch_Line_Gap { get; set; }
        public float Hatch_Line_Angle { get; set; }

        #endregion
    }
}
