using System.Windows;
using Bitmap = System.Drawing.Bitmap;

namespace ScanMaster.Extender
{
    /// <summary>
    /// Services handed to an extension when a job starts; shapes are addressed by their script
    /// variable name.
    /// </summary>
    public interface IExtenderServices
    {
        //set parameter to shape in excuteble shape script
        void SetParameter(string variableName, string propertyName, object propertyValue);
        //get parameter from shape in excuteble shape script
        object GetParameter(string variableName, string propertyName);

        //create bitmap from raster shape and assign the bitmap object in name of the variable
        Bitmap CreateBitmap(string scanImageName, int dpi, int penWidth, bool antiAlias);
        //create bitmap and return location and size of raster shape
        Bitmap CreateBitmap(string scanImageName, int dpi, int penWidth, bool antiAlias, out Point location, out Size size);

        //image rotation after move to origin
        void MoveToOrigin(string variableName);
        void Rotate(string variableName, float angle);
        /// <summary>
        /// Rotates about the given point instead of the origin used after MoveToOrigin.
        /// </summary>
        void Rotate(string variableName, float angle, float locationX, float locationY);

        /// <summary>
        /// Raster operations change the named shape in place and return nothing.
        /// </summary>
        void InvertRasterShape(string variableName);
        void GrayscaleRasterShape(string variableName);

        /// <summary>
        /// The integer values pass straight to the implementation; no range is set by this
        /// interface.
        /// </summary>
        void ApplyErrorDiffusionOnRasterShape(string variableName, int errorValue);
        void ChangeContrastOnRasterShape(string variableName, int contrastValue);
        void ChangeBrightnessOnRasterShape(string variableName, int brightnessValue);
    }
}
