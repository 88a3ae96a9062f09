using System.Collections.Generic;
using System.Xml;

namespace Ixtador.Conversion.Files.Writers.Svg
{
	/// <summary>
	/// Contains the information about one svg element.
	/// </summary>
	public class SvgElement
	{
		#region Constructors
		/// <summary>
		/// Initializes instance of the class <see cref="SvgElement"/>.
		/// </summary>
		public SvgElement()
		{
			// Both lists always exist, so Attributes and ElementList never return null. New
			// elements default to the Element node type.
			this.svgAttributes = new List<SvgAttribute>();
			this.svgElements = new List<SvgElement>();
			this.xmlNodeType = XmlNodeType.Element;
		}

		/// <summary>
		/// Initializes instance of the class <see cref="SvgElement"/>.
		/// </summary>
		/// <param name="name">The name of the element.</param>
		public SvgElement(string name)
		{
			// Same defaults as the parameterless constructor. Only the name is added.
			this.name = name;
			this.svgAttributes = new List<SvgAttribute>();
			this.svgElements = new List<SvgElement>();
			this.xmlNodeType = XmlNodeType.Element;
		}
		#endregion

		#region Properties
		/// <summary>
		/// Gets or sets the element id.
		/// </summary>
		/// <value>The element id.</value>
		public string Id
		{
			get { return this.elementId; }
			set { this.elementId = value; }
		}

		/// <summary>
		/// Gets the svg attributes.
		/// </summary>
		/// <value>The svg attributes.</value>
		public IList<SvgAttribute> Attributes
		{
			// Returns the live list. Attributes are kept in insertion order, and duplicate names
			// are not rejected.
			get { return this.svgAttributes; }
		}

		/// <summary>
		/// Gets the svg element list, which contains the child elements
		/// of this svg element.
		/// </summary>
		/// <value>The child elements</value>
		public IList<SvgElement> ElementList
		{
			// Returns the live list. Children are kept in insertion order, which forms the element
			// tree.
			get { return this.svgElements; }
		}

		/// <summary>
		/// Gets or sets the name.
		/// </summary>
		/// <value>The name.</value>
		public string Name
		{
			get { return this.name; }
			set { this.name = value; }
		}

		/// <summary>
		/// Gets or sets the value.
		/// </summary>
		/// <value>The value.</value>
		public string Value
		{
            // Holds the node's text value. This is separate from Name and from the attribute
            // values.
            get { return this.xmlValue; }
            set { this.xmlValue = value; }
		}

		/// <summary>
		/// Gets or sets the line number.
		/// </summary>
		/// <value>The line number.</value>
		public int LineNo
		{
			// Not set by this class. It stays 0 unless the creator assigns it.
			get { return this.lineNo; }
			set { this.lineNo = value; }
		}

		/// <summary>
		/// Gets or sets the type of the XML node.
		/// </summary>
		/// <value>The type of the XML node.</value>
		public XmlNodeType NodeType
		{
			// Defaults to Element in both constructors. Other node types must be set explicitly.
			get { return this.xmlNodeType; }
			set { this.xmlNodeType = value; }
		} 
		#endregion

		#region Private fields

		private string elementId;   // This holds the id of the element
		private string name;        // This holds the name of the element
		private string xmlValue;    // Contains the node's value

		private int lineNo;
		private XmlNodeType xmlNodeType;

		// This holds the attributes
		private IList<SvgAttribute> svgAttributes;

		// This holds other elements
		private IList<SvgElement> svgElements;
		#endregion
	}
}
