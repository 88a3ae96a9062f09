/*
 * Builds a tree of SvgElement objects from the XML reader and then turns that tree into shape
 * layers. ParseElement classifies the current tag through a lookup built on first use and adds the
 * new element to its parent; ReadChildElements calls it again for each nested element. BuildLayers
 * walks SvgElements and calls ConvertElement, which dispatches each tag to a builder and recurses
 * through ConvertGroupElement for nested groups. Group conversion pushes the group's styles onto
 * classStack and appliedClasses before its children are converted and pops them afterward.
 * ApplyViewportAttributes sets the scale, offset, viewport and sizeStack fields from a root
 * element's attributes.
 */
namespace Ixtador.Conversion.Files.Readers
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Xml;
    using Ixtador.Conversion.Files.Algorithms;
    using Ixtador.Conversion.Files.EventArguments;
    using Ixtador.Conversion.Files.Misc;
    using Ixtador.Conversion.Files.Readers.Svg;
    using Ixtador.Conversion.Files.Writers.Svg;
    using Ixtador.Framework.Factory;
    using Ixtador.Framework.Shapes;
    using App.Fonts;

    public sealed partial class SvgReader : FileReader, IDisposable
    {
		/// <summary>
		/// Tag ids grouped two per kind by position: indexes 0 and 1 give kind 0, indexes 2 and 3
		/// give kind 1, and so on up to kind 21. The first id of each pair is the name stored on
		/// the parsed element.
		/// </summary>
		private static readonly int[] ParseElementTagIds =
		{
			14322, 14329, 9932, 14344, 14355, 14364, 14821, 14838, 14863, 14884, 14913,
			14930, 14381, 14390, 14407, 14420, 14441, 14456, 14479, 14496, 14521, 14536,
			14559, 14568, 15443, 15454, 14585, 14594, 14611, 14620, 14637, 14644, 14678,
			14687, 8127, 14704, 14723, 14738, 14761, 14770, 14787, 14800, 14955, 14972
		};

		/// <summary>
		/// Tag ids with one kind each, so a tag's kind is its index here; ConvertElement's switch
		/// cases depend on this exact order.
		/// </summary>
		private static readonly int[] ConvertElementTagIds =
		{
			14322, 9932, 14723, 14821, 14863, 14955, 14381, 14355, 14407, 14441,
			14479, 14521, 14559, 14585, 14611, 14637, 8127, 14761, 14787
		};

		/// <summary>
		/// Both lookups stay null until first use and are then shared by every reader instance.
		/// </summary>
		private static Dictionary<string, int> parseElementKinds;
		private static Dictionary<string, int> convertElementKinds;

		/// <summary>
		/// Maps each resolved tag string to index / tagsPerKind. For example, with tagsPerKind 2,
		/// index 5 maps to kind 2. Dictionary.Add throws if two ids resolve to the same string.
		/// </summary>
		private static Dictionary<string, int> CreateElementKinds(int[] tagIds, int tagsPerKind)
		{
			Dictionary<string, int> kinds = new Dictionary<string, int>(tagIds.Length);
			for (int i = 0; i < tagIds.Length; i++)
			{
				kinds.Add(StringTable.A(tagIds[i]), i / tagsPerKind);
			}
			return kinds;
		}

		/// <summary>
		/// Returns true only when the tag is null or not in the lookup; known tags return false
		/// whatever branch they take.
		/// </summary>
		bool ParseElement(SvgElement parent)
		{
			bool isUnknown = false;
			SvgElement svgElement = new SvgElement();
			string tag = this.xmlReader.Name;
			int kind;
			if (parseElementKinds == null)
			{
				parseElementKinds = CreateElementKinds(ParseElementTagIds, 2);
			}
			// Unknown or null tags leave the new element unnamed, so it is not added to the
			// parent.
			if (tag == null || !parseElementKinds.TryGetValue(tag, out kind))
			{
				isUnknown = true;
			}
			else if (kind == 16)
			{
				// This kind advances the reader two nodes and assigns no name, so the element is
				// added only if it already carries one.
				this.xmlReader.Read();
				this.xmlReader.Read();
			}
			else
			{
				// Every tag in a pair gets the pair's first tag as its name. For example, index 3
				// has kind 1 and is named from index 2.
				svgElement.Name = StringTable.A(ParseElementTagIds[kind * 2]);
				switch (kind)
				{
					case 1:
						this.ReadChildElements(svgElement);
						break;
					case 11:
					case 12:
						this.ReadTextContent(svgElement);
						break;
					case 3:
					case 4:
					case 14:
					case 18:
					case 19:
					case 20:
					case 21:
						// These kinds read the element body before the attributes; the other
						// branches read attributes first.
						this.ReadElementBody(svgElement);
						this.ReadAttributes(svgElement);
						break;
					case 17:
						this.ReadAttributes(svgElement);
						this.ReadImageSource(svgElement);
						break;
					default:
						this.ReadAttributes(svgElement);
						break;
				}
			}
			// Only named elements join the tree, which drops unknown tags.
			if (!string.IsNullOrEmpty(svgElement.Name))
			{
				parent.ElementList.Add(svgElement);
			}
			return isUnknown;
		}
		void ReadChildElements(SvgElement element)
		{
			// IsEmptyElement is captured before ReadAttributes, because XmlReader reports it only
			// while positioned on the element node itself. An empty element gets its attributes
			// but skips the loop.
			bool endReached = this.xmlReader.IsEmptyElement;
			this.ReadAttributes(element);
			while (!endReached && this.xmlReader.Read())
			{
				XmlNodeType nodeType = this.xmlReader.NodeType;
				if (nodeType == XmlNodeType.Element)
				{
					this.ParseElement(element);
				}
				else if (nodeType == XmlNodeType.EndElement)
				{
					// Stops only at an end tag with this name, which is also the name ParseElement
					// gives kind 1. A nested kind-1 element consumes its own end tag inside its
					// own call, so the outer loop continues.
					if (this.xmlReader.Name == StringTable.A(9932))
					{
						endReached = true;
					}
				}
			}
		}
		/// <summary>
		/// Builds prefix + number, starting at layerIndex, and retries until the name matches no
		/// layer in LayerList. For example, with layerIndex 0 and a layer already named prefix+"0",
		/// it returns prefix+"1" and leaves layerIndex at 2.
		/// </summary>
		string NextLayerName(ref int layerIndex)
		{
			string layerName = string.Empty;
			do
			{
				string prefix = StringTable.A(15473);
				int number = layerIndex;
				layerIndex = number + 1;
				layerName = prefix + number.ToString();
				foreach (IxtadorLayer ixtadorLayer in base.DocumentOfShapes.LayerList)
				{
					if (ixtadorLayer.LayerName == layerName)
					{
						layerName = string.Empty;
						break;
					}
				}
			}
			while (layerName == string.Empty);
			return layerName;
		}
		/// <summary>
		/// Keeps document order. Consecutive non-group shapes share one pending layer, and each
		/// group becomes a layer of its own. A group flushes the pending layer first, so shapes
		/// before and after a group land in different layers.
		/// </summary>
		void BuildLayers()
		{
			IxtadorLayer pendingLayer = null;
			foreach (SvgElement element in this.SvgElements)
			{
				// Cancellation stops conversion, but the layers built so far are still added
				// below.
				if (this.FileReaderContext != null && this.FileReaderContext.IsCanceled)
				{
					break;
				}
				IList<IxtadorShape> shapes = this.ConvertElement(element);
				if (shapes != null)
				{
					// Numbering restarts at 0 for each top-level element; NextLayerName skips
					// names already present in LayerList.
					int layerIndex = 0;
					foreach (IxtadorShape shape in shapes)
					{
						if (shape != null)
						{
							if (shape.ShapeType == IxtadorShapeType.Group)
							{
								if (pendingLayer != null)
								{
									base.DocumentOfShapes.LayerList.Add(pendingLayer);
									pendingLayer = null;
								}
								IxtadorGroup ixtadorGroup = shape as IxtadorGroup;
								// This is the id that ConvertGroupElement registers under the same
								// key; an empty or missing id falls back to a generated name.
								string layerName = ixtadorGroup.Extender.GetProperty(StringTable.A(1617)) as string;
								IxtadorLayer groupLayer = new IxtadorLayer();
								if (string.IsNullOrEmpty(layerName))
								{
									layerName = this.NextLayerName(ref layerIndex);
								}
								groupLayer.LayerName = layerName;
								// The group's children are copied into the layer, so the group
								// object itself is not kept in the document.
								foreach (IxtadorShape groupShape in ixtadorGroup.ShapeList)
								{
									groupLayer.ShapeList.Add(groupShape);
								}
								base.DocumentOfShapes.LayerList.Add(groupLayer);
							}
							else
							{
								if (pendingLayer == null)
								{
									pendingLayer = new IxtadorLayer();
									string layerName = this.NextLayerName(ref layerIndex);
									pendingLayer.LayerName = layerName;
								}
								pendingLayer.ShapeList.Add(shape);
							}
						}
					}
				}
			}
			// Flushes non-group shapes that were not followed by a group.
			if (pendingLayer != null)
			{
				base.DocumentOfShapes.LayerList.Add(pendingLayer);
			}
			if (this.fontNames != null && this.fontNames.Count > 0)
			{
				// Font substitution is queued as a processor only when text conversion has
				// collected font names.
				FontSubstitution fontSubstitution = new FontSubstitution(this.fontNames, this.unprocessedTexts);
				fontSubstitution.FontSubstituting += this.HandleFontsSubstituting;
				base.Processors.Add(fontSubstitution);
			}
		}
		/// <summary>
		/// An unknown tag returns an empty list, while kinds 0 and 14 return null. BuildLayers and
		/// ConvertGroupElement treat both results as contributing no shapes.
		/// </summary>
		IList<IxtadorShape> ConvertElement(SvgElement element)
		{
			IList<IxtadorShape> result = new List<IxtadorShape>();
			string tag = element.Name;
			int kind;
			if (convertElementKinds == null)
			{
				convertElementKinds = CreateElementKinds(ConvertElementTagIds, 1);
			}
			if (tag != null && convertElementKinds.TryGetValue(tag, out kind))
			{
				switch (kind)
				{
					case 0:
						result = null;
						break;
					case 1:
					case 2:
					case 3:
					case 4:
					case 5:
						// ConvertGroupElement can return null for hidden or empty groups; that
						// null is added to the list, and callers skip null shapes.
						result.Add(this.ConvertGroupElement(element));
						break;
					case 6:
						result.Add(this.ConvertLineElement(element));
						break;
					case 7:
						result.Add(this.BuildRectangleShape(element));
						break;
					case 8:
						result.Add(this.BuildCircleShape(element));
						break;
					case 9:
						result.Add(this.BuildEllipseShape(element));
						break;
					case 10:
						result.Add(this.BuildPolylineShape(element));
						break;
					case 11:
						result.Add(this.BuildPolygonShape(element));
						break;
					case 12:
						result = this.BuildTextShapes(element);
						break;
					case 13:
						result = this.BuildPathShapes(element);
						break;
					case 14:
						// Elements of this kind only register their ids and yield no shapes.
						this.RegisterElementIds(element);
						result = null;
						break;
					case 15:
						result = this.ReadShapeElement(element);
						break;
					case 16:
						result = this.ReadImage(element);
						break;
				}
			}
			return result;
		}
		/// <summary>
		/// Reads up to four values from one attribute: two offsets, then width and height. The X
		/// offset is negated and the Y offset is not. The last two values set the viewport size,
		/// and the height is pushed onto sizeStack. The attribute must carry at least four values,
		/// or the indexing throws.
		/// </summary>
		void ApplyViewportAttributes(SvgElement element)
		{
			float parsedValue;
			float viewBoxWidth = 1f;
			float viewBoxHeight = 1f;
			float width = 1f;
			float height = 1f;
			string widthUnit = string.Empty;
			string heightUnit = string.Empty;
			bool hasZeroSize = false;
			bool preserveAspectRatio = true;
			bool hasViewBox = false;
			bool hasSize = false;
			foreach (SvgAttribute svgAttribute in element.Attributes)
			{
				if (svgAttribute.Values.Count > 0)
				{
					string name = svgAttribute.Name;
					if (name == StringTable.A(15486))
					{
						hasViewBox = true;
						ValueInfo valueInfo = svgAttribute.Values[0];
						if (float.TryParse(valueInfo.AttributeValue, out parsedValue))
						{
							float factor = this.GetUnitFactor(valueInfo.Unit, base.DocumentOfShapes.Units.UnitName, Justify.Left);
							this.groupOffsetX = -parsedValue * factor;
						}
						valueInfo = svgAttribute.Values[1];
						if (float.TryParse(valueInfo.AttributeValue, out parsedValue))
						{
							float factor = this.GetUnitFactor(valueInfo.Unit, base.DocumentOfShapes.Units.UnitName, Justify.Center);
							this.groupOffsetY = parsedValue * factor;
						}
						valueInfo = svgAttribute.Values[2];
						if (float.TryParse(valueInfo.AttributeValue, out parsedValue))
						{
							float factor = this.GetUnitFactor(valueInfo.Unit, base.DocumentOfShapes.Units.UnitName, Justify.Left);
							viewBoxWidth = parsedValue * factor;
							this.viewportWidth = viewBoxWidth;
						}
						valueInfo = svgAttribute.Values[3];
						if (float.TryParse(valueInfo.AttributeValue, out parsedValue))
						{
							float factor = this.GetUnitFactor(valueInfo.Unit, base.DocumentOfShapes.Units.UnitName, Justify.Center);
							viewBoxHeight = parsedValue * factor;
							this.sizeStack.Add(viewBoxHeight);
							this.viewportHeight = viewBoxHeight;
						}
					}
					else if (name == StringTable.A(15501))
					{
						ValueInfo valueInfo = svgAttribute.Values[0];
						if (float.TryParse(valueInfo.AttributeValue, out parsedValue))
						{
							width = parsedValue;
							// Negative or zero sizes are logged. Only zero sets hasZeroSize, which
							// skips the scaling below; a negative size is still used.
							if (width < 0f)
							{
								string message = string.Format(CultureInfo.InvariantCulture, ErrorMessages.ErrLog_AttributeValueIsNegative, element.LineNo, svgAttribute.Name, element.Name);
								ErrorInformationInstance.ErrorInformation.Add(message);
							}
							else if (width == 0f)
							{
								hasZeroSize = true;
								string message = string.Format(CultureInfo.InvariantCulture, ErrorMessages.ErrLog_AttributeValueIsZero, element.LineNo, svgAttribute.Name, element.Name);
								ErrorInformationInstance.ErrorInformation.Add(message);
							}
							hasSize = true;
						}
						widthUnit = svgAttribute.Values[0].Unit;
					}
					else if (name == StringTable.A(15512))
					{
						ValueInfo valueInfo = svgAttribute.Values[0];
						if (float.TryParse(valueInfo.AttributeValue, out parsedValue))
						{
							height = parsedValue;
							if (height < 0f)
							{
								string message = string.Format(CultureInfo.InvariantCulture, ErrorMessages.ErrLog_AttributeValueIsNegative, element.LineNo, svgAttribute.Name, element.Name);
								ErrorInformationInstance.ErrorInformation.Add(message);
							}
							else if (height == 0f)
							{
								hasZeroSize = true;
								string message = string.Format(CultureInfo.InvariantCulture, ErrorMessages.ErrLog_AttributeValueIsZero, element.LineNo, svgAttribute.Name, element.Name);
								ErrorInformationInstance.ErrorInformation.Add(message);
							}
							hasSize = true;
						}
						heightUnit = svgAttribute.Values[0].Unit;
					}
					else if (name == StringTable.A(15525))
					{
						string version = svgAttribute.Values[0].AttributeValue;
						this.CheckVersion(version);
					}
					else if (name == StringTable.A(15540))
					{
						// Aspect ratio is preserved unless the first value equals this one
						// specific string.
						preserveAspectRatio = svgAttribute.Values[0].AttributeValue != StringTable.A(15579);
					}
				}
			}
			if (!this.ignoreViewport)
			{
				this.ApplyUnits(widthUnit, heightUnit);
				if (!hasZeroSize && this.acceptsUnits)
				{
					// When no viewBox height was parsed, viewBoxHeight is still 1, so the declared
					// height becomes the stack top instead.
					if (viewBoxHeight == 1f)
					{
						this.sizeStack.Add(height);
					}
					// Without width and height, the viewport size is used, which gives a scale of
					// 1. Without a viewBox, the declared size becomes the viewport.
					if (!hasSize)
					{
						height = this.viewportHeight;
						width = this.viewportWidth;
					}
					else if (!hasViewBox)
					{
						this.viewportWidth = width;
						this.viewportHeight = height;
					}
					this.scaleX = width / this.viewportWidth;
					this.scaleY = height / this.viewportHeight;
					if (preserveAspectRatio)
					{
						// Uses the smaller scale on both axes and centers the leftover space. For
						// example, width 200, height 100 and viewport 100x100 give scales 2 and 1,
						// so both become 1; marginX is (200 - 100) / 2 = 50 and marginY is 0.
						// Offsets are scaled only in this branch.
						if (this.scaleX > this.scaleY)
						{
							this.scaleX = this.scaleY;
						}
						else
						{
							this.scaleY = this.scaleX;
						}
						float scaledWidth = this.viewportWidth * this.scaleX;
						float scaledHeight = this.viewportHeight * this.scaleY;
						float marginX = (width - scaledWidth) / 2f;
						float marginY = (height - scaledHeight) / 2f;
						this.groupOffsetX = this.groupOffsetX * this.scaleX + marginX;
						this.groupOffsetY = this.groupOffsetY * this.scaleY + marginY;
					}
					// Clearing acceptsUnits means only the first element to reach this point sets
					// the scale.
					this.acceptsUnits = false;
				}
			}
			this.groupOffsetX = this.GetValueInPoints(new ValueInfo(this.groupOffsetX.ToString(CultureInfo.InvariantCulture)), Justify.Left);
			// Adds the scaled top of sizeStack to the Y offset, so sizeStack must not be empty
			// here.
			this.groupOffsetY += this.sizeStack[this.sizeStack.Count - 1] * this.scaleY;
		}
		IxtadorShape ConvertLineElement(SvgElement element)
		{
			IxtadorLine ixtadorLine = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);
			SvgAttribute transformAttribute = null;
			bool hasTransform = false;
			// Coordinates that are missing stay at 0.
			ixtadorLine.StartPoint = new IxtadorPoint(0f, 0f);
			ixtadorLine.EndPoint = new IxtadorPoint(0f, 0f);
			CssClass cssClass = new CssClass(element.Name);
			foreach (SvgAttribute svgAttribute in element.Attributes)
			{
				if (svgAttribute.Values.Count > 0)
				{
					string name = svgAttribute.Name;
					if (name == StringTable.A(15588))
					{
						ixtadorLine.StartPoint.X = this.GetValueInPoints(svgAttribute.Values[0], Justify.Left);
					}
					else if (name == StringTable.A(15593))
					{
						// Both Y coordinates are negated after conversion to points; X coordinates
						// are not.
						ixtadorLine.StartPoint.Y = SvgReader.Negate(this.GetValueInPoints(svgAttribute.Values[0], Justify.Center));
					}
					else if (name == StringTable.A(15598))
					{
						ixtadorLine.EndPoint.X = this.GetValueInPoints(svgAttribute.Values[0], Justify.Left);
					}
					else if (name == StringTable.A(15603))
					{
						ixtadorLine.EndPoint.Y = SvgReader.Negate(this.GetValueInPoints(svgAttribute.Values[0], Justify.Center));
					}
					else if (name == StringTable.A(15608))
					{
						transformAttribute = svgAttribute;
						hasTransform = true;
					}
					else
					{
						// Every attribute that isn't a coordinate or a transform is treated as a
						// style property.
						cssClass.Properties.Add(svgAttribute);
					}
				}
			}
			this.ApplyStyles(cssClass, ixtadorLine, element.Name, element.LineNo);
			if (hasTransform)
			{
				// The transform is applied after styling, to the finished line.
				ixtadorLine = (IxtadorLine)this.ApplyTransform(ixtadorLine, transformAttribute, element);
			}
			return ixtadorLine;
		}
		/// <summary>
		/// Returns null when the group is hidden or has no converted children. The appliedClasses
		/// and classStack entries it pushes are popped before it returns in every case, so siblings
		/// don't inherit its styles.
		/// </summary>
		IxtadorGroup ConvertGroupElement(SvgElement element)
		{
			IxtadorGroup ixtadorGroup = (IxtadorGroup)ShapeFactory.CreateShape(IxtadorShapeType.Group);
			IList<IxtadorShape> shapes = null;
			CssClass ownClass = new CssClass(StringTable.A(9932));
			CssClass groupClass = new CssClass(StringTable.A(9932));
			SvgAttribute transformAttribute = null;
			bool appliedClassAdded = false;
			bool classStackAdded = false;
			bool isVisible = true;
			CssClass inheritedClass = new CssClass(StringTable.A(14559));
			string id = element.Id;
			if (ixtadorGroup.Extender == null)
			{
				ixtadorGroup.Extender = new PropertyExtender();
			}
			// Stores the element id under the key that BuildLayers reads as the layer name.
			ixtadorGroup.Extender.RegisterProperty(StringTable.A(1617), id);
			foreach (SvgAttribute svgAttribute in element.Attributes)
			{
				if (svgAttribute.Values.Count > 0)
				{
					if (svgAttribute.Name == StringTable.A(15608))
					{
						transformAttribute = svgAttribute;
					}
					else
					{
						ownClass.Properties.Add(svgAttribute);
					}
				}
			}
			if (!this.styleSheet.IsEmpty())
			{
				inheritedClass = this.styleSheet.FindClass(StringTable.A(14559));
				groupClass = this.styleSheet.FindClass(StringTable.A(9932));
			}
			// The stylesheet group class is merged in only when the element has its own
			// properties, with the group class passed first.
			if (groupClass.Properties != null && groupClass.Properties.Count > 0 && ownClass.Properties.Count > 0)
			{
				ownClass = this.MergeClasses(groupClass, ownClass);
			}
			if (ownClass.Properties.Count > 0)
			{
				inheritedClass = this.MergeClasses(inheritedClass, ownClass);
				this.appliedClasses.Add(ownClass);
				appliedClassAdded = true;
			}
			if (this.classStack.Count > 0)
			{
				// Merges the parent's inherited class from the top of classStack, passed first, so
				// that nested groups accumulate styles down the tree.
				inheritedClass = this.MergeClasses(this.classStack[this.classStack.Count - 1], inheritedClass);
			}
			if (inheritedClass.Properties != null && inheritedClass.Properties.Count > 0)
			{
				this.classStack.Add(inheritedClass);
				classStackAdded = true;
			}
			if (ownClass.Properties != null && ownClass.Properties.Count > 0)
			{
				foreach (SvgAttribute property in ownClass.Properties)
				{
					// Values of this property are scanned as name/value pairs, stepping by two. A
					// matching pair hides the group, and its children are never converted. With an
					// odd count, the last value has no partner and is not checked.
					if (property.Name == StringTable.A(14254) && property.Values.Count > 0)
					{
						int i = 0;
						while (i < property.Values.Count - 1)
						{
							ValueInfo valueInfo = property.Values[i];
							if (valueInfo.AttributeValue == StringTable.A(15627) && property.Values[i + 1].AttributeValue == StringTable.A(15579))
							{
								isVisible = false;
								ixtadorGroup = null;
								break;
							}
							i += 2;
						}
					}
					if (!isVisible)
					{
						break;
					}
				}
			}
			if (isVisible)
			{
				// Children are converted while this group's class is still on classStack, so they
				// inherit its styles.
				foreach (SvgElement svgElement in element.ElementList)
				{
					shapes = this.ConvertElement(svgElement);
					if (shapes != null)
					{
						foreach (IxtadorShape shape in shapes)
						{
							if (shape != null)
							{
								ixtadorGroup.ShapeList.Add(shape);
							}
						}
					}
				}
				if (transformAttribute != null)
				{
					// The transform is applied after the children are added, so it acts on the
					// whole group.
					ixtadorGroup = (IxtadorGroup)this.ApplyTransform(ixtadorGroup, transformAttribute, element);
				}
				if (ixtadorGroup.ShapeList.Count == 0)
				{
					ixtadorGroup = null;
				}
			}
			if (appliedClassAdded && this.appliedClasses.Count > 0)
			{
				this.appliedClasses.RemoveAt(this.appliedClasses.Count - 1);
			}
			if (classStackAdded && this.classStack.Count > 0)
			{
				this.classStack.RemoveAt(this.classStack.Count - 1);
			}
			return ixtadorGroup;
		}
	}
}
