namespace ScanMasterDesigner.Framework.Localizing;

/// <summary>
/// Interface defining the provider for the ResourceData class.
/// </summary>
public interface IResourceDataProvider
{
    #region Interface Implementation

    /// <summary>
    /// Interface implemented.
    /// </summary>
    /// <param name="resxName">The resource file name.</param>
    /// <param name="key">The resource key.</param>
    /// <param name="culture">The desired CultureInfo.</param>
    /// <returns>The resource object.</returns>
    object Provide(string resxName, string key, System.Globalization.CultureInfo culture);

    #endregion
}
