/*
 * Exposes X and Y scale factors and a default unit, a keyed SetValue setter, and a ValueChanged
 * event.
 */
namespace A
{

    using ScanMaster.Data.Laser;

    using Ixtador.Framework;

    using Ixtador.Forms.CustomShapes.Camera;

    using System;

    internal interface IScaleSettings
    {

        Unit DefaultUnit { get; }

        float XFactor { get; }

        float YFactor { get; }

        event EventHandler<XGJ> ValueChanged;
        void SetValue(string key, object value);

    }
}
