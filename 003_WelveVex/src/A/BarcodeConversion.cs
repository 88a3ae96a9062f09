/*
 * Maps a WelveVex.ScanDevice BarcodeHatchPattern to the matching Ixtador.Framework.Barcode pattern
 * by switching on the type that XXB.A reports. Each branch creates a new target object, downcasts
 * the source with as to the matching source class, and passes values across through paired calls.
 * Circle2D gets a target with nothing copied. A type outside the five handled cases falls out of
 * the switch and yields null.
 */
using WelveVex.ScanDevice;

using System;

namespace A
{
    internal static partial class BarcodeConversion
        {
            internal static Ixtador.Framework.Barcode.BarcodeHatchPattern ToHatchPattern(BarcodeHatchPattern source)
            {
                // These are outer locals so the catch block can report the cast results to QJ.E.
                LineBarcodeHatchPattern linePattern = default(LineBarcodeHatchPattern);
                DotCircleBarcodeHatchPattern dotCirclePattern = default(DotCircleBarcodeHatchPattern);
                BarcodeHatchPatternType patternType = default(BarcodeHatchPatternType);
                try
                {
                    patternType = XXB.A(source);
                    switch (patternType)
                    {
                        case BarcodeHatchPatternType.Line:
                            Ixtador.Framework.Barcode.LineBarcodeHatchPattern lineResult = NED.A();
                            // If the source's runtime class does not match its reported type, as
                            // gives null, and the following calls receive that null.
                            linePattern = source as LineBarcodeHatchPattern;
                            MED.A(lineResult, SDD.A(linePattern));
                            LED.A(lineResult, CED.A(linePattern));
                            KED.A(lineResult, AED.A(linePattern));
                            return lineResult;
                        case BarcodeHatchPatternType.Helix:
                            Ixtador.Framework.Barcode.HelixBarcodeHatchPattern helixResult = PED.A();
                            OED.A(helixResult, UDD.A(source as HelixBarcodeHatchPattern));
                            return helixResult;
                        case BarcodeHatchPatternType.Circle2D:
                            return QED.A();
                        // Eliptic3D maps to the framework CircleBarcodeHatchPattern, reading its
                        // one value from a source CircleBarcodeHatchPattern.
                        case BarcodeHatchPatternType.Eliptic3D:
                            Ixtador.Framework.Barcode.CircleBarcodeHatchPattern circleResult = JED.A();
                            IED.A(circleResult, QDD.A(source as CircleBarcodeHatchPattern));
                            return circleResult;
                        case BarcodeHatchPatternType.DotCircle:
                            Ixtador.Framework.Barcode.DotCircleBarcodeHatchPattern dotCircleResult = HED.A();
                            dotCirclePattern = source as DotCircleBarcodeHatchPattern;
                            GED.A(dotCircleResult, ODD.A(dotCirclePattern));
                            FED.A(dotCircleResult, YDD.A(dotCirclePattern));
                            return dotCircleResult;
                    }
                }
                catch (Exception ex)
                {
                    QJ.E(ex, (object)source, (object)linePattern, (object)dotCirclePattern, (object)patternType);
                    throw;
                }
                // Reached only when no case matches the pattern type.
                return null;
            }
        }
}
