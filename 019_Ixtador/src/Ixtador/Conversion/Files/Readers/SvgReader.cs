using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Xml;

using App.Fonts;
using Ixtador.Conversion.Files.Algorithms;
using Ixtador.Conversion.Files.EventArguments;
using Ixtador.Conversion.Files.Misc;
using Ixtador.Conversion.Files.Readers.Svg;
using Ixtador.Conversion.Files.Writers.Svg;
using Ixtador.Framework;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Text;

namespace Ixtador.Conversion.Files.Readers
{
  /// <summary>
  /// <b>SvgReader</b> converts SVG file into corresponding Model.
  /// <para>To enable the reader to correctly read basic svg files(files without any font level content), the following default fonts that support western languages are applied to the svg file.If any of the following fonts are not available on the system an appropriate warning will be thrown by ixtador in the end of the conversion. </para>
  /// <list type="bullet">
  /// <item><term>Arial</term></item>
  /// <item><term>Verdana</term></item>
  /// <item><term>Ms Sans Serif</term></item>
  /// </list>
  /// <para>The styling properties for the shapes are identified and created in Model.</para>
  /// <para>
  /// The supported elements are:
  /// <list type="bullet">
  /// <item>
  /// <description>svg</description>
  /// </item>
  /// <item>
  /// <description>g</description>
  /// </item>
  /// <item>
  /// <description>polyline</description>
  /// </item>
  /// <item>
  /// <description>polygon</description>
  /// </item>
  /// <item>
  /// <description>rect</description>
  /// </item>
  /// <item>
  /// <description>line</description>
  /// </item>
  /// <item>
  /// <description>path</description>
  /// </item>
  /// <item>
  /// <description>defs</description>
  /// </item>
  /// <item>
  /// <description>style</description>
  /// </item>
  /// <item>
  /// <description>clipPath</description>
  /// </item>
  /// <item>
  /// <description>circle</description>
  /// </item>
  /// <item>
  /// <description>text</description>
  /// </item>
  /// <item>
  /// <description>tspan</description>
  /// </item>
  /// <item>
  /// <description>pattern</description>
  /// </item>
  /// <item>
  /// <description>image</description>
  /// </item>
  /// </list>
  /// </para>
  /// <note type="note">
  /// Contents of An SVG file is represented by a structure which is similar to XML format. This package/module provides utilities to deal with the XML data of SVG files
  /// </note>
  /// <seealso cref="SvgWriter"/>
  /// </summary>
  [FileConversionComponent(ConversionType.Read, typeof(SvgReader), "SVG")]
  public sealed partial class SvgReader : FileReader, System.IDisposable
  {
    private XmlTextReader xmlReader;
    private IList<SvgElement> SvgElements;
    private CssStyleSheet styleSheet;
    private float scaleX;
    private float scaleY;
    private float groupOffsetX;
    private float groupOffsetY;
    private float viewportHeight;
    private float viewportWidth;
    private IList<float> sizeStack;
    private bool acceptsUnits;
    private List<CssClass> appliedClasses;
    private List<CssClass> classStack;
    private CssClass currentClass;
    private CharacterSetting characterSetting;
    private Hashtable elementAttributes;
    private bool ignoreViewport;
    private bool deferTextLayout;
    private List<UnprocessedText> unprocessedTexts;
    private List<string> fontNames;
    private List<string> valueBuffer;
    private SvgFileInformation fileInformation;
    private string sourceFilePath;
    private bool hasPendingText;

    /// <summary>
    /// Initializes a new instance of the <see cref="SvgReader"/> class.
    /// </summary>
    public SvgReader()
    {
      SvgElements = new List<SvgElement>();
      styleSheet = new CssStyleSheet();
      scaleX = 1;
      scaleY = 1;
      viewportHeight = 1;
      viewportWidth = 1;
      sizeStack = new List<float>();
      acceptsUnits = true;
      appliedClasses = new List<CssClass>();
      classStack = new List<CssClass>();
      currentClass = new CssClass("tspan");
      characterSetting = new CharacterSetting();
      elementAttributes = new Hashtable();
      unprocessedTexts = new List<UnprocessedText>();
      fontNames = new List<string>();
      valueBuffer = new List<string>();
      fileInformation = new SvgFileInformation();
      // The same instance is handed to the base class before any reading fills it in.
      this.FileInformationInstance = fileInformation;
    }

