using System;
using ThreeDCore;

namespace ScanMaster.Scan3D.Util
{
    /// <summary>
    /// Bridges ThreeDCore.Unit and Ixtador.Framework.Unit so that all conversions go through
    /// Ixtador.Framework.Unit.ConvertToUnits. For example, 0.254 mm becomes 0.01 in. The result is a
    /// float, so round trips can drift slightly.
    /// </summary>
    public static class UnitHelper3D
    {
        /// <summary>
        /// Function used to convert the 3d type of unit into the float number.
        /// </summary>
        /// <param name="sourceUnit"><c>Unit</c>: the unit before convert.</param>
        /// <param name="destinationUnit"><c>Unit</c>: the unit before convert to.</param>
        /// <param name="value"><c>float</c>: the value which will be convert.</param>
        /// <returns>A converted value.</returns>
        public static float Convert(Unit sourceUnit, Unit destinationUnit, float value)
        {
            // A ThreeDCore unit is first mapped to a Ixtador unit. Any value other than Inches is
            // treated as millimetres.
            Ixtador.Framework.Unit ixtaDorSourceUnit = Get2DUnit(sourceUnit);
            Ixtador.Framework.Unit ixtaDorDestinationUnit = Get2DUnit(destinationUnit);
            return Ixtador.Framework.Unit.ConvertToUnits(ixtaDorSourceUnit, ixtaDorDestinationUnit, value);
        }


        /// <summary>
        /// Overloading function used to convert the 2d type of unit (use Ixtador.Framework.Unit) into the float number.
        /// </summary>
        /// <param name="sourceUnit"><c>Ixtador.Framework.Unit</c>: the unit before convert.</param>
        /// <param name="destinationUnit"><c>ThreeDCore.Unit</c>: the unit before convert to.</param>
        /// <param name="value"><c>float</c>: the value which will be convert.</param>
        /// <returns>A converted value.</returns>
        public static float Convert(Ixtador.Framework.Unit sourceUnit, Unit destinationUnit, float value)
        {
            Ixtador.Framework.Unit ixtaDorDestinationUnit = Get2DUnit(destinationUnit);
            return Ixtador.Framework.Unit.ConvertToUnits(sourceUnit, ixtaDorDestinationUnit, value);
        }


        /// <summary>
        /// Overloading function used to convert the 2d type of unit (use Ixtador.Framework.Unit) into the float number.
        /// </summary>
        /// <param name="sourceUnit"><c>Unit</c>: the unit before convert.</param>
        /// <param name="destinationUnit"><c>Ixtador.Framework.Unit</c>: the unit before convert to.</param>
        /// <param name="value"><c>float</c>: the value which will be convert.</param>
        /// <returns>A converted value.</returns>
        public static float Convert(Unit sourceUnit, Ixtador.Framework.Unit destinationUnit, float value)
        {
            Ixtador.Framework.Unit ixtaDorSourceUnit = Get2DUnit(sourceUnit);
            return Ixtador.Framework.Unit.ConvertToUnits(ixtaDorSourceUnit, destinationUnit, value);
        }


        /// <summary>
        /// Overloading function used to convert the 2d type of unit (use Ixtador.Framework.Unit) into the float number.
        /// </summary>
        /// <param name="sourceUnit"><c>Ixtador.Framework.Unit</c>: the unit before convert.</param>
        /// <param name="destinationUnit"><c>Ixtador.Framework.Unit</c>: the unit before convert to.</param>
        /// <param name="value"><c>float</c>: the value which will be convert.</param>
        /// <returns>A converted value.</returns>
        public static float Convert(Ixtador.Framework.Unit sourceUnit, Ixtador.Framework.Unit destinationUnit, float value)
        {
            return Ixtador.Framework.Unit.ConvertToUnits(sourceUnit, destinationUnit, value);
        }

        /// <summary>
        /// Function used to convert the 2d type of unit (use <c>Ixtador.Framework.Unit</c>) into the 3d type of unit.
        /// </summary>
        /// <param name="unit"><c>Ixtador.Framework.Unit</c>: 2D unit that usually come from settings (and saved as .set).</param>
        /// <returns>a 3d type of unit</returns>
        public static Unit Get3DUnit(Ixtador.Framework.Unit unit)
        {
            // Every English-type unit maps to inches and every other unit maps to millimetres, so
            // finer unit distinctions are lost in this direction.
            if (unit.UnitType == Ixtador.Framework.UnitType.Inch)
            {
                return Unit.Inch;
            }
            else
            {
                return Unit.Millimeter;
            }
        }


        /// <summary>
        /// Function used to convert the 3d type of unit (use <c>ThreeDCore.Unit</c>) into the 2d type of unit.
        /// </summary>
        /// <param name="unit"><c>ThreeDCore.Unit</c>: 3D unit that usually use to draw the object.</param>
        /// <returns>a 2d type of unit</returns>
        public static Ixtador.Framework.Unit Get2DUnit(Unit unit)
        {
            // Only Inches maps to Ixtador inches. Every other ThreeDCore unit, including any added
            // later, falls through to millimetres.
            if (unit == Unit.Inch)
            {
                return Ixtador.Framework.Unit.Inches;
            }
            else
            {
                return Ixtador.Framework.Unit.Millimeters;
            }
        }
    }
}
