/*
 * Exposes a BarcodeEntity's angle, flips, location, style, text, height, invert, quiet zone,
 * marking order and hatch pattern as read-only properties for JSON output. Every member simply
 * reads the entity. Unlike the other barcode wrappers, it builds no scan-device shape.
 */
using System;
using System.Collections.Generic;
using WinMarkProConverter.Variables;
using WelveVex.ScanDevice.Base;
using WinMarkProConverter.BarcodeHatchPattern;

namespace WinMarkProConverter.Shapes
{
    class MacroPDF417Barcode
    {
        BarcodeEntity barcodeE;
        public MacroPDF417Barcode(BarcodeEntity barcodeE)
        {
            this.barcodeE = barcodeE;
        }
        /// <summary>
        /// Fixed tag "Barcode", the same value the two-dimensional barcode wrappers return.
        /// </summary>
        public string Shape
        {
            get { return "Barcode"; }
        }
        public float Angle
        {
            get { return barcodeE.Angle; }
        }

        public bool Is_Flip_Horizontally
        {
            get { return barcodeE.Is_Flip_Horizontally; }
        }

        public bool Is_Flip_Vertically
        {
            get { return barcodeE.Is_Flip_Vertically; }
        }
        public List<float> Location
        {
            get { return barcodeE.Location; }
        }
        /// <summary>
        /// The entity's BarcodeStyle converted to its enum member name.
        /// </summary>
        public string Type
        {
            get { return barcodeE.BarcodeStyle.ToString(); }
        }
        public string Text
        {
            get { return barcodeE.Text; }
        }
        public float Height
        {
            get { return barcodeE.Height; }
        }

        public bool Is_Invert
        {
            get { return barcodeE.Is_Invert; }
        }

        public bool Is_Enable_Quiet_Zone
        {
            get { return barcodeE.Is_Enable_Quiet_Zone; }
        }

        public MarkingOrder Marking_Order
        {
            get { return barcodeE.Marking_Order; }
        }

        public IBarcodeHatchPattern Hatch_Pattern
        {
            get { return barcodeE.Hatch_Pattern; }
        }
    }
}
