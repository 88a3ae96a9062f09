/*
 * Copies, compares, scales, binary-serializes and converts the four hatch pattern kinds (Helix,
 * Line, Offset, OffsetInOut), including conversion to and from their Ixtador.Framework.Hatch
 * counterparts. Every method switches on the instance's HatchingStyle and then casts to the
 * matching subtype, so the style value must agree with the runtime type. Serialize and Deserialize
 * are a pair: they must use the same field order and the same version thresholds, because no style
 * tag or length goes into the stream. Each method runs its work inside a try whose catch passes
 * inputs and locals to AttachContextData and rethrows.
 */
using WelveVex.ScanDevice.Base;
using Ixtador.Framework;
using System;
using System.IO;

namespace WelveVex.Extension.Algorithm
{
  /// <summary>
  /// Extensions for HatchPatterns.
  /// </summary>
  public static class HatchPatternExtensions
  {
    /// <summary>
    /// Returns a deep copy of this HatchPattern instance.
    /// </summary>
    public static HatchPattern Clone(this HatchPattern hatchPattern)
    {
      // The typed locals are declared before the try so the catch can pass them to
      // AttachContextData. Only the local for the branch that actually ran gets a value; the
      // others stay null in the attached context.
      HatchPatternHelix hatchPatternHelix = null;
      HatchPatternLine hatchPatternLine = null;
      HatchPatternOffset hatchPatternOffset = null;
      HatchPatternOffsetInOut hatchPatternOffsetInOut = null;
      // hatchingStyle starts at the enum default and is set first inside the try. If reading
      // HatchingStyle itself throws, the context records that default rather than a real style.
      HatchingStyle hatchingStyle = default(HatchingStyle);
      try
      {
        hatchingStyle = hatchPattern.HatchingStyle;
        // The subtype is chosen from HatchingStyle, not from the runtime type. A style value with
        // no case here falls through to the null return below.
        switch (hatchingStyle)
        {
          case HatchingStyle.Helix:
            {
              // With an as cast, a runtime type that does not match the Helix style yields null,
              // and the first property read then throws into the catch. Only the six properties
              // below are copied. A property added to a pattern type must also be added here, in
              // IsPatternEqual, in both serializers and in both conversion methods.
              hatchPatternHelix = hatchPattern as HatchPatternHelix;
              HatchPatternHelix clone = new HatchPatternHelix();
              clone.AngleIncrement = hatchPatternHelix.AngleIncrement;
              clone.CornerStyle = hatchPatternHelix.CornerStyle;
              clone.OffsetAlgorithm = hatchPatternHelix.OffsetAlgorithm;
              clone.Style = hatchPatternHelix.Style;
              clone.SuppressConventionalHatchRestoration = hatchPatternHelix.SuppressConventionalHatchRestoration;
              clone.UseBuiltInHatchAlgorithm = hatchPatternHelix.UseBuiltInHatchAlgorithm;
              return clone;
            }
          case HatchingStyle.Line:
            {
              // Line copies sixteen properties, the largest set of the four styles. The same
              // sixteen are compared in IsPatternEqual, written by Serialize from version 56, and
              // carried by both conversion methods.
              hatchPatternLine = hatchPattern as HatchPatternLine;
              HatchPatternLine clone = new HatchPatternLine();
              clone.BorderGap = hatchPatternLine.BorderGap;
              clone.BorderGapAlgorithmDistance = hatchPatternLine.BorderGapAlgorithmDistance;
              clone.BorderGapDirection = hatchPatternLine.BorderGapDirection;
              clone.CornerScale = hatchPatternLine.CornerScale;
              clone.CornerStyle = hatchPatternLine.CornerStyle;
              clone.LineOffset = hatchPatternLine.LineOffset;
              clone.MagnifyRifleThickness = hatchPatternLine.MagnifyRifleThickness;
              clone.OffsetAlgorithm = hatchPatternLine.OffsetAlgorithm;
              clone.Rifle = hatchPatternLine.Rifle;
              clone.RifleDepth = hatchPatternLine.RifleDepth;
              clone.RifleThickness = hatchPatternLine.RifleThickness;
              clone.Style = hatchPatternLine.Style;
              clone.SuppressConventionalHatchRestoration = hatchPatternLine.SuppressConventionalHatchRestoration;
              clone.UseBuiltInHatchAlgorithm = hatchPatternLine.UseBuiltInHatchAlgorithm;
              clone.XFormLineCountOnDirectionChange = hatchPatternLine.XFormLineCountOnDirectionChange;
              clone.XFormLineLengthOnDirectionChange = hatchPatternLine.XFormLineLengthOnDirectionChange;
              return clone;
            }
          case HatchingStyle.Offset:
            {
              // Offset copies LineOffset plus the five settings it shares with Helix: CornerStyle,
              // OffsetAlgorithm, Style, the restoration flag and UseBuiltInHatchAlgorithm.
              hatchPatternOffset = hatchPattern as HatchPatternOffset;
              HatchPatternOffset clone = new HatchPatternOffset();
              clone.LineOffset = hatchPatternOffset.LineOffset;
              clone.CornerStyle = hatchPatternOffset.CornerStyle;
              clone.OffsetAlgorithm = hatchPatternOffset.OffsetAlgorithm;
              clone.Style = hatchPatternOffset.Style;
              clone.SuppressConventionalHatchRestoration = hatchPatternOffset.SuppressConventionalHatchRestoration;
              clone.UseBuiltInHatchAlgorithm = hatchPatternOffset.UseBuiltInHatchAlgorithm;
              return clone;
            }
          case HatchingStyle.OffsetInOut:
            {
              // OffsetInOut has no Style assignment. Besides its four offset values it copies
              // CornerStyle, OffsetAlgorithm, the restoration flag and UseBuiltInHatchAlgorithm,
              // eight properties in all.
              hatchPatternOffsetInOut = hatchPattern as HatchPatternOffsetInOut;
              HatchPatternOffsetInOut clone = new HatchPatternOffsetInOut();
              clone.Offset = hatchPatternOffsetInOut.Offset;
              clone.OffsetCount = hatchPatternOffsetInOut.OffsetCount;
              clone.OffsetIncrement = hatchPatternOffsetInOut.OffsetIncrement;
              clone.OffsetOverlapp = hatchPatternOffsetInOut.OffsetOverlapp;
              clone.CornerStyle = hatchPatternOffsetInOut.CornerStyle;
              clone.OffsetAlgorithm = hatchPatternOffsetInOut.OffsetAlgorithm;
              clone.SuppressConventionalHatchRestoration = hatchPatternOffsetInOut.SuppressConventionalHatchRestoration;
              clone.UseBuiltInHatchAlgorithm = hatchPatternOffsetInOut.UseBuiltInHatchAlgorithm;
              return clone;
            }
        }
        // Reached for any HatchingStyle value that none of the four cases handles. The caller gets
        // null instead of an exception and must check for it.
        return null;
      }
      catch (Exception ex)
      {
        // A bare throw is used after attaching context, so the caught exception keeps its original
        // stack trace.
        ex.AttachContextData(hatchPattern, hatchPatternHelix, hatchPatternLine, hatchPatternOffset, hatchPatternOffsetInOut, hatchingStyle);
        throw;
      }
    }

