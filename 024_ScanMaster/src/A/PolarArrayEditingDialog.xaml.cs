using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Markup;

namespace A
{
	internal class PolarArrayEditingDialog : Window, IComponentConnector
	{
		private bool contentLoaded;

		[DebuggerNonUserCode]
		[GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
		internal Delegate CreateDelegate(Type delegateType, string handler)
		{
			Delegate @delegate;
			try
			{
				@delegate = Delegate.CreateDelegate(delegateType, this, handler);
			}
			catch (Exception exception)
			{
				QPK.B(exception, this, delegateType, handler);
				throw;
			}
			return @delegate;
		}

		public PolarArrayEditingDialog(PolarArrayEditingDialogViewModel viewModel)
		{
			this.InitializeComponent();
			base.DataContext = viewModel;
		}

		[GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
		[DebuggerNonUserCode]
		public void InitializeComponent()
		{
			Uri uri = null;
			try
			{
				if (this.contentLoaded)
				{
					return;
				}
				this.contentLoaded = true;
				uri = new Uri("/ScanMasterDesigner;component/source/3dmodelview/cad/shapefactory/polararrayedittingdialog.xaml", UriKind.Relative);
				Application.LoadComponent(this, uri);
			}
			catch (Exception exception)
			{
				QPK.D(exception, this, uri);
				throw;
			}
		}

		[GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerNonUserCode]
		void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target)
		{
			try
			{
				this.contentLoaded = true;
			}
			catch (Exception exception)
			{
				QPK.B(exception, this, connectionId, target);
				throw;
			}
		}
	}
}
