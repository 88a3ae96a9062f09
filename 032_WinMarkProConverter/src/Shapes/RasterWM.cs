/*
 * Read-only view of a BitmapEntity, identified by the Shape tag "raster". Every other property
 * passes straight through to the entity: image path, placement, size, angle, flips, scan and
 * pixelization directions, DPI and energy profile. It implements IShape, but its conversion step
 * adds nothing to the collection. The raster settings are available only through these getters.
 */
using System.Collections.Generic;
using WinMarkProConverter.Variables;
using System.IO;
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;

namespace WinMarkProConverter.Shapes
{
    class RasterWM : IShape
    {
        private BitmapEntity bitmapE;
        
        /// <summary>
        /// Stores the reference only. A null entity makes every getter except Shape throw
        /// NullReferenceException.
        /// </summary>
        public RasterWM(BitmapEntity bitmapE)
        {
            this.bitmapE = bitmapE;
        }

        #region Get Set Methods
        public string Shape
        {
            get { return "raster"; }
        }
        public string Path
        {
            get { return bitmapE.Path; }
        }
        public List<float> Location
        {
            get { return bitmapE.Location; }
        }
        public float Width
        {
            get { return bitmapE.Width; }
        }
        public float Height
        {
            get { return bitmapE.Height; }
        }
        public float Angle
        {
            get { return bitmapE.Angle; }
        }
        public bool Is_Flip_Horizontal
        {
            get { return bitmapE.Is_Flip_Horizontal; }
        }
        public bool Is_Flip_Vertical
        {
            get { return bitmapE.Is_Flip_Vertical; }
        }
        public int Scan_Direction
        {
            get { return bitmapE.Scan_Direction; }
        }
        public int Pixelization_Direction
        {
            // Reads the entity's Pixlization_Direction member under the Pixelization_Direction
            // name.
            get { return bitmapE.Pixlization_Direction; }
        }
        public List<float> DPI
        {
            get { return bitmapE.DPI; }
        }
        public List<float> Energy_Profile
        {
            get { return bitmapE.Energy_Profile; }
        }

        #endregion

        #region IShape Members

        /// <summary>
        /// Leaves iShapeBase unchanged. A raster entity therefore contributes no scanner shape, no
        /// matter what the entity holds.
        /// </summary>
        public void AddShapeFromExtentionDLL(ICollection<WelveVex.ScanDevice.ScanShape> iShapeBase)
        {
            string path = "Raster Entity is not viewable in a canvas";
            // will not add any code here since raster entity is just an instruction to ULM and not visible in graphics canvas
        }
        #endregion
    }
}