    /// <summary>
    /// Compares this instance with the specified HatchPattern
    /// </summary>
    public static bool IsPatternEqual(this HatchPattern hatchPattern, HatchPattern hatchPatternToCompare)
    {
      // Each style has a pair of locals, one for each side. Both are declared outside the try so
      // the catch can attach the source and the compared instance as each branch cast them.
      HatchPatternHelix hatchPatternHelix = null, hatchPatternHelixToCompare = null;
      HatchPatternLine hatchPatternLine = null, hatchPatternLineToCompare = null;
      HatchPatternOffset hatchPatternOffset = null, hatchPatternOffsetToCompare = null;
      HatchPatternOffsetInOut hatchPatternOffsetInOut = null, hatchPatternOffsetInOutToCompare = null;
      HatchingStyle hatchingStyle = default(HatchingStyle);

      try
      {
        // Patterns with different styles are reported unequal right away, so the casts below only
        // run when both sides report the same style. A null on either side makes this line throw;
        // the catch attaches context and the exception is rethrown.
        if (hatchPattern.HatchingStyle != hatchPatternToCompare.HatchingStyle)
        {
          return false;
        }
        hatchingStyle = hatchPattern.HatchingStyle;
        // Each case compares exactly the property set that Clone copies for that style. Extending
        // one of these methods without the other lets them disagree about which properties matter.
        switch (hatchingStyle)
        {
          case HatchingStyle.Helix:
            {
              // This method uses direct casts, where Clone uses as. A subtype that does not match
              // its style therefore fails here with InvalidCastException, not with a null
              // reference later.
              hatchPatternHelix = (HatchPatternHelix)hatchPattern;
              hatchPatternHelixToCompare = (HatchPatternHelix)hatchPatternToCompare;
              return (
                hatchPatternHelix.SuppressConventionalHatchRestoration == hatchPatternHelixToCompare.SuppressConventionalHatchRestoration &&
                hatchPatternHelix.AngleIncrement == hatchPatternHelixToCompare.AngleIncrement &&
                hatchPatternHelix.CornerStyle == hatchPatternHelixToCompare.CornerStyle &&
                hatchPatternHelix.UseBuiltInHatchAlgorithm == hatchPatternHelixToCompare.UseBuiltInHatchAlgorithm &&
                hatchPatternHelix.OffsetAlgorithm == hatchPatternHelixToCompare.OffsetAlgorithm &&
                hatchPatternHelix.Style == hatchPatternHelixToCompare.Style);
            }
          case HatchingStyle.Line:
            {
              hatchPatternLine = (HatchPatternLine)hatchPattern;
              hatchPatternLineToCompare = (HatchPatternLine)hatchPatternToCompare;
              // Float properties are compared with == and no tolerance. Two values that differ
              // only by float rounding, for example after a Scale and its inverse, compare
              // unequal.
              return (
                hatchPatternLine.LineOffset == hatchPatternLineToCompare.LineOffset &&
                hatchPatternLine.BorderGap == hatchPatternLineToCompare.BorderGap &&
                hatchPatternLine.CornerScale == hatchPatternLineToCompare.CornerScale &&
                hatchPatternLine.BorderGapDirection == hatchPatternLineToCompare.BorderGapDirection &&
                hatchPatternLine.Style == hatchPatternLineToCompare.Style &&
                hatchPatternLine.RifleDepth == hatchPatternLineToCompare.RifleDepth &&
                hatchPatternLine.XFormLineLengthOnDirectionChange == hatchPatternLineToCompare.XFormLineLengthOnDirectionChange &&
                hatchPatternLine.Rifle == hatchPatternLineToCompare.Rifle &&
                hatchPatternLine.SuppressConventionalHatchRestoration == hatchPatternLineToCompare.SuppressConventionalHatchRestoration &&
                hatchPatternLine.CornerStyle == hatchPatternLineToCompare.CornerStyle &&
                hatchPatternLine.OffsetAlgorithm == hatchPatternLineToCompare.OffsetAlgorithm &&
                hatchPatternLine.BorderGapAlgorithmDistance == hatchPatternLineToCompare.BorderGapAlgorithmDistance &&
                hatchPatternLine.UseBuiltInHatchAlgorithm == hatchPatternLineToCompare.UseBuiltInHatchAlgorithm &&
                hatchPatternLine.MagnifyRifleThickness == hatchPatternLineToCompare.MagnifyRifleThickness &&
                hatchPatternLine.RifleThickness == hatchPatternLineToCompare.RifleThickness &&
                hatchPatternLine.XFormLineCountOnDirectionChange == hatchPatternLineToCompare.XFormLineCountOnDirectionChange);
            }
          case HatchingStyle.Offset:
            {
              hatchPatternOffset = (HatchPatternOffset)hatchPattern;
              hatchPatternOffsetToCompare = (HatchPatternOffset)hatchPatternToCompare;
              // Offset compares six properties and OffsetInOut below compares eight, matching what
              // Clone copies for each.
              return (
                hatchPatternOffset.SuppressConventionalHatchRestoration == hatchPatternOffsetToCompare.SuppressConventionalHatchRestoration &&
                hatchPatternOffset.LineOffset == hatchPatternOffsetToCompare.LineOffset &&
                hatchPatternOffset.OffsetAlgorithm == hatchPatternOffsetToCompare.OffsetAlgorithm &&
                hatchPatternOffset.Style == hatchPatternOffsetToCompare.Style &&
                hatchPatternOffset.CornerStyle == hatchPatternOffsetToCompare.CornerStyle &&
                hatchPatternOffset.UseBuiltInHatchAlgorithm == hatchPatternOffsetToCompare.UseBuiltInHatchAlgorithm);
            }
          case HatchingStyle.OffsetInOut:
            {
              hatchPatternOffsetInOut = (HatchPatternOffsetInOut)hatchPattern;
              hatchPatternOffsetInOutToCompare = (HatchPatternOffsetInOut)hatchPatternToCompare;
              return (
                hatchPatternOffsetInOut.Offset == hatchPatternOffsetInOutToCompare.Offset &&
                hatchPatternOffsetInOut.OffsetOverlapp == hatchPatternOffsetInOutToCompare.OffsetOverlapp &&
                hatchPatternOffsetInOut.OffsetIncrement == hatchPatternOffsetInOutToCompare.OffsetIncrement &&
                hatchPatternOffsetInOut.OffsetCount == hatchPatternOffsetInOutToCompare.OffsetCount &&
                hatchPatternOffsetInOut.CornerStyle == hatchPatternOffsetInOutToCompare.CornerStyle &&
                hatchPatternOffsetInOut.OffsetAlgorithm == hatchPatternOffsetInOutToCompare.OffsetAlgorithm &&
                hatchPatternOffsetInOut.SuppressConventionalHatchRestoration == hatchPatternOffsetInOutToCompare.SuppressConventionalHatchRestoration &&
                hatchPatternOffsetInOut.UseBuiltInHatchAlgorithm == hatchPatternOffsetInOutToCompare.UseBuiltInHatchAlgorithm);
            }
        }
        // If both sides share a style that has no case here, the patterns are reported unequal,
        // even when they are the same instance.
        return false;
      }
      catch (Exception ex)
      {
        // Both inputs go into the context so a failed comparison can be traced to either side.
        ex.AttachContextData(hatchPattern, hatchPatternToCompare, hatchPatternHelix, hatchPatternHelixToCompare, hatchPatternLine, hatchPatternLineToCompare, hatchPatternOffset, hatchPatternOffsetToCompare, hatchPatternOffsetInOut, hatchPatternOffsetInOutToCompare, hatchingStyle);
        throw;
      }
    }

