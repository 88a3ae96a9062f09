/*
 * Filters a list of shapes by one chosen property, comparison operator and entered number, and
 * returns a lazily evaluated sequence. K builds one closure object holding this filter, the shape
 * type and the entered value. It then picks one of that object's fifty predicate methods from
 * three inputs: the selection's property name, its operator, and the alternate flag. The chosen
 * predicate is passed to LINQ Where, so no shape is tested until the caller enumerates the result.
 * Any exception raised inside the selection logic is passed to QPK.D along with every argument and
 * local, then rethrown.
 */
namespace A {
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using Ixtador.Framework.Shapes;
	using ScanMaster.CadForms;

	internal partial class ShapeSelectionFilter {
		/// <summary>
		/// Returns null, not an empty sequence, when the property name or operator matches none of
		/// the keys tested here, so callers must check for null before enumerating. The list is
		/// never copied, so items added to or removed from it before enumeration are seen by the
		/// filter.
		/// </summary>
		public IEnumerable<IxtadorShape> K(ShapeSelectionVM selection,IList<IxtadorShape> shapes,IxtadorShapeType shapeType,bool alternate) {
			// The closure and result are declared before the try so the catch block can pass their
			// current values to QPK.D, even when the failure happens part way through setup.
			BCK closure=default;IEnumerable<IxtadorShape> result=default;try {closure=new BCK();
				closure.eil=this;
				closure.ein = shapeType;
				result = null;
				// The entered value is read once, here, and stored in the closure. Later edits to
				// the selection do not change a filter that has already been returned. A null
				// selection throws at this line, after the closure has been created.
				closure.eim = selection.EnteredFloatValue;
				// The alternate flag switches between two parallel sets of 25 predicates that use
				// the same property and operator keys: A through Y when the flag is false, and Z,
				// AB through XB when it is true.
				if (!alternate) {
					// The five property tests are separate if statements rather than an else-if
					// chain. If more than one of them matched, the last assignment to result would
					// win.
					if (selection.PropertyName == QOK.A(205447))
					{
						// Within one property, the operator tests form an else-if chain, so only
						// the first matching operator key is used. An unmatched operator leaves
						// result unchanged.
						if (selection.SelectedOperatorType == QOK.A(213140))
						{
							// A method group from the shared closure is passed to Where. Each
							// predicate reads the closure's fields only when the sequence is
							// enumerated.
							result = shapes.Where(closure.A);
						}
						else if (selection.SelectedOperatorType == QOK.A(213143))
						{
							result = shapes.Where(closure.B);
						}
						else if (selection.SelectedOperatorType == QOK.A(213148))
						{
							result = shapes.Where(closure.C);
						}
						else if (selection.SelectedOperatorType == QOK.A(213151))
						{
							result = shapes.Where(closure.D);
						}
						else if (selection.SelectedOperatorType == QOK.A(213156))
						{
							result = shapes.Where(closure.E);
						}
					}
					if (selection.PropertyName == QOK.A(205466))
					{
						if (selection.SelectedOperatorType == QOK.A(213140))
						{
							result = shapes.Where(closure.F);
						}
						else if (selection.SelectedOperatorType == QOK.A(213143))
						{
							result = shapes.Where(closure.G);
						}
						else if (selection.SelectedOperatorType == QOK.A(213148))
						{
							result = shapes.Where(closure.H);
						}
						else if (selection.SelectedOperatorType == QOK.A(213151))
						{
							result = shapes.Where(closure.I);
						}
						else if (selection.SelectedOperatorType == QOK.A(213156))
						{
							result = shapes.Where(closure.J);
						}
					}
					if (selection.PropertyName == QOK.A(196471))
					{
						if (selection.SelectedOperatorType == QOK.A(213140))
						{
							result = shapes.Where(closure.K);
						}
						else if (selection.SelectedOperatorType == QOK.A(213143))
						{
							result = shapes.Where(closure.L);
						}
						else if (selection.SelectedOperatorType == QOK.A(213148))
						{
							result = shapes.Where(closure.M);
						}
						else if (selection.SelectedOperatorType == QOK.A(213151))
						{
							result = shapes.Where(closure.N);
						}
						else if (selection.SelectedOperatorType == QOK.A(213156))
						{
							result = shapes.Where(closure.O);
						}
					}
					if (selection.PropertyName == QOK.A(196080))
					{
						if (selection.SelectedOperatorType == QOK.A(213140))
						{
							result = shapes.Where(closure.P);
						}
						else if (selection.SelectedOperatorType == QOK.A(213143))
						{
							result = shapes.Where(closure.Q);
						}
						else if (selection.SelectedOperatorType == QOK.A(213148))
						{
							result = shapes.Where(closure.R);
						}
						else if (selection.SelectedOperatorType == QOK.A(213151))
						{
							result = shapes.Where(closure.S);
						}
						else if (selection.SelectedOperatorType == QOK.A(213156))
						{
							result = shapes.Where(closure.T);
						}
					}
					if (selection.PropertyName == QOK.A(195909))
					{
						if (selection.SelectedOperatorType == QOK.A(213140))
						{
							result = shapes.Where(closure.U);
						}
						else if (selection.SelectedOperatorType == QOK.A(213143))
						{
							result = shapes.Where(closure.V);
						}
						else if (selection.SelectedOperatorType == QOK.A(213148))
						{
							result = shapes.Where(closure.W);
						}
						else if (selection.SelectedOperatorType == QOK.A(213151))
						{
							result = shapes.Where(closure.X);
						}
						else if (selection.SelectedOperatorType == QOK.A(213156))
						{
							result = shapes.Where(closure.Y);
						}
					}
				}
				else
				{
					// This branch repeats the same property and operator keys as the branch above,
					// in the same order, so the two predicate sets line up one for one.
					if (selection.PropertyName == QOK.A(205447))
					{
						if (selection.SelectedOperatorType == QOK.A(213140))
						{
							result = shapes.Where(closure.Z);
						}
						else if (selection.SelectedOperatorType == QOK.A(213143))
						{
							result = shapes.Where(closure.AB);
						}
						else if (selection.SelectedOperatorType == QOK.A(213148))
						{
							result = shapes.Where(closure.BB);
						}
						else if (selection.SelectedOperatorType == QOK.A(213151))
						{
							result = shapes.Where(closure.CB);
						}
						else if (selection.SelectedOperatorType == QOK.A(213156))
						{
							result = shapes.Where(closure.DB);
						}
					}
					if (selection.PropertyName == QOK.A(205466))
					{
						if (selection.SelectedOperatorType == QOK.A(213140))
						{
							result = shapes.Where(closure.EB);
						}
						else if (selection.SelectedOperatorType == QOK.A(213143))
						{
							result = shapes.Where(closure.FB);
						}
						else if (selection.SelectedOperatorType == QOK.A(213148))
						{
							result = shapes.Where(closure.GB);
						}
						else if (selection.SelectedOperatorType == QOK.A(213151))
						{
							result = shapes.Where(closure.HB);
						}
						else if (selection.SelectedOperatorType == QOK.A(213156))
						{
							result = shapes.Where(closure.IB);
						}
					}
					if (selection.PropertyName == QOK.A(196471))
					{
						if (selection.SelectedOperatorType == QOK.A(213140))
						{
							result = shapes.Where(closure.JB);
						}
						else if (selection.SelectedOperatorType == QOK.A(213143))
						{
							result = shapes.Where(closure.KB);
						}
						else if (selection.SelectedOperatorType == QOK.A(213148))
						{
							result = shapes.Where(closure.LB);
						}
						else if (selection.SelectedOperatorType == QOK.A(213151))
						{
							result = shapes.Where(closure.MB);
						}
						else if (selection.SelectedOperatorType == QOK.A(213156))
						{
							result = shapes.Where(closure.NB);
						}
					}
					if (selection.PropertyName == QOK.A(196080))
					{
						if (selection.SelectedOperatorType == QOK.A(213140))
						{
							result = shapes.Where(closure.OB);
						}
						else if (selection.SelectedOperatorType == QOK.A(213143))
						{
							result = shapes.Where(closure.PB);
						}
						else if (selection.SelectedOperatorType == QOK.A(213148))
						{
							result = shapes.Where(closure.QB);
						}
						else if (selection.SelectedOperatorType == QOK.A(213151))
						{
							result = shapes.Where(closure.RB);
						}
						else if (selection.SelectedOperatorType == QOK.A(213156))
						{
							result = shapes.Where(closure.SB);
						}
					}
					if (selection.PropertyName == QOK.A(195909))
					{
						if (selection.SelectedOperatorType == QOK.A(213140))
						{
							result = shapes.Where(closure.TB);
						}
						else if (selection.SelectedOperatorType == QOK.A(213143))
						{
							result = shapes.Where(closure.UB);
						}
						else if (selection.SelectedOperatorType == QOK.A(213148))
						{
							result = shapes.Where(closure.VB);
						}
						else if (selection.SelectedOperatorType == QOK.A(213151))
						{
							result = shapes.Where(closure.WB);
						}
						else if (selection.SelectedOperatorType == QOK.A(213156))
						{
							result = shapes.Where(closure.XB);
						}
					}
				}
				// Exceptions thrown by a predicate occur during enumeration, after this method has
				// returned, so the catch block below never sees them.
				return result; }
			catch (Exception ex) { QPK.D(ex,this,selection  ,shapes  ,shapeType  ,alternate  ,closure,result);throw; }}
	}
}
