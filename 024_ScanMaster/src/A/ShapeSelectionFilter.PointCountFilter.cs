/*
 * Selects, from a list of shapes, those of one shape type whose chosen property passes a
 * comparison against a value held by a ShapeSelectionVM. Each method reads PropertyName to pick
 * the property and, where it applies, SelectedOperatorType to pick the comparison. It then returns
 * a lazy Where query over the list. The useOriginalShape flag switches every comparison from the
 * shape's own values to those of shape.ToDraw.OriginalShape. When the property and operator pair
 * matches no branch, the methods return null, not an empty sequence.
 */
using Ixtador.Framework.Shapes;
using System;
using System.Linq;
using ScanMaster.CadForms;

namespace A;

internal partial class ShapeSelectionFilter
{
	/// <summary>
	/// Filters on X, Y, W or H. The pair of PropertyName and SelectedOperatorType is tested against
	/// QOK.A results in a fixed chain, and the first match builds the query. Under QOK.A(195909),
	/// operators 213140, 213143, 213148, 213151 and 213156 compare X with rounded equality, &lt;,
	/// &gt;, &lt;= and &gt;=. Operators 213488, 213523 and 213556 compare Y. W uses 196471 and H
	/// uses 196080, each with the same five X operators.
	/// </summary>
	public System.Collections.Generic.IEnumerable<IxtadorShape> G(ShapeSelectionVM selection, System.Collections.Generic.IList<IxtadorShape> source, IxtadorShapeType shapeType, bool useOriginalShape)
	{
		// Stays null if no branch below matches, and that null is what the caller receives.
		System.Collections.Generic.IEnumerable<IxtadorShape> shapes = null;
		// Read once into a local that every lambda captures, so later edits to the view model do
		// not change a query that is already built.
		double floatValue = selection.EnteredFloatValue;

		// False reads each shape's own coordinates and size. True reads them from
		// ToDraw.OriginalShape in the else-if chain after this block.
		if (!useOriginalShape)
		{
			// Each predicate tests ShapeType first, and && short-circuits, so shapes of other
			// types are skipped without reading the compared property.
			if (selection.PropertyName == QOK.A(195909) && selection.SelectedOperatorType == QOK.A(213140))
			{
				// Equality compares both sides after Math.Round, which rounds halves to even. X =
				// 2.5 and a value of 2.4 both give 2 and match, while X = 3.5 gives 4 and fails
				// against 3.4. The ordering operators compare unrounded values.
				shapes = source.Where((IxtadorShape shape) => shape.ShapeType == shapeType && Math.Round(shape.X) == Math.Round(floatValue));
			}
			else if (selection.PropertyName == QOK.A(195909) && selection.SelectedOperatorType == QOK.A(213143))
			{
				// Where is deferred: the predicate runs only when the result is enumerated, so it
				// sees the list as it is then, not as it was at this call.
				shapes = source.Where((IxtadorShape shape) => shape.ShapeType == shapeType && shape.X < floatValue);
			}
			else if (selection.PropertyName == QOK.A(195909) && selection.SelectedOperatorType == QOK.A(213148))
			{
				shapes = source.Where((IxtadorShape shape) => shape.ShapeType == shapeType && shape.X > floatValue);
			}
			else if (selection.PropertyName == QOK.A(195909) && selection.SelectedOperatorType == QOK.A(213151))
			{
				shapes = source.Where((IxtadorShape shape) => shape.ShapeType == shapeType && shape.X <= floatValue);
			}
			else if (selection.PropertyName == QOK.A(195909) && selection.SelectedOperatorType == QOK.A(213156))
			{
				shapes = source.Where((IxtadorShape shape) => shape.ShapeType == shapeType && shape.X >= floatValue);
			}
			else if (selection.PropertyName == QOK.A(195909) && selection.SelectedOperatorType == QOK.A(213488))
			{
				// Y is reached through the same property key as X and is told apart only by these
				// three operator keys. Only rounded equality, less-than and greater-than exist for
				// Y.
				shapes = source.Where((IxtadorShape shape) => shape.ShapeType == shapeType && Math.Round(shape.Y) == Math.Round(floatValue));
			}
			else if (selection.PropertyName == QOK.A(195909) && selection.SelectedOperatorType == QOK.A(213523))
			{
				shapes = source.Where((IxtadorShape shape) => shape.ShapeType == shapeType && shape.Y < floatValue);
			}
			else if (selection.PropertyName == QOK.A(195909) && selection.SelectedOperatorType == QOK.A(213556))
			{
				shapes = source.Where((IxtadorShape shape) => shape.ShapeType == shapeType && shape.Y > floatValue);
			}
			else if (selection.PropertyName == QOK.A(196471) && selection.SelectedOperatorType == QOK.A(213140))
			{
				// The width and height branches mirror the X set: rounded equality plus the strict
				// and inclusive orderings.
				shapes = source.Where((IxtadorShape shape) => shape.ShapeType == shapeType && Math.Round(shape.W) == Math.Round(floatValue));
			}
			else if (selection.PropertyName == QOK.A(196471) && selection.SelectedOperatorType == QOK.A(213143))
			{
				shapes = source.Where((IxtadorShape shape) => shape.ShapeType == shapeType && shape.W < floatValue);
			}
			else if (selection.PropertyName == QOK.A(196471) && selection.SelectedOperatorType == QOK.A(213148))
			{
				shapes = source.Where((IxtadorShape shape) => shape.ShapeType == shapeType && shape.W > floatValue);
			}
			else if (selection.PropertyName == QOK.A(196471) && selection.SelectedOperatorType == QOK.A(213151))
			{
				shapes = source.Where((IxtadorShape shape) => shape.ShapeType == shapeType && shape.W <= floatValue);
			}
			else if (selection.PropertyName == QOK.A(196471) && selection.SelectedOperatorType == QOK.A(213156))
			{
				shapes = source.Where((IxtadorShape shape) => shape.ShapeType == shapeType && shape.W >= floatValue);
			}
			else if (selection.PropertyName == QOK.A(196080) && selection.SelectedOperatorType == QOK.A(213140))
			{
				shapes = source.Where((IxtadorShape shape) => shape.ShapeType == shapeType && Math.Round(shape.H) == Math.Round(floatValue));
			}
			else if (selection.PropertyName == QOK.A(196080) && selection.SelectedOperatorType == QOK.A(213143))
			{
				shapes = source.Where((IxtadorShape shape) => shape.ShapeType == shapeType && shape.H < floatValue);
			}
			else if (selection.PropertyName == QOK.A(196080) && selection.SelectedOperatorType == QOK.A(213148))
			{
				shapes = source.Where((IxtadorShape shape) => shape.ShapeType == shapeType && shape.H > floatValue);
			}
			else if (selection.PropertyName == QOK.A(196080) && selection.SelectedOperatorType == QOK.A(213151))
			{
				shapes = source.Where((IxtadorShape shape) => shape.ShapeType == shapeType && shape.H <= floatValue);
			}
			else if (selection.PropertyName == QOK.A(196080) && selection.SelectedOperatorType == QOK.A(213156))
			{
				shapes = source.Where((IxtadorShape shape) => shape.ShapeType == shapeType && shape.H >= floatValue);
			}
		}
		else if (selection.PropertyName == QOK.A(195909) && selection.SelectedOperatorType == QOK.A(213140))
		{
			// These are the same comparisons, made on the original shape. ToDraw and OriginalShape
			// use null-forgiving operators, so both must be non-null for every shape of the
			// matching type, or enumeration throws NullReferenceException. Shapes of other types
			// are never dereferenced.
			shapes = source.Where((IxtadorShape shape) => shape.ShapeType == shapeType && Math.Round(shape.ToDraw!.OriginalShape!.X) == Math.Round(floatValue));
		}
		else if (selection.PropertyName == QOK.A(195909) && selection.SelectedOperatorType == QOK.A(213143))
		{
			shapes = source.Where((IxtadorShape shape) => shape.ShapeType == shapeType && shape.ToDraw!.OriginalShape!.X < floatValue);
		}
		else if (selection.PropertyName == QOK.A(195909) && selection.SelectedOperatorType == QOK.A(213148))
		{
			shapes = source.Where((IxtadorShape shape) => shape.ShapeType == shapeType && shape.ToDraw!.OriginalShape!.X > floatValue);
		}
		else if (selection.PropertyName == QOK.A(195909) && selection.SelectedOperatorType == QOK.A(213151))
		{
			shapes = source.Where((IxtadorShape shape) => shape.ShapeType == shapeType && shape.ToDraw!.OriginalShape!.X <= floatValue);
		}
		else if (selection.PropertyName == QOK.A(195909) && selection.SelectedOperatorType == QOK.A(213156))
		{
			shapes = source.Where((IxtadorShape shape) => shape.ShapeType == shapeType && shape.ToDraw!.OriginalShape!.X >= floatValue);
		}
		else if (selection.PropertyName == QOK.A(195909) && selection.SelectedOperatorType == QOK.A(213488))
		{
			// Y again shares the X property key, with the same three operator keys as in the block
			// that reads each shape's own values.
			shapes = source.Where((IxtadorShape shape) => shape.ShapeType == shapeType && Math.Round(shape.ToDraw!.OriginalShape!.Y) == Math.Round(floatValue));
		}
		else if (selection.PropertyName == QOK.A(195909) && selection.SelectedOperatorType == QOK.A(213523))
		{
			shapes = source.Where((IxtadorShape shape) => shape.ShapeType == shapeType && shape.ToDraw!.OriginalShape!.Y < floatValue);
		}
		else if (selection.PropertyName == QOK.A(195909) && selection.SelectedOperatorType == QOK.A(213556))
		{
			shapes = source.Where((IxtadorShape shape) => shape.ShapeType == shapeType && shape.ToDraw!.OriginalShape!.Y > floatValue);
		}
		else if (selection.PropertyName == QOK.A(196471) && selection.SelectedOperatorType == QOK.A(213140))
		{
			shapes = source.Where((IxtadorShape shape) => shape.ShapeType == shapeType && Math.Round(shape.ToDraw!.OriginalShape!.W) == Math.Round(floatValue));
		}
		else if (selection.PropertyName == QOK.A(196471) && selection.SelectedOperatorType == QOK.A(213143))
		{
			shapes = source.Where((IxtadorShape shape) => shape.ShapeType == shapeType && shape.ToDraw!.OriginalShape!.W < floatValue);
		}
		else if (selection.PropertyName == QOK.A(196471) && selection.SelectedOperatorType == QOK.A(213148))
		{
			shapes = source.Where((IxtadorShape shape) => shape.ShapeType == shapeType && shape.ToDraw!.OriginalShape!.W > floatValue);
		}
		else if (selection.PropertyName == QOK.A(196471) && selection.SelectedOperatorType == QOK.A(213151))
		{
			shapes = source.Where((IxtadorShape shape) => shape.ShapeType == shapeType && shape.ToDraw!.OriginalShape!.W <= floatValue);
		}
		else if (selection.PropertyName == QOK.A(196471) && selection.SelectedOperatorType == QOK.A(213156))
		{
			shapes = source.Where((IxtadorShape shape) => shape.ShapeType == shapeType && shape.ToDraw!.OriginalShape!.W >= floatValue);
		}
		else if (selection.PropertyName == QOK.A(196080) && selection.SelectedOperatorType == QOK.A(213140))
		{
			shapes = source.Where((IxtadorShape shape) => shape.ShapeType == shapeType && Math.Round(shape.ToDraw!.OriginalShape!.H) == Math.Round(floatValue));
		}
		else if (selection.PropertyName == QOK.A(196080) && selection.SelectedOperatorType == QOK.A(213143))
		{
			shapes = source.Where((IxtadorShape shape) => shape.ShapeType == shapeType && shape.ToDraw!.OriginalShape!.H < floatValue);
		}
		else if (selection.PropertyName == QOK.A(196080) && selection.SelectedOperatorType == QOK.A(213148))
		{
			shapes = source.Where((IxtadorShape shape) => shape.ShapeType == shapeType && shape.ToDraw!.OriginalShape!.H > floatValue);
		}
		else if (selection.PropertyName == QOK.A(196080) && selection.SelectedOperatorType == QOK.A(213151))
		{
			shapes = source.Where((IxtadorShape shape) => shape.ShapeType == shapeType && shape.ToDraw!.OriginalShape!.H <= floatValue);
		}
		else if (selection.PropertyName == QOK.A(196080) && selection.SelectedOperatorType == QOK.A(213156))
		{
			shapes = source.Where((IxtadorShape shape) => shape.ShapeType == shapeType && shape.ToDraw!.OriginalShape!.H >= floatValue);
		}
		// May be null, so callers must check before enumerating; a null sequence fails under
		// foreach or any LINQ call.
		return shapes;
	}

