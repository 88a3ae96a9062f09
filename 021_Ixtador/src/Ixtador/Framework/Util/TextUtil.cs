using Ixtador.Framework.Algorithms;
using Ixtador.Framework.Hatch;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Text;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
namespace Ixtador.Framework.Util
{
  public sealed partial class TextUtil
  {
    #region =======================Declarations================================


    private static CharacterSetting settingInformation = new CharacterSetting();
    private static List<float> indentPositionList = new List<float>();
    private static MarkingOrder markingOrder = MarkingOrder.OutlineBeforeHatch;
    private static List<CharacterMarkingOrderHolder> textMarkingOrderHolderList = new List<CharacterMarkingOrderHolder>();
    private static float userObliqueAngle = 0.0f;
    private static float userRotationAngle = 0.0f;
    private static float userScaleX = 1;
    private static float userScaleY = 1;
    private static Dictionary<int, int> hatchPatternDictionary = new Dictionary<int, int>();


    #endregion Declarations End



    /// <summary>
    /// Drops the repeated closing point of each closed polyline and marks the polyline closed.
    /// Polylines with one point or fewer are left unchanged.
    /// </summary>
    private static void RemoveDummyPoint(IList<IxtadorShape> shapes)
    {
      for (int shapeIndex = 0; shapeIndex < shapes.Count; shapeIndex +=1)
      {
        if (shapes[shapeIndex].ShapeType == IxtadorShapeType.Polyline)
        {
          IxtadorPolyline polyline = (IxtadorPolyline)shapes[shapeIndex];
          List<IxtadorPoint> points = polyline.PointCollection;
          if (points.Count > 1)
          {
            if (points[0] == points[points.Count - 1])
            {
              polyline.PointCollection.RemoveAt(points.Count - 1);
              polyline.Closed = true;
            }
          }
        }
      }
    }

    


    /// <summary>
    /// Renders the text using thr method of Windows functions, and gets the results.
    /// </summary>
    /// <param name="textHandle">Handle to the TTF engine's text object/</param>
    /// <param name="characterCount">Number of characters to render</param>
    /// <param name="returnType">What type of outline or not the creation engine should make.</param>
    /// <param name="matrix">Transformation information to affect during the rendering process</param>
    /// <returns></returns>
    private static TextRenderResult RenderTextShapes(IntPtr textHandle, int characterCount, TtfReturnType returnType, Matrix matrix, IxtadorShape baseShape)
    {
      IntPtr dataPointer = IntPtr.Zero;

      TextRenderResult shapesForEachCharacter = new TextRenderResult();
      float scaleX;
      float scaleY;
      float rotationAngle;
      float obliqueAngle;
      float offsetX;
      float offsetY;

      // get the function parameters, stored in matrixElements, passed in to the function
      scaleX = matrix.Elements[0];
      rotationAngle = matrix.Elements[1];
      obliqueAngle = matrix.Elements[2];
      scaleY = matrix.Elements[3];
      offsetX = matrix.Elements[4];
      offsetY = matrix.Elements[5];
      float currentX = 0.0f;
      float currentY = 0.0f;
      float[] boundingRect = new float[4];

      for (int characterIndex = 0; characterIndex < characterCount; characterIndex += 1)
      {
        Matrix inverseAdditionalTransformation = new Matrix();
        inverseAdditionalTransformation.Translate(currentX, currentY, MatrixOrder.Append);

        // boundingRect[2] and [3] from this call supply the advance to the next character's
        // origin.
        int dataSize = PROGetTextStrokeData(textHandle, characterIndex, returnType, out dataPointer, boundingRect);
        IntPtr processedOutlines = dataPointer;
        int[] textData = new int[dataSize];
        Marshal.Copy(processedOutlines, textData, 0, dataSize);
        // Native memory is freed straight after copying, before any managed conversion runs.
        PROFreeMemory(textHandle, dataPointer);

        // Each character is decoded at its accumulated pen offset, and the caller's matrix is
        // applied afterwards through ConvertTo.
        List<IxtadorShape> shapes = ConvertTextDataToShapes(textData, inverseAdditionalTransformation);
        currentX += boundingRect[2];
        currentY += boundingRect[3];

        inverseAdditionalTransformation.Dispose();

        List<IxtadorShape> validShapes = new List<IxtadorShape>();
        foreach (IxtadorShape shape in shapes)
        {
          // Shapes that ConvertTo returns as null are dropped.
          IxtadorShape newShape = shape.ConvertTo(scaleX, obliqueAngle, rotationAngle, scaleY, offsetX, offsetY);
          if (newShape != null)
          {
            validShapes.Add(newShape);
          }
        }

        shapesForEachCharacter.CharacterData.Add(validShapes);
      }

      return shapesForEachCharacter;
    }


    private static void UpdateHorizontalMirrorMatrix(Matrix transformationMatrix, Matrix inverseTransformationMatrix, float originX, float originY, float shift)
    {
      PointF[] points = new PointF[1];
      points[0] = new PointF(originX, originY);
      transformationMatrix.TransformPoints(points);

      UpdateMirrorMatrix(transformationMatrix, inverseTransformationMatrix, points[0].X, points[0].Y, points[0].X, points[0].Y + shift);
    }

    private static void UpdateVerticalMirrorMatrix(Matrix transformationMatrix, Matrix inverseTransformationMatrix, float originX, float originY, float shift)
    {
      PointF[] points = new PointF[1];
      points[0] = new PointF(originX, originY);
      transformationMatrix.TransformPoints(points);

      UpdateMirrorMatrix(transformationMatrix, inverseTransformationMatrix, points[0].X, points[0].Y, points[0].X + shift, points[0].Y);
    }

    /// <summary>
    /// Both hatch-plus-outline orders request DistinctHatchAndOutline; the order between hatch and
    /// outline is applied later by the caller. Unknown values map to AllOutline.
    /// </summary>
    internal static TtfReturnType ConvertMarkingOrderToTtfReturnType(MarkingOrder value)
    {
      TtfReturnType result = TtfReturnType.AllOutline;
      if (value == MarkingOrder.HatchBeforeOutline)
      {
        result = TtfReturnType.DistinctHatchAndOutline;
      }
      else if (value == MarkingOrder.HatchOnly)
      {
        result = TtfReturnType.HatchOnly;
      }
      else if (value == MarkingOrder.OutlineBeforeHatch)
      {
        result = TtfReturnType.DistinctHatchAndOutline;
      }
      else if (value == MarkingOrder.OutlineOnly)
      {
        result = TtfReturnType.OutlineOnly;
      }

      return result;
    }

    /// <summary>
    /// Initializes environment of datas which need for calculating outlines.
    /// </summary>
    private static void InitEnvironments()
    {
      settingInformation = new CharacterSetting();
      markingOrder = MarkingOrder.OutlineBeforeHatch;
      textMarkingOrderHolderList.Clear();
      userObliqueAngle = 0.0f;
      userRotationAngle = 0.0f;
      userScaleX = 1;
      userScaleY = 1;

      hatchPatternDictionary.Clear();
      indentPositionList.Clear();
    }

    private static void SetPropertyValue(IntPtr handle, float userObliqueAngle, float userRotationAngle, float userScaleX, float userScaleY)
    {
      TextUtil.userObliqueAngle = userObliqueAngle;
      TextUtil.userRotationAngle = userRotationAngle;
      TextUtil.userScaleX = userScaleX;
      TextUtil.userScaleY = userScaleY;

      int obliquing = PROCharacterObliquing(handle, TextUtil.userObliqueAngle);
      PROCharacterScaling(handle, TextUtil.userScaleX, TextUtil.userScaleY);
    }

    private static IntPtr CreateTextObject(TtfConversionMode textMode)
    {
      IntPtr handle = IntPtr.Zero;
      if (textMode == TtfConversionMode.SkyfontMode)
      {
        handle = PROCreateTextObject();
      }
      else
      {
        handle = PROCreateTextObjectV40();
      }

      return handle;
    }

    /// <summary>
    /// Outputs text data for use in a custom processing algorithm.
    /// </summary>
    /// <param name="textHandle">Handle to the TTF engine's resource</param>
    /// <param name="bounding">Bounding rectangle of text (x,y,w,h)</param>
    /// <param name="returnType">Return type (OutlineOnly, AllOutline, CenterLineOnly, HatchOnly)</param>
    /// <returns>An integer array holding the text data</returns>
    public static int[] GetTextData(IntPtr textHandle, float[] bounding, TtfReturnType returnType)
    {
      IntPtr dataPointer = IntPtr.Zero;

      int dataSize = PROGetTextStrokeData(textHandle, 0, returnType, out dataPointer, bounding);

      int[] textData = new int[dataSize];

      Marshal.Copy(dataPointer, textData, 0, dataSize);

      PROFreeMemory(textHandle, dataPointer);
      return textData;
    }

    /// <summary>
    /// Outputs text data for use in a custom processing algorithm.
    /// </summary>
    /// <param name="textHandle">Handle to the TTF engine's resource</param>
    /// <param name="characterIndex">Character index</param>
    /// <param name="bounding">Bounding rectangle of text (x,y,w,h)</param>
    /// <param name="returnType">Return type (OutlineOnly, AllOutline, CenterLineOnly, HatchOnly)</param>
    /// <returns>An integer array holding the text data</returns>
    public static int[] GetTextData(IntPtr textHandle, int characterIndex, float[] bounding, TtfReturnType returnType)
    {
      IntPtr dataPointer = IntPtr.Zero;

      int dataSize = PROGetTextStrokeData(textHandle, characterIndex, returnType, out dataPointer, bounding);

      int[] textData = new int[dataSize];

      Marshal.Copy(dataPointer, textData, 0, dataSize);
      PROFreeMemory(textHandle, dataPointer);
      return textData;
    }

