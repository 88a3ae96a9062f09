/*
 * Turns SVG image and use elements into shapes, splits raw attribute text into tokens, maps SVG
 * units to document units and conversion factors, and applies inherited styles and transform lists
 * to the shapes built. ReadImage and ReadShapeElement both sort an element's attributes in a
 * switch, convert lengths through GetValueInPoints, send the transform attribute to ApplyTransform
 * and gather the remaining attributes into a CssClass for ApplyStyles. Length conversion reads
 * DocumentOfShapes.Units, which ApplyUnits sets, so the units chosen there change every later
 * converted value. ApplyStyles layers the style sheet, the last applied class and the element's
 * own attributes through MergeClasses, with each later source overriding the earlier. Shared
 * reader state used here includes DocumentOfShapes, elementAttributes, appliedClasses, styleSheet,
 * the viewport size and the scale and group offsets.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using App.Fonts;
using Ixtador.Conversion.Files.EventArguments;
using Ixtador.Conversion.Files.Misc;
using Ixtador.Conversion.Files.Writers.Svg;
using Ixtador.Framework;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;
using Ixtador.Conversion.Files.Readers.Svg;
using System.Drawing;
using Ixtador.Conversion.Files.Writers;
using System.Collections;
using Ixtador.Framework.Util;
using ImageMagick;
using Ixtador.Framework.Text;

namespace Ixtador.Conversion.Files.Readers
{
	/// <summary>
	/// Class to read SVG file features
	/// </summary>
	/// <remarks></remarks>
	public sealed partial class SvgReader : FileReader, IDisposable
	{
		/// <summary>
		/// To Create shape from a list of collection of attributes at SvgElement.
		/// </summary>
		/// <param name="svgElement">SvgElement</param>
		/// <returns>IxtadorShape List</returns>
		/// <remarks></remarks>
		private IList<IxtadorShape> ReadImage(SvgElement svgElement)
		{
			IxtadorImage imageShape = (IxtadorImage) ShapeFactory.CreateShape(IxtadorShapeType.Image);
			// Despite its name, this holds the element's transform attribute; it is applied only
			// after the image shape is complete.
			SvgAttribute hrefAttribute = null;
			CssClass cssClass = new CssClass(svgElement.Name);
			string svgImagePath = string.Empty;
			string svgImageDataString = string.Empty;
			List<IxtadorShape> shapes = new List<IxtadorShape>();
			IList<IxtadorShape> subDrawingShapes = new List<IxtadorShape>();
			foreach (SvgAttribute attribute in svgElement.Attributes)
			{
				// Attributes without values are skipped, so every Values[0] read below has an
				// element to read.
				if (attribute.Values.Count <= 0)
					continue;
				switch (attribute.Name)
				{
					case SvgConstants.XAttribute:
						// The Justify argument picks what a percentage refers to: Left uses the
						// viewport width for x, Center the viewport height for y, and Right the
						// scaled viewport diagonal for width and height.
						imageShape.Location.X = GetValueInPoints(attribute.Values[0], Justify.Left);
						break;
					case SvgConstants.YAttribute:
						imageShape.Location.Y = Negate(GetValueInPoints(attribute.Values[0], Justify.Center));
						break;
					case SvgConstants.WidthAttribute:
						imageShape.ImageWidth = GetValueInPoints(attribute.Values[0], Justify.Right);
						break;
					case SvgConstants.HeightAttribute:
						imageShape.ImageHeight = GetValueInPoints(attribute.Values[0], Justify.Right);
						break;
					case SvgConstants.HRefAttribute:
						svgImagePath = attribute.Values[0].AttributeValue;
						// An href that contains the SvgConstants.ImageData marker is inline data:
						// everything after the first comma is kept as base64 and the path is
						// cleared so the file branch below is not taken; any other href is
						// resolved against the source folder.
						if (svgImagePath.IndexOf(SvgConstants.ImageData, StringComparison.Ordinal) != -1)
						{
							svgImageDataString = svgImagePath.Substring(svgImagePath.IndexOf(',') + 1);
							svgImagePath = string.Empty;
						}
						else
							svgImagePath = this.ResolveLinkedImagePath(svgImagePath);
						break;
					case SvgConstants.TransformAttribute:
						hrefAttribute = attribute;
						break;
					default:
						// All unrecognised attributes become style properties for ApplyStyles.
						cssClass.Properties.Add(attribute);
						break;
				}
			}
			// Done after the loop so the result does not depend on whether height comes before or
			// after y in the element.
			imageShape.Location.Y -= imageShape.ImageHeight;
			if (!string.IsNullOrEmpty(svgImageDataString))
			{
				// Convert.FromBase64String throws FormatException on malformed base64; nothing in
				// this method catches it.
				byte[] imageBytes = Convert.FromBase64String(svgImageDataString);
				MemoryStream imageStream = null;
				// The finally block closes the stream even when MagickImage throws on unreadable
				// image bytes.
				try
				{
					imageStream = new MemoryStream(imageBytes);
					imageShape.ImageMagickImageData = new MagickImage(imageStream);
				}
				finally
				{
					if (imageStream != null)
						imageStream.Close();
				}
			}
			else if (!string.IsNullOrEmpty(svgImagePath) && File.Exists(svgImagePath))
			{
				// imageShape is passed by ref, so the called method may replace it; if it comes
				// back null, the sub-drawing shapes are returned instead of an image.
				subDrawingShapes = this.CreateSvgSubDrawingShapes(svgImagePath, ref imageShape, svgElement, hrefAttribute, cssClass);
			}
			else
			{
				// Reached for an empty path (including one ResolveLinkedImagePath rejected) or a
				// missing file; the shape is nulled, and since subDrawingShapes is still the empty
				// list, the method returns no shapes.
				string errMsg = string.Format(CultureInfo.InvariantCulture, ErrorMessages.ErrLog_SvgImagePathNotFound, svgElement.LineNo, svgImagePath);
				ErrorInformationInstance.ErrorInformation.Add(errMsg);
				imageShape = null;
			}
			// With a transform present, styles are applied to the shape ApplyTransform returns,
			// and the method returns early with that single shape.
			if (hrefAttribute != null && imageShape != null)
			{
				IxtadorShape rotatedShape = ApplyTransform(imageShape, hrefAttribute, svgElement);
				this.ApplyStyles(cssClass, rotatedShape, svgElement.Name, svgElement.LineNo);
				shapes.Add(rotatedShape);
				return shapes;
			}
			if (imageShape != null)
			{
				this.ApplyStyles(cssClass, imageShape, svgElement.Name, svgElement.LineNo);
				shapes.Add(imageShape);
			}
			else
				shapes.AddRange(subDrawingShapes);
			return shapes;
		}
		/// <summary>
		/// Resolves a linked image reference against the folder of the source file.
		/// </summary>
		/// <param name="href">The image reference from the file</param>
		/// <returns>The full path, or an empty string if it lies outside the source folder</returns>
		private string ResolveLinkedImagePath(string href)
		{
			// A source path with no directory part falls back to ".", the current directory.
			string baseDirectory = Path.GetDirectoryName(this.sourceFilePath);
			string root = Path.GetFullPath(string.IsNullOrEmpty(baseDirectory) ? "." : baseDirectory);
			// GetFullPath collapses ".." segments, so an href such as "../x.png" resolves to a
			// path above root; Path.Combine returns an absolute href unchanged.
			string fullPath = Path.GetFullPath(Path.Combine(root, href));
			// A trailing separator is ensured so root "C:\a" does not accept "C:\ab\x.png" as
			// lying inside it.
			string prefix = root.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal) ? root : root + Path.DirectorySeparatorChar;
			// Paths outside the root return an empty string, which sends ReadImage to its
			// not-found error branch.
			return fullPath.StartsWith(prefix, StringComparison.OrdinalIgnoreCase) ? fullPath : string.Empty;
		}
		/// <summary>
		/// Create shapes for used.
		/// </summary>
		/// <param name="svgElement">SvgElement</param>
		/// <returns>IxtadorShape List</returns>
		/// <remarks></remarks>
		private IList<IxtadorShape> ReadShapeElement(SvgElement svgElement)
		{
			string id = null;
			float offsetX = 0;
			float offsetY = 0;
			float width = 0;
			float height = 0;
			// Both multipliers start at 1, so shapes are left unscaled unless width or height is
			// given.
			float widthMultiplier = 1;
			float heightMultiplier = 1;
			IList<IxtadorShape> shapes = new List<IxtadorShape>();
			IList<IxtadorShape> usedShape = new List<IxtadorShape>();
			IxtadorShape clonedShape = null;
			CssClass cssClass = new CssClass(svgElement.Name);
			SvgAttribute hrefAttribute = null;
			foreach (SvgAttribute attribute in svgElement.Attributes)
			{
				switch (attribute.Name)
				{
					case "href":
						// <use xlink:href="#desc1" x="200" y="0"/>
						id = attribute.Values[0].AttributeValue;
						// Remove # from beginning
						id = id.Substring(1);
						break;
					case SvgConstants.XAttribute:
						offsetX = GetValueInPoints(attribute.Values[0], Justify.Left);
						break;
					case SvgConstants.YAttribute:
						offsetY = GetValueInPoints(attribute.Values[0], Justify.Center);
						break;
					case SvgConstants.WidthAttribute:
						width = GetValueInPoints(attribute.Values[0], Justify.Right);
						break;
					case SvgConstants.HeightAttribute:
						height = GetValueInPoints(attribute.Values[0], Justify.Right);
						break;
					case SvgConstants.TransformAttribute:
						hrefAttribute = attribute;
						break;
					default:
						cssClass.Properties.Add(attribute);
						break;
				}
			}
			// Shapes cached under the id are used first; otherwise each top-level element is
			// searched with ExtractShapes until one returns at least one shape.
			if (elementAttributes.ContainsKey(id))
			{
				shapes = (IList<IxtadorShape>) elementAttributes[id];
			}
			else
			{
				foreach (SvgElement tempClass in SvgElements)
				{
					shapes = ExtractShapes(tempClass, id);
					if (shapes.Count > 0)
						break;
				}
			}
			if (shapes != null)
			{
				IxtadorRectangle boundary = new IxtadorRectangle();
				// Both multipliers are set to the smaller ratio to keep the aspect: boundary
				// 100x50 with width = 200 and height = 200 gives 2 and 4, so both become 2; with
				// only width = 200, height stays 1 and both become 1, while only width = 50 gives
				// both 0.5.
				if (ShapeUtil.Boundary(shapes, boundary))
				{
					if (height != 0)
						heightMultiplier = height / boundary.Height;
					if (width != 0)
						widthMultiplier = width / boundary.Width;
					if (widthMultiplier < heightMultiplier)
						heightMultiplier = widthMultiplier;
					else
						widthMultiplier = heightMultiplier;
				}
				for (int i = 0; i < shapes.Count; i++)
				{
					// Each shape is cloned so the cached or referenced source shapes stay
					// unchanged; the clone is moved by the offsets first and scaled afterwards.
					clonedShape = shapes[i].Clone();
					clonedShape = InvertShapes(clonedShape);
					clonedShape.Move(offsetX, offsetY);
					clonedShape = InvertShapes(clonedShape);
					if (widthMultiplier != 1 || heightMultiplier != 1)
						clonedShape.Scale(widthMultiplier, heightMultiplier);
					usedShape.Add(clonedShape);
				}
			}
			// ApplyStyles runs only inside this branch, so the collected cssClass is used only
			// when a transform attribute was present.
			if (hrefAttribute != null && usedShape.Count > 0)
			{
				for (int i = 0; i < usedShape.Count; i++)
				{
					usedShape[i] = ApplyTransform(usedShape[i], hrefAttribute, svgElement);
					this.ApplyStyles(cssClass, usedShape[i], svgElement.Name, svgElement.LineNo);
				}
			}
			return usedShape;
		}
		/// <summary>
		/// Check for the supported Version
		/// </summary>
		/// <param name="versionNumber">string</param>
		/// <remarks></remarks>
		private void CheckVersion(string versionNumber)
		{
			bool isSupported = false;
			// Exactly two versions are accepted without asking: "1.1" and
			// SvgConstants.SupportedVersion.
			switch (versionNumber)
			{
				case "1.1":
					isSupported = true;
					break;
				case SvgConstants.SupportedVersion:
					isSupported = true;
					break;
			}
			// The version is recorded before the check, so fileInformation holds it even when
			// reading is aborted below.
			fileInformation.FileVersion = versionNumber;
			if (! isSupported)
			{
				UnsupportedVersionEventArgs eventArgs = new UnsupportedVersionEventArgs();
				List<string> supportedVersions = new List<string>();
				supportedVersions.Add("1.1");
				supportedVersions.Add(SvgConstants.SupportedVersion);
				eventArgs.SupportedVersions = supportedVersions;
				eventArgs.FileVersion = versionNumber;
				// Reading continues by default; a handler of the event can set ContinueReading to
				// false, which stops reading with a FileReadingException.
				eventArgs.SetCanContinueReading(true);
				this.OnUnsupportedVersionFound(eventArgs);
				if (! eventArgs.ContinueReading)
				{
					ignoreViewport = true;
					string errMsg = string.Format(CultureInfo.InvariantCulture.NumberFormat, ErrorMessages.ErrMsg_VersionIncompatibility, versionNumber);
					throw new FileReadingException(errMsg);
				}
			}
		}
		/// <summary>
		/// To get the attribute values as individually
		/// </summary>
		/// <param name="allValues">string</param>
		/// <param name="attributeValues">A collection of values</param>
		/// <remarks></remarks>
		private static void SplitTokens(string allValues, IList<string> attributeValues)
		{
			// Walks the text one character at a time, building number tokens in currentString,
			// letter runs such as units or commands in combinedString, and a colour in
			// setColorValue; "12.5px" gives "12.5" then "px", and "1em" gives "1" then "em".
			char tempCharacter;
			string currentString = string.Empty;
			string combinedString = string.Empty;
			string setColorValue = string.Empty;
			bool setColor = false;
			bool currentValuehasE = false;
			List<char> setHexCharaList = 
				new List<char>(new char[] {
					'A', 'B', 'C', 'D', 'E', 'F',
					'a', 'b', 'c', 'd', 'e', 'f'});
			for (int i = 0; i < allValues.Length; i++)
			{
				// Converting a one-character substring yields the same char as allValues[i].
				tempCharacter =
					Convert.ToChar(
						allValues.Substring(i, 1), CultureInfo.InvariantCulture);
				if (Char.IsLetter(tempCharacter))
				{
					// A letter other than e or E ends the number being built, so it is emitted
					// before the letter run starts.
					if (! string.IsNullOrEmpty(currentString) && tempCharacter != 'E' && tempCharacter != 'e')
					{
						attributeValues.Add(currentString);
						currentString = string.Empty;
					}
					// Once '#' has started a colour, hex letters keep extending it; any other
					// letter ends the colour and starts a normal letter run.
					if (setColor && setHexCharaList.Contains(tempCharacter))
					{
						setColorValue = setColorValue + tempCharacter;
					}
					else
					{
						// An e or E right after digits is held as a possible exponent; it stays in
						// combinedString until the next character decides.
						if (tempCharacter == 'E' || tempCharacter == 'e')
						{
							if (! string.IsNullOrEmpty(currentString))
							{
								currentValuehasE = true;
								combinedString =
									combinedString + tempCharacter;
								continue;
							}
						}
						combinedString = combinedString + tempCharacter;
						setColor = false;
						currentValuehasE = false;
					}
				}
				else if (setColor)
				{
					// While a colour is open, every non-letter character, digits included, is
					// added to it, so "#ff0000" is gathered whole and emitted after all other
					// tokens.
					setColorValue = setColorValue + tempCharacter;
				}
				else if (tempCharacter == '#')
				{
					// Indicates RGB value follows
					setColor = true;
					setColorValue = setColorValue + tempCharacter;
				}
				else if (currentValuehasE)
				{
					// The pending exponent joins the number, so "1e-5" stays one token, and the
					// held "e" is dropped from the letter run.
					currentString += "e";
					currentString += tempCharacter;
					currentValuehasE = false;
					if (!string.IsNullOrEmpty(combinedString)) 
					{
						combinedString = string.Empty;
					}
				}
				else
				{
					switch (tempCharacter)
					{
						case '#':
							break;
						case '-':
							// A minus after digits starts a new number, so "10-5" gives "10" and
							// "-5".
							if (!string.IsNullOrEmpty(currentString))
							{
								attributeValues.Add(currentString);
								currentString = string.Empty;
								currentString += tempCharacter;
							}
							else
							{
								if (!string.IsNullOrEmpty(combinedString))
								{
									// A minus inside a letter run stays part of that run when a
									// letter follows it; otherwise the run is emitted and the
									// minus begins a number.
									char tempChar = Convert.ToChar(allValues.Substring(i + 1, 1), CultureInfo.CurrentCulture);
									if (Char.IsLetter(tempChar))
									{
										combinedString = combinedString + tempCharacter;
									}
									else
									{
										// A letter run matching SvgConstants.InchConstant is
										// replaced by the two tokens InchUnit and InchConstant1;
										// the same substitution is repeated at each point a letter
										// run is emitted.
										if ((combinedString.ToUpperInvariant() == SvgConstants.InchConstant))
										{
											attributeValues.Add(SvgConstants.InchUnit);
											attributeValues.Add(SvgConstants.InchConstant1);
										}
										else
										{
											attributeValues.Add(combinedString);
										}
										combinedString = string.Empty;
										currentString = currentString + tempCharacter;
									}
								}
								else
								{
									currentString = currentString + tempCharacter;
								}
							}
							break;
						case '\\':
							combinedString = combinedString + tempCharacter;
							break;
						// Backslash and percent join the letter run, so "50%" gives "50" then "%".
						case '%':
							combinedString = combinedString + tempCharacter;
							break;
						case '$':
							if (!string.IsNullOrEmpty(combinedString))
							{
								if (combinedString.ToUpperInvariant() == SvgConstants.InchConstant)
								{
									attributeValues.Add(SvgConstants.InchUnit);
									attributeValues.Add(SvgConstants.InchConstant1);
								}
								else
								{
									attributeValues.Add(combinedString);
								}
								combinedString = string.Empty;
							}
							currentString = currentString + tempCharacter;
							break;
						// Every other character, digits and the decimal point included, flushes
						// any pending letter run and extends the current number token.
						default:
							if (!string.IsNullOrEmpty(combinedString))
							{
								if (combinedString.ToUpperInvariant() == SvgConstants.InchConstant)
								{
									attributeValues.Add(SvgConstants.InchUnit);
									attributeValues.Add(SvgConstants.InchConstant1);
								}
								else
								{
									attributeValues.Add(combinedString);
								}
								combinedString = string.Empty;
							}
							currentString = currentString + tempCharacter;
							break;
					}
				}
			}
			// Add any remaining values
			if (!string.IsNullOrEmpty(currentString))
			{
				attributeValues.Add(currentString);
			}
			if (!string.IsNullOrEmpty(combinedString))
			{
				if (combinedString.ToUpperInvariant() == SvgConstants.InchConstant)
				{
					attributeValues.Add(SvgConstants.InchUnit);
					attributeValues.Add(SvgConstants.InchConstant1);
				}
				else
				{
					attributeValues.Add(combinedString);
				}
			}
			if (!string.IsNullOrEmpty(setColorValue))
			{
				attributeValues.Add(setColorValue);
			}
		}
		/// <summary>
		/// To scale the shapes of every layer by the document scale factors.
		/// </summary>
		/// <remarks></remarks>
		private void ScaleShapes()
		{
			// Nothing is done when both scale factors are 1; otherwise each shape is scaled
			// between two InvertShapes calls, the same pattern ReadShapeElement uses for moving.
			if (scaleX != 1 || scaleY != 1)
			{
				foreach (IxtadorLayer layer in DocumentOfShapes.LayerList)
				{
					for (int i = 0; i < layer.ShapeList.Count; i++)
					{
						IxtadorShape shape = layer.ShapeList[i];
						shape = InvertShapes(shape);
						shape.Scale(scaleX, scaleY);
						shape = InvertShapes(shape);
					}
				}
			}
		}
		/// <summary>
		/// To group the shapes of each layer and move them by the group offset.
		/// </summary>
		/// <remarks></remarks>
		private void GroupLayerShapes()
		{
			foreach (IxtadorLayer layer in DocumentOfShapes.LayerList)
			{
				// A new group is built for every layer from that layer's shape list and moved by
				// the shared groupOffsetX and groupOffsetY values.
				IxtadorGroup group = (IxtadorGroup) ShapeFactory.CreateShape(IxtadorShapeType.Group);
				group.AddShapes(layer.ShapeList);
				group.Move(groupOffsetX, groupOffsetY);
			}
		}
		/// <summary>
		/// To set Unit of File.
		/// </summary>
		/// <param name="unitFace">A String</param>
		/// <param name="unitSize">A String</param>
		/// <remarks></remarks>
		private void ApplyUnits(string unitFace, string unitSize)
		{
			Unit unitOfFile;
			string stringOfUnit = unitFace;
			// An empty unit name is treated as pixels.
			if (string.IsNullOrEmpty(stringOfUnit))
			{
				stringOfUnit = SvgConstants.PixelUnit; // This is just reset of the value
			}
			// A unit string that matches no case leaves DocumentOfShapes.Units unchanged, and that
			// earlier value is still copied into fileInformation below.
			switch (stringOfUnit)
			{
				case "":
					unitOfFile = new Unit(UnitType.USStandard, 90, SvgConstants.DefaultUnitName);
					DocumentOfShapes.Units = unitOfFile;
					break;
				case SvgConstants.PercentageUnit:
					unitOfFile = new Unit(UnitType.USStandard, 90, SvgConstants.DefaultUnitName);
					DocumentOfShapes.Units = unitOfFile;
					break;
				case SvgConstants.InchUnit:
					DocumentOfShapes.Units = new Unit(UnitType.Metric);
					break;
				case SvgConstants.PixelUnit:
					// The per-unit numbers 90, 72 and 6 match the per-inch factors GetUnitFactor
					// uses for pixels, points and picas.
					unitOfFile = new Unit(UnitType.USStandard, 90, SvgConstants.PixelUnitName);
					DocumentOfShapes.Units = unitOfFile;
					break;
				case SvgConstants.PointUnit:
					unitOfFile = new Unit(UnitType.USStandard, 72, SvgConstants.PointUnitName);
					DocumentOfShapes.Units = unitOfFile;
					break;
				case SvgConstants.PicaUnit:
					unitOfFile = new Unit(UnitType.USStandard, 6, SvgConstants.PicaUnitName);
					DocumentOfShapes.Units = unitOfFile;
					break;
				case SvgConstants.MillimeterUnit:
					DocumentOfShapes.Units = new Unit(UnitType.Inch);
					break;
				case SvgConstants.CentimeterUnit:
					DocumentOfShapes.Units = new Unit(UnitType.Custom);
					break;
			}
			fileInformation.UnitOfFile = DocumentOfShapes.Units;
		}
		/// <summary>
		/// To get the factor that converts a value of the given unit into the document unit.
		/// </summary>
		/// <param name="unit">A Constant Value Indicates Unit To be converterd</param>
		/// <param name="documentUnit">The name of the document unit</param>
		/// <param name="scale">The direction a percentage refers to.</param>
		/// <returns></returns>
		private float GetUnitFactor(string unit, string documentUnit, Justify scale)
		{
			// The outer switch picks the source unit, and the inner one picks the document unit
			// name; any pair not listed, including a unit converted to itself, keeps the factor 1.
			float value = 1;
			// If no unit defined default to pixel
			if (string.IsNullOrEmpty(unit))
			{
				unit = SvgConstants.PixelUnit;
			}
			switch (unit)
			{
				case SvgConstants.CentimeterUnit:
					switch (documentUnit)
					{
						case SvgConstants.MillimeterUnitName:
							value = 10;
							break;
						case SvgConstants.InchUnitName:
							value = (float) 0.394;
							break;
						case SvgConstants.PixelUnitName:
							value = (float) 35.43307;
							break;
						case SvgConstants.PicaUnitName:
							value = (float) 2.3622046;
							break;
						case SvgConstants.PointUnitName:
							value = (float) 28.346457;
							break;
					}
					break;
				case SvgConstants.MillimeterUnit:
					switch (documentUnit)
					{
						case SvgConstants.CentimeterUnitName:
							value = (float) 0.1;
							break;
						case SvgConstants.InchUnitName:
							value = (float) 0.0394;
							break;
						case SvgConstants.PixelUnitName:
							value = (float) 3.543307;
							break;
						case SvgConstants.PicaUnitName:
							value = (float) 0.23622046;
							break;
						case SvgConstants.PointUnitName:
							value = (float) 2.8346455;
							break;
					}
					break;
				case SvgConstants.InchUnit:
					switch (documentUnit)
					{
						case SvgConstants.CentimeterUnitName:
							value = (float) 2.5380712;
							break;
						case SvgConstants.MillimeterUnitName:
							value = (float) 25.38071;
							break;
						case SvgConstants.PixelUnitName:
							// For example, 2 in converted into a pixel document becomes 2 x 90 =
							// 180.
							value = 90;
							break;
						case SvgConstants.PicaUnitName:
							value = 6;
							break;
						case SvgConstants.PointUnitName:
							value = 72;
							break;
					}
					break;
				case SvgConstants.PixelUnit:
					switch (documentUnit)
					{
						case SvgConstants.CentimeterUnitName:
							value = (float) 0.028222224;
							break;
						case SvgConstants.MillimeterUnitName:
							value = (float) 0.28222224;
							break;
						case SvgConstants.InchUnitName:
							value = (float) 0.011111111;
							break;
						case SvgConstants.PicaUnitName:
							value = (float) 0.06666667;
							break;
						case SvgConstants.PointUnitName:
							// A factor of 0.8 equals 72 / 90, since one inch counts 90 px and 72
							// pt here.
							value = (float) 0.8;
							break;
					}
					break;
				case SvgConstants.PicaUnit:
					switch (documentUnit)
					{
						case SvgConstants.CentimeterUnitName:
							value = (float) 0.42333335;
							break;
						case SvgConstants.MillimeterUnitName:
							value = (float) 4.2333336;
							break;
						case SvgConstants.InchUnitName:
							value = (float) 0.16666667;
							break;
						case SvgConstants.PixelUnitName:
							value = (float) 15.0;
							break;
						case SvgConstants.PointUnitName:
							value = 12;
							break;
					}
					break;
				case SvgConstants.PointUnit:
					switch (documentUnit)
					{
						case SvgConstants.CentimeterUnitName:
							value = (float) 0.035277776;
							break;
						case SvgConstants.MillimeterUnitName:
							value = (float) 0.35277778;
							break;
						case SvgConstants.InchUnitName:
							value = (float) 0.013888889;
							break;
						case SvgConstants.PixelUnitName:
							value = (float) 1.25;
							break;
						case SvgConstants.PicaUnitName:
							value = (float) 0.083333336;
							break;
					}
					break;
				case SvgConstants.PercentageUnit:
					switch (scale)
					{
						case Justify.Left:
							value = this.viewportWidth / 100f;
							break;
						case Justify.Center:
							value = this.viewportHeight / 100f;
							break;
						case Justify.Right:
							value = (float) (System.Math.Sqrt( this.viewportWidth * this.viewportWidth + this.viewportHeight * this.viewportHeight) / System.Math.Sqrt(2.0) / 100.0);
							break;
					}
					break;
				case SvgConstants.EmUnit:
					// Em values use 1.2 times the current text height, whatever the document unit
					// is.
					value = characterSetting.TextHeight * 1.2f;
					break;
			}
			return value;
		}
		/// <summary>
		/// To convert value into user selected unit.
		/// </summary>
		/// <param name="elementValue">ValueInfo </param>
		/// <param name="scale">The direction a percentage refers to</param>
		/// <returns>A float value</returns>
		/// <remarks></remarks>
		private float GetValueInPoints(ValueInfo elementValue, Justify scale)
		{
			string stringUnitOfElement;
			string currentUnit;
			float value;
			float elementValueInNumber = 0f;
			// An empty unit is taken as PixelUnitName before it is compared with the document unit
			// name.
			stringUnitOfElement = elementValue.Unit;
			if (string.IsNullOrEmpty(stringUnitOfElement))
			{
				stringUnitOfElement = SvgConstants.PixelUnitName;
			}
			float elementValueFactor;
			Unit selectedUnit = DocumentOfShapes.Units;
			currentUnit = selectedUnit.UnitName;
			// Text that does not parse as a float converts to 0.
			if (float.TryParse(elementValue.AttributeValue, out value))
			{
				elementValueInNumber = value;
			}
			// No factor is applied when the element's unit already equals the document unit name;
			// a document unit with no name is compared by its UnitType text instead.
			if (stringUnitOfElement != currentUnit)
			{
				if (string.IsNullOrEmpty(currentUnit))
				{
					currentUnit = DocumentOfShapes.Units.UnitType.ToString();
				}
				elementValueFactor = this.GetUnitFactor(stringUnitOfElement, currentUnit, scale);
				elementValueInNumber = elementValueInNumber * elementValueFactor;
			}
			return elementValueInNumber;
		}
		/// <summary>
		/// To calculate Y co-ordinate.
		/// </summary>
		/// <param name="yCoOrdinate">A float value as co-ordinate</param>
		/// <returns>A float value</returns>
		/// <remarks></remarks>
		private static float Negate(float yCoOrdinate)
		{
			return - yCoOrdinate;
		}
		/// <summary>
		/// To Inherit the value
		/// </summary>
		/// <param name="properties">CssClass</param>
		/// <param name="shape">IxtadorShape</param>
		/// <param name="elementName">string</param>
		/// <param name="elementLineNo">int</param>
		/// <remarks></remarks>
		private void ApplyStyles(CssClass properties, IxtadorShape shape, string elementName, int elementLineNo)
		{
			// Precedence runs from weakest to strongest: the style sheet class for the element
			// name, then the most recently applied class, then the element's own attributes.
			CssClass inheritClass = new CssClass(properties.Name);
			if (! styleSheet.IsEmpty())
				inheritClass = styleSheet.FindClass(elementName);
			if (appliedClasses.Count > 0)
				inheritClass = MergeClasses(inheritClass, appliedClasses[appliedClasses.Count - 1]);
			if (properties.Properties != null)
			{
				if (properties.Properties.Count > 0)
					inheritClass = MergeClasses(inheritClass, properties);
			}
			if (inheritClass.Properties != null)
			{
				// Style parsing runs only when the merged class ends with at least one property.
				if (inheritClass.Properties.Count > 0)
					ParseStyleAttribute(inheritClass, shape, elementLineNo);
			}
		}
		/// <summary>
		/// To Rotate the shape if attribute transformation is used in SVG
		/// </summary>
		/// <param name="shape">IxtadorShape</param>
		/// <param name="attribute">SvgAttribute</param>
		/// <param name="svgElement">SvgElement</param>
		/// <returns>IxtadorShape</returns>
		/// <remarks></remarks>
		private IxtadorShape ApplyTransform(IxtadorShape shape, SvgAttribute attribute, SvgElement svgElement)
		{
			string transformationValue;
			string attributeName = string.Empty;
			float numerialValue;
			bool bIsValid = true;
			bool bIsNextParamToProcess = false;
			IList<float> attributeValues = new List<float>();
			IxtadorPoint point = new IxtadorPoint();
			// Tokens are read in order: a command name opens a transform, numbers after it are
			// collected, and that transform is applied once the next command or the end is
			// reached; "translate 10 20 rotate 45" applies translate with [10, 20] and then rotate
			// with [45].
			attribute = FilterValues(attribute);
			for (int i = 0; i < attribute.Values.Count; i++)
			{
				transformationValue = attribute.Values[i].AttributeValue;
				// See if this is a transformation indicator
				if (IsCommand(transformationValue))
				{
					// If there were previous attributes and values, apply the indicated transformation
					// to the ones collected so far before moving to the next
					if (transformationValue == "rotate" || 
						transformationValue =="translate" ||
						transformationValue == "scale" || 
						transformationValue == "skewX" ||
						transformationValue == "skewY" ||
						transformationValue == SvgConstants.MatrixAttribute)
					{
						// CASE: transformation indicator, but not first indicated, so
						// perform indicated transformation;
						if (bIsNextParamToProcess)
						{
							// shape is passed by ref, so each step works on the result of the one
							// before it.
							ApplyTransformAttribute(ref shape, attributeName, attributeValues, point, svgElement.LineNo);
							// Reset the list
							attributeValues = new List<float>();
						}
						// Store the indicated transformation name
						attributeName = transformationValue;
						// CASE: Indicated first transformation so set the flag
						// to indicate that there are more attribs to process.
						bIsNextParamToProcess = true;
					}
					else
					{
						// Not a known transformation
						string strMsg = string.Format(CultureInfo.InvariantCulture, ErrorMessages.ErrLog_AttributeTransformationIncorrect, svgElement.LineNo, transformationValue, svgElement.Name);
						ErrorInformationInstance.ErrorInformation.Add(strMsg);
						// An unknown command blocks only the final pending transform; transforms
						// already applied stay, and the numbers that follow still go to the
						// previous command's list.
						bIsValid = false;
					}
				}
				// Otherwise, this is a value for the current transformation
				else
				{
					// Tokens that are neither commands nor numbers are dropped without a message.
					if (float.TryParse(transformationValue, out numerialValue))
					{
						attributeValues.Add(numerialValue);
					}
				}
			}
			// Apply any remaining transformation values
			if (!string.IsNullOrEmpty(attributeName))
			{
				if (bIsValid)
					ApplyTransformAttribute(ref shape, attributeName, attributeValues, point, svgElement.LineNo);
			}
			return shape;
		}
		/// <summary>
		/// To Combile properties
		/// </summary>
		/// <param name="inheritClass">CssClass</param>
		/// <param name="properties">CssClass</param>
		/// <returns>CssClass</returns>
		/// <remarks></remarks>
		private CssClass MergeClasses(CssClass inheritClass, CssClass properties)
		{
			// The result takes the second class's name; inherited properties are kept only where
			// the second class lacks them, and then all of its properties are appended, so
			// inherited {fill:red, stroke:blue} with {fill:green} gives {stroke:blue, fill:green}.
			CssClass localInheritClass = new CssClass(properties.Name);
			// Both classes are passed through ResolveCssClass before their properties are
			// compared.
			inheritClass = this.ResolveCssClass(inheritClass);
			properties = this.ResolveCssClass(properties);
			if (inheritClass.Properties != null)
			{
				if (inheritClass.Properties.Count > 0)
				{
					foreach (SvgAttribute property in inheritClass.Properties)
					{
						bool isContains = properties.ContainsProperty(property.Name);
						if (! isContains)
						{
							localInheritClass.Properties.Add(property);
						}
					}
				}
			}
			if (properties.Properties != null)
			{
				for (int j = 0; j < properties.Properties.Count; j++)
				{
					localInheritClass.Properties.Add(properties.Properties[j]);
				}
			}
			return localInheritClass;
		}
		/// <summary>
		/// To Rouded the Rect
		/// </summary>
		/// <param name="rx">A float of X-Axis</param>
		/// <param name="ry">A float of Y-Axis</param>
		/// <param name="width">A float of Width values</param>
		/// <param name="height">A float of Height values</param>
		/// <remarks></remarks>
		private static void ClampCornerRadii(ref float rx, ref float ry, float width, float height)
		{
			// A missing ry copies rx before rx is clamped to half the width: rx = 30, ry = 0,
			// width = 40, height = 100 gives ry = 30 and rx = 20, and ry stays 30 because it is
			// under half the height.
			if (rx > 0)
			{
				if (ry == 0)
				{
					ry = rx;
				}
			}
			if (rx > width / 2)
			{
				rx = width / 2;
			}
			if (ry > 0 && rx == 0)
			{
				rx = ry;
			}
			if (ry > height / 2)
			{
				ry = height / 2;
			}
		}
	}
}