    /// <summary>
    /// Scales internal values with the specified scale factor.
    /// </summary>
    public static void Scale(this HatchPattern hatchPattern, float scaleFactor)
    {
      // Scale changes the given instance in place and returns nothing. To keep the unscaled
      // values, Clone the pattern first.
      HatchingStyle hatchingStyle = default(HatchingStyle);
      try
      {
        hatchingStyle = hatchPattern.HatchingStyle;
        // Only the float values listed in each case are multiplied; enums, flags and the other
        // properties keep their values. A factor of 1 leaves the pattern unchanged, and any
        // factor, including 0 or a negative one, is applied as given.
        switch (hatchingStyle)
        {
          case HatchingStyle.Helix:
            {
              HatchPatternHelix hatchPatternHelix = (HatchPatternHelix)hatchPattern;
              // For Helix, AngleIncrement is the only value scaled. For example, 2.0 with
              // scaleFactor 1.5 becomes 3.0.
              hatchPatternHelix.AngleIncrement = hatchPatternHelix.AngleIncrement * scaleFactor;
            }
            break;
          case HatchingStyle.Line:
            {
              HatchPatternLine hatchPatternLine = (HatchPatternLine)hatchPattern;
              // Line scales RifleDepth, RifleThickness, LineOffset and BorderGap. CornerScale,
              // BorderGapAlgorithmDistance and XFormLineLengthOnDirectionChange are left
              // unchanged. For example, LineOffset 0.05 with scaleFactor 2 becomes 0.1.
              hatchPatternLine.RifleDepth = hatchPatternLine.RifleDepth * scaleFactor;
              hatchPatternLine.RifleThickness = hatchPatternLine.RifleThickness * scaleFactor;
              hatchPatternLine.LineOffset = hatchPatternLine.LineOffset * scaleFactor;
              hatchPatternLine.BorderGap = hatchPatternLine.BorderGap * scaleFactor;
              break;
            }
          case HatchingStyle.Offset:
            {
              HatchPatternOffset hatchPatternOffset = (HatchPatternOffset)hatchPattern;
              // Offset scales only LineOffset.
              hatchPatternOffset.LineOffset = hatchPatternOffset.LineOffset * scaleFactor;
            }
            break;
          case HatchingStyle.OffsetInOut:
            {
              HatchPatternOffsetInOut hatchPatternOffsetInOut = (HatchPatternOffsetInOut)hatchPattern;
              // OffsetInOut scales Offset and OffsetOverlapp. OffsetCount and OffsetIncrement,
              // which Deserialize reads as Int32, stay as they are.
              hatchPatternOffsetInOut.Offset = hatchPatternOffsetInOut.Offset * scaleFactor;
              hatchPatternOffsetInOut.OffsetOverlapp = hatchPatternOffsetInOut.OffsetOverlapp * scaleFactor;
              break;
            }
        }
      }
      catch (Exception ex)
      {
        ex.AttachContextData(hatchPattern, scaleFactor, hatchingStyle);
        throw;
      }
    }

