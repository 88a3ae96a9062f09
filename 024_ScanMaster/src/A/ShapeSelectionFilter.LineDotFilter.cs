/*
 * Turns a ShapeSelectionVM's chosen property, operator and entered number into a lazy filter over
 * a list of shapes. M draws its predicates from DotPositionPredicates and N from
 * BarcodePredicates. Each method makes a fresh predicate object and loads it with the shape type,
 * the owning filter and the entered value, then walks a fixed chain of key comparisons to pick one
 * of that object's methods and hand it to Enumerable.Where. The alternate flag only decides which
 * half of the chain is searched, and both halves test the same property and operator keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ixtador.Framework.Shapes;
using ScanMaster.CadForms;

#nullable disable
namespace A;

internal partial class ShapeSelectionFilter
{
  /// <summary>
  /// Picks one predicate on DotPositionPredicates by the selection's property key, operator key and the alternate
  /// flag, then filters the shapes with it. Only two property keys are handled here, each with the
  /// same five operator keys, in a plain and an alternate variant, giving the twenty predicates A
  /// to T. The first matching pair returns at once, so the order of the checks only matters if two
  /// keys compare equal.
  /// </summary>
  public IEnumerable<IxtadorShape> M(
    ShapeSelectionVM selection,
    IList<IxtadorShape> shapes,
    IxtadorShapeType shapeType,
    bool alternate)
  {
    // A new predicates object per call means filters returned from separate calls never share the
    // fields set below, so an earlier result keeps its own shape type and value even after M runs
    // again.
    ShapeSelectionFilter.DotPositionPredicates predicates = new ShapeSelectionFilter.DotPositionPredicates();
    // The shape type is stored on the object rather than passed in, since Where hands each
    // predicate only one shape; every return comes after these assignments, so no returned filter
    // can run with them unset.
    predicates.eir = shapeType;
    // The delegate holds the predicates object, which holds this instance, so this filter stays
    // reachable for as long as the caller keeps the returned sequence.
    predicates.eit = this;


    #nullable disable
    // This local is never reassigned, so it is just the null that falls out at the end when no
    // pair matches.
    IEnumerable<IxtadorShape> ixtadorShapes = (IEnumerable<IxtadorShape>) null;

    #nullable restore
    // The entered value reaches the predicates only through this field; a null selection throws
    // here, before any key is compared.
    predicates.eis = selection.EnteredFloatValue;
    // Example: with alternate false, the property equal to QOK.A(205466) and the operator equal to
    // QOK.A(213151), the first five blocks fail on the property, blocks six to eight pass it but
    // fail on the operator, and the ninth returns the filter built on I.
    if (!alternate)
    {
      // Each block tests the property before the operator; a matching property with an unmatched
      // operator does not end the search but falls through to the next block.
      if (selection.PropertyName == QOK.A(205447))
      {
        // Where runs the chosen predicate only when the result is enumerated, and again on every
        // enumeration, so shapes added to or removed from the list after this call show up in the
        // result.
        if (selection.SelectedOperatorType == QOK.A(213140))
          return Enumerable.Where<IxtadorShape>((IEnumerable<IxtadorShape>) shapes, new Func<IxtadorShape, bool>(predicates.A));
      }
      if (selection.PropertyName == QOK.A(205447))
      {
        if (selection.SelectedOperatorType == QOK.A(213143))
          return Enumerable.Where<IxtadorShape>((IEnumerable<IxtadorShape>) shapes, new Func<IxtadorShape, bool>(predicates.B));
      }
      if (selection.PropertyName == QOK.A(205447))
      {
        if (selection.SelectedOperatorType == QOK.A(213148))
          return Enumerable.Where<IxtadorShape>((IEnumerable<IxtadorShape>) shapes, new Func<IxtadorShape, bool>(predicates.C));
      }
      if (selection.PropertyName == QOK.A(205447))
      {
        if (selection.SelectedOperatorType == QOK.A(213151))
          return Enumerable.Where<IxtadorShape>((IEnumerable<IxtadorShape>) shapes, new Func<IxtadorShape, bool>(predicates.D));
      }
      if (selection.PropertyName == QOK.A(205447))
      {
        if (selection.SelectedOperatorType == QOK.A(213156))
          return Enumerable.Where<IxtadorShape>((IEnumerable<IxtadorShape>) shapes, new Func<IxtadorShape, bool>(predicates.E));
      }
      // Second property key: the same five operator keys, in the same order, now pick F to J.
      if (selection.PropertyName == QOK.A(205466))
      {
        if (selection.SelectedOperatorType == QOK.A(213140))
          return Enumerable.Where<IxtadorShape>((IEnumerable<IxtadorShape>) shapes, new Func<IxtadorShape, bool>(predicates.F));
      }
      if (selection.PropertyName == QOK.A(205466))
      {
        if (selection.SelectedOperatorType == QOK.A(213143))
          return Enumerable.Where<IxtadorShape>((IEnumerable<IxtadorShape>) shapes, new Func<IxtadorShape, bool>(predicates.G));
      }
      if (selection.PropertyName == QOK.A(205466))
      {
        if (selection.SelectedOperatorType == QOK.A(213148))
          return Enumerable.Where<IxtadorShape>((IEnumerable<IxtadorShape>) shapes, new Func<IxtadorShape, bool>(predicates.H));
      }
      if (selection.PropertyName == QOK.A(205466))
      {
        if (selection.SelectedOperatorType == QOK.A(213151))
          return Enumerable.Where<IxtadorShape>((IEnumerable<IxtadorShape>) shapes, new Func<IxtadorShape, bool>(predicates.I));
      }
      if (selection.PropertyName == QOK.A(205466))
      {
        if (selection.SelectedOperatorType == QOK.A(213156))
          return Enumerable.Where<IxtadorShape>((IEnumerable<IxtadorShape>) shapes, new Func<IxtadorShape, bool>(predicates.J));
      }
    }
    else
    {
      // The alternate half mirrors the plain half block for block, so the same pair picks K
      // instead of A, L instead of B, and so on up to T instead of J.
      if (selection.PropertyName == QOK.A(205447))
      {
        if (selection.SelectedOperatorType == QOK.A(213140))
          return Enumerable.Where<IxtadorShape>((IEnumerable<IxtadorShape>) shapes, new Func<IxtadorShape, bool>(predicates.K));
      }
      if (selection.PropertyName == QOK.A(205447))
      {
        if (selection.SelectedOperatorType == QOK.A(213143))
          return Enumerable.Where<IxtadorShape>((IEnumerable<IxtadorShape>) shapes, new Func<IxtadorShape, bool>(predicates.L));
      }
      if (selection.PropertyName == QOK.A(205447))
      {
        if (selection.SelectedOperatorType == QOK.A(213148))
          return Enumerable.Where<IxtadorShape>((IEnumerable<IxtadorShape>) shapes, new Func<IxtadorShape, bool>(predicates.M));
      }
      if (selection.PropertyName == QOK.A(205447))
      {
        if (selection.SelectedOperatorType == QOK.A(213151))
          return Enumerable.Where<IxtadorShape>((IEnumerable<IxtadorShape>) shapes, new Func<IxtadorShape, bool>(predicates.N));
      }
      if (selection.PropertyName == QOK.A(205447))
      {
        if (selection.SelectedOperatorType == QOK.A(213156))
          return Enumerable.Where<IxtadorShape>((IEnumerable<IxtadorShape>) shapes, new Func<IxtadorShape, bool>(predicates.O));
      }
      // Second property key in the alternate half, giving P to T.
      if (selection.PropertyName == QOK.A(205466))
      {
        if (selection.SelectedOperatorType == QOK.A(213140))
          return Enumerable.Where<IxtadorShape>((IEnumerable<IxtadorShape>) shapes, new Func<IxtadorShape, bool>(predicates.P));
      }
      if (selection.PropertyName == QOK.A(205466))
      {
        if (selection.SelectedOperatorType == QOK.A(213143))
          return Enumerable.Where<IxtadorShape>((IEnumerable<IxtadorShape>) shapes, new Func<IxtadorShape, bool>(predicates.Q));
      }
      if (selection.PropertyName == QOK.A(205466))
      {
        if (selection.SelectedOperatorType == QOK.A(213148))
          return Enumerable.Where<IxtadorShape>((IEnumerable<IxtadorShape>) shapes, new Func<IxtadorShape, bool>(predicates.R));
      }
      if (selection.PropertyName == QOK.A(205466))
      {
        if (selection.SelectedOperatorType == QOK.A(213151))
          return Enumerable.Where<IxtadorShape>((IEnumerable<IxtadorShape>) shapes, new Func<IxtadorShape, bool>(predicates.S));
      }
      if (selection.PropertyName == QOK.A(205466))
      {
        if (selection.SelectedOperatorType == QOK.A(213156))
          return Enumerable.Where<IxtadorShape>((IEnumerable<IxtadorShape>) shapes, new Func<IxtadorShape, bool>(predicates.T));
      }
    }
    // Reached when no block returned, whether the property, the operator or both went unmatched.
    // The caller gets null, not an empty sequence, and shapes is never read, so a null list passes
    // through without error on this path.
    return ixtadorShapes;
  }

  /// <summary>
  /// This works like M, but with the predicates on BarcodePredicates and a third property key. It handles fifteen
  /// plain pairs (A to O) and fifteen alternate pairs (P to Y, then Z and AB to DB). There is no
  /// predicate named AA, so the alternate third-key set starts at Z and continues with AB. When
  /// nothing matches, it returns null, as M does.
  /// </summary>
  public IEnumerable<IxtadorShape> N(
    ShapeSelectionVM selection,
    IList<IxtadorShape> shapes,
    IxtadorShapeType shapeType,
    bool alternate)
  {
    // Same set-up as M, with eiu, eiw and eiv taking the places of eir, eit and eis; all three are
    // set before the first return.
    ShapeSelectionFilter.BarcodePredicates predicates = new ShapeSelectionFilter.BarcodePredicates();
    predicates.eiu = shapeType;
    predicates.eiw = this;


    #nullable disable
    IEnumerable<IxtadorShape> ixtadorShapes = (IEnumerable<IxtadorShape>) null;

    #nullable restore
    // The entered value is assigned after the local is declared but before any comparison, so
    // every predicate this method can return sees it.
    predicates.eiv = selection.EnteredFloatValue;
    if (!alternate)
    {
      // The first two property keys pick A to J in the same order as M, but these are
      // BarcodePredicates methods, so an identical selection yields a predicate from a different
      // type.
      if (selection.PropertyName == QOK.A(205447))
      {
        if (selection.SelectedOperatorType == QOK.A(213140))
          return Enumerable.Where<IxtadorShape>((IEnumerable<IxtadorShape>) shapes, new Func<IxtadorShape, bool>(predicates.A));
      }
      if (selection.PropertyName == QOK.A(205447))
      {
        if (selection.SelectedOperatorType == QOK.A(213143))
          return Enumerable.Where<IxtadorShape>((IEnumerable<IxtadorShape>) shapes, new Func<IxtadorShape, bool>(predicates.B));
      }
      if (selection.PropertyName == QOK.A(205447))
      {
        if (selection.SelectedOperatorType == QOK.A(213148))
          return Enumerable.Where<IxtadorShape>((IEnumerable<IxtadorShape>) shapes, new Func<IxtadorShape, bool>(predicates.C));
      }
      if (selection.PropertyName == QOK.A(205447))
      {
        if (selection.SelectedOperatorType == QOK.A(213151))
          return Enumerable.Where<IxtadorShape>((IEnumerable<IxtadorShape>) shapes, new Func<IxtadorShape, bool>(predicates.D));
      }
      if (selection.PropertyName == QOK.A(205447))
      {
        if (selection.SelectedOperatorType == QOK.A(213156))
          return Enumerable.Where<IxtadorShape>((IEnumerable<IxtadorShape>) shapes, new Func<IxtadorShape, bool>(predicates.E));
      }
      if (selection.PropertyName == QOK.A(205466))
      {
        if (selection.SelectedOperatorType == QOK.A(213140))
          return Enumerable.Where<IxtadorShape>((IEnumerable<IxtadorShape>) shapes, new Func<IxtadorShape, bool>(predicates.F));
      }
      if (selection.PropertyName == QOK.A(205466))
      {
        if (selection.SelectedOperatorType == QOK.A(213143))
          return Enumerable.Where<IxtadorShape>((IEnumerable<IxtadorShape>) shapes, new Func<IxtadorShape, bool>(predicates.G));
      }
      if (selection.PropertyName == QOK.A(205466))
      {
        if (selection.SelectedOperatorType == QOK.A(213148))
          return Enumerable.Where<IxtadorShape>((IEnumerable<IxtadorShape>) shapes, new Func<IxtadorShape, bool>(predicates.H));
      }
      if (selection.PropertyName == QOK.A(205466))
      {
        if (selection.SelectedOperatorType == QOK.A(213151))
          return Enumerable.Where<IxtadorShape>((IEnumerable<IxtadorShape>) shapes, new Func<IxtadorShape, bool>(predicates.I));
      }
      if (selection.PropertyName == QOK.A(205466))
      {
        if (selection.SelectedOperatorType == QOK.A(213156))
          return Enumerable.Where<IxtadorShape>((IEnumerable<IxtadorShape>) shapes, new Func<IxtadorShape, bool>(predicates.J));
      }
      // Third property key, checked only here: with the five operators it picks K to O. The same
      // selection passed to M finds no block and gets null.
      if (selection.PropertyName == QOK.A(195909))
      {
        if (selection.SelectedOperatorType == QOK.A(213140))
          return Enumerable.Where<IxtadorShape>((IEnumerable<IxtadorShape>) shapes, new Func<IxtadorShape, bool>(predicates.K));
      }
      if (selection.PropertyName == QOK.A(195909))
      {
        if (selection.SelectedOperatorType == QOK.A(213143))
          return Enumerable.Where<IxtadorShape>((IEnumerable<IxtadorShape>) shapes, new Func<IxtadorShape, bool>(predicates.L));
      }
      if (selection.PropertyName == QOK.A(195909))
      {
        if (selection.SelectedOperatorType == QOK.A(213148))
          return Enumerable.Where<IxtadorShape>((IEnumerable<IxtadorShape>) shapes, new Func<IxtadorShape, bool>(predicates.M));
      }
      if (selection.PropertyName == QOK.A(195909))
      {
        if (selection.SelectedOperatorType == QOK.A(213151))
          return Enumerable.Where<IxtadorShape>((IEnumerable<IxtadorShape>) shapes, new Func<IxtadorShape, bool>(predicates.N));
      }
      if (selection.PropertyName == QOK.A(195909))
      {
        if (selection.SelectedOperatorType == QOK.A(213156))
          return Enumerable.Where<IxtadorShape>((IEnumerable<IxtadorShape>) shapes, new Func<IxtadorShape, bool>(predicates.O));
      }
    }
    else
    {
      // Alternate half: the first key picks P to T, the second U to Y, the third Z and AB to DB.
      // Example: alternate true, property QOK.A(195909) and operator QOK.A(213148) fail the ten
      // blocks of the first two keys, then the Z and AB blocks on the operator, and return the
      // filter on BB.
      if (selection.PropertyName == QOK.A(205447))
      {
        if (selection.SelectedOperatorType == QOK.A(213140))
          return Enumerable.Where<IxtadorShape>((IEnumerable<IxtadorShape>) shapes, new Func<IxtadorShape, bool>(predicates.P));
      }
      if (selection.PropertyName == QOK.A(205447))
      {
        if (selection.SelectedOperatorType == QOK.A(213143))
          return Enumerable.Where<IxtadorShape>((IEnumerable<IxtadorShape>) shapes, new Func<IxtadorShape, bool>(predicates.Q));
      }
      if (selection.PropertyName == QOK.A(205447))
      {
        if (selection.SelectedOperatorType == QOK.A(213148))
          return Enumerable.Where<IxtadorShape>((IEnumerable<IxtadorShape>) shapes, new Func<IxtadorShape, bool>(predicates.R));
      }
      if (selection.PropertyName == QOK.A(205447))
      {
        if (selection.SelectedOperatorType == QOK.A(213151))
          return Enumerable.Where<IxtadorShape>((IEnumerable<IxtadorShape>) shapes, new Func<IxtadorShape, bool>(predicates.S));
      }
      if (selection.PropertyName == QOK.A(205447))
      {
        if (selection.SelectedOperatorType == QOK.A(213156))
          return Enumerable.Where<IxtadorShape>((IEnumerable<IxtadorShape>) shapes, new Func<IxtadorShape, bool>(predicates.T));
      }
      // Second property key in the alternate half, picking U to Y.
      if (selection.PropertyName == QOK.A(205466))
      {
        if (selection.SelectedOperatorType == QOK.A(213140))
          return Enumerable.Where<IxtadorShape>((IEnumerable<IxtadorShape>) shapes, new Func<IxtadorShape, bool>(predicates.U));
      }
      if (selection.PropertyName == QOK.A(205466))
      {
        if (selection.SelectedOperatorType == QOK.A(213143))
          return Enumerable.Where<IxtadorShape>((IEnumerable<IxtadorShape>) shapes, new Func<IxtadorShape, bool>(predicates.V));
      }
      if (selection.PropertyName == QOK.A(205466))
      {
        if (selection.SelectedOperatorType == QOK.A(213148))
          return Enumerable.Where<IxtadorShape>((IEnumerable<IxtadorShape>) shapes, new Func<IxtadorShape, bool>(predicates.W));
      }
      if (selection.PropertyName == QOK.A(205466))
      {
        if (selection.SelectedOperatorType == QOK.A(213151))
          return Enumerable.Where<IxtadorShape>((IEnumerable<IxtadorShape>) shapes, new Func<IxtadorShape, bool>(predicates.X));
      }
      if (selection.PropertyName == QOK.A(205466))
      {
        if (selection.SelectedOperatorType == QOK.A(213156))
          return Enumerable.Where<IxtadorShape>((IEnumerable<IxtadorShape>) shapes, new Func<IxtadorShape, bool>(predicates.Y));
      }
      // Third property key in the alternate half; the next name after Z is AB.
      if (selection.PropertyName == QOK.A(195909))
      {
        if (selection.SelectedOperatorType == QOK.A(213140))
          return Enumerable.Where<IxtadorShape>((IEnumerable<IxtadorShape>) shapes, new Func<IxtadorShape, bool>(predicates.Z));
      }
      if (selection.PropertyName == QOK.A(195909))
      {
        if (selection.SelectedOperatorType == QOK.A(213143))
          return Enumerable.Where<IxtadorShape>((IEnumerable<IxtadorShape>) shapes, new Func<IxtadorShape, bool>(predicates.AB));
      }
      if (selection.PropertyName == QOK.A(195909))
      {
        if (selection.SelectedOperatorType == QOK.A(213148))
          return Enumerable.Where<IxtadorShape>((IEnumerable<IxtadorShape>) shapes, new Func<IxtadorShape, bool>(predicates.BB));
      }
      if (selection.PropertyName == QOK.A(195909))
      {
        if (selection.SelectedOperatorType == QOK.A(213151))
          return Enumerable.Where<IxtadorShape>((IEnumerable<IxtadorShape>) shapes, new Func<IxtadorShape, bool>(predicates.CB));
      }
      if (selection.PropertyName == QOK.A(195909))
      {
        if (selection.SelectedOperatorType == QOK.A(213156))
          return Enumerable.Where<IxtadorShape>((IEnumerable<IxtadorShape>) shapes, new Func<IxtadorShape, bool>(predicates.DB));
      }
    }
    // As in M, null here means no block matched; when a block does match, a null shapes list makes
    // Where throw at that return instead.
    return ixtadorShapes;
  }
}