    /// <summary>
    /// Gets the index array data(0th STX ETX array, 1st index array, 2nd index from 0th STX ETX index ......) 
    /// </summary>
    /// <param name="textHandle">Handle to the TTF engine's resource</param>
    /// <returns>An integer array holding the indexed array data</returns>
    public static int[] GetIndexArrayData(IntPtr textHandle)
    {
      int[] indexArrayData = null;

      // arrayLength parameter is set with "null" value because the function used in this scope is supposed to return the length of array.
      int length = PROGetIndexArrayData(textHandle, indexArrayData);

      indexArrayData = new int[length];
      length = PROGetIndexArrayData(textHandle, indexArrayData);
      return indexArrayData;
    }

    /// <summary>
    /// Outputs caret positions for GSV handling.
    /// </summary>
    /// <param name="textHandle">Handle to the TTF engine's resource</param>
    /// <param name="topY">Y location of the topmost row</param>
    /// <returns>Array of caret positions </returns>
    public static CursorPosition[] GetCaretPositionData(IntPtr textHandle, out float topY)
    {
      IntPtr pointer = new IntPtr();
      int arrayLength = 0;
      topY = 0.0f;
      int err = PROGetCaretPositionData(textHandle, out pointer, ref arrayLength, ref topY);

      CursorPosition[] positionArray = new CursorPosition[arrayLength];
      Type structType = typeof(CursorPosition);
      int size = Marshal.SizeOf(structType);
      IntPtr tempPointer = pointer;
      for (int i = 0; i < positionArray.Length; i += 1)
      {
        positionArray[i] = (CursorPosition)Marshal.PtrToStructure(tempPointer, structType);
        // The pointer is advanced by casting to int, which is valid only in a 32-bit process.
        tempPointer = (IntPtr)((int)tempPointer + size);
      }

      PROClearMemory(textHandle, pointer);
      return positionArray;
    }

    /// <summary>
    /// Outputs the information of character line gaps to manipulate multi-lined text.
    /// </summary>
    /// <param name="textHandle">Handle to the TTF engine's resource</param>
    /// <returns>An array of character line gaps</returns>
    public static CharacterLineGapInfo[] GetCharacterLineGaps(IntPtr textHandle)
    {
      // The native side fills the whole array starting from its first element; if the size is
      // zero, accessing that element throws.
      CharacterLineGapInfo[] infoArray = new CharacterLineGapInfo[PROGetCharacterLineGapsSize(textHandle)];

      int err = PROGetCharacterLineGaps(textHandle, out infoArray[0]);

      return infoArray;
    }

    /// <summary>
    /// Add the hatch pattern to hatch library
    /// </summary>
    /// <param name="textHandle">Handle to the TTF engine's resource</param>
    /// <param name="patternList">HatchPattern object list</param>
    public static void AddHatchPatternList(IntPtr textHandle, IEnumerable<HatchPattern> patternList)
    {
      foreach (HatchPattern pattern in patternList)
      {
        AddHatchPattern(textHandle, pattern);
      }
    }

    /// <summary>
    /// Add the hatch pattern to hatch library
    /// </summary>
    /// <param name="textHandle">Handle to the TTF engine's resource</param>
    /// <param name="pattern">IxtadorHatchPattern object</param>
    private static void AddHatchPattern(IntPtr textHandle, HatchPattern pattern)
    {
      // The pattern is built with the current user rotation, so SetPropertyValue must run before
      // any patterns are added.
      IntPtr patternHandle = HatchUtil.CreateNativeHatchPattern(pattern, userRotationAngle);
      if (patternHandle != IntPtr.Zero)
      {
        int bundle = pattern.ReferenceId;
        int addedHatchIndex = PROAddHatchIndex(textHandle, patternHandle);
        // Dictionary.Add throws if the engine returns an index already present; InitEnvironments
        // clears the dictionary on each call.
        hatchPatternDictionary.Add(addedHatchIndex, bundle);
      }
    }

    /// <summary>
    /// Outputs text data for use in a custom processing algorithm.
    /// </summary>
    /// <param name="textHandle">Handle to the TTF engine's resource</param>
    /// <param name="rtfText">Rtf array buffer</param>
    /// <param name="width">Width of the text</param>
    /// <param name="height">Height of the text</param>
    /// <param name="italicAngle">Italic angle</param>
    /// <param name="textAngle">Text angle</param>
    /// <param name="scaleX">Text horizontal Scale</param>
    /// <param name="scaleY">Text vertical Scale </param>
    /// <param name="horizontalAlign">Horizontal Align</param>
    /// <param name="verticalAlign">Vertical Align</param>
    /// <param name="wordWrap">WordWrap yes / no</param>
    /// <param name="lineSpace">Line space</param>
    /// <param name="markingOrder">Marking order enum </param>
    /// <param name="lineSpaceStyle">Specifies what XaVECTextControl uses to calculate space between lines(character height or vertical bounding</param>
    /// <param name="bounding"> Bounding rectangle of text (x,y,w,h)</param>
    /// <returns>An integer array</returns>
    public static int[] GetTextData(IntPtr textHandle,
                                    string rtfText,
                                    float width,
                                    float height,
                                    float italicAngle,
                                    float textAngle,
                                    float scaleX,
                                    float scaleY,
                                    TextHorizontalAlign horizontalAlign,
                                    TextVerticalAlign verticalAlign,
                                    bool wordWrap,
                                    float lineSpace,
                                    MarkingOrder markingOrder,
                                    TextLineSpaceStyle lineSpacingStyle,
                                    float[] bounding)
    {

      int err = 0;

      // Resets static state shared by every call, so concurrent calls would corrupt each other's
      // state.
      InitEnvironments();

      // Delete every hatch pattern information which is already added, if there are exist
      err = PROClearHatchPatterns(textHandle);

      // Delete every character if it is already opened
      err = PROClearCharacters(textHandle);

      SetPropertyValue(textHandle, italicAngle, textAngle, scaleX, scaleY);

      // Delete every indent information if there is no indent information already
      err = PROClearIndentPositions(textHandle);

      err = PROSetHeight(textHandle, height);
      err = PROSetWidth(textHandle, width);

      err = PROSetHorzAlign(textHandle, horizontalAlign);
      err = PROSetVertAlign(textHandle, verticalAlign);

      err = PROSetWordWrap(textHandle, wordWrap);

      err = PROSetLineSpace(textHandle, lineSpace);
      err = PROSetLineSpaceStyle(textHandle, lineSpacingStyle);

      // Hatch output stays on for every order except OutlineOnly.
      err = PROSetHatchOnlyOutput(textHandle, markingOrder != MarkingOrder.OutlineOnly);
      TextUtil.markingOrder = markingOrder;
      // writes the text and stores the character's information

      RtfParser parser = new RtfParser();
      parser.TextStateChanged += delegate(object sender, TextStateChangeEventArgs e)
      {
        OnTextStateChanged(textHandle, e);
      };
      parser.TextAppended += delegate(object sender, TextAppendEventArgs e)
      {
        OnTextAppended(textHandle, e);
      };
      parser.VariableAppended += delegate(object sender, VariableAppendEventArgs e)
      {
        OnVariableAppended(textHandle, e);
      };

      parser.Parse(rtfText);

      // Relies on textMarkingOrderHolderList having been filled during Parse above.
      return TextUtil.GetCharacterwiseMultilineOutlines(textHandle, bounding, textMarkingOrderHolderList);
    }

