using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace Ixtador.Forms.Cad.CustomShape.Camera
{
    /// <summary>
    /// A capture device found by the system device enumerator: its moniker, friendly name and
    /// device path.
    /// </summary>
    public class DSDevice : IDisposable
    {
        public IMoniker Mon { get; set; }

        public string Name { get; set; }

        public string DevicePath { get; set; }

        public override string ToString()
        {
            return Name;
        }

        public void Dispose()
        {
            if (Mon != null)
            {
                Marshal.ReleaseComObject(Mon);
                Mon = null;
            }
        }
    }
}
