using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.CompilerServices;
using Ixtador.Framework.Shapes;
using System.Windows.Forms;
using BitMiracle.LibTiff.Classic;
using Ixtador.Framework.Algorithms;
using ScanMasterDesigner.Framework;
using Ixtador.Framework;
using Ixtador.Conversion.Files;
using Ixtador.Framework.Util;
using A;

namespace Ixtador.Framework.BYD {
    /// <summary>
    /// Preview that loads an image file directly through ShapeGeometryUtil. The device width, height and reverse
    /// arguments are not used for the image.
    /// </summary>
    internal class ImagePreviewGenerator : IPreviewGenerator {
        private Image _image;
        private Int32 _width;
        private Int32 _height;
        private Boolean _disposed = false;
        private EventHandler _imageChanged;
        private String _errorMessage;

        public ImagePreviewGenerator() {
        }
        #region Public Methods
        public event EventHandler PreviewImageChanged {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { _imageChanged = (EventHandler)Delegate.Combine(_imageChanged, value); }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { _imageChanged = (EventHandler)Delegate.Remove(_imageChanged, value); }
        }
        public String ErrorMessage {
            get { return _errorMessage; }
            set { _errorMessage = value; }
        }
        /// <summary>
        /// プレビューイメージ
        /// </summary>
        public Image PreviewImage {
            get { return _image; }
            set {
                _image = value;
                var handler = _imageChanged;
                if(handler == null) return;
                handler(this, EventArgs.Empty);
            }
        }
        #endregion

        /// <summary>
        /// 指定されたファイルのプレビュー画像作成
        /// </summary>
        /// <param name="filePath"></param>
        public void Generate(String filePath, Int32 DeviceFixelWidth, Int32 DeviceFixelHeight, Boolean DeviceReverse) {
            Stop();
            this._width = DeviceFixelWidth;
            this._height = DeviceFixelHeight;
            String message;

            message = String.Empty;
            // The message from ShapeGeometryUtil.LoadBitmap goes into a local variable only. ErrorMessage is never
            // updated here.
            PreviewImage = ShapeGeometryUtil.LoadBitmap(filePath, out message);
        }
        public void Stop() {
        }
        /// <summary>
        /// The current image is disposed here, so any holder of PreviewImage must not use it after disposal.
        /// </summary>
        public void Dispose() {
            if(_disposed != true) {
                if(_image != null) {
                    _image.Dispose();
                }
            }
            _disposed = true;
            GC.SuppressFinalize(this);
        }
    }
}
