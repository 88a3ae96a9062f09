/*
 * Builds a line-editor services object that matches an energy-profile edit mode. The two public
 * overloads map GreyLevelEditing to LinearLineEditorServices and GreyLevelEditingExpress to
 * ExpressLineEditorServices, and they differ only in whether original points are passed on. Only
 * the linear variant receives the combine-with-previous-energy flag. The internal overload takes
 * its mode from an ImageEnergyProfile and maps NotSpecified to the express variant. Every overload
 * returns null for a mode it does not map, so callers must check the result.
 */
using System.Collections;
using System.Collections.Generic;

using ScanMaster.Design;
using Ixtador.Framework.Shapes;
using ScanMaster.Data.Shapes;

namespace ScanMaster.PropertyViewer
{
    class LineEditorServicesFactory
    {
        /// <summary>
        /// The private constructor stops the class from being instantiated, since every member is
        /// static.
        /// </summary>
        private LineEditorServicesFactory()
        {
        }

        public static LineEditorServicesBase GetLineEditorServices(EnergyProfileEditMode EnergyProfileEditMode, int[] GrayLevelValueIndices, bool LogicallyCombineWithPreviousEnergyValues)
        {
            if (EnergyProfileEditMode == EnergyProfileEditMode.GreyLevelEditing)
            {
                return new LinearLineEditorServices(GrayLevelValueIndices, LogicallyCombineWithPreviousEnergyValues);
            }
            else if (EnergyProfileEditMode == EnergyProfileEditMode.GreyLevelEditingExpress)
            {
                // The express variant takes no combine flag, so
                // LogicallyCombineWithPreviousEnergyValues is dropped on this path.
                return new ExpressLineEditorServices(GrayLevelValueIndices);
            }
            // NotSpecified and any other unmapped mode end here with null.
            return null;
        }

        public static LineEditorServicesBase GetLineEditorServices(EnergyProfileEditMode EnergyProfileEditMode, int[] GrayLevelValueIndices, IList<IxtadorPoint> OriginalPoints, bool LogicallyCombineWithPreviousEnergyValues)
        {
            if (EnergyProfileEditMode == EnergyProfileEditMode.GreyLevelEditing)
            {
                return new LinearLineEditorServices(GrayLevelValueIndices, OriginalPoints, LogicallyCombineWithPreviousEnergyValues);
            }
            else if (EnergyProfileEditMode == EnergyProfileEditMode.GreyLevelEditingExpress)
            {
                return new ExpressLineEditorServices(GrayLevelValueIndices, OriginalPoints);
            }
            return null;
        }

        internal static LineEditorServicesBase GetLineEditorServices(ImageEnergyProfile ImageEnergyProfile, int[] grayLevelValueIndices, bool LogicallyCombineWithPreviousEnergyValues)
        {
            EnergyProfileEditMode editMode = ImageEnergyProfile.EnergyProfileEditMode;
            switch (editMode)
            {
                case EnergyProfileEditMode.NotSpecified:
                    // Unlike the public overloads, this one treats NotSpecified as express
                    // editing, and GreyLevelEditingExpress falls through to the default case and
                    // returns null.
                    return new ExpressLineEditorServices(ImageEnergyProfile, grayLevelValueIndices);

                case EnergyProfileEditMode.GreyLevelEditing:
                    return new LinearLineEditorServices(ImageEnergyProfile, grayLevelValueIndices, LogicallyCombineWithPreviousEnergyValues);

                default:
                    return null;
            }
        }
    }
}
