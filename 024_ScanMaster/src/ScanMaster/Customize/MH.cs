namespace ScanMaster.Customize
{
    /// <summary>
    /// The drill shape editing action's string table: S returns the string stored under a key of
    /// the form "Class.Method() n". It reads the part's resource "ScanMaster.Customize.MH" through
    /// a resource manager, as the part's other resource classes do.
    /// </summary>
    internal static class MH
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static string S(string key)
        {
            if (object.ReferenceEquals(resourceMan, null))
            {
                resourceMan = new global::System.Resources.ResourceManager("ScanMaster.Customize.MH", typeof(MH).Assembly);
            }
            return resourceMan.GetString(key);
        }
    }
}
