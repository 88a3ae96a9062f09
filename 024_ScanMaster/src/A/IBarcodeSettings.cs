/*
 * Read-only contract describing a barcode to mark: its text and type, height, angle, location,
 * flips, inversion, quiet-zone choice, marking order and hatch pattern, with no setters exposed.
 */
namespace A
{

    using WelveVex.ScanDevice.Base;

    using Ixtador.Forms;

    using System;
    using System.Collections.Generic;

    internal interface IBarcodeSettings
    {

        string Type { get; }

        string Text { get; }

        float Height { get; }

        bool Is_Invert { get; }

        bool Is_Enable_Quiet_Zone { get; }

        MarkingOrder Marking_Order { get; }

        float Angle { get; }

        List<float> Location { get; }

        bool Is_Flip_Horizontally { get; }

        bool Is_Flip_Vertically { get; }

        IHatchPattern Hatch_Pattern { get; }

    }

}
