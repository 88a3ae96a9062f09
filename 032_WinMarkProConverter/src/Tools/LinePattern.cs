/*
 * Read-only description of a unidirectional line hatch. The string and bool settings are
 * constants, and the constructor fixes the border gap, the line gap, a 45 line angle and a
 * two-element Base of zeros, so every instance reports the same values. TextEntity adds one
 * default instance as its hatch when TextFilled is set.
 */
using System.Collections.Generic;

namespace WinMarkProConverter.Tools
{
    public class LinePattern
    {

        #region:- Global Variables
        List<float> baseValue;
        float borderGap = 0;
        float lineGap = 0;
        float lineAngle = 0;
        #endregion

        #region:- Constructors
        public LinePattern()
        {
            // The border gap and line gap start with the same value. There are no setters, so only
            // this constructor decides them.
            this.borderGap = 0.0003937008f;
            this.lineGap = 0.0003937008f;
            this.lineAngle = 45.0f;
            this.baseValue = new List<float>();
            this.baseValue.Add(0);
            this.baseValue.Add(0);

        }
        #endregion



        #region:- Properties Decleration
        public string Pattern
        {
            get
            {
                return "line";
            }
        }

        public float Border_Gap
        {
            get
            {
                return this.borderGap;
            }
        }

        public string Border_Gap_Direction
        {
            get
            {
                return "Inward";
            }
        }

        public float Line_Gap
        {
            get
            {
                return this.lineGap;
            }
        }

        public float Line_Angle
        {
            get
            {
                return this.lineAngle;
            }
        }

        /// <summary>
        /// Returns the stored list itself, so a caller that edits it changes this instance's Base.
        /// </summary>
        public List<float> Base
        {
            get
            {
                return this.baseValue;
            }
        }

        public string Hatch_Style
        {
            get
            {
                return "Unidirectional";
            }
        }

        public bool With_Offset
        {
            get
            {
                return true;
            }
        }

        public string Corner_Style
        {
            get
            {
                return "Sharp";
            }
        }

        public bool Is_Apply_Smoothing
        {
            get
            {
                return true;
            }
        }


        #endregion

    }
}
