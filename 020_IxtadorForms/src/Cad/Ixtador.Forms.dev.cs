using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;

using System.Linq;
using System.Resources;
using System.Windows.Threading;
using System.Runtime.ExceptionServices;
using Ixtador.Framework;
using Ixtador.Framework.Shapes;

namespace Ixtador.Forms.Cad
{
    public class ContextMenuItemInfo
    {

        #region Private Member Variables
        private string _key;
        private string _text;
        private bool _enabled;
        private bool _visible;
        private Image _image;
        private List<ContextMenuItemInfo> _subMenuItems;
        private EventHandler _click;
        private object _tag;
        #endregion

        #region Constructor

        public ContextMenuItemInfo(string key, string text)
        {
            _key = key;
            _text = text;
            _enabled = true;
            _visible = true;
            _subMenuItems = new List<ContextMenuItemInfo>();
        }

        /// <summary>
        /// onClick may be null; adding a null handler leaves the event with no handlers.
        /// </summary>
        public ContextMenuItemInfo(string key, string text, EventHandler onClick)
        {
            _key = key;
            _text = text;
            _enabled = true;
            _visible = true;
            _subMenuItems = new List<ContextMenuItemInfo>();
            Click += onClick;
        }
        #endregion

        #region Events
        /// <summary>
        /// The handlers added here are the ones PerformClick calls. Nothing else in this class
        /// raises the event.
        /// </summary>
        public event EventHandler Click
        {
            add
            {
                _click += value;
            }
            remove
            {
                _click -= value;
            }
        }

        #endregion

        #region Public Properties

        public object Tag
        {
            get
            {
                return _tag;
            }
            set
            {
                _tag = value;
            }
        }
        /// <summary>
        /// Returns the live list, so callers add sub-items to it directly. It is never null, since
        /// both constructors create it.
        /// </summary>
        public IList<ContextMenuItemInfo> SubMenuItems
        {
            get
            {
                return _subMenuItems;
            }
        }
        public bool Enabled
        {
            get
            {
                return _enabled;
            }
            set
            {
                _enabled = value;
            }
        }

        public bool Visible
        {
            get
            {
                return _visible;
            }
            set
            {
                _visible = value;
            }
        }
        public Image Image
        {
            get
            {
                return _image;
            }
            set
            {
                _image = value;
            }
        }

        public string Key
        {
            get
            {
                return _key;
            }
            set
            {
                _key = value;
            }
        }
        public string Text
        {
            get
            {
                return _text;
            }
            set
            {
                _text = value;
            }
        }

        #endregion

        #region Public Methods
        /// <summary>
        /// Runs every attached Click handler with this item as the sender. It does nothing if no
        /// handler is attached, and it does not check Enabled or Visible.
        /// </summary>
        public void PerformClick()
        {
            if (_click != null)
            {
                _click(this, EventArgs.Empty);
            }
        }
        #endregion
    }

    public sealed class CopyDataManager
    {
        private CopyDataManager()
        {
        }

        public static void CopySelectedShapesToClipboard(IActionReceiver actReceiver)
        {
            var lUnit = actReceiver.Document.Units;
            var lSelectedShapes = actReceiver.SelectedShapes;

            var lMstream = new MemoryStream();
            var lBinWriter = new BinaryWriter(lMstream);
            // The write order here (unit, shape count, then a type tag and body per shape) is the
            // clipboard format. FillShapesFromClipboardAndGetCopiedShapeUnit reads it back in
            // exactly this order, so both must change together.
            lUnit.Serialize(lBinWriter, FileHeader.Version);
            lBinWriter.Write(lSelectedShapes.Count);
            foreach (var shpSelectShape in lSelectedShapes)
            {
                // The type tag goes before each shape body because the reader must pick the
                // concrete class through IxtadorShape.Create before it can read the body.
                lBinWriter.Write((int)shpSelectShape.ShapeType);
                shpSelectShape.Serialize(lBinWriter, FileHeader.Version);
            }
            // Closing the writer also closes the MemoryStream. ToArray still works on a closed
            // MemoryStream, so the bytes can be taken afterwards.
            lBinWriter.Close();

            var lDataObj = new MyDataObject();
            lDataObj.SetData(Ixtador.Framework.Properties.Resources.S_CopyPasteShapeDataFormat, lMstream.ToArray());
            Clipboard.SetDataObject(lDataObj);
        }

        /// <summary>
        /// Rebuilds shapes written by CopySelectedShapesToClipboard, reading in the same order:
        /// unit, count, then a type tag and body per shape. The new shapes are appended to
        /// shapeList, which is not cleared first. If the clipboard is empty or holds no data in the
        /// custom format, the list is left untouched and a new, unread Unit is returned.
        /// </summary>
        public static Unit FillShapesFromClipboardAndGetCopiedShapeUnit(List<IxtadorShape> shapeList)
        {
            var lDataObj = Clipboard.GetDataObject();
            Unit lCopyShapesUnit = Unit.Millimeters;
            if (lDataObj != null)
            {
                if (lDataObj.GetDataPresent(Ixtador.Framework.Properties.Resources.S_CopyPasteShapeDataFormat))
                {
                    var lMstreamClipData = new MemoryStream((byte[])lDataObj.GetData(Ixtador.Framework.Properties.Resources.S_CopyPasteShapeDataFormat));
                    var lBinReaderClipData = new BinaryReader(lMstreamClipData);
                    // The data is read with the current version rather than a version stored in
                    // the data. This only works for clipboard data written by this same build of
                    // the format.
                    lCopyShapesUnit.Deserialize(lBinReaderClipData, FileHeader.Version);
                    // Each shape read moves the stream forward. A count that does not match the
                    // bytes that follow makes ReadInt32 throw at the end of the stream.
                    var lCopyShapesCt = lBinReaderClipData.ReadInt32();
                    for (int i = 0; i < lCopyShapesCt; i++)
                    {
                        IxtadorShape lRefShape = Ixtador.Framework.Factory.ShapeFactory.CreateShape((IxtadorShapeType)lBinReaderClipData.ReadInt32());
                        lRefShape.Deserialize(lBinReaderClipData, FileHeader.Version);
                        shapeList.Add(lRefShape);
                    }
                }
            }

            return lCopyShapesUnit;
        }
        // Class to do a custom data format for copy/paste
        class MyDataObject : IDataObject
        {
            List<string> _FormatList = new List<string>();
            List<object> _DataList = new List<object>();
            public MyDataObject()
            {
            }

