using System.Resources;

namespace ScanMaster.PropertyViewer
{
    /// <summary>
    /// Messages looked up by their keys, from this part's UIStrings resource.
    /// </summary>
    internal static class UIStrings
    {
        private static readonly ResourceManager resourceManager = new ResourceManager("ScanMaster.PropertyViewer.UIStrings", typeof(UIStrings).Assembly);

        internal static string Get(string key)
        {
            return resourceManager.GetString(key);
        }
    }
}
