using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using WelveVex.ScanDevice.Base;
using ScanMasterDesigner.Framework.Wpf;

namespace ScanMasterDesigner.Framework
{
	/// <summary>
	/// The device explorer: lists the devices the scanning service detected and holds the one
	/// selected in it. Its view is a plain list of the devices.
	/// </summary>
	internal class DeviceExplorerViewModel : IView
	{
		private readonly IApplicationService m_ApplicationService;

		private readonly ScanningService m_ScanningService;

		public DeviceExplorerViewModel(IApplicationService applicationService, ScanningService scanningService)
		{
			m_ApplicationService = applicationService;
			m_ScanningService = scanningService;
		}

		public ScanningDevice[] Devices => m_ScanningService.GetDetectedDevices();

		public ScanningDevice SelectedDevice { get; set; }

		/// <summary>
		/// Selects the device the scanning service selected last, or nothing when that device is
		/// not among the detected ones.
		/// </summary>
		public void SelectLastDevice()
		{
			ScanningDevice last = m_ScanningService.SelectedDevice;
			SelectedDevice = Array.IndexOf(Devices, last) >= 0 ? last : null;
		}

		public DataTemplate Template
		{
			get
			{
				FrameworkElementFactory list = new FrameworkElementFactory(typeof(ListBox));
				list.SetBinding(ItemsControl.ItemsSourceProperty, new Binding(nameof(Devices)));
				list.SetBinding(Selector.SelectedItemProperty, new Binding(nameof(SelectedDevice)) { Mode = BindingMode.TwoWay });
				return new DataTemplate { VisualTree = list };
			}
		}

		public object ViewModel => this;
	}
}