    public static TextRenderResult GetAllTextData(string rtfText,                              
                                       float width,
                                       float height,
                                       float italicAngle,
                                       float textAngle,
                                       float scaleX,
                                       float scaleY,
                                       TextHorizontalAlign horizontalAlign,
                                       TextVerticalAlign verticalAlign,
                                       bool wordWrap,
                                       float lineSpace,
                                       TextLineSpaceStyle lineSpacingStyle,
                                       TtfReturnType returnType)
    {
      IntPtr textHandle = PROCreateTextObjectV40();

      InitEnvironments();

      PROClearHatchPatterns(textHandle);
      PROClearCharacters(textHandle);

      SetPropertyValue(textHandle, italicAngle, textAngle, scaleX, scaleY);
  
      PROClearIndentPositions(textHandle);

      PROSetHeight(textHandle, height);
      PROSetWidth(textHandle, width);
      PROSetHorzAlign(textHandle, horizontalAlign);
      PROSetVertAlign(textHandle, verticalAlign);
      PROSetWordWrap(textHandle, wordWrap);
      PROSetLineSpace(textHandle, lineSpace);
      PROSetLineSpaceStyle(textHandle, lineSpacingStyle);

      RtfParser parser = new RtfParser();
      parser.TextStateChanged += delegate(object sender, TextStateChangeEventArgs e)
      {
        OnTextStateChanged(textHandle, e);
      };

      parser.TextAppended += delegate(object sender, TextAppendEventArgs e)
      {
        OnTextAppended(textHandle, e);
      };
      // This handler is attached after OnTextAppended, so each run is appended to the engine
      // before it is counted.
      int characterCount = 0;
      parser.TextAppended += delegate(object sender, TextAppendEventArgs e)
      {
        characterCount += e.Value.Length;
      };
      parser.VariableAppended += delegate(object sender, VariableAppendEventArgs e)
      {
        OnVariableAppended(textHandle, e);
      };
 
      parser.Parse(rtfText);

  
      IntPtr dataPointer = IntPtr.Zero;
      Matrix matrix = new Matrix();
      TextRenderResult shapesForAllCharacters = new TextRenderResult();
      float[] boundingRect = new float[4];

      // 0.0123 divided by MMF converts engine units into drawing units; the same factor appears in
      // GetTransformMatrixWithoutMirrorTransform.
      matrix.Scale(0.0123f / MMF, 0.0123f / MMF, MatrixOrder.Prepend);
      // The array is sized from parser text appends only, while variable appends reach the engine
      // without being counted or given an order.
      MarkingOrder[] markingArray = new MarkingOrder[characterCount];


      int index = 0;
      foreach (CharacterMarkingOrderHolder multiOrderHolder in textMarkingOrderHolderList)
      {
        MarkingOrder markingOrderType = multiOrderHolder.MarkingOrderType;

        if (multiOrderHolder.TextContent.Length > 0)
        {
          for (int i = 0; i < multiOrderHolder.TextContent.Length; i += 1)
          {
            markingArray[index] = markingOrderType;
            index += 1;
          }
        }
      }


      for (int characterIndex = 0; characterIndex < characterCount; characterIndex += 1)
      {
        TtfReturnType markingType = ConvertMarkingOrderToTtfReturnType(markingArray[characterIndex]);

        int dataSize = PROGetTextStrokeData(textHandle, characterIndex, markingType, out dataPointer, boundingRect);

        int[] textData = new int[dataSize];
        Marshal.Copy(dataPointer, textData, 0, dataSize);
        PROFreeMemory(textHandle, dataPointer);
        List<IxtadorShape> shapes = ConvertTextDataToShapes(textData, matrix);


        shapesForAllCharacters.CharacterData.Add(shapes);

        float currentX = boundingRect[2];
        float currentY = boundingRect[3];
        // The advance is appended in world units, so each character is shifted by the sum of all
        // earlier advances.
        matrix.Translate(currentX * 0.0123f / MMF, currentY * 0.0123f / MMF, MatrixOrder.Append);
      }

      matrix.Dispose();
      PRODeleteTextObject(textHandle);

      return shapesForAllCharacters;
    }

    /// <summary>
    /// Occurs when a variable is written.
    /// </summary>
    /// <param name="textHandle">Handle to the TTF engine's resource</param>
    /// <param name="e"></param>
    private static void OnVariableAppended(IntPtr textHandle, VariableAppendEventArgs e)
    {
      PROAppendString(textHandle, e.Value);
    }

    /// <summary>
    /// Occurs when new characters are written.
    /// </summary>
    /// <param name="textHandle">Handle to the TTF engine's resource</param>
    /// <param name="e"></param>
    private static void OnTextAppended(IntPtr textHandle, TextAppendEventArgs e)
    {
      // Records the run along with the marking order in effect at that moment; later code relies
      // on one entry per run, in append order.
      textMarkingOrderHolderList.Add(new CharacterMarkingOrderHolder(e.Value, markingOrder));
      int result = PROAppendString(textHandle, e.Value);
    }

    /// <summary>
    /// Occurs when the state of a text is changed.
    /// </summary>
    /// <param name="textHandle">Handle to the TTF engine's resource</param>
    /// <param name="e"></param>
    private static void OnTextStateChanged(IntPtr textHandle, TextStateChangeEventArgs e)
    {
      TextStateProperty property = e.Property;
      object value = e.Value;

      switch (property)
      {
        case TextStateProperty.FontStyle:
          settingInformation.FontStyle = (FontStyle)value;
          int fontStyle = PROSetFontStyle(textHandle, settingInformation.TtfFontStyle);
          break;

        case TextStateProperty.FontFace:
          int fontFile = PROSetFontFile(textHandle, (string)value);
          break;

        case TextStateProperty.TextHeight:
          int textHeight = PROSetTextHeight(textHandle, (float)value);
          break;

        case TextStateProperty.IndentPosition:
          // Indent positions are kept sorted and the whole list is resent to the engine every
          // time. The list is cleared by InitEnvironments and when an IndentPositionsClear arrives.
          indentPositionList.Add((float)value);
          indentPositionList.Sort();

          int setIndentPositions = PROSetIndentPositions(textHandle, indentPositionList.Count, indentPositionList.ToArray());
          break;

        case TextStateProperty.IndentPositionsClear:
          indentPositionList.Clear();
          PROSetIndentPositions(textHandle, indentPositionList.Count, indentPositionList.ToArray());
          break;

        case TextStateProperty.VerticalAlignment:
          int vAlign = PROSetVertAlign(textHandle, (TextVerticalAlign)value);
          break;

        case TextStateProperty.HorizontalAlignment:
          int hAlign = PROSetHorzAlign(textHandle, (TextHorizontalAlign)value);
          break;

        case TextStateProperty.WordWrapping:
          PROSetWordWrap(textHandle, (bool)value);
          break;

        case TextStateProperty.AutoKerning:
          int kerning = PROSetAutoKerning(textHandle, (bool)value);
          break;

        case TextStateProperty.BackwardCharacter:
          if ((bool)value)
          {
            int backwards = PROSetBackwards(textHandle);
          }
          else
          {
            PROClearBackwards(textHandle);
          }
          break;

        case TextStateProperty.CharacterObliqueAngle:
          // The per-run oblique angle is added to the user's oblique angle, with both normalized
          // first and the sum normalized again.
          float newUserObliqueAngle = (float)Angle.NormalizeAngleWithRadianValue(Angle.NormalizeAngleWithRadianValue((float)value) + Angle.NormalizeAngleWithRadianValue(userObliqueAngle));
          PROCharacterObliquing(textHandle, newUserObliqueAngle);
          break;

        case TextStateProperty.CharacterRotation:
          int rotation = PROCharacterRotation(textHandle, (float)value);
          break;

        case TextStateProperty.CharacterScaleX:
          settingInformation.ScaleX = (float)value;

          // Per-character ratios are multiplied by the user scale set in SetPropertyValue, so that
          // value must already be set before parsing.
          float characterScaleX = settingInformation.RatioX * userScaleX;
          float characterScaleY = settingInformation.RatioY * userScaleY;
          PROCharacterScaling(textHandle, characterScaleX, characterScaleY);
          break;

        case TextStateProperty.CharacterScaleY:
          settingInformation.ScaleY = (float)value;

          float characterScaleX2 = settingInformation.RatioX * userScaleX;
          float characterScaleY2 = settingInformation.RatioY * userScaleY;
          int characterScale2 = PROCharacterScaling(textHandle, characterScaleX2, characterScaleY2);
          break;

        case TextStateProperty.HorizontalCharGap:
          int horizontalCharGap = PROSetGap(textHandle, (float)value);
          break;

        case TextStateProperty.ScriptMode:
          switch ((TextScript)value)
          {
            case TextScript.NoScript:
              int noScript = PROClearScript(textHandle);
              break;

            case TextScript.Subscript:
              PROSetSubscript(textHandle);
              break;

            case TextScript.Superscript:
              int superScript = PROSetSuperscript(textHandle);
              break;
          }
          break;

        case TextStateProperty.SubscriptOffsetScale:
          settingInformation.SubOffsetScale = (float)value;
          int subScriptOffsetScale = PROSetSubscriptOffsetScale(textHandle,
                                                                    settingInformation.SubOffsetScale,
                                                                    settingInformation.SubSize);
          break;

        case TextStateProperty.SubscriptScale:
          settingInformation.SubSize = (float)value;
          int subScriptScale = PROSetSubscriptOffsetScale(textHandle,
                                                              settingInformation.SubOffsetScale,
                                                              settingInformation.SubSize);
          break;

        case TextStateProperty.SuperscriptOffsetScale:
          settingInformation.SupOffsetScale = (float)value;
          PROSetSuperscriptOffsetScale(textHandle,
                                       settingInformation.SupOffsetScale,
                                       settingInformation.SupSize);
          break;

        case TextStateProperty.SuperscriptScale:
          settingInformation.SupSize = (float)value;
          PROSetSuperscriptOffsetScale(textHandle,
                                       settingInformation.SupOffsetScale,
                                       settingInformation.SupSize);
          break;

        case TextStateProperty.UpsideDownCharacter:
          if ((bool)value)
          {
            int upsideDown = PROSetUpsideDown(textHandle);
          }
          else
          {
            PROClearUpsideDown(textHandle);
          }
          break;

        case TextStateProperty.HatchPatternClear:
          int hatchPatternClear = PROClearHatchPatterns(textHandle);
          break;

        case TextStateProperty.HatchPatterns:
          AddHatchPatternList(textHandle, (List<HatchPattern>)value);
          break;

        case TextStateProperty.MarkingOrder:
          MarkingOrder markingOrderType = (MarkingOrder)value;
          if (markingOrderType == MarkingOrder.HatchOnly)
          {
            PROSetHatchOnlyOutput(textHandle, true);
          }
          else if (markingOrderType == MarkingOrder.HatchBeforeOutline)
          {
            int hatchOnly = PROSetHatchOnlyOutput(textHandle, true);
          }
          else if (markingOrderType == MarkingOrder.OutlineBeforeHatch)
          {
            int outlineOnly = PROSetHatchOnlyOutput(textHandle, true);
          }
          else if (markingOrderType == MarkingOrder.OutlineOnly)
          {
            int outlineOnly = PROSetHatchOnlyOutput(textHandle, false);
          }
          // Stores the current order, which OnTextAppended attaches to each text run that follows.
          markingOrder = markingOrderType;
          break;

        // Following properties are only for displaying on the text editing GUI control. Not needed for TTF processing.
        // e.g TextBox, LineSpace
        case TextStateProperty.TextBoxWidth:
          break;

        case TextStateProperty.TextBoxHeight:
          break;

        case TextStateProperty.LineSpaceStyle:
          break;

        case TextStateProperty.LineSpace:
          break;

        case TextStateProperty.IncludeBorder:
          break;

        case TextStateProperty.Extender:
          break;
      }
    }

