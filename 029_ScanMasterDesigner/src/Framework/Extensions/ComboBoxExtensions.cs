/*
 * Fills and searches a ComboBoxEx whose entries are ComboItem objects carrying a value in Tag.
 * AddItem pairs display text with a tag. The FindItem overloads scan the items in list order and
 * return the first match, or null. SelectItem sets SelectedItem to that result, so a miss clears
 * the selection.
 */
using System;
using DevComponents.DotNetBar.Controls;
using DevComponents.Editors;

namespace ScanMasterDesigner.Framework.Extensions
{
    public static class ComboBoxExtensions
    {
        /// <summary>
        /// Adds an item with the given text and tag value to the combo box.
        /// </summary>
        /// <param name="comboBox">ComboBoxEx type.</param>
        /// <param name="itemText">Text of the item.</param>
        /// <param name="tagValue">Value to assign to the Tag property.</param>
        public static void AddItem( this ComboBoxEx comboBox, string itemText, object tagValue )
        {
            ComboItem item = new ComboItem();
            item.Text = itemText;
            item.Tag = tagValue;
            comboBox.Items.Add( item );
        }

        public static ComboItem FindItem( this ComboBoxEx comboBox, object itemTagValue )
        {
            ComboItem foundItem = null;

            for ( int ctr = 0; ctr < comboBox.Items.Count; ctr += 1 )
            {
                ComboItem item = comboBox.Items[ctr] as ComboItem;
                object tagValue = item.Tag;

                // Matches when both tags are null or when tagValue.Equals agrees; e.g. a boxed int
                // 3 matches a searched 3 but not 3L, since Int32.Equals requires the same type.
                if ( (tagValue == null && itemTagValue == null) || (tagValue != null && tagValue.Equals( itemTagValue )) )
                {
                    foundItem = item;
                    break;
                }
            }

            return foundItem;
        }

        public static ComboItem FindItem<T>( this ComboBoxEx comboBox, Predicate<T> predicate )
        {
            ComboItem foundItem = null;

            for ( int ctr = 0; ctr < comboBox.Items.Count; ctr += 1 )
            {
                ComboItem item = comboBox.Items[ctr] as ComboItem;
                // A null Tag reaches the predicate as default(T), e.g. 0 for int; a tag of another
                // type throws InvalidCastException.
                T itemValue = ( T ) ( item.Tag != null ? item.Tag : default( T ) );

                if ( predicate( itemValue ) == true )
                {
                    foundItem = item;
                    break;
                }
            }

            return foundItem;
        }

        public static void SelectItem( this ComboBoxEx comboBox, object itemTagValue )
        {
            comboBox.SelectedItem = FindItem( comboBox, itemTagValue );
        }

        public static void SelectItem<T>( this ComboBoxEx comboBox, Predicate<T> predicate )
        {
            comboBox.SelectedItem = FindItem<T>( comboBox, predicate );
        }
    }
}