    /// <summary>
    /// Invokes while trying to use unavailable fonts in the created IxtadorDocumentOfShapes.
    /// </summary>
    /// <param name="sender">The source object for the event.</param>
    /// <param name="e">The <see cref="FontsSubstituteEventArgs"/> that holds the event data.</param>
    private void HandleFontsSubstituting(object sender, FontsSubstituteEventArgs e)
    {
      this.OnUnavailableFontsSubstituting(e);
    }

    /// <summary>
    /// Reads the specified SVG file, represented by its stream.
    /// </summary>
    /// <returns>Returns true, if successfully read otherwise false.</returns>
    protected override bool ReadFile(Stream stream)
    {
      bool isSuccess = false;
      try
      {
        this.xmlReader = new XmlTextReader(stream);
        isSuccess = this.ReadDocument();
        // This overload closes the caller's stream once reading returns without an exception.
        stream.Close();
      }
      catch (System.IO.IOException)
      {
        throw;
      }

      return isSuccess;
    }

    /// <summary>
    /// Reads the specified SVG file, represented by its path.
    /// </summary>
    /// <returns>Returns true, if successfully read otherwise false.</returns>
    protected override bool ReadFile(string filePath)
    {
      bool isSuccess = false;
      try
      {
        // The path is stored before reading starts; the stream overload never sets it.
        this.sourceFilePath = filePath;

        using (Stream stream = new FileStream(filePath, FileMode.Open, FileAccess.Read))
        using (this.xmlReader = new XmlTextReader(stream))
        {
          isSuccess = this.ReadDocument();
        }
      }
      catch (System.IO.IOException)
      {
        throw;
      }

      return isSuccess;
    }

    /// <summary>
    /// Used internally - This member overrides <see cref="FileReader.OnAfterPreprocessedData"/>.
    /// </summary>
    protected override void OnAfterPreprocessedData()
    {
      base.OnAfterPreprocessedData();
      // Layers are built only after the base preprocessing has run.
      this.BuildLayers();
    }

    /// <summary>
    /// Used internally - This member overrides <see cref="FileReader.OnAfterPostProcessedData"/>.
    /// </summary>
    protected override void OnAfterPostProcessedData()
    {
      base.OnAfterPostProcessedData();

      // Both passes are skipped for the default values, scale 1 from the constructor and offset 0.
      if (this.scaleX != 1 || this.scaleY != 1)
      {
        this.ScaleShapes();
      }

      if (this.groupOffsetX != 0 || this.groupOffsetY != 0)
      {
        this.GroupLayerShapes();
      }
    }

    /// <summary>
    /// Performs IGM processing.
    /// </summary>
    /// <returns>Returns true, if successfully read otherwise false.</returns>
    private bool ReadDocument()
    {
      bool isSuccess = true;
      bool isCanceled = false;

      if (this.DocumentOfShapes != null)
      {
        new IxtadorLayer();

        try
        {
          this.ParseNodes();

          if (!isCanceled)
          {
            isSuccess = true;
          }
        }
        catch (System.IO.IOException)
        {
          throw;
        }
      }
      else
      {
        // Reading needs an output document; without one, nothing is parsed.
        throw new FileReadingException("Output object can not be created.");
      }

      if (this.xmlReader != null)
      {
        this.xmlReader.Close();
      }

      return isSuccess;
    }