    /// <summary>
    /// Changes the font-related texts' data in the RTF format. 
    /// This method is called when the font is scaled.
    /// </summary>
    /// <param name="rtfText">RTF text data</param>
    /// <param name="scaleFactor">Scale factor value</param>
    /// <param name="isHatchPatternNeedToScale">Indicates wherether a hatch pattern is to be scaled or not; true if hatch pattern is to be scaled otherwise false</param>
    /// <returns>Scaled RTF text</returns>
    public static string ScaleRtfText(string rtfText, float scaleFactor, bool isHatchPatternNeedToScale)
    {
      RtfTextScale scaler = new RtfTextScale();
      return scaler.Scale(rtfText, Convert.ToDecimal(scaleFactor), isHatchPatternNeedToScale);
    }

    public static string ScaleRtfText(string rtfText, float scaleFactor)
    {
      RtfTextScale scaler = new RtfTextScale();
      return scaler.ScaleWithoutHatchFont(rtfText, Convert.ToDecimal(scaleFactor));
    }

    /// <summary>
    /// Sets the specified text to the text shape
    /// </summary>
    /// <param name="textShape">A text shape which needs to be set</param>
    /// <param name="text">A text which needs to be set</param>
    public static void SetText(IxtadorText textShape, string text)
    {
      RtfTextScale scaler = new RtfTextScale();
      textShape.RtfText = scaler.SetText(textShape.RtfText, text);
    }

    /// <summary>
    /// Sets the specified font face to the text shape
    /// </summary>
    /// <param name="textShape">A text shape which needs to be set</param>
    /// <param name="fontFaceName">A font face name which needs to be set</param>
    public static void SetFontFaceName(IxtadorText textShape, string fontFaceName)
    {
      RtfTextScale scaler = new RtfTextScale();
      textShape.RtfText = scaler.SetFontFaceName(textShape.RtfText, fontFaceName);
    }

    /// <summary>
    /// Sets the specified text height to the text shape
    /// </summary>
    /// <param name="textShape">A text shape which needs to be set</param>
    /// <param name="textHeight">A new text height which needs to be set</param>
    public static void SetTextHeight(IxtadorText textShape, float textHeight)
    {
      RtfTextScale scaler = new RtfTextScale();
      textShape.RtfText = scaler.SetTextHeight(textShape.RtfText, textHeight);
    }

    /// <summary>
    /// Outputs the shapes of every character of the specified text shape.
    /// </summary>
    /// <param name="text">A text shape to render</param>
    /// <returns>An TextRenderResult object containing shapes for each character</returns>
    public static TextRenderResult GetAllTextData(IxtadorText text)
    {
      IntPtr textHandle = PROCreateTextObjectV40();

      InitEnvironments();

      PROClearHatchPatterns(textHandle);
      PROClearCharacters(textHandle);

      SetPropertyValue(textHandle, text.ObliqueAngle, text.TextAngle, text.ScaleX, text.ScaleY);

      
      TtfReturnType returnType = TtfReturnType.AllOutline;

      switch (text.MarkingOrder)
      {
        case MarkingOrder.HatchBeforeOutline:
          returnType = TtfReturnType.DistinctHatchAndOutline;
          break;

        case MarkingOrder.HatchOnly:
          returnType = TtfReturnType.HatchOnly;
          break;

        case MarkingOrder.OutlineBeforeHatch:
          returnType = TtfReturnType.DistinctHatchAndOutline;
          break;

        case MarkingOrder.OutlineOnly:
          returnType = TtfReturnType.OutlineOnly;
          break;
       
      }

      PROClearIndentPositions(textHandle);
      PROSetHeight(textHandle, text.TextBoxHeight);
      PROSetWidth(textHandle, text.TextBoxWidth);
      PROSetHorzAlign(textHandle, text.HorizontalAlignment);
      PROSetVertAlign(textHandle, text.VerticalAlignment);
      PROSetWordWrap(textHandle, text.WordWrapping);
      PROSetLineSpace(textHandle, text.LineSpace);
      PROSetLineSpaceStyle(textHandle, text.LineSpaceStyle);

      RtfParser parser = new RtfParser();
      parser.TextStateChanged += delegate(object sender, TextStateChangeEventArgs e)
      {
        OnTextStateChanged(textHandle, e);
      };

      parser.TextAppended += delegate(object sender, TextAppendEventArgs e)
      {
        OnTextAppended(textHandle, e);
      };
      int characterCount = 0;
      parser.TextAppended += delegate(object sender, TextAppendEventArgs e)
      {
        characterCount += e.Value.Length;
      };
      parser.VariableAppended += delegate(object sender, VariableAppendEventArgs e)
      {
        OnVariableAppended(textHandle, e);
      };
      parser.Parse(text.RtfText);

      Matrix matrix = text.GetTransformationMatrix();

      TextRenderResult textResult = RenderTextShapes(textHandle, characterCount, returnType, matrix, text);
     
      matrix.Dispose();
      PRODeleteTextObject(textHandle);

      return textResult;
    }

    /// <summary>
    /// Gets the transformation matrix with a IxtadorText attributes' values.
    /// </summary>
    /// <param name="text">A IxtadorText instance</param>
    /// <returns>A transformation matrix</returns>
    public static Matrix GetTransformMatrix(IxtadorText text)
    {
      Matrix transformation = text.GetTransformationMatrix();
      // The mirroring is applied after the text's own transformation.
      Matrix matrix = text.MirroringMatrix.Clone();
      matrix.Multiply(transformation, MatrixOrder.Prepend);

      return matrix;
    }

    /// <summary>
    /// Gets the transformation matrix with a IxtadorText attributes' values except mirroring-related ones.
    /// </summary>
    /// <param name="text">A IxtadorText instance</param>
    /// <returns>A transformation matrix</returns>
    public static Matrix GetTransformMatrixWithoutMirrorTransform(IxtadorText text)
    {
      Matrix matrix = new Matrix();

      matrix.Scale(0.0123f / MMF, 0.0123f / MMF, MatrixOrder.Prepend);

      matrix.Rotate(text.TextAngle * 180.0f / (float)Math.PI, MatrixOrder.Append);

      matrix.Translate(text.Location.X, text.Location.Y, MatrixOrder.Append);

      return matrix;
    }

    /// <summary>
    /// Updates the specified matrixes so that the geometry transformations based on them 
    /// mirror the geometry in the axis passing through the specified axis points.
    /// </summary>
    /// <param name="transformationMatrix">The matrix to update, if y coordinates should be inverse direction</param>
    /// <param name="inverseTransformationMatrix">The matrix to update, if y coordinates should be normal direction</param>
    /// <param name="x0">The x coordinate of the first of the two points defining the mirroring axis</param>
    /// <param name="y0">The y coordinate of the first of the two points defining the mirroring axis</param>
    /// <param name="x1">The x coordinate of the second of the two points defining the mirroring axis</param>
    /// <param name="y1">The y coordinate of the second of the two points defining the mirroring axis</param>
    public static void UpdateMirrorMatrix(Matrix transformationMatrix, Matrix inverseTransformationMatrix, double x0, double y0, double x1, double y1)
    {
      // Reflects across the line through (x0,y0) and (x1,y1) using the cos 2θ and sin 2θ terms.
      // For example, the axis (0,0)-(0,1) gives x2y2 = -1 and xy = 0, so x maps to -x. Axes
      // shorter than 1e-5 are ignored.
      double deltaX = x1 - x0;
      double deltaY = y1 - y0;
      double squaredLength = deltaX * deltaX + deltaY * deltaY;

      if (squaredLength > 1e-10)
      {
        double xy = 2 * deltaX * deltaY / squaredLength;
        double x2y2 = (deltaX * deltaX - deltaY * deltaY) / squaredLength;

        float[] transformationMatrixArray = new float[]
        {
          (float)x2y2,
          (float)xy,
          (float)xy,
          (float)(-x2y2),

          (float)(-x0 * x2y2 - y0 * xy + x0),
          (float)(-x0 * xy + y0 * x2y2 + y0)
        };

        Matrix newMatrix = new Matrix(transformationMatrixArray[0], transformationMatrixArray[1],
                                      transformationMatrixArray[2], transformationMatrixArray[3],
                                      transformationMatrixArray[4], transformationMatrixArray[5]);
        transformationMatrix.Multiply(newMatrix, MatrixOrder.Prepend);
        inverseTransformationMatrix.Multiply(newMatrix, MatrixOrder.Prepend);
      }
    }

