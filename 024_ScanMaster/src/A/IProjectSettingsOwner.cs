namespace A
{
    using System;

    /// <summary>
    /// The project settings view model (ProjectSettingsViewModel) as its setting pages see it: they follow its KD
    /// event and read the marking area's scale factors.
    /// </summary>
    internal interface IProjectSettingsOwner
    {
        event EventHandler<ProjectSettingChangedEventArgs> KD;

        float XFactor { get; }

        float YFactor { get; }
    }
}
