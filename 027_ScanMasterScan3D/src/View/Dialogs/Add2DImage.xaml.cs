using System;
using System.Windows;
using ThreeDCore;

namespace ScanMaster.Scan3D.View.Dialogs
{
    /// <summary>
    /// The window in which a surface marking process takes a 2D image: the image, the method
    /// (projection or wrapping) and the faces to wrap on. Its data context confirms or cancels
    /// (OkCommand, CancelCommand); either closes the window, which stays open meanwhile without
    /// blocking the 3D view.
    /// </summary>
    public sealed partial class Add2DImage : Window
    {
        public Add2DImage()
        {
            InitializeComponent();
            this.methodList.ItemsSource = Enum.GetValues(typeof(SurfaceMarkingMethod));
        }

        private void OnClose(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
