namespace Ixtador.Forms.Cad.TextEditor
{
    /// <summary>
    /// The OpenGL text preview surface (<see cref="TextEditor"/>). Nothing calls it through this
    /// interface.
    /// </summary>
    internal interface ITextEditorControl
    {
    }
}
