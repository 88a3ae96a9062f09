namespace A
{
    using System;

    /// <summary>
    /// The project settings view model (ProjectSettingsViewModel) as its setting pages see it: they follow its ProjectSettingChanged
    /// event and read the marking area's scale factors.
    /// </summary>
    internal interface IProjectSettingsOwner
    {
        event EventHandler<ProjectSettingChangedEventArgs> ProjectSettingChanged;

        float XFactor { get; }

        float YFactor { get; }
    }
}