    /// <summary>
    /// Reads the XML data from the file being converted and performs IGM processing of the data read.
    /// </summary>
    private void ParseNodes()
    {
      SvgElement tempElem = new SvgElement();
      List<string> commentsList = new List<string>();
      bool isClosedElementsCountReset = true;

      this.DocumentOfShapes.Units = new Unit(UnitType.Point, 90, StringTable.A(14265));

      try
      {
        ////Prevents XmlExternal attack
        this.xmlReader.XmlResolver = null;

        ////if white space should be ignored
        this.xmlReader.WhitespaceHandling = WhitespaceHandling.None;

        XmlNodeType xmlNodeType;
        while (this.xmlReader.Read())
        {
          if (base.FileReaderContext != null)
          {
            // Cancellation stops reading at the next node, and elements collected so far are kept.
            if (base.FileReaderContext.IsCanceled)
            {
              break;
            }
          }

          xmlNodeType = this.xmlReader.NodeType;

          switch (xmlNodeType)
          {
            case XmlNodeType.Element:
              // An element is held in tempElem until the next start tag or its end tag. A new
              // start tag first stores the previous element, so the two are never merged.
              if (!string.IsNullOrEmpty(tempElem.Name))
              {
                this.SvgElements.Add(tempElem);
                tempElem = new SvgElement();
              }

              isClosedElementsCountReset = false;
              this.ProcessElementStart(tempElem, this.xmlReader.LineNumber);
              break;

            case XmlNodeType.EndElement:
              // Only the first end tag after a start tag stores the element. End tags of enclosing
              // elements find the flag already reset and add nothing.
              if (isClosedElementsCountReset == false)
              {
                if (!string.IsNullOrEmpty(tempElem.Name))
                {
                  this.SvgElements.Add(tempElem);
                  isClosedElementsCountReset = true;
                  tempElem = new SvgElement();
                }
              }

              break;

            case XmlNodeType.Text:
              if (tempElem.Name == "textvalue")
              {
                tempElem.Value = this.xmlReader.Value;
              }

              break;

            ////if IXTADOR Processing Instruction Present
            case XmlNodeType.ProcessingInstruction:
              if (this.xmlReader.Name == "ixtador")
              {
                this.ReadProcessingInstruction(this.xmlReader.Value, this.xmlReader.LineNumber);
              }

              break;

            case XmlNodeType.Comment:
              commentsList.Add(this.xmlReader.Value);
              break;

            case XmlNodeType.Attribute:
              break;
          }

          // Viewport attributes are applied on every node read while the held element is named
          // svg, which covers both svg and g. With ignoreViewport set, reading stops here and
          // nothing after that node is parsed.
          if (tempElem.Name == "svg")
          {
            this.ApplyViewportAttributes(tempElem);

            if (this.ignoreViewport)
            {
              break;
            }
          }
        }

        // The element still held when the loop ends is not stored itself; only its child list is
        // appended.
        if (this.ignoreViewport == false && tempElem.Name != null)
        {
          for (int i = 0; i < tempElem.ElementList.Count; i++)
          {
            this.SvgElements.Add(tempElem.ElementList[i]);
          }
        }

        if (commentsList.Count > 0)
        {
          this.SaveCommentsAsKeyValuePair(commentsList);
        }
      }
      catch (XmlException e)
      {
        throw new FileReadingException(e.Message);
      }
    }

