/*
 * Reduces every in-memory raster image in the given layers to a limited set of gray levels with
 * Floyd–Steinberg dithering. The number of levels is fixed at construction, 256 by default, and is
 * used for each Execute. Execute repeats the licence check, clones each input layer and adds each
 * quantized image shape to the clone, giving one output layer per input layer in order. The output
 * list is a single instance that is reused across calls and emptied at each start. GetOutput hands
 * this operation and the layers from SetInput to OperationHelper.GetOutputList.
 */
using ImageMagick;
using System;
using System.Collections.Generic;
using WelveVex.Extension.SMAPI.Operation;
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;
using Ixtador.Framework.Shapes;

namespace A;

[SmapiCppIgnored]
internal class GrayScaleOperationCore : BaseOperation, IOperation, IOperationInternal
{
    private IList<ScanLayer> inputLayers;

    private IList<IxtadorLayer> outputLayers;

    private OperationCompleteEventHandler context;

    private int colors;

    public override OperationType OpeartionType
    {
        get
        {
            return OperationType.GrayScale;
        }
    }

    OperationCompleteEventHandler IOperationInternal.CompleteEventHandler
    {
        set
        {
            context = value;
        }
    }

    public GrayScaleOperationCore()
    {
        outputLayers = new List<IxtadorLayer>();
        colors = 256;
    }

    /// <summary>
    /// colors is kept as given, and a negative value wraps when Execute casts it to uint, so -1
    /// asks for 4294967295 levels.
    /// </summary>
    public GrayScaleOperationCore(int colors)
    {
        outputLayers = new List<IxtadorLayer>();
        this.colors = colors;
    }

    IList<IxtadorLayer> IOperationInternal.Execute(IList<IxtadorLayer> layers)
    {
        D();
        outputLayers.Clear();
        if (layers != null)
        {
            foreach (IxtadorLayer item in layers)
            {
                IxtadorLayer ixtadorLayer = item.CloneUnsafe();
                foreach (IxtadorShape shape in item.Shapes)
                {
                    if (shape.ShapeType == IxtadorShapeType.Image)
                    {
                        IxtadorImage ixtadorImage = shape as IxtadorImage;
                        ImageMagick.MagickImage magickImage = null;
                        // An image with nothing held in memory is skipped unchanged.
                        if (ixtadorImage.ImageMagickImageData != null)
                        {
                            magickImage = (ImageMagick.MagickImage)ixtadorImage.ImageMagickImageData.Clone();
                        }
                        if (magickImage != null)
                        {
                            // Quantizing in the Gray color space with, say, Colors = 2 leaves two
                            // gray levels and spreads the rounding error to neighbouring pixels as
                            // a dot pattern.
                            QuantizeSettings quantizeSettings = new QuantizeSettings();
                            quantizeSettings.DitherMethod = DitherMethod.FloydSteinberg;
                            quantizeSettings.ColorSpace = ColorSpace.Gray;
                            quantizeSettings.Colors = (uint)colors;
                            magickImage.Quantize(quantizeSettings);
                            // The alpha channel is switched off after quantizing, so the result
                            // carries no transparency.
                            magickImage.HasAlpha = false;
                            // The shape receives the changed copy; the image it held, which the
                            // caller's raster image shape shares, is left as it was.
                            ixtadorImage.ImageMagickImageData = magickImage;
                            ixtadorLayer.AddAware(ixtadorImage);
                        }
                    }
                }
                outputLayers.Add(ixtadorLayer);
            }
        }
        return outputLayers;
    }

    public IList<ScanLayer> GetOutput()
    {
        return OperationHelper.GetOutputList(this, inputLayers);
    }

    public void SetInput(IList<ScanLayer> layerList)
    {
        inputLayers = layerList;
    }
}
