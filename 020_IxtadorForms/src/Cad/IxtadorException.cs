using System;

namespace Ixtador.Forms.Cad
{
    /// <summary>
    /// A canvas action or canvas helper was handed an argument or state it cannot work with.
    /// </summary>
    public class IxtadorException : Exception
    {
        public IxtadorException(string message) : base(message)
        {
        }
    }
}
