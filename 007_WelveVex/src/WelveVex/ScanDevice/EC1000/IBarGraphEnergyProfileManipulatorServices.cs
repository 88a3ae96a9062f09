/*
 * Lets a bar-graph energy profile editor read the Y bounds, check whether updates are accepted,
 * and signal grid changes.
 */
using System.Windows.Forms;


namespace WelveVex.ScanDevice.EC1000
{
    internal interface IBarGraphEnergyProfileManipulatorServices
    {
        float MinimumY { get; }

        float MaximumY { get; }

        void DataGridValueChanged();

        bool AcceptUpdate { get; }
    }
}