    /// <summary>
    /// Updates the specified matrix so that the geometry transformation based on it 
    /// mirror the geometry in the axis passing through the specified axis points.
    /// </summary>
    /// <param name="transformationMatrix">The matrix to update, if y coordinates should be inverse direction</param>
    /// <param name="x0">The x coordinate of the first of the two points defining the mirroring axis</param>
    /// <param name="y0">The y coordinate of the first of the two points defining the mirroring axis</param>
    /// <param name="x1">The x coordinate of the second of the two points defining the mirroring axis</param>
    /// <param name="y1">The y coordinate of the second of the two points defining the mirroring axis</param>
    public static void UpdateMirrorMatrix(Matrix transformationMatrix, double x0, double y0, double x1, double y1)
    {
      // No length check is done here, so identical axis points divide by zero and produce NaN
      // entries.
      double deltaX = x1 - x0;
      double deltaY = y1 - y0;
      double xy = 2 * deltaX * deltaY / (deltaX * deltaX + deltaY * deltaY);
      double x2y2 = (deltaX * deltaX - deltaY * deltaY) / (deltaX * deltaX + deltaY * deltaY);

      float[] transformationMatrixArray = new float[]
      {
        (float)x2y2,
        (float)xy,
        (float)xy,
        (float)(-x2y2),

        (float)(-x0 * x2y2 - y0 * xy + x0),
        (float)(-x0 * xy + y0 * x2y2 + y0)
      };

      Matrix newMatrix = new Matrix(transformationMatrixArray[0], transformationMatrixArray[1],
                                    transformationMatrixArray[2], transformationMatrixArray[3],
                                    transformationMatrixArray[4], transformationMatrixArray[5]);
      transformationMatrix.Multiply(newMatrix, MatrixOrder.Prepend);
    }

    /// <summary>
    /// Updates the specified matrixes so that the geometry transformations 
    /// mirror the geometry which is calculted by FlipStyleFlags. 
    /// </summary>
    /// <param name="flipStyle">Used for discriminating between mirroring axis(None, X, Y).</param>
    /// <param name="transformationMatrix">The matrix to update, if y coordinates should be inverse direction</param>
    /// <param name="centerPointX">The x coordinate of center point</param>
    /// <param name="centerPointY">The y coordinate of center point</param>
    public static void UpdateFlipping(FlipStyleFlags flipStyle, Matrix transformationMatrix, float centerPointX, float centerPointY)
    {
      // The shift only sets the axis direction; its size does not affect the result.
      float shift = 10;
      // A horizontal flip mirrors across the vertical line through the center, and a vertical flip
      // across the horizontal line.
      if ((flipStyle & FlipStyleFlags.Horizontal) > FlipStyleFlags.None)
      {
        UpdateMirrorMatrix(transformationMatrix, centerPointX, centerPointY, centerPointX, centerPointY + shift);
      }

      if ((flipStyle & FlipStyleFlags.Vertical) > FlipStyleFlags.None)
      {
        UpdateMirrorMatrix(transformationMatrix, centerPointX, centerPointY, centerPointX + shift, centerPointY);
      }
    }

    /// <summary>
    /// Gets an array of text outline data separated by character.
    /// In case of using multiple marking order types such as OutlineOnly and HatchOnly, 
    /// call many times of PROGetTextStrokeData function with different marking order types
    /// and merge the all of returned values 
    /// </summary>
    /// <param name="textHandle">Handle to the TTF engine's resource</param>
    /// <param name="bounding">Bounding rectangle of text (x,y,w,h)</param>
    /// <param name="textMarkingOrderHolderList">An array of CharacterMarkingOrderHolder</param>
    /// <returns>An array of text outline data separated by character</returns>
    public static int[] GetCharacterwiseMultilineOutlines(IntPtr textHandle, float[] bounding, List<CharacterMarkingOrderHolder> textMarkingOrderHolderList)
    {
      List<int> outlineList = new List<int>();

      int characterCounter = 0;
      IntPtr dataPointer = IntPtr.Zero;
      int dataCount = 0;

      // for each text lines written in RtfText instance
      for (int lineIndex = 0; lineIndex < textMarkingOrderHolderList.Count; lineIndex++)
      {
        MarkingOrder markingOrder = textMarkingOrderHolderList[lineIndex].MarkingOrderType;
        string sentence = textMarkingOrderHolderList[lineIndex].TextContent;

        for (int i = 0; i < sentence.Length; i++)
        {
          dataPointer = new IntPtr();
          TtfReturnType returnType = ConvertMarkingOrderToTtfReturnType(markingOrder);
          // The engine is asked for each character separately, with that character's own marking
          // order, so mixed orders can appear in one text.
          dataCount = PROGetTextStrokeData(textHandle, characterCounter, returnType, out dataPointer, bounding);
          characterCounter += 1;
          // The last int of each character's data is dropped, so the merged array contains no
          // per-character terminators.
          int[] textOutline = new int[dataCount - 1];
          Marshal.Copy(dataPointer, textOutline, 0, dataCount - 1);

          PROFreeMemory(textHandle, dataPointer);
          outlineList.AddRange(textOutline);
        }
      }

      // set the property of text for clearing the single line gaps for multiple lined text.
      TtfReturnType finalReturnType = TtfReturnType.DistinctHatchAndOutline;
      // A final whole-text request with DistinctHatchAndOutline resets the engine's line-gap
      // state; its data is freed and not used.
      dataCount = PROGetTextStrokeData(textHandle, 0, finalReturnType, out dataPointer, bounding);
      PROFreeMemory(textHandle, dataPointer);

      return outlineList.ToArray();
    }

    /// <summary>
    /// Calculates the text scale with given skew scale and text angle.
    /// </summary>
    /// <param name="xScale">Horizontal scale</param>
    /// <param name="yScale">Vertical scale</param>
    /// <param name="textAngle">Text angle(in radian)</param>
    /// <param name="textScaleX">Horizontal scale factor</param>
    /// <param name="textScaleY">Vertical scale factor</param>
    public static void CalculateTextScale(float xScale, float yScale, float textAngle, ref float textScaleX, ref float textScaleY)
    {
      float cosTextAngle = (float)Math.Cos(textAngle);
      float sinTextAngle = (float)Math.Sin(textAngle);

      // This is the length of the image of the unit text direction under scaling. For example,
      // xScale 2, yScale 1 at 90° gives textScaleX 1 and textScaleY 2, which keeps the product
      // equal to the area factor xScale*yScale.
      textScaleX = (float)Math.Sqrt(xScale * xScale * cosTextAngle * cosTextAngle + yScale * yScale * sinTextAngle * sinTextAngle);
      textScaleY = xScale * yScale / textScaleX;
    }

    /// <summary>
    /// Calculates the text angle with given skew scale and text angle.
    /// </summary>
    /// <param name="xScale">Horizontal scale</param>
    /// <param name="yScale">Vertical scale</param>
    /// <param name="textAngle">Text angle(in radian)</param>
    /// <returns>Text angle</returns>
    public static float CalculateTextAngle(float xScale, float yScale, float textAngle)
    {
      float cosTextAngle = (float)Math.Cos(textAngle);
      float sinTextAngle = (float)Math.Sin(textAngle);

      // This is the direction of the rotated baseline after a non-uniform scale is applied.
      float newTextAngle = (float)Math.Atan2(yScale * sinTextAngle, xScale * cosTextAngle);

      return newTextAngle;
    }

    /// <summary>
    /// Calculates the text oblique angle with given skew scale, text angle and oblique angle.
    /// </summary>
    /// <param name="xScale">Horizontal scale</param>
    /// <param name="yScale">Vertical scale</param>
    /// <param name="oldScaleX">Horizontal scale factor</param>
    /// <param name="oldScaleY">Vertical scale factor</param>
    /// <param name="textAngle">Text angle(in radian)</param>
    /// <param name="obliqueAngle">Oblique angle(in radian)</param>
    /// <returns></returns>
    public static float CalculateObliqueAngle(float xScale, float yScale, float oldScaleX, float oldScaleY, float textAngle, float obliqueAngle)
    {
      float cosTextAngle = (float)Math.Cos(textAngle);
      float sinTextAngle = (float)Math.Sin(textAngle);

      float scaleSquareX = xScale * xScale;
      float scaleSquareY = yScale * yScale;

      // Adds the shear introduced by scaling a rotated frame to the existing oblique angle. It is
      // zero when the scales match or the angle is a multiple of 90°.
      float newObliqueAngle = (float)Angle.NormalizeAngleWithRadianValue((oldScaleY * ((scaleSquareY - scaleSquareX) * cosTextAngle * sinTextAngle) / (oldScaleX * (scaleSquareX * cosTextAngle * cosTextAngle + scaleSquareY * sinTextAngle * sinTextAngle))) + (float)Angle.NormalizeAngleWithRadianValue(obliqueAngle));

      return newObliqueAngle;
    }