    /// <summary>
    /// Converts the contents of an SVG file to a <see cref="IxtadorDocumentOfShapes"/> object.
    /// </summary>
    private bool ProcessElementStart(SvgElement element, int lineNo)
    {
      bool success = false;
      element.LineNo = lineNo;

      string name = this.xmlReader.Name;

      // Each branch accepts two reader names but stores one, so later code compares only the
      // stored name.
      if (name == "svg" || name == "g") ////supports root svg element and group element
      {
        element.Name = "svg";
        this.ReadAttributes(element);
      }
      else if (name == "path" || name == "defs") ////supports path and defs element
      {
        element.Name = "path";
        this.ReadElementBody(element);
      }
      else if (name == StringTable.A(14355) || name == StringTable.A(14364))
      {
        element.Name = StringTable.A(14355);
        this.ReadAttributes(element);
      }
      else if (name == StringTable.A(14381) || name == StringTable.A(14390))
      {
        element.Name = StringTable.A(14381);
        this.ReadAttributes(element);
      }
      else if (name == StringTable.A(14407) || name == StringTable.A(14420))
      {
        element.Name = StringTable.A(14407);
        this.ReadAttributes(element);
      }
      else if (name == StringTable.A(14441) || name == StringTable.A(14456))
      {
        element.Name = StringTable.A(14441);
        this.ReadAttributes(element);
      }
      else if (name == StringTable.A(14479) || name == StringTable.A(14496))
      {
        element.Name = StringTable.A(14479);
        this.ReadAttributes(element);
      }
      else if (name == StringTable.A(14521) || name == StringTable.A(14536))
      {
        element.Name = StringTable.A(14521);
        this.ReadAttributes(element);
      }
      else if (name == "tspan" || name == StringTable.A(14568)) ////supports tspans of text element
      {
        element.Name = "tspan";
        this.ReadTextContent(element);
      }
      else if (name == StringTable.A(14585) || name == StringTable.A(14594))
      {
        element.Name = StringTable.A(14585);
        this.ReadAttributes(element);
      }
      else if (name == "conditional-structure-spec" || name == StringTable.A(14620))
      {
        element.Name = "conditional-structure-spec";
        this.ReadAttributes(element);
        this.ReadElementBody(element);
      }
      else if (name == StringTable.A(14637) || name == StringTable.A(14644))
      {
        element.Name = StringTable.A(14637);
        this.ReadAttributes(element);
      }
      else if (name == "style" || name == StringTable.A(14659))
      {
        // ReadElementContentAsString consumes the style text and its end tag, leaving the reader
        // on the following node. That node is then handled as if it started this element.
        string tmpStr = this.xmlReader.ReadElementContentAsString();
        this.styleSheet.ParseRules(tmpStr);
        this.ProcessElementStart(element, this.xmlReader.LineNumber);
      }
      else if (name == "clipPath" || name == "pattern") ////supports svg clipPath
      {
        // The clipPath or pattern tag itself never becomes an element. Only a child element that
        // directly follows is read into this one; later children reach the main loop.
        this.xmlReader.Read();    ////used to skip the clippath tag and process the children directly
        if (this.xmlReader.NodeType == XmlNodeType.Element)
        {
          this.ProcessElementStart(element, this.xmlReader.LineNumber);
        }
      }
      else if (name == "text" || name == StringTable.A(14704)) ////supports text element
      {
        element.Name = "text";
        this.ReadAttributes(element);
        this.CreateTextElement(element);
      }
      else if (name == StringTable.A(14723) || name == StringTable.A(14738))
      {
        element.Name = StringTable.A(14723);
        this.ReadElementBody(element);
        this.ReadAttributes(element);
      }
      else if (name == StringTable.A(14761) || name == StringTable.A(14770))
      {
        element.Name = StringTable.A(14761);
        this.ReadElementBody(element);
        this.ReadAttributes(element);
      }
      else if (name == StringTable.A(14787) || name == StringTable.A(14800))
      {
        element.Name = StringTable.A(14787);
        this.ReadElementBody(element);
        this.ReadAttributes(element);
      }
      else if (name == StringTable.A(14821) || name == StringTable.A(14838))
      {
        element.Name = StringTable.A(14821);
        this.ReadElementBody(element);
        this.ReadAttributes(element);
      }
      else if (name == StringTable.A(14863) || name == StringTable.A(14884))
      {
        element.Name = StringTable.A(14863);
        this.ReadElementBody(element);
        this.ReadAttributes(element);
      }
      else if (name == StringTable.A(14913) || name == StringTable.A(14930))
      {
        element.Name = StringTable.A(14913);
        this.ReadAttributes(element);
      }
      else if (name == StringTable.A(14955) || name == StringTable.A(14972))
      {
        element.Name = StringTable.A(14955);
        this.ReadElementBody(element);
        this.ReadAttributes(element);
      }
      else
      {
        // Returns true only for names that match no branch. In that case Name and attributes are
        // left as they were.
        success = true;
      }

      return success;
    }

    /// <summary>
    /// Parses IXTADOR processing instructions.
    /// </summary>
    /// <param name="value">The values specified in the processing instruction.</param>
    /// <param name="lineNumber">The number of the line in which the processing instruction is specified.</param>
    private void ReadProcessingInstruction(string value, int lineNumber)
    {
      // Only processing instructions named ixtador reach here. The line number is passed with the
      // value so style sheet errors can refer to it.
      bool hasvalidData = this.styleSheet.LoadExternalStyleSheet(value, this.ErrorInformationInstance, lineNumber);
    }

    /// <summary>
    /// Stores the attributes for the specified <see cref="SvgElement"/>.
    /// </summary>
    /// <param name="element">Specifies the <see cref="SvgElement"/> for which the attributes are to be specified.</param>
    private void ReadAttributes(SvgElement element)
    {
      if (this.xmlReader.HasAttributes)
      {
        for (int i = 0; i < this.xmlReader.AttributeCount; i++)
        {
          this.xmlReader.MoveToAttribute(i);
          // The id is stored on the element and never appears among its attributes.
          if (this.xmlReader.Name == "id")
          {
            element.Id = this.xmlReader.Value;
          }
          else
          {
            SvgAttribute attribute = new SvgAttribute();
            attribute.Name = this.xmlReader.Name;
            SvgReader.ParseAttributeValues(attribute, this.xmlReader.Value);

            element.Attributes.Add(attribute);
          }
        }
      }
    }

