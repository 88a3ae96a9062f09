using System.Reflection;

namespace A
{
    /// <summary>
    /// The callbacks RuntimeLicense registers for the licensing library's splash screens and
    /// notices. This library shows no screen: each callback does nothing and answers false, so
    /// nothing counts as purchased and no notice is hidden.
    /// </summary>
    internal static class OLE
    {
        internal static readonly MethodInfo A = Get(nameof(ShowSplashScreen));
        internal static readonly MethodInfo B = Get(nameof(ShowSplashScreenAbout));
        internal static readonly MethodInfo C = Get(nameof(SplashScreenDone));
        internal static readonly MethodInfo D = Get(nameof(ShowSplashScreenIfUserPurchased));
        internal static readonly MethodInfo E = Get(nameof(HidePoweredBy));
        internal static readonly MethodInfo F = Get(nameof(HideLicensedProgram));
        internal static readonly MethodInfo G = Get(nameof(MakeOTPIndependant));

        private static MethodInfo Get(string name)
        {
            return typeof(OLE).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Static);
        }

        private static bool ShowSplashScreen() { return false; }

        private static bool ShowSplashScreenAbout() { return false; }

        private static bool SplashScreenDone() { return false; }

        private static bool ShowSplashScreenIfUserPurchased() { return false; }

        private static bool HidePoweredBy() { return false; }

        private static bool HideLicensedProgram() { return false; }

        private static bool MakeOTPIndependant() { return false; }
    }
}
