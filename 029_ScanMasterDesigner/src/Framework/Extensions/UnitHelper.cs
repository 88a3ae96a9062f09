using Ixtador.Framework;
using ScanMasterDesigner.Framework.Properties;

namespace ScanMasterDesigner.Framework.Extensions
{
    /// <summary>
    /// Unit helper methods.
    /// </summary>
    public static class UnitHelper
    {
        /// <summary>
        /// Any name other than the inches resource text, including null, gives millimetres.
        /// </summary>
        public static Unit GetUnitFromName( string unitName )
        {
            if ( unitName == A.Resources.Unit_Inches )
                return Unit.Inches;

            return Unit.Millimeters;
        }

        /// <summary>
        /// Creates a IxtadorFramework.Unit based on the passed unit type.
        /// </summary>
        /// <param name="unitType">Unit type.</param>
        /// <returns>IxtadorFramework.Unit</returns>
        public static Unit CreateUnit( this UnitType unitType )
        {
            // Inches and the metric lengths keep their unit (a project's default is micrometres);
            // every other unit type maps to millimetres.
            if ( unitType == UnitType.Inch || unitType == UnitType.Centimeter || unitType == UnitType.Micrometer )
                return new Unit( unitType );

            return Unit.Millimeters;
        }
    }
}
