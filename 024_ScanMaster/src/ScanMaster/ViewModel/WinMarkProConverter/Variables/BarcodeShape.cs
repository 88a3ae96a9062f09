/*
 * Wraps a LinearBarCode record as a read-only IShape and IBarcodeShape, and each property reads
 * the record's value on every get. Unlike the 2D wrappers, it derives no settings and writes
 * nothing into the record.
 */
using ScanMaster.ViewModel.WinMarkProConverter;
using System;
using System.Collections.Generic;
using Ixtador.Framework.Shapes;
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;

namespace ScanMaster.ViewModel.WinMarkProConverter.Variables
{
    /// <summary>
    /// Exposes only the members it shares with the 2D barcode wrappers, with no array, laser or
    /// code-size settings.
    /// </summary>
    class BarcodeShape : IShape, IBarcodeShape
    {
        #region Private Member

        private LinearBarCode _InternalShape;

        #endregion


        #region Constructor

        /// <summary>
        /// The record is stored as given and dereferenced only when a property is read, so a null
        /// record fails on the first get rather than here.
        /// </summary>
        public BarcodeShape(LinearBarCode shape)
        {
            _InternalShape = shape;
        }

        #endregion

        #region Public Properties

        public string Shape
        {
            get { return MessageText.Barcode; }
        }

        public float Angle
        {
            get { return _InternalShape.Angle; }
        }

        public bool Is_Flip_Horizontally
        {
            get { return _InternalShape.Is_Flip_Horizontally; }
        }

        public bool Is_Flip_Vertically
        {
            get { return _InternalShape.Is_Flip_Vertically; }
        }

        public List<float> Location
        {
            get { return _InternalShape.Location; }
        }

        public string Type
        {
            // Type is the string form of the record's BarcodeStyle.
            get { return _InternalShape.BarcodeStyle.ToString(); }
        }

        public string Text
        {
            get { return _InternalShape.Text; }
        }

        public float Height
        {
            get { return _InternalShape.Height; }
        }

        public bool Is_Invert
        {
            get { return _InternalShape.Is_Invert; }
        }

        public bool Is_Enable_Quiet_Zone
        {
            get { return _InternalShape.Is_Enable_Quiet_Zone; }
        }

        public MarkingOrder Marking_Order
        {
            get { return _InternalShape.Marking_Order; }
        }

        /// <summary>
        /// Returns the record's hatch settings object as it is held by the record.
        /// </summary>
        public BarcodeHatchParameters BarcodeHatchPattern
        {
            get { return _InternalShape.BarcodeHatchPattern; }
        }

        #endregion
    }
}
