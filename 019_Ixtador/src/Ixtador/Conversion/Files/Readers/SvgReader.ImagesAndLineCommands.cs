using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;
using App.Fonts;
using ImageMagick;
using Ixtador.Conversion.Files.Misc;
using Ixtador.Conversion.Files.Readers.Svg;
using Ixtador.Conversion.Files.Writers.Svg;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;

namespace Ixtador.Conversion.Files.Readers
{
	/// <summary>
	/// The reader's steps for the body of a text or image element, the line commands of a path,
	/// the font check of text, and linked drawings.
	/// </summary>
	public sealed partial class SvgReader : FileReader, IDisposable
	{
		/// <summary>
		/// Reads the body of a text element whose attributes are already read: each text node
		/// becomes a "textvalue" child holding the trimmed text, each child element (a tspan) is
		/// parsed into the element, and reading stops at the element's own end tag. An empty
		/// element has no body.
		/// </summary>
		private void CreateTextElement(SvgElement element)
		{
			if (this.xmlReader.IsEmptyElement)
			{
				return;
			}

			int depth = this.xmlReader.Depth;
			while (this.xmlReader.Read())
			{
				XmlNodeType nodeType = this.xmlReader.NodeType;
				if (nodeType == XmlNodeType.EndElement && this.xmlReader.Depth == depth)
				{
					break;
				}

				if (nodeType == XmlNodeType.Element)
				{
					this.ParseElement(element);
				}
				else if (nodeType == XmlNodeType.Text || nodeType == XmlNodeType.CDATA)
				{
					SvgElement textElement = new SvgElement();
					textElement.NodeType = XmlNodeType.Text;
					textElement.Name = "textvalue";
					textElement.Value = this.xmlReader.Value.Trim();
					element.ElementList.Add(textElement);
				}
			}
		}

		/// <summary>
		/// Moves past the body of an image element whose attributes (the source in its href among
		/// them) are already read, so that what it holds (a title or a description) is not taken
		/// for elements of its parent. The reader is left on the image's end tag; an empty element
		/// has no body.
		/// </summary>
		private void ReadImageSource(SvgElement element)
		{
			if (this.xmlReader.IsEmptyElement)
			{
				return;
			}

			int depth = this.xmlReader.Depth;
			while (this.xmlReader.Read())
			{
				if (this.xmlReader.NodeType == XmlNodeType.EndElement && this.xmlReader.Depth == depth)
				{
					break;
				}
			}
		}

		/// <summary>
		/// Builds what a linked image stands for. A linked SVG drawing is read by its own reader
		/// and its shapes come back, moved to the image's place, with the image's transform and
		/// styles applied; imageShape is then null. Any other file is loaded as the image's picture
		/// and the list comes back empty. A file that cannot be read is logged and imageShape is
		/// null.
		/// </summary>
		private IList<IxtadorShape> CreateSvgSubDrawingShapes(string svgImagePath, ref IxtadorImage imageShape, SvgElement svgElement, SvgAttribute transformAttribute, CssClass cssClass)
		{
			IList<IxtadorShape> shapes = new List<IxtadorShape>();
			string extension = Path.GetExtension(svgImagePath);
			bool isDrawing = string.Equals(extension, ".svg", StringComparison.OrdinalIgnoreCase)
				|| string.Equals(extension, ".svgz", StringComparison.OrdinalIgnoreCase);

			try
			{
				if (isDrawing)
				{
					ShapeDocument subDocument;
					using (SvgReader subReader = new SvgReader())
					{
						subDocument = subReader.Read(svgImagePath);
					}

					// The drawing's top left corner goes to the image's x and y: Location.Y was
					// moved down by the image height, so the top edge is Location.Y + height.
					float moveX = imageShape.Location.X;
					float moveY = imageShape.Location.Y + imageShape.ImageHeight;
					if (subDocument != null)
					{
						foreach (IxtadorLayer layer in subDocument.LayerList)
						{
							foreach (IxtadorShape subShape in layer.ShapeList)
							{
								IxtadorShape shape = subShape;
								shape.Move(moveX, moveY);
								if (transformAttribute != null)
								{
									shape = this.ApplyTransform(shape, transformAttribute, svgElement);
								}

								this.ApplyStyles(cssClass, shape, svgElement.Name, svgElement.LineNo);
								shapes.Add(shape);
							}
						}
					}

					imageShape = null;
				}
				else
				{
					imageShape.ImageMagickImageData = new MagickImage(svgImagePath);
				}
			}
			catch (Exception ex) when (ex is FileReadingException || ex is MagickException || ex is IOException || ex is XmlException)
			{
				string errMsg = string.Format(CultureInfo.InvariantCulture, ErrorMessages.ErrLog_SvgImagePathNotFound, svgElement.LineNo, svgImagePath);
				this.ErrorInformationInstance.ErrorInformation.Add(errMsg);
				imageShape = null;
			}

			return shapes;
		}