    /// <summary>
    /// Serializes all local members of the current instance.
    /// </summary>
    public static void Serialize(this HatchPattern hatchPattern, BinaryWriter writer, float serializeVersion)
    {
      HatchPatternHelix hatchPatternHelix = null;
      HatchPatternLine hatchPatternLine = null;
      HatchPatternOffset hatchPatternOffset = null;
      HatchPatternOffsetInOut hatchPatternOffsetInOut = null;
      HatchingStyle hatchingStyle = default(HatchingStyle);

      try
      {
        // No style tag is written; the record holds only the subtype's fields. Whatever reads it
        // must know the style by other means and call Deserialize on an instance of that subtype.
        hatchingStyle = hatchPattern.HatchingStyle;
        // Each case writes its fields in a fixed order that Deserialize reads back in the same
        // order. Enums are written as Int32 through explicit casts, so their numeric values are
        // part of the stored format. A style with no case writes nothing.
        switch (hatchingStyle)
        {
          case HatchingStyle.Helix:
            {
              hatchPatternHelix = (HatchPatternHelix)hatchPattern;
              writer.Write(hatchPatternHelix.AngleIncrement);
              writer.Write((Int32)hatchPatternHelix.Style);
              writer.Write((Int32)hatchPatternHelix.CornerStyle);
              writer.Write((Int32)hatchPatternHelix.OffsetAlgorithm);
              // Fields added later are gated on serializeVersion, a float compared with whole
              // numbers: at 2.9 this flag is skipped, at 3 it is written. At version 20 a Helix
              // record holds AngleIncrement, three Int32 enums and this flag, but no
              // UseBuiltInHatchAlgorithm.
              if (serializeVersion >= 3)
              {
                writer.Write(hatchPatternHelix.SuppressConventionalHatchRestoration);
              }
              // UseBuiltInHatchAlgorithm joins the Helix record from version 25. Deserialize reads
              // it back as an Int32.
              if (serializeVersion >= 25)
              {
                writer.Write(hatchPatternHelix.UseBuiltInHatchAlgorithm);
              }
            }
            break;
          case HatchingStyle.Line:
            {
              hatchPatternLine = (HatchPatternLine)hatchPattern;
              // Line first writes five values that Deserialize reads as Single, then four Int32
              // enums, then the Rifle flag, all before any version check. This prefix must stay
              // unchanged for records of every version to load.
              writer.Write(hatchPatternLine.LineOffset);
              writer.Write(hatchPatternLine.BorderGap);
              writer.Write(hatchPatternLine.CornerScale);
              writer.Write(hatchPatternLine.RifleDepth);
              writer.Write(hatchPatternLine.RifleThickness);
              writer.Write((Int32)hatchPatternLine.CornerStyle);
              writer.Write((Int32)hatchPatternLine.BorderGapDirection);
              writer.Write((Int32)hatchPatternLine.Style);
              writer.Write((Int32)hatchPatternLine.OffsetAlgorithm);
              writer.Write(hatchPatternLine.Rifle);
              // Line uses its own thresholds, 31, 44 and 56, which are independent of the other
              // styles. Each threshold must equal the one in the matching Deserialize case, or the
              // reader consumes a different number of bytes than were written.
              if (serializeVersion >= 31)
              {
                writer.Write(hatchPatternLine.SuppressConventionalHatchRestoration);
              }
              if (serializeVersion >= 44)
              {
                writer.Write(hatchPatternLine.UseBuiltInHatchAlgorithm);
              }
              if (serializeVersion >= 56)
              {
                // The four values added at version 56 go out in this order: the rifle thickness
                // flag, the length, the distance, then the count. Deserialize reads them in the
                // same order.
                writer.Write(hatchPatternLine.MagnifyRifleThickness);
                writer.Write(hatchPatternLine.XFormLineLengthOnDirectionChange);
                writer.Write(hatchPatternLine.BorderGapAlgorithmDistance);
                writer.Write(hatchPatternLine.XFormLineCountOnDirectionChange);
              }
            }
            break;
          case HatchingStyle.Offset:
            {
              hatchPatternOffset = (HatchPatternOffset)hatchPattern;
              // Offset writes LineOffset and three Int32 enums, then the restoration flag from
              // version 7 and UseBuiltInHatchAlgorithm from version 27.
              writer.Write(hatchPatternOffset.LineOffset);
              writer.Write((Int32)hatchPatternOffset.Style);
              writer.Write((Int32)hatchPatternOffset.CornerStyle);
              writer.Write((Int32)hatchPatternOffset.OffsetAlgorithm);
              if (serializeVersion >= 7)
              {
                writer.Write(hatchPatternOffset.SuppressConventionalHatchRestoration);
              }
              if (serializeVersion >= 27)
              {
                writer.Write(hatchPatternOffset.UseBuiltInHatchAlgorithm);
              }
            }
            break;
          case HatchingStyle.OffsetInOut:
            {
              hatchPatternOffsetInOut = (HatchPatternOffsetInOut)hatchPattern;
              // OffsetInOut writes OffsetCount between Offset and OffsetOverlapp rather than
              // grouping the fields by type, and Deserialize relies on exactly this interleaving.
              // It writes no Style, and its thresholds are 10 and 28.
              writer.Write(hatchPatternOffsetInOut.Offset);
              writer.Write(hatchPatternOffsetInOut.OffsetCount);
              writer.Write(hatchPatternOffsetInOut.OffsetOverlapp);
              writer.Write(hatchPatternOffsetInOut.OffsetIncrement);
              writer.Write((Int32)hatchPatternOffsetInOut.CornerStyle);
              writer.Write((Int32)hatchPatternOffsetInOut.OffsetAlgorithm);
              if (serializeVersion >= 10)
              {
                writer.Write(hatchPatternOffsetInOut.SuppressConventionalHatchRestoration);
              }
              if (serializeVersion >= 28)
              {
                writer.Write(hatchPatternOffsetInOut.UseBuiltInHatchAlgorithm);
              }
            }
            break;
        }
      }
      catch (Exception ex)
      {
        // The writer and version go into the context, so a failure can be tied to the stream and
        // the format level that were in use.
        ex.AttachContextData(hatchPattern, writer, serializeVersion, hatchPatternHelix, hatchPatternLine, hatchPatternOffset, hatchPatternOffsetInOut, hatchingStyle);
        throw;
      }
    }

