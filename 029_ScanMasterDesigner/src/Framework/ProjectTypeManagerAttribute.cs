namespace ScanMasterDesigner.Framework;
using System;

/// <summary>
/// Project type manager attribute. This attribute is added to the start up assembly.
/// By default one instance of this attribute is added to the assembly. This assembly directs the
/// shell application to use this specific project type manager
/// </summary>
[AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
public sealed class ProjectTypeManagerAttribute : System.Attribute
{
    #region Fields

    /// <summary>
    /// The project type manager type
    /// </summary>
    private Type projectTypeManagerType;

    #endregion Fields

    #region Constructors

    /// <summary>
    /// Project type manager attribute
    /// </summary>
    /// <param name="projectTypeManagerType">Project type manager type</param>
    public ProjectTypeManagerAttribute(Type projectTypeManagerType)
    {
        // The type is stored without any check that it is a project type manager. With
        // AllowMultiple, an assembly can carry several of these attributes.
        this.projectTypeManagerType = projectTypeManagerType;
    }
    #endregion Constructors

    #region Properties

    /// <summary>
    /// Gets the project type manager type.
    /// </summary>
    /// <value>
    /// The project type manager type.
    /// </value>
    public Type ProjectTypeManagerType => this.projectTypeManagerType;
    #endregion Properties
}
