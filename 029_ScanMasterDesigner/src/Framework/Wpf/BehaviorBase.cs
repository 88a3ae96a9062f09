using System.Windows;
using System.Windows.Interactivity;

namespace ScanMasterDesigner.Framework.Wpf
{
	/// <summary>
	/// A behaviour whose subclasses hook their element's events in Initialize when attached and
	/// unhook them in Uninitialize when detached.
	/// </summary>
	public abstract class BehaviorBase<T> : Behavior<T> where T : DependencyObject
	{
		protected override void OnAttached()
		{
			base.OnAttached();
			this.Initialize();
		}

		protected override void OnDetaching()
		{
			this.Uninitialize();
			base.OnDetaching();
		}

		protected abstract void Initialize();

		protected abstract void Uninitialize();
	}
}
