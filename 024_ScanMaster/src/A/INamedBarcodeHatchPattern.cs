namespace A
{
	/// <summary>
	/// A barcode hatch pattern of the 2D output models, known by its pattern name (the layer
	/// markers implement it).
	/// </summary>
	internal interface INamedBarcodeHatchPattern
	{
		string Pattern { get; }
	}
}
