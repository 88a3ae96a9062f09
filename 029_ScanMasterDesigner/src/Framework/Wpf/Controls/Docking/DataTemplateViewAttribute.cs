using System;

namespace ScanMasterDesigner.Framework.Wpf.Controls.Docking
{
	/// <summary>
	/// Names the view that ViewTemplateSelector builds for a view model type.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class DataTemplateViewAttribute : Attribute
	{
		public DataTemplateViewAttribute(Type viewType)
		{
			this.ViewType = viewType;
		}

		public Type ViewType { get; }
	}
}