    /// <summary>
    /// Gets the reference position style corrected for negative scaling.
    /// </summary>
    /// <param name="currentStyle">The current reference position style</param>
    /// <param name="scaleX">Horizontal scale</param>
    /// <param name="scaleY">Vertical scale</param>
    /// <returns>a corrected reference point style</returns>
    public static ReferencePositionStyle GetCorrectedReferenceStyleForScaling(ReferencePositionStyle currentStyle, float scaleX, float scaleY)
    {
      ReferencePositionStyle correctedStyle = currentStyle;

      switch (currentStyle)
      {
        case ReferencePositionStyle.LowerMiddle:
          if (scaleY < 0)
          {
            correctedStyle = ReferencePositionStyle.UpperMiddle;
          }
          break;
        case ReferencePositionStyle.UpperMiddle:
          if (scaleY < 0)
          {
            correctedStyle = ReferencePositionStyle.LowerMiddle;
          }
          break;
        case ReferencePositionStyle.CenterLeft:
          if (scaleX < 0)
          {
            correctedStyle = ReferencePositionStyle.CenterRight;
          }
          break;
        case ReferencePositionStyle.CenterRight:
          if (scaleX < 0)
          {
            correctedStyle = ReferencePositionStyle.CenterLeft;
          }
          break;
        case ReferencePositionStyle.BaselineLeft:
          if (scaleX < 0)
          {
            correctedStyle = ReferencePositionStyle.BaselineRight;
          }
          break;
        case ReferencePositionStyle.BaselineRight:
          if (scaleX < 0)
          {
            correctedStyle = ReferencePositionStyle.BaselineLeft;
          }
          break;
        case ReferencePositionStyle.LowerLeft:
          if (scaleX < 0)
          {
            if (scaleY < 0)
            {
              correctedStyle = ReferencePositionStyle.UpperRight;
            }
            else
            {
              correctedStyle = ReferencePositionStyle.LowerRight;
            }
          }
          else
          {
            // A zero vertical scale counts as flipped for the left and right corners, unlike the
            // middle styles, which use a strict comparison.
            if (scaleY <= 0)
            {
              correctedStyle = ReferencePositionStyle.UpperLeft;
            }
          }
          break;
        case ReferencePositionStyle.UpperLeft:
          if (scaleX < 0)
          {
            if (scaleY < 0)
            {
              correctedStyle = ReferencePositionStyle.LowerRight;
            }
          }
          else
          {
            if (scaleY <= 0)
            {
              correctedStyle = ReferencePositionStyle.LowerLeft;
            }
          }
          break;
        case ReferencePositionStyle.LowerRight:
          if (scaleX < 0)
          {
            if (scaleY < 0)
            {
              correctedStyle = ReferencePositionStyle.UpperLeft;
            }
          }
          else
          {
            if (scaleY <= 0)
            {
              correctedStyle = ReferencePositionStyle.UpperRight;
            }
          }
          break;
        case ReferencePositionStyle.UpperRight:
          if (scaleX < 0)
          {
            if (scaleY < 0)
            {
              correctedStyle = ReferencePositionStyle.LowerLeft;
            }
          }
          else
          {
            if (scaleY <= 0)
            {
              correctedStyle = ReferencePositionStyle.LowerRight;
            }
          }
          break;
      }

      return correctedStyle;
    }

    /// <summary>
    /// Converts the specified text data to an array of PointF which hold outline points.
    /// This method is only available in text-modified TTFLib
    /// </summary>
    /// <param name="textData">An array of text data</param>
    /// <param name="matrix">Matrix object with translation, rotation, scaling information.</param>
    /// <param name="dots">An array of PointF which holds location of dot</param>
    /// <returns>An array of PointF</returns>
    public static PointF[] ConvertTextDataToPoints(int[] textData, Matrix matrix, out PointF[] dots)
    {
      float currentX = 0;
      float currentY = 0;

      // input for adding a function of translation
      float xt = matrix.Elements[0];
      float yt = matrix.Elements[1];
      float xp = matrix.Elements[2];
      float yp = matrix.Elements[3];
      float xo = matrix.Elements[4];
      float yo = matrix.Elements[5];

      List<PointF> pointList = new List<PointF>();
      List<PointF> dotList = new List<PointF>();

      // Records are five ints: a type, then a relative dx and dy, then two more arc parameters.
      // Coordinates accumulate, so every record must be read in order.
      for (int i = 0; i < textData.Length; i += 5)
      {
        if (textData[i] == (int)IxtadorShapeType.Polyline)
        {
          // Each polyline record produces a separate two-point segment (start and end), so
          // pointList always has an even count.
          float x = currentX * xt + currentY * xp + xo;
          float y = currentX * yt + currentY * yp + yo;
          pointList.Add(new PointF(x, y));

          currentX += textData[i + 1];
          currentY += textData[i + 2];

          x = currentX * xt + currentY * xp + xo;
          y = currentX * yt + currentY * yp + yo;
          pointList.Add(new PointF(x, y));
        }
        else if (textData[i] == LIFT)
        {
          currentX += textData[i + 1];
          currentY += textData[i + 2];
        }
        else if (textData[i] == (int)IxtadorShapeType.Dot)
        {
          currentX += textData[i + 1];
          currentY += textData[i + 2];
          float x = currentX * xt + currentY * xp + xo;
          float y = currentX * yt + currentY * yp + yo;
          dotList.Add(new PointF(x, y));
        }
        else if (textData[i] == (int)IxtadorShapeType.EllipticalArc)
        {
          IxtadorEllipticalArc arc = Ixtador.Framework.Util.ShapeUtil.GetEllipticalArcFromTextData(currentX, currentY, textData[i + 1], textData[i + 2], textData[i + 3], textData[i + 4]);
          currentX += textData[i + 1];
          currentY += textData[i + 2];
          if (arc != null)
          {
            // A sweep angle of 0 means a full circle.
            float sweepAngle = arc.SweepAngle * 0.50f;
            sweepAngle = (sweepAngle == 0.0f ? 360.0f : sweepAngle);
            ShapeExplodeResult result = ShapeExploder.ExplodeShapes(arc, ExplodeOption.Default, false, sweepAngle);
            List<IxtadorPoint> arcPointList = new List<IxtadorPoint>();

            for (int index = 0; index < result.ResultShapes.Count; index++)
            {
              if ((int)result.ResultShapes[index].ShapeType == (int)IxtadorShapeType.Polyline)
              {
                IxtadorPolyline polyline = (IxtadorPolyline)result.ResultShapes[index];
                arcPointList.AddRange(polyline.PointCollection);
              }
            }

            // Exploded arc points are emitted in pairs as consecutive segments, to match the
            // polyline output.
            for (int index = 1; index < arcPointList.Count; index += 1)
            {
              float x = arcPointList[index - 1].X * xt + arcPointList[index - 1].Y * xp + xo;
              float y = arcPointList[index - 1].X * yt + arcPointList[index - 1].Y * yp + yo;
              pointList.Add(new PointF(x, y));

              x = arcPointList[index].X * xt + arcPointList[index].Y * xp + xo;
              y = arcPointList[index].X * yt + arcPointList[index].Y * yp + yo;
              pointList.Add(new PointF(x, y));
            }
          }

          // Arc records take two five-int slots.
          i += 5;
        }
      }

      PointF[] outline = pointList.ToArray();
      dots = dotList.ToArray();


      return outline;
    }

    public static PointF[] ConvertTextDataToPoints(int[] textData, Matrix matrix, out PointF[] dots, IxtadorPathText pathText)
    {
      IxtadorRectangle bound = new IxtadorRectangle();
      ShapeUtil.Boundary(pathText.OutlineShapes, bound);

      return TextUtil.ConvertTextDataToPoints(textData, matrix, out dots);
    }

    /// <summary>
    /// Special purpose
    /// </summary>
    /// <param name="textData">An array of text data</param>
    /// <param name="matrix">Matrix object with translation, rotation, scaling information.</param>
    /// <param name="dots">An array of PointF which holds location of dot</param>
    /// <param name="text">IxtadorText sample</param>
    /// <returns>An array of PointF</returns>
    public static PointF[] ConvertTextDataToPoints(int[] textData, Matrix matrix, out PointF[] dots, IxtadorText text)
    {

      IxtadorRectangle bound = new IxtadorRectangle();
      ShapeUtil.Boundary(text.OutlineShapes, bound);
      
      return TextUtil.ConvertTextDataToPoints(textData, matrix, out dots);
    }

    /// <summary>
    /// Converts an array of text data to List of IxtadorShape 
    /// </summary>
    /// <param name="textData">An array of text data</param>
    /// <param name="matrix">Matrix object with translation, rotation, scaling information.</param>
    /// <returns>A list of IxtadorShape</returns>
    public static List<IxtadorShape> ConvertTextDataToShapes(int[] textData, Matrix matrix)
    {
      float currentX = 0;
      float currentY = 0;

      // input for adding a function of translation
      float xt = matrix.Elements[0];
      float yt = matrix.Elements[1];
      float xp = matrix.Elements[2];
      float yp = matrix.Elements[3];
      float xo = matrix.Elements[4];
      float yo = matrix.Elements[5];

      List<IxtadorShape> shapes = new List<IxtadorShape>();
      IxtadorPolyline targetLine = null;

      // Consecutive polyline records extend one polyline until a lift, arc or dot record
      // interrupts it; the next polyline record then begins a new line at the current pen
      // position.
      for (int i = 0; i < textData.Length; i += 5)
      {
        if (textData[i] == (int)IxtadorShapeType.Polyline)
        {
          if (targetLine == null)
          {
            targetLine = (IxtadorPolyline)ShapeUtil.CreateIxtadorShape(IxtadorShapeType.Polyline);
            shapes.Add(targetLine);

            // calcuate the start (x, y) location
            float firstX = currentX * xt + currentY * xp + xo;
            float firstY = currentX * yt + currentY * yp + yo;
            targetLine.PointCollection.Add(new IxtadorPoint(firstX, firstY));
          }

          currentX += textData[i + 1];
          currentY += textData[i + 2];
          
          // calcuate the end (x, y) location
          float x = currentX * xt + currentY * xp + xo;
          float y = currentX * yt + currentY * yp + yo;

          targetLine.PointCollection.Add(new IxtadorPoint(x, y));
        }
        else if (textData[i] == LIFT)
        {
          targetLine = null;
          currentX += textData[i + 1];
          currentY += textData[i + 2];
        }
        else if (textData[i] == ARC)
        {
          targetLine = null;
          IxtadorEllipticalArc arc = Ixtador.Framework.Util.ShapeUtil.GetEllipticalArcFromTextData(currentX, currentY, textData[i + 1], textData[i + 2], textData[i + 3], textData[i + 4]);
          currentX += textData[i + 1];
          currentY += textData[i + 2];
          if (arc != null)
          {
            IxtadorShape arcShape = arc.ConvertTo(xt, xp, yt, yp, xo, yo);
            shapes.Add(arcShape);
          }

          // Arc records take ten ints, so five more are skipped here.
          i += 5;
        }
        else if (textData[i] == (int)IxtadorShapeType.Dot)
        {
          targetLine = null;
          currentX += textData[i + 1];
          currentY += textData[i + 2];
          IxtadorDot dot = (IxtadorDot)ShapeUtil.CreateIxtadorShape(IxtadorShapeType.Dot);

          float x = currentX * xt + currentY * xp + xo;
          float y = currentX * yt + currentY * yp + yo;

          dot.X = x;
          dot.Y = y;
          shapes.Add(dot);
        }
      }

      // A polyline whose last point equals its first loses that duplicate and is marked closed.
      RemoveDummyPoint(shapes);

      return shapes;
    }