    /// <summary>
    /// Stores the key and the value inside the processing instruction in a separate collection.
    /// </summary>
    /// <param name="commentList">List of all comments to be saved.</param>
    private void SaveCommentsAsKeyValuePair(IList<string> commentList)
    {
      string value = string.Empty;
      string startingMatchString = string.Empty;
      List<string> tempList = new List<string>();
      int index;
      IxtadorPoint pt;

      // Comments are matched by position, not by content. The first is checked only for the
      // description marker, the second only for created by, and so on up to the ninth. A marker in
      // any other position, and any comment past the ninth, is ignored.
      for (int i = 0; i < commentList.Count; i++)
      {
        switch (i)
        {
          case 0:
            startingMatchString = "description!:# ";
            index = commentList[i].IndexOf(startingMatchString, StringComparison.Ordinal);
            if (index != -1)
            {
              // Subtracting one keeps the marker's trailing space. "description!:# " is 15
              // characters long, so the value starts at index + 14 with one leading space.
              index = index + startingMatchString.Length - 1;
              value = commentList[i].Substring(index);
              this.fileInformation.FileDescription = value;
            }

            break;
          case 1:
            startingMatchString = "created by!:# ";
            index = commentList[i].IndexOf(startingMatchString, StringComparison.Ordinal);
            if (index != -1)
            {
              index = index + startingMatchString.Length - 1;
              value = commentList[i].Substring(index);
              this.fileInformation.FileCreatedBy = value;
            }

            break;
          case 2:
            startingMatchString = "creation date!:# ";
            index = commentList[i].IndexOf(startingMatchString, StringComparison.Ordinal);
            if (index != -1)
            {
              index = index + startingMatchString.Length - 1;
              value = commentList[i].Substring(index);
              // The separators drop that space. A month/day/year hour:minute:second value followed
              // by one more word splits into seven tokens. Only a value of exactly seven tokens is
              // used, and the seventh token is not read.
              tempList.AddRange(value.Split(new char[] { ':', ' ', '/' }, StringSplitOptions.RemoveEmptyEntries));
              ////MM/dd/yyyy hh:mm:ss
              if (tempList.Count == 7)
              {
                // A non-numeric token or an out-of-range part throws here. ParseNodes turns only
                // XmlException into FileReadingException.
                var month = Convert.ToInt32(tempList[0], CultureInfo.CurrentCulture);
                var day = Convert.ToInt32(tempList[1], CultureInfo.CurrentCulture);
                var year = Convert.ToInt32(tempList[2], CultureInfo.CurrentCulture);
                var hour = Convert.ToInt32(tempList[3], CultureInfo.CurrentCulture);
                var minute = Convert.ToInt32(tempList[4], CultureInfo.CurrentCulture);
                var second = Convert.ToInt32(tempList[5], CultureInfo.CurrentCulture);
                this.fileInformation.FileCreatedOn = new DateTime(year, month, day, hour, minute, second);
              }
            }

            break;
          case 3:
            startingMatchString = "boundary max point!:# ";
            index = commentList[i].IndexOf(startingMatchString, StringComparison.Ordinal);
            if (index != -1)
            {
              index = index + startingMatchString.Length - 1;
              value = commentList[i].Substring(index);
              // A value such as " 12.5,40)" gives "12.5" and "40", and so the point (12.5, 40).
              // Any other token count leaves the point unset.
              tempList.AddRange(value.Split(new char[] { ',', ' ', ')' }, StringSplitOptions.RemoveEmptyEntries));
              if (tempList.Count == 2)
              {
                pt = new IxtadorPoint(Convert.ToSingle(tempList[0], CultureInfo.InvariantCulture), Convert.ToSingle(tempList[1], CultureInfo.InvariantCulture));
                this.fileInformation.OriginalBoundaryMaxPoint = pt;
              }
            }

            break;
          case 4:
            startingMatchString = "boundary Min point!:# ";
            index = commentList[i].IndexOf(startingMatchString, StringComparison.Ordinal);
            if (index != -1)
            {
              index = index + startingMatchString.Length - 1;
              value = commentList[i].Substring(index);
              tempList.AddRange(value.Split(new char[] { ',', ' ', ')' }, StringSplitOptions.RemoveEmptyEntries));
              if (tempList.Count == 2)
              {
                pt = new IxtadorPoint(Convert.ToSingle(tempList[0], CultureInfo.InvariantCulture), Convert.ToSingle(tempList[1], CultureInfo.InvariantCulture));
                this.fileInformation.OriginalBoundaryMinPoint = pt;
              }
            }

            break;
          case 5:
            startingMatchString = "BoundaryMaxPoint!:# ";
            index = commentList[i].IndexOf(startingMatchString, StringComparison.Ordinal);
            if (index != -1)
            {
              index = index + startingMatchString.Length - 1;
              value = commentList[i].Substring(index);
              tempList.AddRange(value.Split(new char[] { ',', ' ', ')' }, StringSplitOptions.RemoveEmptyEntries));
              if (tempList.Count == 2)
              {
                pt = new IxtadorPoint(Convert.ToSingle(tempList[0], CultureInfo.InvariantCulture), Convert.ToSingle(tempList[1], CultureInfo.InvariantCulture));
                this.fileInformation.BoundaryMaxPoint = pt;
              }
            }

            break;
          case 6:
            startingMatchString = "BoundaryMinPoint!:# ";
            index = commentList[i].IndexOf(startingMatchString, StringComparison.Ordinal);
            if (index != -1)
            {
              index = index + startingMatchString.Length - 1;
              value = commentList[i].Substring(index);
              tempList.AddRange(value.Split(new char[] { ',', ' ', ')' }, StringSplitOptions.RemoveEmptyEntries));
              if (tempList.Count == 2)
              {
                pt = new IxtadorPoint(Convert.ToSingle(tempList[0], CultureInfo.InvariantCulture), Convert.ToSingle(tempList[1], CultureInfo.InvariantCulture));
                this.fileInformation.BoundaryMinPoint = pt;
              }
            }

            break;
          case 7:
            startingMatchString = "Height!:# ";
            index = commentList[i].IndexOf(startingMatchString, StringComparison.Ordinal);
            if (index != -1)
            {
              index = index + startingMatchString.Length - 1;
              value = commentList[i].Substring(index);
              // Float parsing accepts the leading space, but a non-numeric value throws.
              this.fileInformation.FileHeight = Convert.ToSingle(value, CultureInfo.InvariantCulture);
            }

            break;
          case 8:
            startingMatchString = "Width!:# ";
            index = commentList[i].IndexOf(startingMatchString, StringComparison.Ordinal);
            if (index != -1)
            {
              index = index + startingMatchString.Length - 1;
              value = commentList[i].Substring(index);
              this.fileInformation.FileWidth = Convert.ToSingle(value, CultureInfo.InvariantCulture);
            }

            break;
        }

        // The list is cleared per comment, so each count check sees only this comment's tokens.
        tempList.Clear();
      }
    }