    /// <summary>
    /// Deserializes all local members of the current instance.
    /// </summary>
    public static void Deserialize(this HatchPattern hatchPattern, BinaryReader reader, float serializeVersion)
    {
      HatchPatternHelix hatchPatternHelix = null;
      HatchPatternLine hatchPatternLine = null;
      HatchPatternOffset hatchPatternOffset = null;
      HatchPatternOffsetInOut hatchPatternOffsetInOut = null;
      HatchingStyle hatchingStyle = default(HatchingStyle);

      try
      {
        // The instance must already be the subtype that matches its HatchingStyle. This method
        // only fills fields; it never creates or replaces the object.
        hatchingStyle = hatchPattern.HatchingStyle;
        // A field whose version threshold is not met is not read, and it keeps whatever value the
        // instance held before the call.
        switch (hatchingStyle)
        {
          case HatchingStyle.Helix:
            {
              hatchPatternHelix = (HatchPatternHelix)hatchPattern;
              // Reads mirror the write order in Serialize exactly. A single misplaced or extra
              // read shifts every later value; BinaryReader only throws if the stream runs out of
              // bytes.
              hatchPatternHelix.AngleIncrement = reader.ReadSingle();
              // Each Int32 read is cast straight to the enum. A number with no named member still
              // becomes an enum value with that number.
              hatchPatternHelix.Style = (HelixStyle)reader.ReadInt32();
              hatchPatternHelix.CornerStyle = (HatchCornerStyle)reader.ReadInt32();
              hatchPatternHelix.OffsetAlgorithm = (HatchOffsetAlgorithm)reader.ReadInt32();
              if (serializeVersion >= 3)
              {
                hatchPatternHelix.SuppressConventionalHatchRestoration = reader.ReadBoolean();
              }
              if (serializeVersion >= 25)
              {
                // A NotImplementedException from reading or assigning UseBuiltInHatchAlgorithm is
                // swallowed here, and the property keeps its earlier value. Any other exception
                // reaches the outer catch. The Offset and OffsetInOut cases use the same guard.
                try
                {
                  hatchPatternHelix.UseBuiltInHatchAlgorithm = reader.ReadInt32();
                }
                catch (NotImplementedException)
                { }
              }
            }
            break;
          case HatchingStyle.Line:
            {
              hatchPatternLine = (HatchPatternLine)hatchPattern;
              // These reads cover the unconditional Line prefix: five Singles, four Int32 enums
              // and the Rifle flag, in the order Serialize writes them.
              hatchPatternLine.LineOffset = reader.ReadSingle();
              hatchPatternLine.BorderGap = reader.ReadSingle();
              hatchPatternLine.CornerScale = reader.ReadSingle();
              hatchPatternLine.RifleDepth = reader.ReadSingle();
              hatchPatternLine.RifleThickness = reader.ReadSingle();
              hatchPatternLine.CornerStyle = (HatchCornerStyle)reader.ReadInt32();
              hatchPatternLine.BorderGapDirection = (HatchLineBorderGapDirection)reader.ReadInt32();
              hatchPatternLine.Style = (HatchLineStyle)reader.ReadInt32();
              hatchPatternLine.OffsetAlgorithm = (HatchOffsetAlgorithm)reader.ReadInt32();
              hatchPatternLine.Rifle = reader.ReadBoolean();
              if (serializeVersion >= 31)
              {
                hatchPatternLine.SuppressConventionalHatchRestoration = reader.ReadBoolean();
              }
              if (serializeVersion >= 44)
              {
                // For Line, UseBuiltInHatchAlgorithm is read from version 44 without the
                // NotImplementedException guard used by the other styles. Any exception here goes
                // to the outer catch and is rethrown.
                hatchPatternLine.UseBuiltInHatchAlgorithm = reader.ReadInt32();
              }
              if (serializeVersion >= 56)
              {
                // These read a bool, two Singles and an Int32, matching the four values Serialize
                // writes from version 56.
                hatchPatternLine.MagnifyRifleThickness = reader.ReadBoolean();
                hatchPatternLine.XFormLineLengthOnDirectionChange = reader.ReadSingle();
                hatchPatternLine.BorderGapAlgorithmDistance = reader.ReadSingle();
                hatchPatternLine.XFormLineCountOnDirectionChange = reader.ReadInt32();
              }
            }
            break;
          case HatchingStyle.Offset:
            {
              hatchPatternOffset = (HatchPatternOffset)hatchPattern;
              // Offset reads one Single and three Int32 enums before its version-gated fields at 7
              // and 27.
              hatchPatternOffset.LineOffset = reader.ReadSingle();
              hatchPatternOffset.Style = (HatchOffsetStyle)reader.ReadInt32();
              hatchPatternOffset.CornerStyle = (HatchCornerStyle)reader.ReadInt32();
              hatchPatternOffset.OffsetAlgorithm = (HatchOffsetAlgorithm)reader.ReadInt32();
              if (serializeVersion >= 7)
              {
                hatchPatternOffset.SuppressConventionalHatchRestoration = reader.ReadBoolean();
              }
              if (serializeVersion >= 27)
              {
                try
                {
                  hatchPatternOffset.UseBuiltInHatchAlgorithm = reader.ReadInt32();
                }
                catch (NotImplementedException)
                { }
              }
            }
            break;
          case HatchingStyle.OffsetInOut:
            {
              hatchPatternOffsetInOut = (HatchPatternOffsetInOut)hatchPattern;
              // OffsetCount and OffsetIncrement are Int32 reads placed between the Single reads,
              // following the write order in Serialize.
              hatchPatternOffsetInOut.Offset = reader.ReadSingle();
              hatchPatternOffsetInOut.OffsetCount = reader.ReadInt32();
              hatchPatternOffsetInOut.OffsetOverlapp = reader.ReadSingle();
              hatchPatternOffsetInOut.OffsetIncrement = reader.ReadInt32();
              hatchPatternOffsetInOut.CornerStyle = (HatchCornerStyle)reader.ReadInt32();
              hatchPatternOffsetInOut.OffsetAlgorithm = (HatchOffsetAlgorithm)reader.ReadInt32();
              if (serializeVersion >= 10)
              {
                hatchPatternOffsetInOut.SuppressConventionalHatchRestoration = reader.ReadBoolean();
              }
              if (serializeVersion >= 28)
              {
                try
                {
                  hatchPatternOffsetInOut.UseBuiltInHatchAlgorithm = reader.ReadInt32();
                }
                catch (NotImplementedException)
                { }
              }
            }
            break;
        }

      }
      catch (Exception ex)
      {
        // The reader and version go into the context. The locals show which subtype was being
        // filled when the read failed.
        ex.AttachContextData(hatchPattern, reader, serializeVersion, hatchPatternHelix, hatchPatternLine, hatchPatternOffset, hatchPatternOffsetInOut, hatchingStyle);
        throw;
      }
    }

