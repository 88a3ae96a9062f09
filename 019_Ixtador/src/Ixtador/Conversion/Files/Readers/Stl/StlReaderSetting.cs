/*
 * Holds the options StlReader offers to a settings handler before converting STL data. StlReader
 * fills in defaults, including the model's width and height, then reads ImageWidth, ImageHeight,
 * Resolution and OutputAsHeightMap back to choose and size its output.
 */
using Ixtador.Conversion.Files.Misc;

namespace Ixtador.Conversion.Files.Readers.Stl
{
    /// <summary>
    /// 指明了将STL文件转换为GSI文件时的转换参数。
    /// </summary>
    public sealed class StlReaderSetting : ReaderSetting
    {
        float stlFileWidth;
        float stlFileHeight;
        /// <summary>
        /// StlReader's defaults put the laser-space X range into MinHeight and MaxHeight and the Y
        /// range into the width limits.
        /// </summary>
        float minHeight;
        float maxHeight;
        float minWidth;
        float maxWidth;
        float imageWidth;
        float imageHeight;
        int resolution;
        bool outputAsHeightMap;

        public StlReaderSetting()
        {
        }

        /// <summary>
        /// False makes StlReader add the parsed faces as shapes; true makes it rasterize them into
        /// one height map.
        /// </summary>
        public bool OutputAsHeightMap
        {
            get { return outputAsHeightMap; }
            set { outputAsHeightMap = value; }
        }
        public float MinHeight
        {
            get { return minHeight; }
            set { minHeight = value; }
        }
        public float MaxHeight
        {
            get { return maxHeight; }
            set { maxHeight = value; }
        }
        public float MinWidth
        {
            get { return minWidth; }
            set { minWidth = value; }
        }
        public float MaxWidth
        {
            get { return maxWidth; }
            set { maxWidth = value; }
        }
        public float StlFileWidth
        {
            get { return stlFileWidth; }
            set { stlFileWidth = value; }
        }
        public float StlFileHeight
        {
            get { return stlFileHeight; }
            set { stlFileHeight = value; }
        }
        public float ImageWidth
        {
            get { return imageWidth; }
            set { imageWidth = value; }
        }
        public float ImageHeight
        {
            get { return imageHeight; }
            set { imageHeight = value; }
        }
        /// <summary>
        /// Cells per unit of image size: the map gets (int)(Resolution * ImageWidth) columns, so 10
        /// and 12.5 give 125.
        /// </summary>
        public int Resolution
        {
            get { return resolution; }
            set { resolution = value; }
        }

    }
}
