/*
 * Collects polylines into one group, each added through SomeMethod with no check of its own, plus
 * a single-unit extrusion flag; the extrude action adds only closed polylines with more than two
 * vertices, one group per shape or character.
 */
using System.Collections.Generic;
using Ixtador.Forms.Cad;
using Ixtador.Framework.Shapes;
using ScanMasterDesigner.Framework;

namespace ScanMaster.CadForms
{
    internal class PianoPolylines
    {
        private List<IxtadorPolyline> _closedPolylines;
        private bool _extrudeAsSingleUnit;

        public PianoPolylines()
        {
            _closedPolylines = new List<IxtadorPolyline>();
            ExtrudeAsSingleUnit = false;
        }//end constructor

        /// <summary>
        /// Returns the list itself typed as read-only, so later SomeMethod calls show through it.
        /// </summary>
        public IReadOnlyCollection<IxtadorPolyline> ClosedPolylines { get { return _closedPolylines; } }

        public bool ExtrudeAsSingleUnit { get { return _extrudeAsSingleUnit; } set { _extrudeAsSingleUnit = value; } }

        public void SomeMethod(IxtadorPolyline closedPolyline)
        {
            _closedPolylines.Add(closedPolyline);
        }

        /// <summary>
        /// Adds each item in order through the single-item overload; duplicates are kept.
        /// </summary>
        public void SomeMethod(IList<IxtadorPolyline> closedPolyline)
        {
            foreach (var cls in closedPolyline)
            {
                SomeMethod(cls);
            }//end foreach
        }//end method


    }//end class
}
