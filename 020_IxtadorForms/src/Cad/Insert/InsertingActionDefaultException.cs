using System;

namespace Ixtador.Forms.Cad.Insert
{
    /// <summary>
    /// The inserting action factory has no action for the requested inserting action type.
    /// </summary>
    public class InsertingActionDefaultException : Exception
    {
        public InsertingActionDefaultException(string message) : base(message)
        {
        }
    }
}
