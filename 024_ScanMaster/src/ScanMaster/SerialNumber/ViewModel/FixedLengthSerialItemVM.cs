/*
 * Edits one serial-number item of a fixed kind: free text, the current user's name, or a line
 * break. Bound properties live in the base store, and a separate SerialItemData object holds what
 * is finally emitted. Setters and GenerateSerializationItem replace that object whenever its kind
 * differs from SerializeStyle. Each real change of style, text or description raises a change
 * notice for CanCommit. SerializeStyle must be set before ItemText or ItemDescription, because
 * those setters ignore any style they don't handle.
 */
using System;

using ScanMaster.Data;
using ScanMaster.Data.SerialNumber;
using ScanMaster.SerialNumber.ViewModel;
using ScanMaster.SerialNumber.View;

using ScanMasterDesigner.Framework.Wpf.Controls.Docking;
using ScanMasterDesigner.Framework.UsersAndGroups;

namespace ScanMaster.SerialNumber.ViewModel
{
    [DataTemplateView(typeof(FixedLengthItemView))]
    public class FixedLengthSerialItemVM : SerialItemVM
    {
        /// <summary>
        /// Null until Initialize or a setter fills it, and it may lag behind SerializeStyle until
        /// one of them replaces it.
        /// </summary>
        SerialItemData _serialItemData;

        public FixedLengthSerialItemVM()
        {
            SerializeStyle = SerialItemDataStyle.None;
            // The name is captured once at construction; if no user is logged in it stays empty,
            // and the private setter means it is never refreshed afterwards.
            CurrentUserName = string.Empty;
            if (UserManager.CurrentUser != null)
            {
                CurrentUserName = UserManager.CurrentUser.UserName;
            }
        }

        public SerialItemDataStyle SerializeStyle
        {
            get
            {
                return GetFromStore(() => SerializeStyle);
            }
            set
            {
                // CanCommit is re-evaluated only when SetToStore reports that the stored value
                // actually changed.
                if (SetToStore(() => SerializeStyle, value))
                {
                    RaisePropertyChanged(() => CanCommit);
                }
            }
        }

        public String ItemText
        {
            get
            {
                // Gives empty text for every style other than FixedText, and also when the backing
                // object is missing or of another kind.
                if (SerializeStyle == SerialItemDataStyle.FixedText)
                {
                    if (_serialItemData != null)
                    {
                        if (_serialItemData.SerialItemType == SerialItemDataStyle.FixedText)
                        {
                            var itemText = _serialItemData as TextSerialItemData;
                            return itemText.Text;
                        }
                    }
                }

                return String.Empty;
            }
            set
            {
                if (SerializeStyle == SerialItemDataStyle.FixedText)
                {
                    // Switching to FixedText discards a backing object of another kind, so a
                    // NewLine item's description is lost.
                    if (_serialItemData == null || _serialItemData.SerialItemType != SerialItemDataStyle.FixedText)
                    { _serialItemData = new TextSerialItemData(); }

                    // The text reaches the backing object only when SetToStore reports a change;
                    // setting the same value again leaves the backing object untouched.
                    if (SetToStore(() => ItemText, value))
                    {
                        var itemText = _serialItemData as TextSerialItemData;
                        itemText.Text = value;
                        RaisePropertyChanged(() => CanCommit);
                    }
                }
            }
        }


        public String CurrentUserName
        {
            get { return GetFromStore(() => CurrentUserName); }
            private set { SetToStore(() => CurrentUserName, value); }
        }


        public String ItemDescription
        {
            get
            {
                // Only FixedText and NewLine carry a description, so for UserName or None the
                // getter gives empty and the setter does nothing.
                if (SerializeStyle == SerialItemDataStyle.FixedText)
                {
                    if (_serialItemData != null && _serialItemData.SerialItemType == SerialItemDataStyle.FixedText)
                    {
                        var item = _serialItemData as TextSerialItemData;
                        return item.Description;
                    }

                }
                else if (SerializeStyle == SerialItemDataStyle.NewLine)
                {
                    if (_serialItemData != null && _serialItemData.SerialItemType == SerialItemDataStyle.NewLine)
                    {
                        var item = _serialItemData as NewLineSerialItemData;
                        return item.Description;
                    }
                }
                return String.Empty;
            }
            set
            {
                if (SerializeStyle == SerialItemDataStyle.FixedText)
                {
                    if (_serialItemData == null || _serialItemData.SerialItemType != SerialItemDataStyle.FixedText)
                    { _serialItemData = new TextSerialItemData(); }

                    if (SetToStore(() => ItemDescription, value))
                    {
                        var item = _serialItemData as TextSerialItemData;
                        item.Description = value;
                        RaisePropertyChanged(() => CanCommit);
                    }

                }
                else if (SerializeStyle == SerialItemDataStyle.NewLine)
                {
                    // As with text, a backing object of another kind is replaced by a fresh
                    // NewLine object before the description is copied in.
                    if (_serialItemData == null || _serialItemData.SerialItemType != SerialItemDataStyle.NewLine)
                    { _serialItemData = new NewLineSerialItemData(); }

                    if (SetToStore(() => ItemDescription, value))
                    {
                        var item = _serialItemData as NewLineSerialItemData;
                        item.Description = value;
                        RaisePropertyChanged(() => CanCommit);
                    }
                }
            }
        }

        public override void Initialize(SerialItemData item)
        {
            // The item is dereferenced right away, so it must not be null; it becomes the backing
            // object before the style is set.
            _serialItemData = item;
            SerializeStyle = item.SerialItemType;
            if (SerializeStyle == SerialItemDataStyle.FixedText)
            {
                var itemText = _serialItemData as TextSerialItemData;

                // Going through the setters fills the store so the view shows the loaded values;
                // because the backing object already has the FixedText kind, the setters reuse it
                // instead of creating a new one.
                ItemText = itemText.Text;
                ItemDescription = itemText.Description;
            }
        }

        public override SerialItemData GenerateSerializationItem()
        {
            SerialItemDataStyle StyleOfItem = SerializeStyle;

            // For example, with style UserName and a leftover TextSerialItemData, the UserName
            // case replaces it with a new UserSerialItemData. For None the switch matches nothing,
            // and the backing object is returned as is, possibly null.
            switch (StyleOfItem)
            {
                case SerialItemDataStyle.FixedText:
                    if (_serialItemData == null || _serialItemData.SerialItemType != SerialItemDataStyle.FixedText)
                    { _serialItemData = new TextSerialItemData(); }
                    break;
                case SerialItemDataStyle.UserName:
                    if (_serialItemData == null || _serialItemData.SerialItemType != SerialItemDataStyle.UserName)
                    { _serialItemData = new UserSerialItemData(); }
                    break;
                case SerialItemDataStyle.NewLine:
                    if (_serialItemData == null || _serialItemData.SerialItemType != SerialItemDataStyle.NewLine)
                    { _serialItemData = new NewLineSerialItemData(); }
                    break;
            }

            // The same instance is kept in the field, so later edits through the setters change
            // the object already handed out.
            return _serialItemData;
        }

    }
}
