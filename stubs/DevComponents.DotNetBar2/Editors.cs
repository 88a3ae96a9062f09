// Stand-in for DevComponents DotNetBar (WinForms): namespace DevComponents.Editors (combo box items).
using System;

namespace DevComponents.Editors
{
    /// <summary>An entry of a ComboBoxEx: shows its Text and carries a Tag.</summary>
    public class ComboItem
    {
        public ComboItem() { }
        public ComboItem(string text) { Text = text; }
        public string Text { get; set; } = "";
        public object Tag { get; set; }
        public override string ToString() => Text;
    }
}