	/// <summary>
	/// Filters on IsNegative. Only PropertyName equal to QOK.A(213569) is handled, and any other
	/// property returns null. SelectedOperatorType is ignored, so the match is always plain
	/// equality with the selected boolean.
	/// </summary>
	public System.Collections.Generic.IEnumerable<IxtadorShape> H(ShapeSelectionVM selection, System.Collections.Generic.IList<IxtadorShape> source, IxtadorShapeType shapeType, bool useOriginalShape)
	{
		System.Collections.Generic.IEnumerable<IxtadorShape> shapes = null;
		if (selection.PropertyName == QOK.A(213569))
		{
			// Converted eagerly at the call, so a value Convert.ToBoolean cannot read fails here,
			// not during enumeration.
			bool boolValue = Convert.ToBoolean(selection.SelectedBoolTypeString);
			if (!useOriginalShape)
			{
				shapes = source.Where((IxtadorShape shape) => shape.ShapeType == shapeType && shape.IsNegative == boolValue);
			}
			else
			{
				// Requires non-null ToDraw and OriginalShape on every shape of the requested type,
				// as in G.
				shapes = source.Where((IxtadorShape shape) => shape.ShapeType == shapeType && shape.ToDraw!.OriginalShape!.IsNegative == boolValue);
			}
		}
		return shapes;
	}

