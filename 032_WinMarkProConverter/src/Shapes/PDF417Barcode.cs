/*
 * Read-only view over a BarcodeEntity. Every property passes straight through to the wrapped
 * entity, except Shape, which is the constant "Barcode". Unlike the other wrappers, this class
 * does not implement IShape, so it has no AddShapeFromExtentionDLL conversion step.
 */
using System;
using System.Collections.Generic;
using WinMarkProConverter.Variables;
using WelveVex.ScanDevice.Base;
using WelveVex.ScanDevice;
using WinMarkProConverter.BarcodeHatchPattern;

namespace WinMarkProConverter.Shapes
{
    class PDF417Barcode
    {
        private BarcodeEntity barcodeE;
        /// <summary>
        /// The argument is not checked for null. If it is null, every pass-through property except
        /// Shape throws NullReferenceException when read.
        /// </summary>
        public PDF417Barcode(BarcodeEntity barcodeE)
        {
            this.barcodeE = barcodeE;
        }

        #region Get Set methods

        public string Shape
        {
            get
            { return "Barcode"; }
        }
        public float Angle
        {
            get
            { return barcodeE.Angle; }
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
        public string Type
        {
            // This is the enum name of BarcodeStyle from ToString(), not its numeric value.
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

        #endregion
    }
}
