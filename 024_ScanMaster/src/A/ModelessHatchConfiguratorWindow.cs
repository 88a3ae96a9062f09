namespace A
{
    /// <summary>
    /// The hatch configurator's modeless window, which the canvas's hatching actions show, hide and
    /// close through HatchConfigurator while they listen to HatchConfigurator's values and termination themselves: HatchConfiguratorWindow's view,
    /// not shown as a dialog.
    /// </summary>
    internal sealed class ModelessHatchConfiguratorWindow : HatchConfiguratorWindow
    {
        public ModelessHatchConfiguratorWindow(HatchConfigurator configurator)
            : base(configurator)
        {
        }
    }
}
