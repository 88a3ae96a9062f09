namespace ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.Wpf;

/// <summary>
/// Shell Project Right Clicked Context Data
/// </summary>
public class ProjectContextMenuItem : PropertyStoreViewModelBase
{
    #region Constructors

    /// <summary>
    /// ProjectContextMenuItem
    /// </summary>
    public ProjectContextMenuItem()
    {
    }

    #endregion Constructors

    #region Properties

    /// <summary>
    /// Gets or sets a value that represents the Header field.
    /// </summary>
    public string Header
    {
        // Values live in the base class property store, keyed by the member named in the
        // expression. Reading before any set returns whatever the store yields for an unset key.
        get => this.GetFromStore(() => this.Header);
        set => this.SetToStore(() => this.Header, value);
    }

    /// <summary>
    /// Gets or sets the command.
    /// </summary>
    /// <value>
    /// The command.
    /// </value>
    public DelegateCommand Command
    {
        get => this.GetFromStore(() => this.Command);
        set => this.SetToStore(() => this.Command, value);
    }

    /// <summary>
    /// Gets or sets a value indicating whether this instance is enabled.
    /// </summary>
    /// <value>
    ///   <c>true</c> if this instance is enabled; otherwise, <c>false</c>.
    /// </value>
    public bool IsEnabled
    {
        // Every write goes through SetToStore. Code that stores the value some other way would not
        // be seen by this getter.
        get => this.GetFromStore(() => this.IsEnabled);
        set => this.SetToStore(() => this.IsEnabled, value);
    }

    /// <summary>
    /// Gets or sets the image source.
    /// </summary>
    /// <value>
    /// The image source.
    /// </value>
    public string ImageSource
    {
        get => this.GetFromStore(() => this.ImageSource);
        set => this.SetToStore(() => this.ImageSource, value);
    }

    #endregion Properties
}