    /// <summary>
    /// map SIS hatch pattern to Ixtador hatch pattern 
    /// </summary>
    internal static Ixtador.Framework.Hatch.HatchPattern ToConversionFileHatchPattern
      (this HatchPattern hatchPattern)
    {
      HatchPatternHelix hatchPatternHelix = null;
      HatchPatternLine hatchPatternLine = null;
      HatchPatternOffset hatchPatternOffset = null;
      HatchPatternOffsetInOut hatchPatternOffsetInOut = null;
      HatchingStyle hatchingStyle = default(HatchingStyle);
      try
      {
        // Enum values cross to Ixtador.Framework.Hatch by numeric cast, not by name. Each enum
        // pair must use the same numbers for the same meaning. A style with no case returns null.
        HatchingStyle style = hatchPattern.HatchingStyle;
        // The style is copied into the local declared before the try, so the catch can attach it.
        hatchingStyle = style;
        switch (hatchingStyle)
        {
          case HatchingStyle.Line:
            {
              // Each case builds a new Ixtador.Framework.Hatch instance and only reads from the
              // source pattern, which is left unchanged.
              hatchPatternLine = hatchPattern as HatchPatternLine;
              var patternLine = new Ixtador.Framework.Hatch.HatchPatternLine();
              patternLine.BorderGap = hatchPatternLine.BorderGap;
              patternLine.BorderGapAlgorithmDistance = hatchPatternLine.BorderGapAlgorithmDistance;
              patternLine.BorderGapDirection = (Ixtador.Framework.Hatch.HatchLineBorderGapDirection)hatchPatternLine.BorderGapDirection;
              patternLine.CornerScale = hatchPatternLine.CornerScale;
              patternLine.CornerStyle = (Ixtador.Framework.Hatch.HatchCornerStyle)hatchPatternLine.CornerStyle;
              patternLine.LineOffset = hatchPatternLine.LineOffset;
              patternLine.OffsetAlgorithm = (Ixtador.Framework.Hatch.HatchOffsetAlgorithm)hatchPatternLine.OffsetAlgorithm;
              patternLine.Rifle = hatchPatternLine.Rifle;
              patternLine.MagnifyRifleThickness = hatchPatternLine.MagnifyRifleThickness;
              patternLine.RifleDepth = hatchPatternLine.RifleDepth;
              patternLine.RifleThickness = hatchPatternLine.RifleThickness;
              patternLine.Style = (Ixtador.Framework.Hatch.HatchLineStyle)hatchPatternLine.Style;
              patternLine.SuppressConventionalHatchRestoration = hatchPatternLine.SuppressConventionalHatchRestoration;
              patternLine.XFormLineCountOnDirectionChange = hatchPatternLine.XFormLineCountOnDirectionChange;
              patternLine.XFormLineLengthOnDirectionChange = hatchPatternLine.XFormLineLengthOnDirectionChange;
              // UseBuiltInHatchAlgorithm on this side is carried in HatcherBehavior on the Ixtador
              // side. ToHatchPattern maps it back the same way.
              patternLine.HatcherBehavior = hatchPatternLine.UseBuiltInHatchAlgorithm;
              return patternLine;
            }
          case HatchingStyle.Offset:
            {
              // Offset maps six properties, the same set Clone copies for this style.
              hatchPatternOffset = hatchPattern as HatchPatternOffset;
              var patternOffset = new Ixtador.Framework.Hatch.HatchPatternOffset();
              patternOffset.LineOffset = hatchPatternOffset.LineOffset;
              patternOffset.CornerStyle = (Ixtador.Framework.Hatch.HatchCornerStyle)hatchPatternOffset.CornerStyle;
              patternOffset.OffsetAlgorithm = (Ixtador.Framework.Hatch.HatchOffsetAlgorithm)hatchPatternOffset.OffsetAlgorithm;
              patternOffset.Style = (Ixtador.Framework.Hatch.HatchOffsetStyle)hatchPatternOffset.Style;
              patternOffset.SuppressConventionalHatchRestoration = hatchPatternOffset.SuppressConventionalHatchRestoration;
              patternOffset.HatcherBehavior = hatchPatternOffset.UseBuiltInHatchAlgorithm;
              return patternOffset;
            }
          case HatchingStyle.OffsetInOut:
            {
              // OffsetInOut maps eight properties with no Style, matching the set Clone copies for
              // this style.
              hatchPatternOffsetInOut = hatchPattern as HatchPatternOffsetInOut;
              var patternOffsetInOut = new Ixtador.Framework.Hatch.HatchPatternOffsetInOut();
              patternOffsetInOut.Offset = hatchPatternOffsetInOut.Offset;
              patternOffsetInOut.OffsetCount = hatchPatternOffsetInOut.OffsetCount;
              patternOffsetInOut.OffsetIncrement = hatchPatternOffsetInOut.OffsetIncrement;
              patternOffsetInOut.OffsetOverlapp = hatchPatternOffsetInOut.OffsetOverlapp;
              patternOffsetInOut.CornerStyle = (Ixtador.Framework.Hatch.HatchCornerStyle)hatchPatternOffsetInOut.CornerStyle;
              patternOffsetInOut.OffsetAlgorithm = (Ixtador.Framework.Hatch.HatchOffsetAlgorithm)hatchPatternOffsetInOut.OffsetAlgorithm;
              patternOffsetInOut.SuppressConventionalHatchRestoration = hatchPatternOffsetInOut.SuppressConventionalHatchRestoration;
              patternOffsetInOut.HatcherBehavior = hatchPatternOffsetInOut.UseBuiltInHatchAlgorithm;
              return patternOffsetInOut;
            }
          case HatchingStyle.Helix:
            {
              // The order of the cases does not matter; Helix maps its six properties, with
              // UseBuiltInHatchAlgorithm carried into HatcherBehavior.
              hatchPatternHelix = hatchPattern as HatchPatternHelix;
              var patternHelix = new Ixtador.Framework.Hatch.HatchPatternHelix();
              patternHelix.AngleIncrement = hatchPatternHelix.AngleIncrement;
              patternHelix.CornerStyle = (Ixtador.Framework.Hatch.HatchCornerStyle)hatchPatternHelix.CornerStyle;
              patternHelix.OffsetAlgorithm = (Ixtador.Framework.Hatch.HatchOffsetAlgorithm)hatchPatternHelix.OffsetAlgorithm;
              patternHelix.Style = (Ixtador.Framework.Hatch.HelixStyle)hatchPatternHelix.Style;
              patternHelix.SuppressConventionalHatchRestoration = hatchPatternHelix.SuppressConventionalHatchRestoration;
              patternHelix.HatcherBehavior = hatchPatternHelix.UseBuiltInHatchAlgorithm;
              return patternHelix;
            }
          default:
            return null;
        }
      }
      catch (Exception ex)
      {
        ex.AttachContextData(hatchPattern, hatchPatternHelix, hatchPatternLine, hatchPatternOffset, hatchPatternOffsetInOut, hatchingStyle);
        throw;
      }
    }

