namespace WelveVex.Extension.SMAPI.Files;

using System.Runtime.CompilerServices;

/// <summary>
/// Vector file formats that can be read. Members take implicit values from 0 (Dxf) to 13 (Svg), so
/// inserting or reordering members changes every later value and breaks any stored or passed
/// numbers.
/// </summary>
public enum FileReaderType
{
	/// <summary>
	/// DXF dosya formatı desteği.
	/// </summary>
	Dxf,
	/// <summary>
	/// AI dosya formatı desteği.
	/// </summary>
	Ai,
	/// <summary>
	/// PDF dosya formatı desteği.
	/// </summary>
	Pdf,
	/// <summary>
	/// EPS dosya formatı desteği.
	/// </summary>
	Eps,
	/// <summary>
	/// HPGL dosya formatı desteği.
	/// </summary>
	Hpgl,
	/// <summary>
	/// PLT dosya formatı desteği.
	/// </summary>
	Plt,
	/// <summary>
	/// NC dosya formatı desteği.
	/// </summary>
	Nc,
	/// <summary>
	/// TP dosya formatı desteği.
	/// </summary>
	Tp,
	/// <summary>
	/// DRD dosya formatı desteği.
	/// </summary>
	Drd,
	/// <summary>
	/// DRL dosya formatı desteği.
	/// </summary>
	Drl,
	/// <summary>
	/// TAP dosya formatı desteği.
	/// </summary>
	Tap,
	/// <summary>
	/// CSV dosya formatı desteği.
	/// </summary>
	Csv,
	/// <summary>
	/// TXT dosya formatı desteği.
	/// </summary>
	Txt,
	/// <summary>
	/// SVG dosya formatı desteği.
	/// </summary>
	Svg
}
