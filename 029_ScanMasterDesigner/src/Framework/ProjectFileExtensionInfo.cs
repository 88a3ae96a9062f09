namespace ScanMasterDesigner.Framework;
using System.Collections.Generic;

/// <summary>
/// Class to save information about extensions.
/// </summary>
public class ProjectFileExtensionInfo
{
    #region Private Fields

    /// <summary>
    /// An array having file extension
    /// </summary>
    private string[] extensions;

    /// <summary>
    /// Description of the extension.
    /// </summary>
    private string description;

    #endregion Private Fields

    #region Constructors

    /// <summary>
    /// Class to save information about extensions, this can be used to save file extensions.
    /// </summary>
    /// <param name="description">This is a description</param>
    /// <param name="extensions">Array of file extesnions</param>
    public ProjectFileExtensionInfo(string description, params string[] extensions)
    {
        // Description is shown alongside the extensions and is stored unchanged.
        this.description = description;
        // The array is kept as passed, not copied. FileExtensions hands back that same array, so
        // later changes by the caller show through, and null stays null.
        this.extensions = extensions;
    }
    #endregion Constructors

    #region Properties

    /// <summary>
    /// Gets a value that represents the FileExtensions field.
    /// </summary>
    public IEnumerable<string> FileExtensions => this.extensions;

    /// <summary>
    /// Gets a value that represents the Description field.
    /// </summary>
    public string Description => this.description;

    #endregion Properties
}
