/*
 * Sets properties by name and object value, with a change event, X and Y factors and a default
 * unit.
 */
namespace A
{
    using System;

    internal interface IScaledPropertySource
    {
        event EventHandler<ProjectSettingChangedEventArgs> PropertyValueChanged;

        void SetPropertyValue(string name, object value);

        float XFactor { get; }

        float YFactor { get; }

        Ixtador.Framework.Unit DefaultUnit { get; }
    }
}
