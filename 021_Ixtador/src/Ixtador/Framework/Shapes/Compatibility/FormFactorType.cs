namespace Ixtador.Framework.Shapes.Compatibility
{
	/// <summary>
	/// Form factor that files of versions 2.3 to 3.2 store after a shape's reference position.
	/// </summary>
	public enum FormFactorType
	{
		IxtadorNoShape
	}
}
