namespace ScanMaster.UI.View.SelectTarget {	
	using System;
	using System.CodeDom.Compiler;
	using System.ComponentModel;
	using System.Diagnostics;
	using System.Windows;
	using System.Windows.Automation;
	using System.Windows.Controls;
	using System.Windows.Controls.Primitives;
	using System.Windows.Ink;
	using System.Windows.Markup;
	using System.Windows.Media.Animation;
	
	
	/// <summary>
	/// SelectTargetView
	/// </summary>
	internal class SelectTargetView : UserControl, IComponentConnector {
		
		private bool _contentLoaded;
		
		public SelectTargetView() {
			InitializeComponent();
		}
		
		/// <summary>
		/// InitializeComponent
		/// </summary>
		[GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
		[DebuggerNonUserCode()]
		public void InitializeComponent() {
			if (_contentLoaded)
				return;
			_contentLoaded = true;
			System.Uri resourceLocater = new System.Uri("/ScanMasterDesigner;component/ui/view/selecttarget/selecttargetview.xaml", System.UriKind.Relative);
			System.Windows.Application.LoadComponent(this, resourceLocater);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		[GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
		[DebuggerNonUserCode()]
		void IComponentConnector.Connect(int connectionId, object target) {
			this._contentLoaded = true;
		}
	}
}
