/*
 * Builds a deferred LINQ filter over a shape list from a selection view model's property name,
 * operator and entered number. F reads these once and tests the property name and then the
 * operator against keys from QOK.A, with one block per pair. Each matching block assigns a Where
 * query that first tests the shape's Type and then compares one or two numeric members with the
 * entered value. The excludeType flag switches between keeping shapes of the given type and
 * keeping shapes of every other type. Nothing is enumerated here, so the shapes are only tested
 * when the caller iterates the result.
 */
using System;
using Ixtador.Framework.Shapes;
using System.Collections.Generic;
using System.Linq;
using ScanMaster.CadForms;
using ScanMaster.ViewModels;

namespace A
{
    internal partial class ShapeSelectionFilter
    {
        // This function defines the LINQ queries to for different shape types.
        public IEnumerable<IxtadorShape> F(ShapeSelectionVM selection,
            IList<IxtadorShape> shapes,
            IxtadorShapeType shapeType, bool excludeType)
        {
            // Read once into a local so every lambda below captures this value, not the view
            // model. Changing EnteredFloatValue after F returns does not alter a query already
            // built. All comparisons are exact double comparisons, so 2.0 and 2.0000001 are
            // different. A NaN entered value makes every ==, < , > and <= test false and every !=
            // test true.
            double enteredValue = selection.EnteredFloatValue;
            // Stays null unless a property and operator pair below matches. Every block is a plain
            // if rather than else-if, so all of them are evaluated. If more than one block
            // matched, the last assignment would win.
            IEnumerable<IxtadorShape> selectedShapesView = null;
            // Inclusive branch: each query requires x.Type == shapeType before the value test. The
            // else branch has the same property and operator blocks but requires x.Type !=
            // shapeType.
            if (!excludeType)
            {
                // The key from QOK.A(196965) pairs with queries on StartX and StopX. The operator
                // keys used throughout are 213140 (==), 213143 (!=), 213148 (<), 213151 (>) and
                // 213156 (<=). Any other operator value leaves the result unchanged.
                if (selection.PropertyName == QOK.A(196965))
                {
                    // 'X' LINQ Query
                    if (selection.SelectedOperatorType == QOK.A(213140))
                    {
                        // A shape matches when either end equals the entered value. For example,
                        // with StartX 2, StopX 5 and an entered 5, the shape matches because StopX
                        // equals 5, although StartX does not.
                        selectedShapesView = shapes.Where(x => (x.Type == shapeType) && (x.StartX == enteredValue || x.StopX == enteredValue));
                    }
                }
                if (selection.PropertyName == QOK.A(196965))
                {
                    // 'X' LINQ Query
                    if (selection.SelectedOperatorType == QOK.A(213143))
                    {
                        // Either end differing is enough to match. With StartX 5, StopX 7 and an
                        // entered 5, the shape matches because StopX differs. Only a shape with
                        // both StartX and StopX equal to 5 is left out.
                        selectedShapesView = shapes.Where(x => (x.Type == shapeType) && (x.StartX != enteredValue || x.StopX != enteredValue));
                    }
                }
                if (selection.PropertyName == QOK.A(196965))
                {
                    // 'X' LINQ Query
                    if (selection.SelectedOperatorType == QOK.A(213148))
                    {
                        // Either end below the value is enough. With StartX 3, StopX 8 and an
                        // entered 5, the shape matches on StartX alone, so spans that cross the
                        // value are included.
                        selectedShapesView = shapes.Where(x => (x.Type == shapeType) && (x.StartX < enteredValue || x.StopX < enteredValue));
                    }
                }
                if (selection.PropertyName == QOK.A(196965))
                {
                    // 'X' LINQ Query
                    if (selection.SelectedOperatorType == QOK.A(213151))
                    {
                        // Either end above the value is enough. With StartX 3, StopX 8 and an
                        // entered 5, the shape matches on StopX, so the same crossing span is
                        // returned by both < and >.
                        selectedShapesView = shapes.Where(x => (x.Type == shapeType) && (x.StartX > enteredValue || x.StopX > enteredValue));
                    }
                }
                if (selection.PropertyName == QOK.A(196965))
                {
                    // 'X' LINQ Query
                    if (selection.SelectedOperatorType == QOK.A(213156))
                    {
                        // Unlike the < block, a shape whose StartX or StopX equals the value
                        // exactly is kept. With StartX 5, StopX 9 and an entered 5, it matches
                        // here but not under <.
                        selectedShapesView = shapes.Where(x => (x.Type == shapeType) && (x.StartX <= enteredValue || x.StopX <= enteredValue));
                    }
                }
                // The key from QOK.A(196980) pairs with queries on StartY and StopY. The five
                // operator blocks follow the same either-end rule as the StartX group.
                if (selection.PropertyName == QOK.A(196980))
                {
                    // 'Y' LINQ Query
                    if (selection.SelectedOperatorType == QOK.A(213140))
                    {
                        // With StartY 1, StopY 4 and an entered 1, the shape matches on StartY.
                        // StopY is still evaluated only if StartY does not equal the value,
                        // because || short-circuits.
                        selectedShapesView = shapes.Where(x => (x.Type == shapeType) && (x.StartY == enteredValue || x.StopY == enteredValue));
                    }
                }
                if (selection.PropertyName == QOK.A(196980))
                {
                    // 'Y' LINQ Query
                    if (selection.SelectedOperatorType == QOK.A(213143))
                    {
                        // The shape is included unless both StartY and StopY equal the entered
                        // value.
                        selectedShapesView = shapes.Where(x => (x.Type == shapeType) && (x.StartY != enteredValue || x.StopY != enteredValue));
                    }
                }
                if (selection.PropertyName == QOK.A(196980))
                {
                    // 'Y' LINQ Query
                    if (selection.SelectedOperatorType == QOK.A(213148))
                    {
                        // The shape is included when at least one of StartY or StopY lies strictly
                        // below the entered value.
                        selectedShapesView = shapes.Where(x => (x.Type == shapeType) && (x.StartY < enteredValue || x.StopY < enteredValue));
                    }
                }
                if (selection.PropertyName == QOK.A(196980))
                {
                    // 'Y' LINQ Query
                    if (selection.SelectedOperatorType == QOK.A(213151))
                    {
                        // The shape is included when at least one of StartY or StopY lies strictly
                        // above the entered value.
                        selectedShapesView = shapes.Where(x => (x.Type == shapeType) && (x.StartY > enteredValue || x.StopY >enteredValue));
                    }
                }
                if (selection.PropertyName == QOK.A(196980))
                {
                    // 'Y' LINQ Query
                    if (selection.SelectedOperatorType == QOK.A(213156))
                    {
                        // Adds equality to the < test. With StartY 6, StopY 10 and an entered 6,
                        // the shape matches here only.
                        selectedShapesView = shapes.Where(x => (x.Type == shapeType) && (x.StartY <= enteredValue || x.StopY <= enteredValue));
                    }
                }
                // The key from QOK.A(213161) pairs with queries on StartZ and StopZ, again testing
                // both ends with ||.
                if (selection.PropertyName == QOK.A(213161))
                {
                    // 'Z' LINQ Query
                    if (selection.SelectedOperatorType == QOK.A(213140))
                    {
                        // The shape matches when StartZ or StopZ exactly equals the entered value,
                        // subject to the Type test.
                        selectedShapesView = shapes.Where(x => (x.Type == shapeType) && (x.StartZ == enteredValue || x.StopZ == enteredValue));
                    }
                }
                if (selection.PropertyName == QOK.A(213161))
                {
                    // 'Z' LINQ Query
                    if (selection.SelectedOperatorType == QOK.A(213143))
                    {
                        // Excluded only when both StartZ and StopZ equal the value. For example,
                        // with StartZ 0, StopZ 0 and an entered 0, the shape is dropped.
                        selectedShapesView = shapes.Where(x => (x.Type == shapeType) && (x.StartZ != enteredValue || x.StopZ != enteredValue));
                    }
                }
                if (selection.PropertyName == QOK.A(213161))
                {
                    // 'Z' LINQ Query
                    if (selection.SelectedOperatorType == QOK.A(213148))
                    {
                        // With StartZ -2, StopZ 3 and an entered 0, the shape matches because
                        // StartZ is below 0.
                        selectedShapesView = shapes.Where(x => (x.Type == shapeType) && (x.StartZ < enteredValue || x.StopZ < enteredValue));
                    }
                }
                if (selection.PropertyName == QOK.A(213161))
                {
                    // 'Z' LINQ Query
                    if (selection.SelectedOperatorType == QOK.A(213151))
                    {
                        // The same StartZ -2, StopZ 3 shape also matches here for an entered 0,
                        // because StopZ is above it.
                        selectedShapesView = shapes.Where(x => (x.Type == shapeType) && (x.StartZ > enteredValue || x.StopZ > enteredValue));
                    }
                }
                if (selection.PropertyName == QOK.A(213161))
                {
                    // 'Z' LINQ Query
                    if (selection.SelectedOperatorType == QOK.A(213156))
                    {
                        // Inclusive lower test on either end. An entered value equal to StartZ or
                        // StopZ is enough to select the shape.
                        selectedShapesView = shapes.Where(x => (x.Type == shapeType) && (x.StartZ <= enteredValue || x.StopZ <= enteredValue));
                    }
                }
                // The key from QOK.A(213188) pairs with StartTemperature and StopTemperature. Both
                // are compared as doubles with the same entered value as the coordinates.
                if (selection.PropertyName == QOK.A(213188))
                {
                    // 'T' LINQ Query
                    if (selection.SelectedOperatorType == QOK.A(213140))
                    {
                        // The shape matches when StartTemperature or StopTemperature exactly
                        // equals the entered value. Because the test is exact, a computed
                        // temperature off by a rounding error will not match.
                        selectedShapesView = shapes.Where(x => (x.Type == shapeType) && (x.StartTemperature == enteredValue || x.StopTemperature == enteredValue));
                    }
                }
                if (selection.PropertyName == QOK.A(213188))
                {
                    // 'T' LINQ Query
                    if (selection.SelectedOperatorType == QOK.A(213143))
                    {
                        // The shape is included unless both StartTemperature and StopTemperature
                        // equal the entered value.
                        selectedShapesView = shapes.Where(x => (x.Type == shapeType) && (x.StartTemperature != enteredValue || x.StopTemperature != enteredValue));
                    }
                }
                if (selection.PropertyName == QOK.A(213188))
                {
                    // 'T' LINQ Query
                    if (selection.SelectedOperatorType == QOK.A(213148))
                    {
                        // With StartTemperature 20, StopTemperature 30 and an entered 25, the
                        // shape matches because the start is below 25.
                        selectedShapesView = shapes.Where(x => (x.Type == shapeType) && (x.StartTemperature < enteredValue || x.StopTemperature < enteredValue));
                    }
                }
                if (selection.PropertyName == QOK.A(213188))
                {
                    // 'T' LINQ Query
                    if (selection.SelectedOperatorType == QOK.A(213151))
                    {
                        // The same 20 to 30 shape also matches for an entered 25, because the stop
                        // temperature is above it.
                        selectedShapesView = shapes.Where(x => (x.Type == shapeType) && (x.StartTemperature > enteredValue || x.StopTemperature > enteredValue));
                    }
                }
                if (selection.PropertyName == QOK.A(213188))
                {
                    // 'T' LINQ Query
                    if (selection.SelectedOperatorType == QOK.A(213156))
                    {
                        // Either temperature at or below the value selects the shape, so an
                        // entered 20 matches a shape starting at 20.
                        selectedShapesView = shapes.Where(x => (x.Type == shapeType) && (x.StartTemperature <= enteredValue || x.StopTemperature <= enteredValue));
                    }
                }

                // The key from QOK.A(213372) pairs with the single Size member rather than a start
                // and stop pair. The || joins two identical comparisons, so each block here acts
                // as one test of Size.
                if (selection.PropertyName == QOK.A(213372))
                {
                    // 'I' LINQ Query
                    if (selection.SelectedOperatorType == QOK.A(213140))
                    {
                        // A shape matches only when Size exactly equals the entered value.
                        selectedShapesView = shapes.Where(x => (x.Type == shapeType) && (x.Size == enteredValue || x.Size == enteredValue));
                    }
                }
                if (selection.PropertyName == QOK.A(213372))
                {
                    // 'I' LINQ Query
                    if (selection.SelectedOperatorType == QOK.A(213143))
                    {
                        // A shape matches whenever Size differs from the entered value, including
                        // when Size is NaN.
                        selectedShapesView = shapes.Where(x => (x.Type == shapeType) && (x.Size != enteredValue || x.Size != enteredValue));
                    }
                }
                if (selection.PropertyName == QOK.A(213372))
                {
                    // 'I' LINQ Query
                    if (selection.SelectedOperatorType == QOK.A(213148))
                    {
                        // Strict lower test on Size. With Size 4 and an entered 4, the shape is
                        // not selected.
                        selectedShapesView = shapes.Where(x => (x.Type == shapeType) && (x.Size < enteredValue || x.Size < enteredValue));
                    }
                }
                if (selection.PropertyName == QOK.A(213372))
                {
                    // 'I' LINQ Query
                    if (selection.SelectedOperatorType == QOK.A(213151))
                    {
                        // Strict upper test on Size. With Size 4 and an entered 4, the shape is
                        // again not selected.
                        selectedShapesView = shapes.Where(x => (x.Type == shapeType) && (x.Size > enteredValue || x.Size > enteredValue));
                    }
                }
                if (selection.PropertyName == QOK.A(213372))
                {
                    // 'I' LINQ Query
                    if (selection.SelectedOperatorType == QOK.A(213156))
                    {
                        // With Size 4 and an entered 4, the shape is selected here, unlike under <
                        // or >.
                        selectedShapesView = shapes.Where(x => (x.Type == shapeType) && (x.Size <= enteredValue || x.Size <= enteredValue));
                    }
                }

                // Bearing
                if (selection.PropertyName == QOK.A(213399))
                {
                    // 'Bearing' LINQ Query
                    if (selection.SelectedOperatorType == QOK.A(213140))
                    {
                        // The key from QOK.A(213399) pairs with the single Bearing member. Each
                        // operator compares Bearing directly with the entered value, so the value
                        // must be given in the same units and range Bearing holds.
                        selectedShapesView = shapes.Where(x => (x.Type == shapeType) && (x.Bearing == enteredValue || x.Bearing == enteredValue));
                    }
                }
                if (selection.PropertyName == QOK.A(213399))
                {
                    // 'Bearing' LINQ Query
                    if (selection.SelectedOperatorType == QOK.A(213143))
                    {
                        // Every shape of the matching type whose Bearing is not exactly the
                        // entered value is returned.
                        selectedShapesView = shapes.Where(x => (x.Type == shapeType) && (x.Bearing != enteredValue || x.Bearing != enteredValue));
                    }
                }
                if (selection.PropertyName == QOK.A(213399))
                {
                    // 'Bearing' LINQ Query
                    if (selection.SelectedOperatorType == QOK.A(213148))
                    {
                        // Plain numeric comparison with no wrap-around. For example, Bearing 350
                        // is not below an entered 10.
                        selectedShapesView = shapes.Where(x => (x.Type == shapeType) && (x.Bearing < enteredValue || x.Bearing < enteredValue));
                    }
                }
                if (selection.PropertyName == QOK.A(213399))
                {
                    // 'Bearing' LINQ Query
                    if (selection.SelectedOperatorType == QOK.A(213151))
                    {
                        // Bearing 350 is above an entered 10, since the comparison treats Bearing
                        // as an ordinary number.
                        selectedShapesView = shapes.Where(x => (x.Type == shapeType) && (x.Bearing > enteredValue || x.Bearing > enteredValue));
                    }
                }
                if (selection.PropertyName == QOK.A(213399))
                {
                    // 'Bearing' LINQ Query
                    if (selection.SelectedOperatorType == QOK.A(213156))
                    {
                        // Same as the Bearing < block, but a Bearing equal to the entered value is
                        // also kept.
                        selectedShapesView = shapes.Where(x => (x.Type == shapeType) && (x.Bearing <= enteredValue || x.Bearing <= enteredValue));
                    }
                }

                // Beam Power
                if (selection.PropertyName == QOK.A(213430))
                {
                    // 'BeamPower' LINQ Query
                    if (selection.SelectedOperatorType == QOK.A(213140))
                    {
                        // The key from QOK.A(213430) pairs with the single BeamPower member,
                        // compared exactly with the entered value.
                        selectedShapesView = shapes.Where(x => (x.Type == shapeType) && (x.BeamPower == enteredValue || x.BeamPower == enteredValue));
                    }
                }
                if (selection.PropertyName == QOK.A(213430))
                {
                    // 'BeamPower' LINQ Query
                    if (selection.SelectedOperatorType == QOK.A(213143))
                    {
                        // Selects shapes of the type whose BeamPower is not exactly the entered
                        // value.
                        selectedShapesView = shapes.Where(x => (x.Type == shapeType) && (x.BeamPower != enteredValue || x.BeamPower != enteredValue));
                    }
                }
                if (selection.PropertyName == QOK.A(213430))
                {
                    // 'BeamPower' LINQ Query
                    if (selection.SelectedOperatorType == QOK.A(213148))
                    {
                        // Strict test. A BeamPower equal to the entered value is not selected.
                        selectedShapesView = shapes.Where(x => (x.Type == shapeType) && (x.BeamPower < enteredValue || x.BeamPower < enteredValue));
                    }
                }
                if (selection.PropertyName == QOK.A(213430))
                {
                    // 'BeamPower' LINQ Query
                    if (selection.SelectedOperatorType == QOK.A(213151))
                    {
                        // Strict test in the other direction. For example, BeamPower 12 matches an
                        // entered 10.
                        selectedShapesView = shapes.Where(x => (x.Type == shapeType) && (x.BeamPower > enteredValue || x.BeamPower > enteredValue));
                    }
                }
                if (selection.PropertyName == QOK.A(213430))
                {
                    // 'BeamPower' LINQ Query
                    if (selection.SelectedOperatorType == QOK.A(213156))
                    {
                        // Inclusive form of the < block. BeamPower 10 matches an entered 10.
                        selectedShapesView = shapes.Where(x => (x.Type == shapeType) && (x.BeamPower <= enteredValue || x.BeamPower <= enteredValue));
                    }
                }

                // Attitude
                if (selection.PropertyName == QOK.A(213461))
                {
                    // 'Attitude' LINQ Query
                    if (selection.SelectedOperatorType == QOK.A(213140))
                    {
                        // The key from QOK.A(213461) pairs with the single Attitude member, using
                        // the same five operator blocks.
                        selectedShapesView = shapes.Where(x => (x.Type == shapeType) && (x.Attitude == enteredValue || x.Attitude == enteredValue));
                    }
                }
                if (selection.PropertyName == QOK.A(213461))
                {
                    // 'Attitude' LINQ Query
                    if (selection.SelectedOperatorType == QOK.A(213143))
                    {
                        // Selects shapes of the type whose Attitude is not exactly the entered
                        // value.
                        selectedShapesView = shapes.Where(x => (x.Type == shapeType) && (x.Attitude != enteredValue || x.Attitude != enteredValue));
                    }
                }
                if (selection.PropertyName == QOK.A(213461))
                {
                    // 'Attitude' LINQ Query
                    if (selection.SelectedOperatorType == QOK.A(213148))
                    {
                        // Attitude strictly below the entered value selects the shape.
                        selectedShapesView = shapes.Where(x => (x.Type == shapeType) && (x.Attitude < enteredValue || x.Attitude < enteredValue));
                    }
                }
                if (selection.PropertyName == QOK.A(213461))
                {
                    // 'Attitude' LINQ Query
                    if (selection.SelectedOperatorType == QOK.A(213151))
                    {
                        // Attitude strictly above the entered value selects the shape.
                        selectedShapesView = shapes.Where(x => (x.Type == shapeType) && (x.Attitude > enteredValue || x.Attitude > enteredValue));
                    }
                }
                if (selection.PropertyName == QOK.A(213461))
                {
                    // 'Attitude' LINQ Query
                    if (selection.SelectedOperatorType == QOK.A(213156))
                    {
                        // Attitude at or below the entered value selects the shape. This is the
                        // last inclusive block, so if several blocks had matched, its assignment
                        // is the one kept.
                        selectedShapesView = shapes.Where(x => (x.Type == shapeType) && (x.Attitude <= enteredValue || x.Attitude <= enteredValue));
                    }
                }
            }
            else
            {
                // Exclusive branch: the property and operator keys match the inclusive branch one
                // for one. The type test becomes x.Type != shapeType, but the value test is still
                // applied, so this returns shapes of other types that meet the condition, not
                // every shape outside the type.
                if (selection.PropertyName == QOK.A(196965))
                {
                    //NOT X
                    if (selection.SelectedOperatorType == QOK.A(213140))
                    {
                        // With shapeType differing from a shape's Type, and StartX 2, StopX 5 and
                        // an entered 5, the shape matches. A shape of shapeType is never returned
                        // from this branch.
                        selectedShapesView = shapes.Where(x => (x.Type != shapeType) && (x.StartX == enteredValue || x.StopX == enteredValue));
                    }
                }
                if (selection.PropertyName == QOK.A(196965))
                {
                    //NOT X
                    if (selection.SelectedOperatorType == QOK.A(213143))
                    {
                        // A shape of another type is kept unless both StartX and StopX equal the
                        // entered value.
                        selectedShapesView = shapes.Where(x => (x.Type != shapeType) && (x.StartX != enteredValue || x.StopX != enteredValue));
                    }
                }
                if (selection.PropertyName == QOK.A(196965))
                {
                    //NOT X
                    if (selection.SelectedOperatorType == QOK.A(213148))
                    {
                        // A shape of another type is kept when at least one of StartX or StopX is
                        // strictly below the value.
                        selectedShapesView = shapes.Where(x => (x.Type != shapeType) && (x.StartX < enteredValue || x.StopX < enteredValue));
                    }
                }
                if (selection.PropertyName == QOK.A(196965))
                {
                    //NOT X
                    if (selection.SelectedOperatorType == QOK.A(213151))
                    {
                        // A shape of another type is kept when at least one of StartX or StopX is
                        // strictly above the value.
                        selectedShapesView = shapes.Where(x => (x.Type != shapeType) && (x.StartX > enteredValue || x.StopX > enteredValue));
                    }
                }
                if (selection.PropertyName == QOK.A(196965))
                {
                    //NOT X
                    if (selection.SelectedOperatorType == QOK.A(213156))
                    {
                        // Inclusive version of the StartX/StopX < test for shapes of other types.
                        selectedShapesView = shapes.Where(x => (x.Type != shapeType) && (x.StartX <= enteredValue || x.StopX <= enteredValue));
                    }
                }
                // The StartY/StopY group for shapes whose Type is not shapeType, with the same
                // either-end rule.
                if (selection.PropertyName == QOK.A(196980))
                {
                    //NOT Y
                    if (selection.SelectedOperatorType == QOK.A(213140))
                    {
                        // For example, StartY 1, StopY 4 and an entered 4 match on StopY, provided
                        // the Type differs.
                        selectedShapesView = shapes.Where(x => (x.Type != shapeType) && (x.StartY == enteredValue || x.StopY == enteredValue));
                    }
                }
                if (selection.PropertyName == QOK.A(196980))
                {
                    //NOT Y
                    if (selection.SelectedOperatorType == QOK.A(213143))
                    {
                        // Dropped only when both StartY and StopY equal the value or the Type
                        // equals shapeType.
                        selectedShapesView = shapes.Where(x => (x.Type != shapeType) && (x.StartY != enteredValue || x.StopY != enteredValue));
                    }
                }
                if (selection.PropertyName == QOK.A(196980))
                {
                    //NOT Y
                    if (selection.SelectedOperatorType == QOK.A(213148))
                    {
                        // Either StartY or StopY strictly below the value selects a shape of
                        // another type.
                        selectedShapesView = shapes.Where(x => (x.Type != shapeType) && (x.StartY < enteredValue || x.StopY < enteredValue));
                    }
                }
                if (selection.PropertyName == QOK.A(196980))
                {
                    //NOT Y
                    if (selection.SelectedOperatorType == QOK.A(213151))
                    {
                        // Either StartY or StopY strictly above the value selects a shape of
                        // another type.
                        selectedShapesView = shapes.Where(x => (x.Type != shapeType) && (x.StartY > enteredValue || x.StopY > enteredValue));
                    }
                }
                if (selection.PropertyName == QOK.A(196980))
                {
                    //NOT Y
                    if (selection.SelectedOperatorType == QOK.A(213156))
                    {
                        // Either StartY or StopY at or below the value selects a shape of another
                        // type.
                        selectedShapesView = shapes.Where(x => (x.Type != shapeType) && (x.StartY <= enteredValue || x.StopY <= enteredValue));
                    }
                }
                // The StartZ/StopZ group for shapes of other types.
                if (selection.PropertyName == QOK.A(213161))
                {
                    //NOT Z
                    if (selection.SelectedOperatorType == QOK.A(213140))
                    {
                        // Either StartZ or StopZ equal to the value selects a shape of another
                        // type.
                        selectedShapesView = shapes.Where(x => (x.Type != shapeType) && (x.StartZ == enteredValue || x.StopZ == enteredValue));
                    }
                }
                if (selection.PropertyName == QOK.A(213161))
                {
                    //NOT Z
                    if (selection.SelectedOperatorType == QOK.A(213143))
                    {
                        // A shape of another type with StartZ 0, StopZ 0 and an entered 0 is
                        // dropped. Any other shape of another type is kept.
                        selectedShapesView = shapes.Where(x => (x.Type != shapeType) && (x.StartZ != enteredValue || x.StopZ != enteredValue));
                    }
                }
                if (selection.PropertyName == QOK.A(213161))
                {
                    //NOT Z
                    if (selection.SelectedOperatorType == QOK.A(213148))
                    {
                        // Either StartZ or StopZ strictly below the value selects a shape of
                        // another type.
                        selectedShapesView = shapes.Where(x => (x.Type != shapeType) && (x.StartZ < enteredValue || x.StopZ < enteredValue));
                    }
                }
                if (selection.PropertyName == QOK.A(213161))
                {
                    //NOT Z
                    if (selection.SelectedOperatorType == QOK.A(213151))
                    {
                        // Either StartZ or StopZ strictly above the value selects a shape of
                        // another type.
                        selectedShapesView = shapes.Where(x => (x.Type != shapeType) && (x.StartZ > enteredValue || x.StopZ > enteredValue));
                    }
                }
                if (selection.PropertyName == QOK.A(213161))
                {
                    //NOT Z
                    if (selection.SelectedOperatorType == QOK.A(213156))
                    {
                        // Either StartZ or StopZ at or below the value selects a shape of another
                        // type.
                        selectedShapesView = shapes.Where(x => (x.Type != shapeType) && (x.StartZ <= enteredValue || x.StopZ <= enteredValue));
                    }
                }
                // The temperature group for shapes of other types, testing StartTemperature and
                // StopTemperature with ||.
                if (selection.PropertyName == QOK.A(213188))
                {
                    //NOT T
                    if (selection.SelectedOperatorType == QOK.A(213140))
                    {
                        // Either temperature exactly equal to the value selects a shape of another
                        // type.
                        selectedShapesView = shapes.Where(x => (x.Type != shapeType) && (x.StartTemperature == enteredValue || x.StopTemperature == enteredValue));
                    }
                }
                if (selection.PropertyName == QOK.A(213188))
                {
                    //NOT T
                    if (selection.SelectedOperatorType == QOK.A(213143))
                    {
                        // Kept unless both temperatures equal the value.
                        selectedShapesView = shapes.Where(x => (x.Type != shapeType) && (x.StartTemperature != enteredValue || x.StopTemperature != enteredValue));
                    }
                }
                if (selection.PropertyName == QOK.A(213188))
                {
                    //NOT T
                    if (selection.SelectedOperatorType == QOK.A(213148))
                    {
                        // A start of 20 and a stop of 30 match an entered 25 through the start
                        // temperature.
                        selectedShapesView = shapes.Where(x => (x.Type != shapeType) && (x.StartTemperature < enteredValue || x.StopTemperature < enteredValue));
                    }
                }
                if (selection.PropertyName == QOK.A(213188))
                {
                    //NOT T
                    if (selection.SelectedOperatorType == QOK.A(213151))
                    {
                        // The same 20 to 30 shape matches an entered 25 through the stop
                        // temperature.
                        selectedShapesView = shapes.Where(x => (x.Type != shapeType) && (x.StartTemperature > enteredValue || x.StopTemperature > enteredValue));
                    }
                }
                if (selection.PropertyName == QOK.A(213188))
                {
                    //NOT T
                    if (selection.SelectedOperatorType == QOK.A(213156))
                    {
                        // Either temperature at or below the value selects a shape of another
                        // type.
                        selectedShapesView = shapes.Where(x => (x.Type != shapeType) && (x.StartTemperature <= enteredValue || x.StopTemperature <= enteredValue));
                    }
                }

                // Single-member Size tests for shapes of other types. Each doubled comparison acts
                // as one test.
                if (selection.PropertyName == QOK.A(213372))
                {
                    //NOT I
                    if (selection.SelectedOperatorType == QOK.A(213140))
                    {
                        // Size exactly equal to the value selects a shape of another type.
                        selectedShapesView = shapes.Where(x => (x.Type != shapeType) && (x.Size == enteredValue || x.Size == enteredValue));
                    }
                }
                if (selection.PropertyName == QOK.A(213372))
                {
                    //NOT I
                    if (selection.SelectedOperatorType == QOK.A(213143))
                    {
                        // Size different from the value selects a shape of another type.
                        selectedShapesView = shapes.Where(x => (x.Type != shapeType) && (x.Size != enteredValue || x.Size != enteredValue));
                    }
                }
                if (selection.PropertyName == QOK.A(213372))
                {
                    //NOT I
                    if (selection.SelectedOperatorType == QOK.A(213148))
                    {
                        // Size strictly below the value selects a shape of another type.
                        selectedShapesView = shapes.Where(x => (x.Type != shapeType) && (x.Size < enteredValue || x.Size < enteredValue));
                    }
                }
                if (selection.PropertyName == QOK.A(213372))
                {
                    //NOT I
                    if (selection.SelectedOperatorType == QOK.A(213151))
                    {
                        // Size strictly above the value selects a shape of another type.
                        selectedShapesView = shapes.Where(x => (x.Type != shapeType) && (x.Size > enteredValue || x.Size > enteredValue));
                    }
                }
                if (selection.PropertyName == QOK.A(213372))
                {
                    //NOT I
                    if (selection.SelectedOperatorType == QOK.A(213156))
                    {
                        // Size at or below the value selects a shape of another type.
                        selectedShapesView = shapes.Where(x => (x.Type != shapeType) && (x.Size <= enteredValue || x.Size <= enteredValue));
                    }
                }

                // Bearing
                if (selection.PropertyName == QOK.A(213399))
                {
                    //NOT Bearing
                    if (selection.SelectedOperatorType == QOK.A(213140))
                    {
                        // Bearing tests for shapes of other types, compared as plain numbers with
                        // no wrap-around.
                        selectedShapesView = shapes.Where(x => (x.Type != shapeType) && (x.Bearing == enteredValue || x.Bearing == enteredValue));
                    }
                }
                if (selection.PropertyName == QOK.A(213399))
                {
                    //NOT Bearing
                    if (selection.SelectedOperatorType == QOK.A(213143))
                    {
                        // Bearing different from the value selects a shape of another type.
                        selectedShapesView = shapes.Where(x => (x.Type != shapeType) && (x.Bearing != enteredValue || x.Bearing != enteredValue));
                    }
                }
                if (selection.PropertyName == QOK.A(213399))
                {
                    //NOT Bearing
                    if (selection.SelectedOperatorType == QOK.A(213148))
                    {
                        // Bearing strictly below the value selects a shape of another type.
                        selectedShapesView = shapes.Where(x => (x.Type != shapeType) && (x.Bearing < enteredValue || x.Bearing < enteredValue));
                    }
                }
                if (selection.PropertyName == QOK.A(213399))
                {
                    //NOT Bearing
                    if (selection.SelectedOperatorType == QOK.A(213151))
                    {
                        // Bearing strictly above the value selects a shape of another type.
                        selectedShapesView = shapes.Where(x => (x.Type != shapeType) && (x.Bearing > enteredValue || x.Bearing > enteredValue));
                    }
                }
                if (selection.PropertyName == QOK.A(213399))
                {
                    //NOT Bearing
                    if (selection.SelectedOperatorType == QOK.A(213156))
                    {
                        // Bearing at or below the value selects a shape of another type.
                        selectedShapesView = shapes.Where(x => (x.Type != shapeType) && (x.Bearing <= enteredValue || x.Bearing <= enteredValue));
                    }
                }

                // Beam Power
                if (selection.PropertyName == QOK.A(213430))
                {
                    //NOT BeamPower
                    if (selection.SelectedOperatorType == QOK.A(213140))
                    {
                        // BeamPower tests for shapes of other types. This block applies exact
                        // equality.
                        selectedShapesView = shapes.Where(x => (x.Type != shapeType) && (x.BeamPower == enteredValue || x.BeamPower == enteredValue));
                    }
                }
                if (selection.PropertyName == QOK.A(213430))
                {
                    //NOT BeamPower
                    if (selection.SelectedOperatorType == QOK.A(213143))
                    {
                        // BeamPower different from the value selects a shape of another type.
                        selectedShapesView = shapes.Where(x => (x.Type != shapeType) && (x.BeamPower != enteredValue || x.BeamPower != enteredValue));
                    }
                }
                if (selection.PropertyName == QOK.A(213430))
                {
                    //NOT BeamPower
                    if (selection.SelectedOperatorType == QOK.A(213148))
                    {
                        // BeamPower strictly below the value selects a shape of another type.
                        selectedShapesView = shapes.Where(x => (x.Type != shapeType) && (x.BeamPower < enteredValue || x.BeamPower < enteredValue));
                    }
                }
                if (selection.PropertyName == QOK.A(213430))
                {
                    //NOT BeamPower
                    if (selection.SelectedOperatorType == QOK.A(213151))
                    {
                        // BeamPower strictly above the value selects a shape of another type.
                        selectedShapesView = shapes.Where(x => (x.Type != shapeType) && (x.BeamPower > enteredValue || x.BeamPower > enteredValue));
                    }
                }
                if (selection.PropertyName == QOK.A(213430))
                {
                    //NOT BeamPower
                    if (selection.SelectedOperatorType == QOK.A(213156))
                    {
                        // BeamPower at or below the value selects a shape of another type.
                        selectedShapesView = shapes.Where(x => (x.Type != shapeType) && (x.BeamPower <= enteredValue || x.BeamPower <= enteredValue));
                    }
                }

                // Attitude
                if (selection.PropertyName == QOK.A(213461))
                {
                    //NOT Attitude
                    if (selection.SelectedOperatorType == QOK.A(213140))
                    {
                        // Attitude tests for shapes of other types. This block applies exact
                        // equality.
                        selectedShapesView = shapes.Where(x => (x.Type != shapeType) && (x.Attitude == enteredValue || x.Attitude == enteredValue));
                    }
                }
                if (selection.PropertyName == QOK.A(213461))
                {
                    //NOT Attitude
                    if (selection.SelectedOperatorType == QOK.A(213143))
                    {
                        // Attitude different from the value selects a shape of another type.
                        selectedShapesView = shapes.Where(x => (x.Type != shapeType) && (x.Attitude != enteredValue || x.Attitude != enteredValue));
                    }
                }
                if (selection.PropertyName == QOK.A(213461))
                {
                    //NOT Attitude
                    if (selection.SelectedOperatorType == QOK.A(213148))
                    {
                        // Attitude strictly below the value selects a shape of another type.
                        selectedShapesView = shapes.Where(x => (x.Type != shapeType) && (x.Attitude < enteredValue || x.Attitude < enteredValue));
                    }
                }
                if (selection.PropertyName == QOK.A(213461))
                {
                    //NOT Attitude
                    if (selection.SelectedOperatorType == QOK.A(213151))
                    {
                        // Attitude strictly above the value selects a shape of another type.
                        selectedShapesView = shapes.Where(x => (x.Type != shapeType) && (x.Attitude > enteredValue || x.Attitude > enteredValue));
                    }
                }
                if (selection.PropertyName == QOK.A(213461))
                {
                    //NOT attitude
                    if (selection.SelectedOperatorType == QOK.A(213156))
                    {
                        // Attitude at or below the value selects a shape of another type. This is
                        // the last block of the exclusive branch.
                        selectedShapesView = shapes.Where(x => (x.Type != shapeType) && (x.Attitude <= enteredValue || x.Attitude <= enteredValue));
                    }
                }
            }
            // Returns null when no property and operator pair matched, for example an operator key
            // outside the five listed, so callers must check for null before enumerating.
            // Otherwise it returns a deferred query: the predicates run only on enumeration and
            // see the shapes list as it is at that moment, and enumerating twice runs them twice.
            return selectedShapesView;
        }
    }
}