    public static List<IxtadorLayer> GetIxtadorShapeData(IxtadorText shape)
    {
      InitEnvironments();

      IntPtr textHandle = IntPtr.Zero;
      textHandle = PROCreateTextObjectEx();

      PROClearHatchPatterns(textHandle);
      PROClearCharacters(textHandle);

      SetPropertyValue(textHandle, shape.ObliqueAngle, shape.TextAngle, shape.ScaleX, shape.ScaleY);

      PROClearIndentPositions(textHandle);
      PROSetHeight(textHandle, shape.TextBoxHeight);
      PROSetWidth(textHandle, shape.TextBoxWidth);
      PROSetHorzAlign(textHandle, shape.HorizontalAlignment);
      PROSetVertAlign(textHandle, shape.VerticalAlignment);
      PROSetWordWrap(textHandle, shape.WordWrapping);
      PROSetLineSpace(textHandle, shape.LineSpace);
      PROSetLineSpaceStyle(textHandle, shape.LineSpaceStyle);
      // Hatch output is always turned on here, so the index data holds hatch blocks for the layer
      // split.
      PROSetHatchOnlyOutput(textHandle, true);

      RtfParser parser = new RtfParser();
      parser.TextStateChanged += delegate(object sender, TextStateChangeEventArgs e)
      {
        OnTextStateChanged(textHandle, e);
      };
      parser.TextAppended += delegate(object sender, TextAppendEventArgs e)
      {
        OnTextAppended(textHandle, e);
      };
      parser.VariableAppended += delegate(object sender, VariableAppendEventArgs e)
      {
        OnVariableAppended(textHandle, e);
      };
      parser.Parse(shape.RtfText);

      float[] bounding = new float[4];
      int[] textData = GetTextData(textHandle, bounding, TtfReturnType.DistinctHatchAndOutline);

      Matrix matrix = GetTransformMatrix(shape);

      int[] indexArrayData = GetIndexArrayData(textHandle);

      // Uses the static holder list that the parse above just filled.
      List<IxtadorLayer> shapes = ConvertTextDataToShapes(textData, indexArrayData, matrix);

      matrix.Dispose();
      PRODeleteTextObject(textHandle);
    
      return shapes;
    }

    /// <summary>
    /// Converts one character's block of the index array into records of four ints (type, bundle,
    /// start, end) for ConvertTextDataToShapes. Returns an empty array when the index data is null
    /// or the position is less than 2.
    /// </summary>
    private static int[] CheckHatchPatternInformation(int arrayIndex, int[] indexArrayData)
    {
      List<int> listHatchPatternInformation = new List<int>();

      if (indexArrayData != null && arrayIndex >= 2)
      {
        // Only positions up to the value at entry 3 hold character blocks.
        if (arrayIndex <= indexArrayData[3])
        {
          // The first record is type 1 with a bundle of 8.
          listHatchPatternInformation.Add(1);
          int unitStxEtxInterval = indexArrayData[arrayIndex];
          unitStxEtxInterval += 2;
          listHatchPatternInformation.Add(8);
          int unitStxEtxStart = indexArrayData[unitStxEtxInterval];
          listHatchPatternInformation.Add(unitStxEtxStart);
          unitStxEtxInterval += 4;
          int unitStxEtxEnd = unitStxEtxStart + indexArrayData[unitStxEtxInterval];
          listHatchPatternInformation.Add(unitStxEtxEnd);
          unitStxEtxInterval += 4;
          int unitStxEtxLength = indexArrayData[unitStxEtxInterval];
          // Reads one hatch entry for every 16 units of the block length, and each entry adds two
          // records: a hatch record (14) and its outline record (15).
          for (int dataIndex = 0; dataIndex < unitStxEtxLength; dataIndex += 16)
          {
            unitStxEtxInterval += 4;
            int bundle = 0;
            if (indexArrayData[unitStxEtxInterval] > 0)
            {
              // A hatch index above zero must already be in hatchPatternDictionary, which
              // AddHatchPattern fills; if the key is missing, a KeyNotFoundException is thrown.
              // Zero or less keeps bundle 0.
              bundle = hatchPatternDictionary[indexArrayData[unitStxEtxInterval]];
            }
            unitStxEtxInterval += 4;
            int hatchStxStart = indexArrayData[unitStxEtxInterval];
            unitStxEtxInterval += 4;
            int hatchStxEnd = hatchStxStart + indexArrayData[unitStxEtxInterval];
            listHatchPatternInformation.Add(14);
            listHatchPatternInformation.Add(bundle);
            unitStxEtxInterval += 8;
            int hatchDataStart = indexArrayData[unitStxEtxInterval];
            listHatchPatternInformation.Add(hatchDataStart);
            unitStxEtxInterval += 4;
            int hatchDataEnd = hatchDataStart + indexArrayData[unitStxEtxInterval];
            listHatchPatternInformation.Add(hatchDataEnd);
            listHatchPatternInformation.Add(15);
            listHatchPatternInformation.Add(bundle);
            listHatchPatternInformation.Add(hatchStxStart);
            listHatchPatternInformation.Add(hatchStxEnd);
          }
        }
      }

      return listHatchPatternInformation.ToArray();
    }

    /// <summary>
    /// Builds one layer per outline, hatch or filler block of each character, then orders them by
    /// the marking order stored for that character. Returns an empty list when the first index
    /// entry is 2 or less.
    /// </summary>
    public static List<IxtadorLayer> ConvertTextDataToShapes(int[] textData, int[] indexArrayData, Matrix matrix)
    {
      List<IxtadorLayer> shapeLayers = new List<IxtadorLayer>();

      float currentX = 0;
      float currentY = 0;

      // input for adding a function of translation
      float xt = matrix.Elements[0];
      float yt = matrix.Elements[1];
      float xp = matrix.Elements[2];
      float yp = matrix.Elements[3];
      float xo = matrix.Elements[4];
      float yo = matrix.Elements[5];

      IxtadorPolyline targetLine = null;

      // The first index entry must exceed 2 for any character block to exist; otherwise no layers
      // are produced.
      if (indexArrayData[0] > 2)
      {
        // Each character's block starts 8 entries after the previous one, beginning at index 2;
        // this counter must advance once per character in the same order the text was appended.
        int outlineOnlyArrayIndex = 2;

        // Walks the holders recorded by OnTextAppended, so the holder list must describe the same
        // characters, in the same order, as the engine's index data.
        for (int lineIndex = 0; lineIndex < textMarkingOrderHolderList.Count; lineIndex++)
        {
          MarkingOrder typeFromTextHolder = textMarkingOrderHolderList[lineIndex].MarkingOrderType;
          string sentence = textMarkingOrderHolderList[lineIndex].TextContent;
          for (int charIndex = 0; charIndex < sentence.Length; charIndex++)
          {
            Ixtador.Framework.Shapes.IxtadorLayer outlineShapes = new Ixtador.Framework.Shapes.IxtadorLayer();
            List<IxtadorLayer> hatchedShapes = new List<IxtadorLayer>();
            Ixtador.Framework.Shapes.IxtadorLayer fillerShape = new Ixtador.Framework.Shapes.IxtadorLayer();
            // hatchPatternInformation is a flat list of records of four ints: type, bundle, data
            // start and data end.
            int dimension = 4;
            int[] hatchPatternInformation = TextUtil.CheckHatchPatternInformation(outlineOnlyArrayIndex, indexArrayData);
            for (int hatchPatternIndex = 0; hatchPatternIndex < hatchPatternInformation.Length / dimension; hatchPatternIndex += 1)
            {
              IxtadorLayer outline = new IxtadorLayer();
              HatchPatternInformationType informationType = (HatchPatternInformationType)hatchPatternInformation[hatchPatternIndex * dimension];
              int bundle = hatchPatternInformation[hatchPatternIndex * dimension + 1];
              int dataStart = hatchPatternInformation[hatchPatternIndex * dimension + 2];
              int dataEnd = hatchPatternInformation[hatchPatternIndex * dimension + 3];

              outline.LayerName = bundle.ToString();
              // Records in textData are five ints wide; an arc record takes two such slots, hence
              // the extra skip below.
              for (int i = dataStart; i < dataEnd; i += 5)
              {
                // Polyline processing
                if (textData[i] == LIFT)
                {
                  // Pen position is carried across blocks and characters because every record
                  // holds a relative offset, never an absolute point.
                  targetLine = null;
                  currentX += textData[i + 1];
                  currentY += textData[i + 2];
                }
                else if (textData[i] == ARC)
                {
                  targetLine = null;
                  IxtadorEllipticalArc arc = Ixtador.Framework.Util.ShapeUtil.GetEllipticalArcFromTextData(currentX, currentY, textData[i + 1], textData[i + 2], textData[i + 3], textData[i + 4]);
                  currentX += textData[i + 1];
                  currentY += textData[i + 2];
                  if (arc != null)
                  {
                    IxtadorShape arcShape = arc.ConvertTo(xt, xp, yt, yp, xo, yo);
                    // add the IxtadorShape into list
                    outline.ShapeCollection.Add(arcShape);
                  }

                  // An arc occupies ten ints, so together with the loop step this skips a further
                  // five.
                  i += 5;
                }
                else if (textData[i] == (int)IxtadorShapeType.Polyline)
                {
                  if (targetLine == null)
                  {
                    targetLine = (IxtadorPolyline)ShapeUtil.CreateIxtadorShape(IxtadorShapeType.Polyline);
                    outline.ShapeCollection.Add(targetLine);

                    // calcuate the start (x, y) location
                    float firstX = currentX * xt + currentY * xp + xo;
                    float firstY = currentX * yt + currentY * yp + yo;
                    targetLine.PointCollection.Add(new IxtadorPoint(firstX, firstY));
                  }

                  currentX += textData[i + 1];
                  currentY += textData[i + 2];

                  // calcuate the end (x, y) location
                  float x = currentX * xt + currentY * xp + xo;
                  float y = currentX * yt + currentY * yp + yo;

                  targetLine.PointCollection.Add(new IxtadorPoint(x, y));
                }
                else if (textData[i] == (int)IxtadorShapeType.Dot)
                {
                  targetLine = null;
                  currentX += textData[i + 1];
                  currentY += textData[i + 2];
                  IxtadorDot dot = (IxtadorDot)ShapeUtil.CreateIxtadorShape(IxtadorShapeType.Dot);

                  float x = currentX * xt + currentY * xp + xo;
                  float y = currentX * yt + currentY * yp + yo;

                  dot.X = x;
                  dot.Y = y;
                  outline.ShapeCollection.Add(dot);
                }
              }
              // Closed polylines lose their repeated last point before the layer is stored.
              TextUtil.RemoveDummyPoint(outline.ShapeCollection);
              switch (informationType)
              {
                case HatchPatternInformationType.Outline:
                  outlineShapes = outline;
                  break;

                // Each hatch layer is followed by the filler layer current at that moment; a
                // filler that arrives later does not replace ones already added.
                case HatchPatternInformationType.Hatch:
                  hatchedShapes.Add(outline);
                  hatchedShapes.Add(fillerShape);
                  break;

                case HatchPatternInformationType.Filler:
                  fillerShape = outline;
                  break;
              }
            }
            
            switch(typeFromTextHolder)
            {
              case MarkingOrder.HatchOnly:
                shapeLayers.AddRange(hatchedShapes);
                break;

              case MarkingOrder.OutlineOnly:
                shapeLayers.Add(outlineShapes);
                break;

              case MarkingOrder.HatchBeforeOutline:
                shapeLayers.AddRange(hatchedShapes);
                shapeLayers.Add(outlineShapes);
                break;

              case MarkingOrder.OutlineBeforeHatch:
                shapeLayers.Add(outlineShapes);
                shapeLayers.AddRange(hatchedShapes);
                break;
            }
            
            // Advances to the next character's block only after all of its records have been read.
            outlineOnlyArrayIndex += 8;
          }
        }
      }
      return shapeLayers;
    }

