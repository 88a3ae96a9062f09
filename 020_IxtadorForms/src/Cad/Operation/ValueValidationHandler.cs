using System;

namespace Ixtador.Forms.Cad.Operation
{
    /// <summary>
    /// The handler, which returns false when the validation is failed, will be called before value entering,
    /// </summary>
    public delegate bool ValueValidationHandler(Object[] result);
}
