/*
 * Declares the contract for a raster-to-vector workflow: an image is opened, filtered region by
 * region, converted into shapes and tracked in an undo history. IVectorConversion owns that
 * history. An IHistoryNotifiable registered with it hears about undo, redo and history changes,
 * and the result is read from OutputElements and OutputImage.
 */
using System.Collections.Generic;
using System.Drawing;
using Ixtador.Framework.Shapes;


namespace Ixtador.Forms.Cad.Edit
{
    public interface IHistoryNotifiable
    {
        void UndoStatusChanged(bool status);
        void RedoStatusChanged(bool status);
        void HistoryChanged();
    }

    /// <summary>
    /// Each value is fixed explicitly, so the numbers stay the same even if members are reordered,
    /// and they can be stored or cast as ints.
    /// </summary>
    public enum ConversionMethod
    {
        Uncontrolled = 0,
        UncontrolledDiagonal = 1,
        BestFit = 2,
        Priority = 3,
        HoughLinesOnly = 4,
        HoughLinesAndArcs = 5,
    }

    public interface IVectorConversion
    {
        void SetHistoryPosChangeSubscriber(IHistoryNotifiable subscriber);

        void OpenImage(Bitmap bitmap);
        /// <summary>
        /// Each filter takes the bitmap together with a rectangle that marks the region to work on.
        /// </summary>
        void Negative(Bitmap ixtadorImage, Rectangle rectangle);
        void GrayScale(Bitmap ixtadorImage, Rectangle rectangle);
        void Brightness(Bitmap ixtadorImage, Rectangle rectangle);
        void Contrast(Bitmap ixtadorImage, Rectangle rectangle);
        void Saturation(Bitmap ixtadorImage, Rectangle rectangle);
        void Sharpening(Bitmap ixtadorImage, Rectangle rectangle);
        void FloydSteinbergDither(Bitmap ixtadorImage, Rectangle rectangle);
        void RiemersmaDither(Bitmap ixtadorImage, Rectangle rectangle);
        void Smooth(Bitmap ixtadorImage, Rectangle rectangle);
        void EdgeDetection(Bitmap ixtadorImage, Rectangle rectangle);
        void Threshold(Bitmap ixtadorImage, Rectangle rectangle);
        void RemoveDisconnectedLines(Bitmap ixtadorImage, Rectangle rectangle);
        void DilationAndErosion(Bitmap ixtadorImage, Rectangle rectangle);
        void Opening(Bitmap ixtadorImage, Rectangle rectangle);
        void Closing(Bitmap ixtadorImage, Rectangle rectangle);
        void Thin(Bitmap ixtadorImage, Rectangle rectangle);
        void Prun(Bitmap ixtadorImage, Rectangle rectangle);
        void DistanceTransform(Bitmap ixtadorImage, Rectangle rectangle);

        void VectorConversions(ConversionMethod method, Rectangle rectangle);

        void Undo();
        void Redo();
        void ShowHistoryWindow();

        bool GetRedoStatus();
        bool GetUndoStatus();

        List<IxtadorShape> OutputElements { get; }
        Image OutputImage { get; }
    }

}
