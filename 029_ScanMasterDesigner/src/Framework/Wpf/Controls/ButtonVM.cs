/*
 * Holds the display data for one button entry: caption, image, tooltip texts, an action object and
 * a command. Each property is read and written through the base class's property store, keyed by
 * an expression naming that property. The combo split button copies five of these fields onto its
 * main button when an entry is chosen; CommandX is not among them.
 */
using System;
using System.Windows.Input;

namespace ScanMasterDesigner.Framework.Wpf.Controls
{
    public class ButtonVM : PropertyStoreViewModelBase
    {
        #region public Functions
        public ButtonVM()
        {
        }
        #endregion

        #region Public Variables
        /// <summary>
        /// Typed as object, so any value can be stored; the combo split button copies it across
        /// unchanged.
        /// </summary>
        public object ButtonAction
        {
            get { return GetFromStore(() => ButtonAction); }
            set { SetToStore(() => ButtonAction, value); }
        }

        public string Caption
        {
            get { return GetFromStore(() => Caption); }
            set { SetToStore(() => Caption, value); }
        }

        public Uri ImageUri
        {
            get { return GetFromStore(() => ImageUri); }
            set { SetToStore(() => ImageUri, value); }
        }

        public string ToolTipTitle
        {
            get { return GetFromStore(() => ToolTipTitle); }
            set { SetToStore(() => ToolTipTitle, value); }
        }

        public string ToolTipDescription
        {
            get { return GetFromStore(() => ToolTipDescription); }
            set { SetToStore(() => ToolTipDescription, value); }
        }

        public ICommand CommandX
        {
            get => GetFromStore(() => CommandX);
            set => SetToStore(() => CommandX, value);
        }
        #endregion
    }
}
