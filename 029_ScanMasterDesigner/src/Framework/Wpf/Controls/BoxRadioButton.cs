/*
 * A RadioButton subtype with no members; only styles or code that target its type treat it
 * differently.
 */
using ScanMasterDesigner.Framework.Extensions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace ScanMasterDesigner.Framework.Wpf.Controls
{
	public class BoxRadioButton : RadioButton
	{
		public BoxRadioButton()
		{
		}
	}
}