    /// <summary>
    /// Stores the attributes for the specified <see cref="SvgElement"/>.
    /// </summary>
    /// <param name="element">Specifies the <see cref="SvgElement"/> for which the attributes are to be specified.</param>
    private void ReadElementBody(SvgElement element)
    {
      this.ReadAttributes(element);

      if (!this.xmlReader.IsEmptyElement)
      {
        bool hasendelement = false;
        bool hastextchild = false;

        while (hasendelement == false && this.xmlReader.Read())
        {
          XmlNodeType xmlNodeType = this.xmlReader.NodeType;

          switch (xmlNodeType)
          {
            case XmlNodeType.Element:
              // Child elements are passed to ParseElement together with this element.
              bool result = this.ParseElement(element);
              break;

            case XmlNodeType.EndElement:

              if (!hastextchild)
              {
                // Only these end tags close the body, and only when the node before them was not
                // text. An end tag right after text just clears the text flag and reading goes on.
                if (this.xmlReader.Name == "path"
                  || this.xmlReader.Name == "defs"
                  || this.xmlReader.Name == "conditional-structure-spec"
                  || this.xmlReader.Name == StringTable.A(14723)
                  || this.xmlReader.Name == StringTable.A(14761)
                  || this.xmlReader.Name == StringTable.A(14787))
                {
                  hasendelement = true;
                }
              }

              hastextchild = false;
              break;
            case XmlNodeType.Text:
              hastextchild = true;
              break;

            case XmlNodeType.Attribute:
              break;
          }
        }
      }
    }