	/// <summary>
	/// Filters on IsFlipped or PointCount. The IsFlipped key, QOK.A(213569), is the same one H uses
	/// for IsNegative, so the flag tested depends on whether the caller invokes H or I.
	/// </summary>
	public System.Collections.Generic.IEnumerable<IxtadorShape> I(ShapeSelectionVM selection, System.Collections.Generic.IList<IxtadorShape> source, IxtadorShapeType shapeType, bool useOriginalShape)
	{
		System.Collections.Generic.IEnumerable<IxtadorShape> shapes = null;
		if (selection.PropertyName == QOK.A(213569))
		{
			bool boolValue = Convert.ToBoolean(selection.SelectedBoolTypeString);
			if (!useOriginalShape)
			{
				shapes = source.Where((IxtadorShape shape) => shape.ShapeType == shapeType && shape.IsFlipped == boolValue);
			}
			else
			{
				shapes = source.Where((IxtadorShape shape) => shape.ShapeType == shapeType && shape.ToDraw!.OriginalShape!.IsFlipped == boolValue);
			}
		}
		else if (selection.PropertyName == QOK.A(213582))
		{
			// PointCount uses the five operator keys of G's X comparisons, but equality here is
			// exact integer equality with no rounding. With intValue 4, key 213151 keeps shapes
			// with 4 or fewer points, and key 213148 keeps shapes with 5 or more.
			int intValue = Convert.ToInt32(selection.EnteredIntValue);
			if (!useOriginalShape)
			{
				if (selection.SelectedOperatorType == QOK.A(213140))
				{
					// Each shape's own PointCount is compared, and shapes of other types never
					// reach the comparison.
					shapes = source.Where((IxtadorShape shape) => shape.ShapeType == shapeType && shape.PointCount == intValue);
				}
				else if (selection.SelectedOperatorType == QOK.A(213143))
				{
					shapes = source.Where((IxtadorShape shape) => shape.ShapeType == shapeType && shape.PointCount < intValue);
				}
				else if (selection.SelectedOperatorType == QOK.A(213148))
				{
					shapes = source.Where((IxtadorShape shape) => shape.ShapeType == shapeType && shape.PointCount > intValue);
				}
				else if (selection.SelectedOperatorType == QOK.A(213151))
				{
					shapes = source.Where((IxtadorShape shape) => shape.ShapeType == shapeType && shape.PointCount <= intValue);
				}
				else if (selection.SelectedOperatorType == QOK.A(213156))
				{
					shapes = source.Where((IxtadorShape shape) => shape.ShapeType == shapeType && shape.PointCount >= intValue);
				}
			}
			else if (selection.SelectedOperatorType == QOK.A(213140))
			{
				// This is the original-shape variant. An operator key outside the five handled
				// keys leaves the result null, as does any other property key.
				shapes = source.Where((IxtadorShape shape) => shape.ShapeType == shapeType && shape.ToDraw!.OriginalShape!.PointCount == intValue);
			}
			else if (selection.SelectedOperatorType == QOK.A(213143))
			{
				shapes = source.Where((IxtadorShape shape) => shape.ShapeType == shapeType && shape.ToDraw!.OriginalShape!.PointCount < intValue);
			}
			else if (selection.SelectedOperatorType == QOK.A(213148))
			{
				shapes = source.Where((IxtadorShape shape) => shape.ShapeType == shapeType && shape.ToDraw!.OriginalShape!.PointCount > intValue);
			}
			else if (selection.SelectedOperatorType == QOK.A(213151))
			{
				shapes = source.Where((IxtadorShape shape) => shape.ShapeType == shapeType && shape.ToDraw!.OriginalShape!.PointCount <= intValue);
			}
			else if (selection.SelectedOperatorType == QOK.A(213156))
			{
				shapes = source.Where((IxtadorShape shape) => shape.ShapeType == shapeType && shape.ToDraw!.OriginalShape!.PointCount >= intValue);
			}
		}
		// Null when neither property key matched or the operator key was not one of those handled.
		return shapes;
	}
}
