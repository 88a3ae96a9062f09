using System;

namespace ScanMasterDesigner
{
    /// <summary>
    /// The brand's images and notice, read from the application's own resources (the images under
    /// Resources/Images, the notice from the localized resources).
    /// </summary>
    internal static class BrandSpecificData
    {
        internal static Uri ApplicationIcon
        {
            get { return Image("Application.ico"); }
        }

        internal static Uri AboutScreenImage
        {
            get { return Image("AboutScreen.png"); }
        }

        internal static Uri SplashScreenImage
        {
            get { return Image("SplashScreen.png"); }
        }

        internal static string AllRightsReservedNotice
        {
            get { return LocalizingResources.ResourceManager.GetString("BrandSpecificData_AllRightsReservedNotice", System.Globalization.CultureInfo.CurrentUICulture); }
        }

        private static Uri Image(string name)
        {
            return new Uri("pack://application:,,,/ScanMasterDesigner;component/Resources/Images/" + name, UriKind.Absolute);
        }
    }
}