		/// <summary>
		/// Tells whether the text engine can lay out text in the font: the face is installed (or,
		/// for a font file name, the file exists). Text in any other font waits for the font
		/// substitution the reader queues.
		/// </summary>
		private static bool MapSvgSdkFonts(string fontFaceName)
		{
			if (string.IsNullOrEmpty(fontFaceName))
			{
				return false;
			}

			return FileConversionUtil.IsFontExist(fontFaceName.Trim());
		}

		/// <summary>
		/// Clears the values of a scale or matrix transform once they are applied to the shape.
		/// </summary>
		private static void ClearTransformValues(IList<float> values)
		{
			values.Clear();
		}

		/// <summary>
		/// Closes the polyline being built: when it has a segment it becomes the next polyline
		/// subpath of the path (a subpath keeps its points after its start, which is the end of
		/// what comes before it), and a new, empty polyline is begun either way.
		/// </summary>
		private static void FinishCurrentSubpath(ref IxtadorPolyline polyline, IxtadorPath path)
		{
			if (path != null && polyline.Vertices.Count > 1)
			{
				if (path.SubpathList.Count == 0 && path.StartPointOfPath == null)
				{
					path.StartPointOfPath = polyline.Vertices[0].Clone();
				}

				path.SubpathList.Add(new PolylineSubpath(polyline));
			}

			polyline = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
		}

		/// <summary>
		/// Applies a move, line, horizontal or vertical line command of a path to the polyline
		/// being built. Numbers come in file coordinates; y is negated into the drawing's
		/// orientation, as everywhere in this reader. A move ends the polyline; a move after
		/// anything was drawn begins a new path in lstShape, and the first move of a path sets its
		/// start point. The pairs after a move's first pair are lines, as SVG defines.
		/// </summary>
		private void ApplyLineCommand(ref IxtadorPolyline polyline, string command, IList<float> numbers, ref IxtadorPoint currentPoint, IList<IxtadorShape> lstShape, ref bool isNewPath)
		{
			IxtadorPath path = lstShape.Count > 0 ? lstShape[lstShape.Count - 1] as IxtadorPath : null;
			bool relative = command.Length == 1 && char.IsLower(command[0]);
			string name = command.ToUpperInvariant();
			int index = 0;

			if (name == "M")
			{
				if (numbers.Count < 2)
				{
					return;
				}

				IxtadorPoint target = relative
					? new IxtadorPoint(currentPoint.X + numbers[0], currentPoint.Y + Negate(numbers[1]))
					: new IxtadorPoint(numbers[0], Negate(numbers[1]));

				FinishCurrentSubpath(ref polyline, path);
				if (path == null || path.SubpathList.Count > 0)
				{
					path = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);
					lstShape.Add(path);
				}

				path.StartPointOfPath = target.Clone();
				currentPoint = target;
				polyline.Vertices.Add(currentPoint.Clone());
				isNewPath = false;
				index = 2;
				name = "L";
			}

			if (polyline.Vertices.Count == 0)
			{
				polyline.Vertices.Add(currentPoint.Clone());
			}

			switch (name)
			{
				case "L":
					for (; index + 1 < numbers.Count; index += 2)
					{
						currentPoint = relative
							? new IxtadorPoint(currentPoint.X + numbers[index], currentPoint.Y + Negate(numbers[index + 1]))
							: new IxtadorPoint(numbers[index], Negate(numbers[index + 1]));
						polyline.Vertices.Add(currentPoint.Clone());
					}

					break;

				case "H":
					for (; index < numbers.Count; index++)
					{
						float x = relative ? currentPoint.X + numbers[index] : numbers[index];
						currentPoint = new IxtadorPoint(x, currentPoint.Y);
						polyline.Vertices.Add(currentPoint.Clone());
					}

					break;

				case "V":
					for (; index < numbers.Count; index++)
					{
						float y = relative ? currentPoint.Y + Negate(numbers[index]) : Negate(numbers[index]);
						currentPoint = new IxtadorPoint(currentPoint.X, y);
						polyline.Vertices.Add(currentPoint.Clone());
					}

					break;
			}
		}
	}
}