            // Implementations of IDataObject GetData functions
            public object GetData(Type format)
            {
                foreach (object data in _DataList)
                {
                    if (data.GetType() == format)
                    {
                        return data;
                    }
                }
                return null;
            }
            /// <summary>
            /// If the same format string was set more than once, the earliest entry is returned.
            /// </summary>
            public object GetData(string format)
            {
                for (int i = 0; i < _FormatList.Count; i++)
                {
                    if (_FormatList[i] == format)
                    {
                        return _DataList[i];
                    }
                }
                return null;
            }
            public object GetData(string format, bool autoConvert)
            {
                for (int i = 0; i < _FormatList.Count; i++)
                {
                    if (_FormatList[i] == format)
                    {
                        return _DataList[i];
                    }
                }
                return null;
            }

            // Implementations of IDataObject GetDataPresent functions
            public bool GetDataPresent(Type format)
            {
                foreach (object data in _DataList)
                {
                    if (data.GetType() == format)
                    {
                        return true;
                    }
                }
                return false;
            }
            public bool GetDataPresent(string format)
            {
                for (int i = 0; i < _FormatList.Count; i++)
                {
                    if (_FormatList[i] == format)
                    {
                        return true;
                    }
                }
                return false;
            }
            public bool GetDataPresent(string format, bool autoConvert)
            {
                for (int i = 0; i < _FormatList.Count; i++)
                {
                    if (_FormatList[i] == format)
                    {
                        return true;
                    }
                }
                return false;
            }
            /// <summary>
            /// Entries set by type or without a format are stored with a null format. They are left
            /// out here, but GetData(Type) can still reach them.
            /// </summary>
            public string[] GetFormats()
            {
                List<string> sa = new List<string>();
                for (int i = 0; i < _FormatList.Count; i++)
                {
                    if (_FormatList[i] != null)
                    {
                        sa.Add(_FormatList[i]);
                    }
                }
                return sa.ToArray();
            }
            public string[] GetFormats(bool autoConvert)
            {
                List<string> sa = new List<string>();
                for (int i = 0; i < _FormatList.Count; i++)
                {
                    if (_FormatList[i] != null)
                    {
                        sa.Add(_FormatList[i]);
                    }
                }
                return sa.ToArray();
            }
            public void SetData(object data)
            {
                // A null placeholder keeps the format list in step with the data list.
                _FormatList.Add(null);
                _DataList.Add(data);
            }
            public void SetData(Type format, object data)
            {
                _FormatList.Add(null);
                _DataList.Add(data);
            }
            public void SetData(string format, object data)
            {
                _FormatList.Add(format);
                _DataList.Add(data);
            }
            public void SetData(string format, bool autoConvert, object data)
            {
                _FormatList.Add(format);
                _DataList.Add(data);
            }
        }
    }
}

namespace Ixtador.Forms.Cad
{
    internal class MouseState
    {

        #region Private Member Variables
        private uint _move;
        private int _downFlags;
        private int _downStartTime;
        #endregion

        #region Constructor

        public MouseState()
        {
        }

        #endregion

        #region Public Properties
        public int DownFlags
        {
            get
            {
                return _downFlags;
            }
            set
            {
                _downFlags = value;
            }
        }
        public uint Move
        {
            get
            {
                return _move;
            }
            set
            {
                _move = value;
            }
        }
        public int DownStartTime
        {
            get
            {
                return _downStartTime;
            }
            set
            {
                _downStartTime = value;
            }
        }
        #endregion
    }
}

namespace Ixtador.Forms.Cad
{
    internal class KeyMessageState
    {
        #region Private Member Variables
        private uint _msg;
        private int _vkKeyCodeOrChar;
        private int _lParam;
        private int _time;
        private int _keyFlags;
        #endregion

        #region Constructor

        /// <summary>
        /// Holds the values of one keyboard message. The constructor arguments are stored exactly
        /// as given.
        /// </summary>
        public KeyMessageState(uint msg, int keycodeOrChar, int lParam, int time, int keyFlags)
        {
            _vkKeyCodeOrChar = keycodeOrChar;
            _msg = msg;
            _lParam = lParam;
            _time = time;
            _keyFlags = keyFlags;
        }

        #endregion

        #region Public Properties
        public uint Message
        {
            get
            {
                return _msg;
            }
        }
        public int VKKeyCodeOrChar
        {
            get
            {
                return _vkKeyCodeOrChar;
            }
        }
        /// <summary>
        /// LParam is the only setter, so after construction this is the only value that can change.
        /// </summary>
        public int LParam
        {
            get
            {
                return _lParam;
            }
            set
            {
                _lParam = value;
            }
        }
        public int Time
        {
            get
            {
                return _time;
            }
        }
        public int KeyFlags
        {
            get
            {
                return _keyFlags;
            }
        }
        public override string ToString()
        {
            return "KeyCode = " + _vkKeyCodeOrChar.ToString() + ", Message = " + _msg.ToString();
        }
        #endregion

    }

}
