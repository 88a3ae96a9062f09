namespace ScanMasterDesigner.Framework;
using System.Collections.Generic;
using ScanMasterDesigner.Framework.Wpf.Controls.Ribbon;

/// <summary>
/// Project type manager initialize parameter. Using these parameters project manager will create ribbon menu item and plug into
/// the shell ribbon menu.
/// </summary>
public class ProjectTypeManagerInitializeParameters
{
    #region Private Fields

    /// <summary>
    /// This is a new project commands
    /// </summary>
    private IList<RibbonMenuItemData> newProjectCommands;

    #endregion Private Fields

    #region Constructors

    /// <summary>
    /// Project type manager initialize parameter. Using these parameters project manager will create ribbon menu item and plug into
    /// the shell ribbon menu.
    /// </summary>
    public ProjectTypeManagerInitializeParameters()
    {
        // Starts empty and is never replaced. Callers add their new-project commands to this same
        // list through NewProjectCommands.
        this.newProjectCommands = new List<RibbonMenuItemData>();
    }
    #endregion Constructors

    #region Properties

    /// <summary>
    /// Gets a value that represents the NewProjectCommands field.
    /// </summary>
    public IList<RibbonMenuItemData> NewProjectCommands => this.newProjectCommands;
    #endregion Properties
}
