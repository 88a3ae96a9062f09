#region Using Directives

using System;
using Ixtador.Framework;
using Ixtador.Framework.Shapes;

#endregion

namespace Ixtador.Conversion.Files.Readers.Svg
{
    /// <summary>
    /// Plain holder of SVG file metadata. Setters store values as given, with no validation or unit
    /// conversion, so callers keep sizes and boundaries consistent with UnitOfFile.
    /// </summary>
    public sealed class SvgFileInformation : FileInformation
    {
        string generatedByofStr;
        string fileVersionofStr;
        DateTime dateTimeCreatedStr;
        IxtadorPoint originalMaxIxtadorPointVal;
        IxtadorPoint originalMinIxtadorPointVal;
        IxtadorPoint maxIxtadorPointVal;
        IxtadorPoint minIxtadorPointVal;
        float fileHeightofStr;
        float fileWidthofStr;
        Unit unit;

        /// <summary>
        /// dfault constructor
        /// </summary>
        public SvgFileInformation()
        {
            // Unit starts as pixels, so a file that never sets one is treated in pixels. Other
            // fields keep language defaults: null strings, zero sizes and DateTime.MinValue.
            unit = new Unit(UnitType.Pixel);
        }

        /// <summary>
        /// Sets/Gets the file description
        /// </summary>
        public string FileDescription { get; set; }

        /// <summary>
        /// gets/sets the file created by
        /// </summary>
        public string FileCreatedBy
        {
            get { return generatedByofStr; }
            set { generatedByofStr = value; }
        }

        /// <summary>
        /// Gets/sets the date and time at which the SVG
        /// file was created
        /// </summary>
        public DateTime FileCreatedOn
        {
            get { return dateTimeCreatedStr; }
            set { dateTimeCreatedStr = value; }
        }

        /// <summary>
        /// Gets/Sets the Original Max Ixtador Co-Ordinates 
        /// for the entire file
        /// </summary>
        public IxtadorPoint OriginalBoundaryMaxPoint
        {
            // The original boundary pair is stored apart from BoundaryMaxPoint and
            // BoundaryMinPoint. Nothing here copies or links one pair to the other.
            get { return originalMaxIxtadorPointVal; }
            set { originalMaxIxtadorPointVal = value; }
        }

        /// <summary>
        /// Gets/Sets the Original Min Ixtador Co-Ordinate 
        /// for the entire file
        /// </summary>
        public IxtadorPoint OriginalBoundaryMinPoint
        {
            get { return originalMinIxtadorPointVal; }
            set { originalMinIxtadorPointVal = value; }
        }

        /// <summary>
        /// Gets/Sets the Max Ixtador Co-Ordinates 
        /// for the entire file
        /// </summary>
        public IxtadorPoint BoundaryMaxPoint
        {
            get { return maxIxtadorPointVal; }
            set { maxIxtadorPointVal = value; }
        }

        /// <summary>
        /// Gets/Sets the Min Ixtador Co-Ordinate 
        /// for the entire file
        /// </summary>
        public IxtadorPoint BoundaryMinPoint
        {
            get { return minIxtadorPointVal; }
            set { minIxtadorPointVal = value; }
        }

        /// <summary>
        /// Sets/Gets the file height
        /// </summary>
        public float FileHeight
        {
            // Zero until set. Any float is accepted as given.
            get { return fileHeightofStr; }
            set { fileHeightofStr = value; }

        }

        /// <summary>
        /// Sets/Gets the file width 
        /// </summary>
        public float FileWidth
        {
            get { return fileWidthofStr; }
            set { fileWidthofStr = value; }

        }

        /// <summary>
        /// Sets/Gets the Unit of the file
        /// </summary>
        public Unit UnitOfFile
        {
            get { return unit; }
            set { unit = value; }
        }

        /// <summary>
        /// Sets/Gets the file version
        /// </summary>
        public string FileVersion
        {
            get { return fileVersionofStr; }
            set { fileVersionofStr = value; }
        }
    }
}