    /// <summary>
    /// Stores the attributes and the text children for the specified <see cref="SvgElement"/>.
    /// </summary>
    /// <param name="element">Specifies the <see cref="SvgElement"/> for which the attributes are to be specified.</param>
    private void ReadTextContent(SvgElement element)
    {
      // Unlike ReadElementBody, this loop stops at any end tag, and it keeps text nodes as
      // children.
      bool hasendelement = false;
      this.ReadAttributes(element);

      while (hasendelement == false && this.xmlReader.Read())
      {
        XmlNodeType xmlNodeType = this.xmlReader.NodeType;

        switch (xmlNodeType)
        {
          case XmlNodeType.Element:
            bool result = this.ParseElement(element);
            break;

          case XmlNodeType.EndElement:
            // The first end tag of any name ends the text content.
            hasendelement = true;
            break;

          case XmlNodeType.Text:
            SvgElement textElem = new SvgElement();

            textElem.NodeType = XmlNodeType.Text;
            textElem.Name = "textvalue";
            // Each text node becomes its own textvalue child, trimmed, so "  Hello " is stored as
            // "Hello".
            textElem.Value = this.xmlReader.Value.Trim();
            element.ElementList.Add(textElem);
            break;

          case XmlNodeType.Attribute:
            break;
        }
      }
    }

    /// <summary>
    /// Stores the values for the attribute of the <see cref="SvgAttribute"/> specified.
    /// </summary>
    /// <param name="attribute">Specifies the <see cref="SvgAttribute"/> for which the values are to be specified.</param>
    /// <param name="value">The attribute value.</param>
    private static void ParseAttributeValues(SvgAttribute attribute, string value)
    {
      List<string> valuesList = new List<string>();
      List<string> tempList = new List<string>();

      string[] unitsarray = new string[] { "cm", "mm", "in", "pc", "pt", "px", "em", "ex", "%" };

      List<string> unitsList = new List<string>(unitsarray);
      string attributeValue = value.Trim();

      // Transform and style values, and path data in d, keep their whole trimmed text as one
      // value, because their own syntax uses the separators split on below. The name test is a
      // substring test, so any attribute name containing "transform" or "style" is kept whole too.
      if (attribute.Name.IndexOf("transform", StringComparison.Ordinal) != -1 ||
         attribute.Name.IndexOf("style", StringComparison.Ordinal) != -1 ||
         attribute.Name == "d")
      {
        attribute.Values.Add(new ValueInfo(attributeValue));
        return;
      }

      // Spaces, commas, parentheses, colons and semicolons all separate values, so points="1,2
      // 3,4" gives "1", "2", "3", "4".
      valuesList.AddRange(attributeValue.Split(new char[] { ' ', ',', '(', ')', ':', ';' }, StringSplitOptions.RemoveEmptyEntries));

      foreach (var finalValue in valuesList)
      {
        string val = finalValue.Trim();
        SvgReader.SplitTokens(val, tempList);

        for (int i = 0; i < tempList.Count; i++)
        {
          ValueInfo valueinfo = new ValueInfo();
          // Unit matching is exact and case-sensitive, so "PX" is kept as a plain value.
          if (unitsList.Contains(tempList[i]))
          {
            // A unit token is not a value of its own: it is attached to the value stored just
            // before it. When SplitTokens yields "10" then "px", the attribute ends with one value
            // 10 whose unit is px. A unit token with no value before it makes the index -1 and
            // throws.
            valueinfo = attribute.Values[attribute.Values.Count - 1];
            attribute.Values.RemoveAt(attribute.Values.Count - 1);
            valueinfo.Unit = tempList[i];
            attribute.Values.Add(valueinfo);
          }
          else
          {
            valueinfo.AttributeValue = tempList[i];
            attribute.Values.Add(valueinfo);
          }
        }

        tempList.Clear();
      }
    }

    /// <summary>
    /// Closes the XML reader of the last read.
    /// </summary>
    public void Dispose()
    {
      if (this.xmlReader != null)
      {
        this.xmlReader.Close();
      }
    }
  }
}
