/*
 * A content control that takes its look from a style keyed by HeaderLabel and sets Focusable to
 * false as a local value, so a style cannot turn focus back on.
 */
using System.Windows;
using System.Windows.Controls;

namespace ScanMasterDesigner.Framework.Wpf.Controls
{
	public class HeaderLabel : ContentControl
    {
        static HeaderLabel()
		{
			DefaultStyleKeyProperty.OverrideMetadata(
				typeof(HeaderLabel),
				new FrameworkPropertyMetadata(typeof(HeaderLabel)));
		}

		public HeaderLabel()
		{
			this.Focusable = false;
		}
    }
}