    /// <summary>
    /// map Ixtador hatch pattern to SIS hatch pattern
    /// </summary>
    internal static HatchPattern ToHatchPattern(this Ixtador.Framework.Hatch.HatchPattern hatchPattern)
    {
      Ixtador.Framework.Hatch.HatchPatternHelix ixtadorHatchPatternHelix = null;
      Ixtador.Framework.Hatch.HatchPatternLine ixtadorHatchPatternLine = null;
      Ixtador.Framework.Hatch.HatchPatternOffset ixtadorHatchPatternOffset = null;
      Ixtador.Framework.Hatch.HatchPatternOffsetInOut ixtadorHatchPatternOffsetInOut = null;
      Ixtador.Framework.Hatch.HatchingStyle ixtadorHatchingStyle = default(Ixtador.Framework.Hatch.HatchingStyle);
      try
      {
        // The switch uses the Ixtador-side HatchingStyle, whose case names mirror this side's.
        // Each non-null result is a newly created instance of this side's types.
        Ixtador.Framework.Hatch.HatchingStyle hatchingStyle = hatchPattern.HatchingStyle;
        ixtadorHatchingStyle = hatchingStyle;
        switch (ixtadorHatchingStyle)
        {
          case Ixtador.Framework.Hatch.HatchingStyle.Line:
            {
              ixtadorHatchPatternLine = hatchPattern as Ixtador.Framework.Hatch.HatchPatternLine;
              // The object initializer maps back the same sixteen Line properties that
              // ToConversionFileHatchPattern sends across. Converting there and back therefore
              // covers the property set Clone copies, provided each enum pair shares its numbers.
              return new HatchPatternLine()
              {
                BorderGap = ixtadorHatchPatternLine.BorderGap,
                BorderGapAlgorithmDistance = ixtadorHatchPatternLine.BorderGapAlgorithmDistance,
                BorderGapDirection = (HatchLineBorderGapDirection)ixtadorHatchPatternLine.BorderGapDirection,
                CornerScale = ixtadorHatchPatternLine.CornerScale,
                CornerStyle = (HatchCornerStyle)ixtadorHatchPatternLine.CornerStyle,
                LineOffset = ixtadorHatchPatternLine.LineOffset,
                OffsetAlgorithm = (HatchOffsetAlgorithm)ixtadorHatchPatternLine.OffsetAlgorithm,
                Rifle = ixtadorHatchPatternLine.Rifle,
                MagnifyRifleThickness = ixtadorHatchPatternLine.MagnifyRifleThickness,
                RifleDepth = ixtadorHatchPatternLine.RifleDepth,
                RifleThickness = ixtadorHatchPatternLine.RifleThickness,
                Style = (HatchLineStyle)ixtadorHatchPatternLine.Style,
                SuppressConventionalHatchRestoration = ixtadorHatchPatternLine.SuppressConventionalHatchRestoration,
                XFormLineCountOnDirectionChange = ixtadorHatchPatternLine.XFormLineCountOnDirectionChange,
                XFormLineLengthOnDirectionChange = ixtadorHatchPatternLine.XFormLineLengthOnDirectionChange,
                UseBuiltInHatchAlgorithm = ixtadorHatchPatternLine.HatcherBehavior
              };
            }
          case Ixtador.Framework.Hatch.HatchingStyle.Offset:
            {
              ixtadorHatchPatternOffset = hatchPattern as Ixtador.Framework.Hatch.HatchPatternOffset;
              // Offset restores six properties, with UseBuiltInHatchAlgorithm taken from
              // HatcherBehavior.
              return new HatchPatternOffset()
              {
                LineOffset = ixtadorHatchPatternOffset.LineOffset,
                CornerStyle = (HatchCornerStyle)ixtadorHatchPatternOffset.CornerStyle,
                OffsetAlgorithm = (HatchOffsetAlgorithm)ixtadorHatchPatternOffset.OffsetAlgorithm,
                Style = (HatchOffsetStyle)ixtadorHatchPatternOffset.Style,
                SuppressConventionalHatchRestoration = ixtadorHatchPatternOffset.SuppressConventionalHatchRestoration,
                UseBuiltInHatchAlgorithm = ixtadorHatchPatternOffset.HatcherBehavior,
              };
            }
          case Ixtador.Framework.Hatch.HatchingStyle.OffsetInOut:
            {
              ixtadorHatchPatternOffsetInOut = hatchPattern as Ixtador.Framework.Hatch.HatchPatternOffsetInOut;
              // OffsetInOut restores its eight properties without a Style, mirroring the outgoing
              // mapping.
              return new HatchPatternOffsetInOut()
              {
                Offset = ixtadorHatchPatternOffsetInOut.Offset,
                OffsetCount = ixtadorHatchPatternOffsetInOut.OffsetCount,
                OffsetIncrement = ixtadorHatchPatternOffsetInOut.OffsetIncrement,
                OffsetOverlapp = ixtadorHatchPatternOffsetInOut.OffsetOverlapp,
                CornerStyle = (HatchCornerStyle)ixtadorHatchPatternOffsetInOut.CornerStyle,
                OffsetAlgorithm = (HatchOffsetAlgorithm)ixtadorHatchPatternOffsetInOut.OffsetAlgorithm,
                SuppressConventionalHatchRestoration = ixtadorHatchPatternOffsetInOut.SuppressConventionalHatchRestoration,
                UseBuiltInHatchAlgorithm = ixtadorHatchPatternOffsetInOut.HatcherBehavior
              };
            }
          case Ixtador.Framework.Hatch.HatchingStyle.Helix:
            {
              ixtadorHatchPatternHelix = hatchPattern as Ixtador.Framework.Hatch.HatchPatternHelix;
              // Helix restores AngleIncrement, the three enums, the restoration flag and
              // HatcherBehavior as UseBuiltInHatchAlgorithm.
              return new HatchPatternHelix()
              {
                AngleIncrement = ixtadorHatchPatternHelix.AngleIncrement,
                CornerStyle = (HatchCornerStyle)ixtadorHatchPatternHelix.CornerStyle,
                OffsetAlgorithm = (HatchOffsetAlgorithm)ixtadorHatchPatternHelix.OffsetAlgorithm,
                Style = (HelixStyle)ixtadorHatchPatternHelix.Style,
                SuppressConventionalHatchRestoration = ixtadorHatchPatternHelix.SuppressConventionalHatchRestoration,
                UseBuiltInHatchAlgorithm = ixtadorHatchPatternHelix.HatcherBehavior,
              };
            }
          default:
            // A Ixtador style with no counterpart case returns null rather than throwing.
            return null;
        }
      }
      catch (Exception ex)
      {
        // Only the Ixtador-side locals reached before the failure are non-null in the attached
        // context.
        ex.AttachContextData(hatchPattern, ixtadorHatchPatternHelix, ixtadorHatchPatternLine, ixtadorHatchPatternOffset, ixtadorHatchPatternOffsetInOut, ixtadorHatchingStyle);
        // A bare throw keeps the original stack trace after the context is attached.
        throw;
      }
    }
  }
}
