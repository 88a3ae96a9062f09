/*
 * Builds a filter over a list of shapes from the property name and operator text of a selection,
 * and returns the filtered sequence. One helper object is given this instance and the entered
 * float value. One of its methods is then bound as a delegate and passed to Where, chosen by the
 * property/operator pair and by alternateMode, which switches to a second, parallel set of
 * predicates. The query is deferred, so no shape is tested until the caller enumerates the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ixtador.Framework.Shapes;
using ScanMaster.CadForms;
namespace A
{
  internal partial class ShapeSelectionFilter
  {
    /// <summary>
    /// Returns shapes filtered by one of 50 predicates: 5 property names times 5 operator strings,
    /// each in two modes. The lookup uses exact, case-sensitive string equality, so "x location" or
    /// a trailing space matches nothing. If no pair matches, the method returns null, not an empty
    /// sequence. Callers must handle that before enumerating. The shapeType argument is not read
    /// anywhere in this method.
    /// </summary>
    public IEnumerable<IxtadorShape> J(
      ShapeSelectionVM selection,
      IList<IxtadorShape> shapes,
      IxtadorShapeType shapeType,
      bool alternateMode)
    {
      // Every delegate built below is bound to this one object, so each predicate sees the same
      // stored instance and entered value.
      ShapeSelectionFilter.ACK filter = new ShapeSelectionFilter.ACK();
      // Set before any predicate is created. Because Where is lazy, these fields must still hold
      // their values when the caller enumerates, not just when this method runs.
      filter.eij = this;
      // Stays null unless one of the branches below matches the selection exactly.
      IEnumerable<IxtadorShape> source = (IEnumerable<IxtadorShape>) null;
      // Read once, here, so the value is fixed for this filter. A null selection throws
      // NullReferenceException at this line, before any property name is checked.
      filter.eik = selection.EnteredFloatValue;
      // Both arms have the same branch layout and differ only in which predicate each pair binds.
      // For example, "Length" with "Equals" binds O when alternateMode is false and NB when it is
      // true.
      if (!alternateMode)
      {
        // Each property name starts its own if chain rather than continuing the previous one. Only
        // one name can equal PropertyName, so at most one chain assigns source, and the order of
        // the chains does not change the result.
        if (selection.PropertyName == "X Location" && selection.SelectedOperatorType == "Greater Than")
        {
          // Where is only called on a matching branch, so a null shapes list throws
          // ArgumentNullException only when some pair matches; otherwise null is returned without
          // touching it.
          source = shapes.Where<IxtadorShape>(new Func<IxtadorShape, bool>(filter.A));
        }
        else if (selection.PropertyName == "X Location" && selection.SelectedOperatorType == "Less Than")
        {
          source = shapes.Where<IxtadorShape>(new Func<IxtadorShape, bool>(filter.B));
        }
        else if (selection.PropertyName == "X Location" && selection.SelectedOperatorType == "Not Includes")
        {
          source = shapes.Where<IxtadorShape>(new Func<IxtadorShape, bool>(filter.C));
        }
        else if (selection.PropertyName == "X Location" && selection.SelectedOperatorType == "Includes")
        {
          source = shapes.Where<IxtadorShape>(new Func<IxtadorShape, bool>(filter.D));
        }
        else if (selection.PropertyName == "X Location" && selection.SelectedOperatorType == "Equals")
        {
          source = shapes.Where<IxtadorShape>(new Func<IxtadorShape, bool>(filter.E));
        }
        // Y Location pairs. If none of the five operator strings matches, source keeps whatever an
        // earlier chain left, which is null for this property name.
        if (selection.PropertyName == "Y Location" && selection.SelectedOperatorType == "Greater Than")
        {
          source = shapes.Where<IxtadorShape>(new Func<IxtadorShape, bool>(filter.F));
        }
        else if (selection.PropertyName == "Y Location" && selection.SelectedOperatorType == "Less Than")
        {
          source = shapes.Where<IxtadorShape>(new Func<IxtadorShape, bool>(filter.G));
        }
        else if (selection.PropertyName == "Y Location" && selection.SelectedOperatorType == "Not Includes")
        {
          source = shapes.Where<IxtadorShape>(new Func<IxtadorShape, bool>(filter.H));
        }
        else if (selection.PropertyName == "Y Location" && selection.SelectedOperatorType == "Includes")
        {
          source = shapes.Where<IxtadorShape>(new Func<IxtadorShape, bool>(filter.I));
        }
        else if (selection.PropertyName == "Y Location" && selection.SelectedOperatorType == "Equals")
        {
          source = shapes.Where<IxtadorShape>(new Func<IxtadorShape, bool>(filter.J));
        }
        // Length pairs use the same five operator strings, in the same order, as the location
        // properties.
        if (selection.PropertyName == "Length" && selection.SelectedOperatorType == "Greater Than")
        {
          source = shapes.Where<IxtadorShape>(new Func<IxtadorShape, bool>(filter.K));
        }
        else if (selection.PropertyName == "Length" && selection.SelectedOperatorType == "Less Than")
        {
          source = shapes.Where<IxtadorShape>(new Func<IxtadorShape, bool>(filter.L));
        }
        else if (selection.PropertyName == "Length" && selection.SelectedOperatorType == "Not Includes")
        {
          source = shapes.Where<IxtadorShape>(new Func<IxtadorShape, bool>(filter.M));
        }
        else if (selection.PropertyName == "Length" && selection.SelectedOperatorType == "Includes")
        {
          source = shapes.Where<IxtadorShape>(new Func<IxtadorShape, bool>(filter.N));
        }
        else if (selection.PropertyName == "Length" && selection.SelectedOperatorType == "Equals")
        {
          source = shapes.Where<IxtadorShape>(new Func<IxtadorShape, bool>(filter.O));
        }
        // Shape ID pairs are compared with the same entered float value as the other properties;
        // this method does no separate parsing for them.
        if (selection.PropertyName == "Shape ID" && selection.SelectedOperatorType == "Greater Than")
        {
          source = shapes.Where<IxtadorShape>(new Func<IxtadorShape, bool>(filter.P));
        }
        else if (selection.PropertyName == "Shape ID" && selection.SelectedOperatorType == "Less Than")
        {
          source = shapes.Where<IxtadorShape>(new Func<IxtadorShape, bool>(filter.Q));
        }
        else if (selection.PropertyName == "Shape ID" && selection.SelectedOperatorType == "Not Includes")
        {
          source = shapes.Where<IxtadorShape>(new Func<IxtadorShape, bool>(filter.R));
        }
        else if (selection.PropertyName == "Shape ID" && selection.SelectedOperatorType == "Includes")
        {
          source = shapes.Where<IxtadorShape>(new Func<IxtadorShape, bool>(filter.S));
        }
        else if (selection.PropertyName == "Shape ID" && selection.SelectedOperatorType == "Equals")
        {
          source = shapes.Where<IxtadorShape>(new Func<IxtadorShape, bool>(filter.T));
        }
        // Last chain in the non-alternate arm. An operator outside the five listed, such as an
        // empty string, falls through every chain and leaves source null.
        if (selection.PropertyName == "Shape Start X Location" && selection.SelectedOperatorType == "Greater Than")
        {
          source = shapes.Where<IxtadorShape>(new Func<IxtadorShape, bool>(filter.U));
        }
        else if (selection.PropertyName == "Shape Start X Location" && selection.SelectedOperatorType == "Less Than")
        {
          source = shapes.Where<IxtadorShape>(new Func<IxtadorShape, bool>(filter.V));
        }
        else if (selection.PropertyName == "Shape Start X Location" && selection.SelectedOperatorType == "Not Includes")
        {
          source = shapes.Where<IxtadorShape>(new Func<IxtadorShape, bool>(filter.W));
        }
        else if (selection.PropertyName == "Shape Start X Location" && selection.SelectedOperatorType == "Includes")
        {
          source = shapes.Where<IxtadorShape>(new Func<IxtadorShape, bool>(filter.X));
        }
        else if (selection.PropertyName == "Shape Start X Location" && selection.SelectedOperatorType == "Equals")
          source = shapes.Where<IxtadorShape>(new Func<IxtadorShape, bool>(filter.Y));
      }
      else
      {
        // Alternate mode repeats the same five property chains with predicates Z through XB. For
        // example, "X Location" with "Greater Than" binds Z here instead of A.
        if (selection.PropertyName == "X Location" && selection.SelectedOperatorType == "Greater Than")
        {
          source = shapes.Where<IxtadorShape>(new Func<IxtadorShape, bool>(filter.Z));
        }
        else if (selection.PropertyName == "X Location" && selection.SelectedOperatorType == "Less Than")
        {
          source = shapes.Where<IxtadorShape>(new Func<IxtadorShape, bool>(filter.AB));
        }
        else if (selection.PropertyName == "X Location" && selection.SelectedOperatorType == "Not Includes")
        {
          source = shapes.Where<IxtadorShape>(new Func<IxtadorShape, bool>(filter.BB));
        }
        else if (selection.PropertyName == "X Location" && selection.SelectedOperatorType == "Includes")
        {
          source = shapes.Where<IxtadorShape>(new Func<IxtadorShape, bool>(filter.CB));
        }
        else if (selection.PropertyName == "X Location" && selection.SelectedOperatorType == "Equals")
        {
          source = shapes.Where<IxtadorShape>(new Func<IxtadorShape, bool>(filter.DB));
        }
        // Y Location in alternate mode. As in the other arm, this chain runs even after the X
        // chain has matched, but it cannot assign because PropertyName differs.
        if (selection.PropertyName == "Y Location" && selection.SelectedOperatorType == "Greater Than")
        {
          source = shapes.Where<IxtadorShape>(new Func<IxtadorShape, bool>(filter.EB));
        }
        else if (selection.PropertyName == "Y Location" && selection.SelectedOperatorType == "Less Than")
        {
          source = shapes.Where<IxtadorShape>(new Func<IxtadorShape, bool>(filter.FB));
        }
        else if (selection.PropertyName == "Y Location" && selection.SelectedOperatorType == "Not Includes")
        {
          source = shapes.Where<IxtadorShape>(new Func<IxtadorShape, bool>(filter.GB));
        }
        else if (selection.PropertyName == "Y Location" && selection.SelectedOperatorType == "Includes")
        {
          source = shapes.Where<IxtadorShape>(new Func<IxtadorShape, bool>(filter.HB));
        }
        else if (selection.PropertyName == "Y Location" && selection.SelectedOperatorType == "Equals")
        {
          source = shapes.Where<IxtadorShape>(new Func<IxtadorShape, bool>(filter.IB));
        }
        // Length in alternate mode binds JB through NB, in the operator order Greater Than, Less
        // Than, Not Includes, Includes, Equals.
        if (selection.PropertyName == "Length" && selection.SelectedOperatorType == "Greater Than")
        {
          source = shapes.Where<IxtadorShape>(new Func<IxtadorShape, bool>(filter.JB));
        }
        else if (selection.PropertyName == "Length" && selection.SelectedOperatorType == "Less Than")
        {
          source = shapes.Where<IxtadorShape>(new Func<IxtadorShape, bool>(filter.KB));
        }
        else if (selection.PropertyName == "Length" && selection.SelectedOperatorType == "Not Includes")
        {
          source = shapes.Where<IxtadorShape>(new Func<IxtadorShape, bool>(filter.LB));
        }
        else if (selection.PropertyName == "Length" && selection.SelectedOperatorType == "Includes")
        {
          source = shapes.Where<IxtadorShape>(new Func<IxtadorShape, bool>(filter.MB));
        }
        else if (selection.PropertyName == "Length" && selection.SelectedOperatorType == "Equals")
        {
          source = shapes.Where<IxtadorShape>(new Func<IxtadorShape, bool>(filter.NB));
        }
        // Shape ID in alternate mode binds OB through SB.
        if (selection.PropertyName == "Shape ID" && selection.SelectedOperatorType == "Greater Than")
        {
          source = shapes.Where<IxtadorShape>(new Func<IxtadorShape, bool>(filter.OB));
        }
        else if (selection.PropertyName == "Shape ID" && selection.SelectedOperatorType == "Less Than")
        {
          source = shapes.Where<IxtadorShape>(new Func<IxtadorShape, bool>(filter.PB));
        }
        else if (selection.PropertyName == "Shape ID" && selection.SelectedOperatorType == "Not Includes")
        {
          source = shapes.Where<IxtadorShape>(new Func<IxtadorShape, bool>(filter.QB));
        }
        else if (selection.PropertyName == "Shape ID" && selection.SelectedOperatorType == "Includes")
        {
          source = shapes.Where<IxtadorShape>(new Func<IxtadorShape, bool>(filter.RB));
        }
        else if (selection.PropertyName == "Shape ID" && selection.SelectedOperatorType == "Equals")
        {
          source = shapes.Where<IxtadorShape>(new Func<IxtadorShape, bool>(filter.SB));
        }
        // Shape Start X Location in alternate mode binds TB through XB. This is the last place
        // source can be assigned.
        if (selection.PropertyName == "Shape Start X Location" && selection.SelectedOperatorType == "Greater Than")
        {
          source = shapes.Where<IxtadorShape>(new Func<IxtadorShape, bool>(filter.TB));
        }
        else if (selection.PropertyName == "Shape Start X Location" && selection.SelectedOperatorType == "Less Than")
        {
          source = shapes.Where<IxtadorShape>(new Func<IxtadorShape, bool>(filter.UB));
        }
        else if (selection.PropertyName == "Shape Start X Location" && selection.SelectedOperatorType == "Not Includes")
        {
          source = shapes.Where<IxtadorShape>(new Func<IxtadorShape, bool>(filter.VB));
        }
        else if (selection.PropertyName == "Shape Start X Location" && selection.SelectedOperatorType == "Includes")
        {
          source = shapes.Where<IxtadorShape>(new Func<IxtadorShape, bool>(filter.WB));
        }
        else if (selection.PropertyName == "Shape Start X Location" && selection.SelectedOperatorType == "Equals")
          source = shapes.Where<IxtadorShape>(new Func<IxtadorShape, bool>(filter.XB));
      }
      // Either a deferred Where query over the caller's list or null. Changes made to shapes
      // before enumeration are seen by the query, since it reads the list only when it is
      // iterated.
      return source;
    }
  }
}