    /// <summary>
    /// Converts an array of text data to List of IxtadorShape 
    /// This method is only available in text-modified TTFLib
    /// </summary>
    /// <param name="textData">An array of text data</param>
    /// <param name="matrix">Matrix object with translation, rotation, scaling information.</param>
    /// <returns>A list of IxtadorShape</returns>
    public static List<IxtadorShape> ConvertTextDataToShapes(int[] textData, Matrix matrix, IxtadorPathText text)
    {
      return ConvertTextDataToShapes(textData, matrix);
    }

    public static List<IxtadorShape> ConvertTextDataToShapes(int[] textData, Matrix matrix, IxtadorText text)
    {
      return ConvertTextDataToShapes(textData, matrix);
    }

    /// <summary>
    /// Converts an array of commonbox data to List of IxtadorShape 
    /// </summary>
    /// <param name="cbnData">An array of commonbox data</param>
    /// <param name="matrix">Matrix object with translation, rotation, scaling information.</param>
    /// <returns>A list of IxtadorShape</returns>
    public static List<IxtadorShape> ConvertTextDataToShapes(float[] cbnData, Matrix matrix)
    {
      float currentX = 0;
      float currentY = 0;

      // input for adding a function of translation
      float xt = matrix.Elements[0];
      float yt = matrix.Elements[1];
      float xp = matrix.Elements[2];
      float yp = matrix.Elements[3];
      float xo = matrix.Elements[4];
      float yo = matrix.Elements[5];

      List<IxtadorShape> shapes = new List<IxtadorShape>();
      IxtadorPolyline targetLine = null;

      for (int i = 0; i < cbnData.Length; i += 5)
      {
        if (cbnData[i] == (float)IxtadorShapeType.Polyline)
        {
          if (targetLine == null)
          {
            targetLine = (IxtadorPolyline)ShapeUtil.CreateIxtadorShape(IxtadorShapeType.Polyline);
            shapes.Add(targetLine);

            // calcuate the start (x, y) location
            float firstX = currentX * xt + currentY * xp + xo;
            float firstY = currentX * yt + currentY * yp + yo;
            targetLine.PointCollection.Add(new IxtadorPoint(firstX, firstY));
          }

          currentX += cbnData[i + 1];
          currentY += cbnData[i + 2];

          // calcuate the end (x, y) location
          float x = currentX * xt + currentY * xp + xo;
          float y = currentX * yt + currentY * yp + yo;

          targetLine.PointCollection.Add(new IxtadorPoint(x, y));
        }
        else if (cbnData[i] == LIFT)
        {
          targetLine = null;
          currentX += cbnData[i + 1];
          currentY += cbnData[i + 2];
        }
        else if (cbnData[i] == ARC)
        {
          targetLine = null;
          IxtadorEllipticalArc arc = Ixtador.Framework.Util.ShapeUtil.GetEllipticalArcFromTextData(currentX, currentY, cbnData[i + 1], cbnData[i + 2], cbnData[i + 3], cbnData[i + 4]);
          currentX += cbnData[i + 1];
          currentY += cbnData[i + 2];
          if (arc != null)
          {
            IxtadorShape arcShape = arc.ConvertTo(xt, xp, yt, yp, xo, yo);
            shapes.Add(arcShape);
          }

          i += 5;
        }
        else if (cbnData[i] == (float)IxtadorShapeType.Dot)
        {
          targetLine = null;
          currentX += cbnData[i + 1];
          currentY += cbnData[i + 2];
          IxtadorDot dot = (IxtadorDot)ShapeUtil.CreateIxtadorShape(IxtadorShapeType.Dot);

          float x = currentX * xt + currentY * xp + xo;
          float y = currentX * yt + currentY * yp + yo;

          dot.X = x;
          dot.Y = y;
          shapes.Add(dot);
        }
      }

      return shapes;
    }

    /// <summary>
    /// Determines whether a specified font is exists in the installed fonts or not.
    /// </summary>
    /// <param name="fontName">A font name to search</param>
    /// <param name="updatedFontName">An exact matched font name</param>
    /// <returns>True if exists, false is not exists</returns>
    public static bool IsFontExistsInInstalledFonts(string fontName, ref string updatedFontName)
    {
      bool isExists = false;

      InstalledFontCollection fonts = new InstalledFontCollection();
      string name = fontName.Trim();

      // The name must match exactly after trimming; the comparison is case-sensitive.
      FontFamily exactFont = fonts.Families.Where(family => family.Name == name).FirstOrDefault();

      if (exactFont != null)
      {
        isExists = true;
        updatedFontName = exactFont.Name;
      }

      return isExists;
    }

    /// <summary>
    /// Determines whether a specified font file exists.
    /// </summary>
    /// <param name="fontName">A font name to search</param>
    /// <param name="updatedFontName">An updated font name</param>
    /// <returns>True if exists, false is not exists</returns>
    public static bool IsOvfFontExist(string fontName, ref string updatedFontName)
    {
      bool exists = false;

      if (File.Exists(Path.Combine(SkyfontPath.FontDirectory, fontName)))
      {
        exists = true;
        updatedFontName = Path.Combine(SkyfontPath.FontDirectory, fontName);
      }

      return exists;
    }

    /// <summary>
    /// Determines whether a font is exists or not.
    /// </summary>
    /// <param name="fontName">A font name</param>
    /// <param name="updatedFontName">An updated font name</param>
    /// <returns>True if font is exists, false is not exists</returns>
    public static bool IsFontExist(string fontName, ref string updatedFontName)
    {
      bool isExists = false;

      InstalledFontCollection fonts = new InstalledFontCollection();

      // Names with a .ttf or .TTF extension are looked up in the Skyfont font directory, and all
      // other names among installed families. Mixed-case extensions go to the installed-families
      // lookup.
      if (string.Compare(Path.GetExtension(fontName), ".ttf", StringComparison.Ordinal) == 0 || string.Compare(Path.GetExtension(fontName), ".TTF", StringComparison.Ordinal) == 0)
      {
        string temp = string.Empty;
        if (TextUtil.IsOvfFontExist(fontName, ref temp))
        {
          isExists = true;
          updatedFontName = temp;
        }
      }
      else
      {
        string temp = string.Empty;
        if (TextUtil.IsFontExistsInInstalledFonts(fontName, ref temp))
        {
          isExists = true;
          updatedFontName = temp;
        }
      }

      return isExists;
    }
    #region ////////////////Constructors End ///////////////////////////

    private TextUtil()
    {
    }
    #endregion ////////Constructors End ///////////////////////////

    private enum HatchPatternInformationType : int
    {
      Outline = 1,
      Hatch = 14,
      Filler = 15,
    }
  }
}
