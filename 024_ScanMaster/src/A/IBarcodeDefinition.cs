/*
 * Read-only description of a barcode to be marked: its type, text, location, height and angle,
 * inversion, quiet zone, flips and marking order, plus a hatch pattern given by name through a
 * second interface.
 */
namespace A
{
    using System;
    using System.Collections.Generic;
    using WelveVex.ScanDevice.Base;


   
    internal interface IBarcodeDefinition
    {
        
        IBarcodeHatchPattern BarcodeHatchPattern { get; }

        string Type { get; }

        string Text { get; }

        float Angle { get; }

        List<float> Location { get; }

        float Height { get; }

        bool Is_Invert { get; }

        bool Is_Enable_Quiet_Zone { get; }

        MarkingOrder Marking_Order { get; }

        bool Is_Flip_Horizontally { get; }

        bool Is_Flip_Vertically { get; }
    }

    internal interface IBarcodeHatchPattern
    {
        string Pattern { get; }
    }
}
