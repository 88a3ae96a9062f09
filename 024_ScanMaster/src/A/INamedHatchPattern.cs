namespace A
{
	/// <summary>
	/// A hatch pattern of the 2D output models, known by its pattern name (the hatch patterns
	/// implement it).
	/// </summary>
	internal interface INamedHatchPattern
	{
		string Pattern { get; }
	}
}
