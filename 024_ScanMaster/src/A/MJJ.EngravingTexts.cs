namespace A
{
    using System;

    /// <summary>
    /// The engraving editor's texts, read by their names from the part's message resource as its
    /// other texts are.
    /// </summary>
    internal partial class MJJ
    {
        internal static string Before => GetText(nameof(Before));

        internal static string After => GetText(nameof(After));

        internal static string ScanProject_LayerTreeNodeLabelPositiveZValue => GetText(nameof(ScanProject_LayerTreeNodeLabelPositiveZValue));

        internal static string ScanProject_LayerTreeNodeLabelZero => GetText(nameof(ScanProject_LayerTreeNodeLabelZero));

        internal static string ScanProject_LayerTreeNodeLabelNegitiveZValue => GetText(nameof(ScanProject_LayerTreeNodeLabelNegitiveZValue));

        private static string GetText(string name)
        {
            try
            {
                return ResourceManager.GetString(name, eh);
            }
            catch (Exception ex)
            {
                QPK.C(ex);
                throw;
            }
        }
    }
}
