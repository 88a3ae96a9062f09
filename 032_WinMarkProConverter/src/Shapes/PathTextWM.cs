/*
 * Read-only view of a TextEntity for text laid along a path. It is identified by the Shape tag
 * "Path_Text". Most properties pass through to the entity. Elevation, Is_Deform, Dot_Duration and
 * Distance_To_Path ignore the entity and return fixed values. It implements IShape alongside the
 * other shape wrappers.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using WelveVex.ScanDevice.Base;
using WelveVex.ScanDevice;
using WinMarkProConverter.Variables;
using WinMarkProConverter.Tools;

namespace WinMarkProConverter.Shapes
{
    class PathTextWM : IShape
    {
        private TextEntity textE;

        /// <summary>
        /// Stores the entity reference only. Every pass-through getter reads it at access time, so
        /// later changes to the entity show through.
        /// </summary>
        public PathTextWM(TextEntity tE)
        {
            this.textE = tE;
        }

        #region Get Set methods

        public string Shape
        {
            get
            { return "Path_Text"; }
        }
        public int Align
        {
            get
            { return textE.Align; }
        }

        public int Direction
        {
            get
            { return textE.Direction; }
        }
        public float Start_Offset
        {
            get
            { return textE.Start_Offset; }
        }
        /// <summary>
        /// Always 0, whatever the entity holds.
        /// </summary>
        public float Elevation
        {
            get
            { return 0; }
        }
        public bool Is_Deform
        {
            // Always false. No entity value is consulted.
            get
            { return false; }
        }
        public string Text
        {
            get
            { return textE.Text; }
        }
        /// <summary>
        /// Fixed at 1000 here, whereas TextWM reads Dot_Duration from the entity.
        /// </summary>
        public int Dot_Duration
        {
            get
            { return 1000; }
        }
        /// <summary>
        /// Returns the IShape stored on the entity. This class does not build or convert that shape
        /// itself.
        /// </summary>
        public IShape Path_Shape
        { 
            get
            { return textE.Path_Shape; }
        }

        public string Font_Name
        {
            get
            { return textE.Font_Name; }
        }
        public FontStyle Font_Style
        {
            get
            { return textE.Font_Style; }
        }
        public float Height
        {
            get
            { return textE.Height; }
        }
        public float Angle
        {
            get
            { return textE.Angle; }
        }
        public float Character_Gap
        {
            get
            { return textE.Character_Gap; }
        }

        public List<float> Scale
        {
            get
            { return textE.Scale; }
        }
        public float Distance_To_Path
        {
            // Always 0, like Elevation, independent of the entity.
            get
            { return 0; }
        }
        public LaserProperties Laser_Properties
        {
            get
            { return textE.Laser_Properties; }
        }
        public List<LinePattern> Hatch_Patterns
        {
            get
            { return textE.Hatch_Patterns; }
        }

        #endregion

        #region IShape Members

        public void AddShapeFromExtentionDLL(ICollection<ScanShape> iShapeBase)
        {
            
        }

        #endregion
    }
}
