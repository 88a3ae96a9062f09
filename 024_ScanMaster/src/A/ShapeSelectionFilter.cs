/*
 * Narrows CAD shapes and layers down to a user's selection, using the settings on a
 * ShapeSelectionVM. The first A overload chooses a branch from FilterApplyAs and EnableProperties.
 * It then either filters the shape list by type alone or passes the list, the type and a computed
 * flag to one of the per-type methods of this partial class, such as B. B compares one coordinate
 * of each shape's absolute start or end point against the entered number. The second A overload
 * matches layer names against the entered text and flattens the matching layers' shapes into one
 * list. Shape results are deferred LINQ queries over the caller's list, so the list is read only
 * when a result is enumerated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Ixtador.Framework.Shapes;

namespace A
{
    internal partial class ShapeSelectionFilter
    {
        /// <summary>
        /// Field initializers run on every construction, so ROK.esw is called once for each new
        /// filter, before the constructor body.
        /// </summary>
        private readonly float bpd = ROK.esw(95251);
        private string bpe = string.Empty;

        public ShapeSelectionFilter() { }

        /// <summary>
        /// Returns the shapes that match the selection, or null when no branch assigns a result, so
        /// callers must check for null before enumerating. FilterApplyAs chooses between two branch
        /// sets that are built the same way but compare against different ROK.A keys. Within each
        /// set, EnableProperties chooses type-only filtering or a property filter.
        /// </summary>
        public IEnumerable<IxtadorShape> A(ScanMaster.CadForms.ShapeSelectionVM selection, IList<IxtadorShape> shapes, IxtadorShapeType shapeType, bool useEnd)
        {
            IEnumerable<IxtadorShape> result;
            // Starts as null, so an unmatched type or SelectedShape reaches the return as null
            // rather than as an empty sequence.
            result = null;
            // The comparison uses the integer value of the enum; the else-if and else below handle
            // every other FilterApplyAs value.
            if ((int)selection.FilterApplyAs == ROK.A(94979))
            {
                // Without property filtering only the shape type is tested. Each Where is lazy, so
                // the ROK.A key inside the lambda is computed again for every shape on every
                // enumeration.
                if (!selection.EnableProperties)
                {
                    // Pattern cases with when guards are tried from top to bottom, so if two guard
                    // keys came out equal the earlier case would win.
                    switch (shapeType)
                    {
                        case var t when (int)t == ROK.A(94983):
                            // SelectedShape is compared with keys from QOK.A, and the first equal
                            // key decides which stored type is kept. A SelectedShape that matches
                            // none of them leaves result null, even though this type case matched.
                            if (selection.SelectedShape == QOK.A(88722))
                                result = shapes.Where(shape => (int)shape.Type == ROK.A(94995));
                            else if (selection.SelectedShape == QOK.A(209455))
                                result = shapes.Where(shape => (int)shape.Type == ROK.A(94999));
                            else if (selection.SelectedShape == QOK.A(89163))
                                result = shapes.Where(shape => (int)shape.Type == ROK.A(95003));
                            else if (selection.SelectedShape == QOK.A(209480))
                                result = shapes.Where(shape => (int)shape.Type == ROK.A(95007));
                            break;
                        case var t when (int)t == ROK.A(94987):
                            if (selection.SelectedShape == QOK.A(92652))
                                result = shapes.Where(shape => (int)shape.Type == ROK.A(95011));
                            else if (selection.SelectedShape == QOK.A(209534))
                                result = shapes.Where(shape => (int)shape.Type == ROK.A(95015));
                            else if (selection.SelectedShape == QOK.A(92921))
                                result = shapes.Where(shape => (int)shape.Type == ROK.A(95019));
                            break;
                        // Any shapeType not caught by the guarded cases is filtered by direct enum
                        // equality, so only shapes whose Type is exactly shapeType remain.
                        default:
                            result = shapes.Where(shape => shape.Type == shapeType);
                            break;
                    }
                }
                else
                {
                    // Property filtering hands the work to a per-type method. This switch has no
                    // default, so a shapeType outside the listed cases returns null.
                    switch (shapeType)
                    {
                        case var t when (int)t == ROK.A(94991):
                            // Each helper gets the whole shape list and a bool made by testing a
                            // ROK.A key against zero: a nonzero key passes true and zero passes
                            // false. In B that flag chooses AbsEnd when true and AbsStart when
                            // false.
                            if (selection.SelectedShape == QOK.A(88722))
                                result = B(selection, shapes, shapeType, ROK.A(94995) != 0);
                            else if (selection.SelectedShape == QOK.A(209455))
                                result = C(selection, shapes, shapeType, ROK.A(94999) != 0);
                            else if (selection.SelectedShape == QOK.A(89163))
                                result = D(selection, shapes, shapeType, ROK.A(95003) != 0);
                            else if (selection.SelectedShape == QOK.A(209480))
                                result = E(selection, shapes, shapeType, ROK.A(95007) != 0);
                            break;
                        // Unlike the cases above and below it, this case calls H without looking
                        // at SelectedShape.
                        case var t when (int)t == ROK.A(95011):
                            result = H(selection, shapes, shapeType, ROK.A(95015) != 0);
                            break;
                        case var t when (int)t == ROK.A(95019):
                            if (selection.SelectedShape == QOK.A(92921))
                                result = K(selection, shapes, shapeType, ROK.A(95023) != 0);
                            else if (selection.SelectedShape == QOK.A(209534))
                                result = J(selection, shapes, shapeType, ROK.A(95027) != 0);
                            else if (selection.SelectedShape == QOK.A(92652))
                                result = I(selection, shapes, shapeType, ROK.A(95031) != 0);
                            break;
                        case var t when (int)t == ROK.A(95035):
                            result = G(selection, shapes, shapeType, ROK.A(95039) != 0);
                            break;
                        case var t when (int)t == ROK.A(95043):
                            result = L(selection, shapes, shapeType, ROK.A(95047) != 0);
                            break;
                        case var t when (int)t == ROK.A(95051):
                            result = M(selection, shapes, shapeType, ROK.A(95055) != 0);
                            break;
                        case var t when (int)t == ROK.A(95059):
                            result = N(selection, shapes, shapeType, ROK.A(95063) != 0);
                            break;
                        case var t when (int)t == ROK.A(95067):
                            result = O(selection, shapes, shapeType, ROK.A(95071) != 0);
                            break;
                        case var t when (int)t == ROK.A(95075):
                            result = P(selection, shapes, shapeType, ROK.A(95079) != 0);
                            break;
                        case var t when (int)t == ROK.A(95083):
                            result = F(selection, shapes, shapeType, ROK.A(95087) != 0);
                            break;
                    }
                }
            }
            else if (!selection.EnableProperties)
            {
                // Mirrors the type-only switch of the first branch with its own case keys; the
                // filter lambdas and the default arm are the same.
                switch (shapeType)
                {
                    case var t when (int)t == ROK.A(95091):
                        if (selection.SelectedShape == QOK.A(88722))
                            result = shapes.Where(shape => (int)shape.Type == ROK.A(94995));
                        else if (selection.SelectedShape == QOK.A(209455))
                            result = shapes.Where(shape => (int)shape.Type == ROK.A(94999));
                        else if (selection.SelectedShape == QOK.A(89163))
                            result = shapes.Where(shape => (int)shape.Type == ROK.A(95003));
                        else if (selection.SelectedShape == QOK.A(209480))
                            result = shapes.Where(shape => (int)shape.Type == ROK.A(95007));
                        break;
                    case var t when (int)t == ROK.A(95095):
                        if (selection.SelectedShape == QOK.A(92652))
                            result = shapes.Where(shape => (int)shape.Type == ROK.A(95011));
                        else if (selection.SelectedShape == QOK.A(209534))
                            result = shapes.Where(shape => (int)shape.Type == ROK.A(95015));
                        else if (selection.SelectedShape == QOK.A(92921))
                            result = shapes.Where(shape => (int)shape.Type == ROK.A(95019));
                        break;
                    default:
                        result = shapes.Where(shape => shape.Type == shapeType);
                        break;
                }
            }
            else
            {
                // Mirrors the property-filter switch of the first branch, but uses separate ROK.A
                // keys for both the case guards and the bool flags. It likewise has no default, so
                // unmatched types yield null.
                switch (shapeType)
                {
                    case var t when (int)t == ROK.A(95099):
                        if (selection.SelectedShape == QOK.A(88722))
                            result = B(selection, shapes, shapeType, ROK.A(95103) != 0);
                        else if (selection.SelectedShape == QOK.A(209455))
                            result = C(selection, shapes, shapeType, ROK.A(95107) != 0);
                        else if (selection.SelectedShape == QOK.A(89163))
                            result = D(selection, shapes, shapeType, ROK.A(95111) != 0);
                        else if (selection.SelectedShape == QOK.A(209480))
                            result = E(selection, shapes, shapeType, ROK.A(95115) != 0);
                        break;
                    case var t when (int)t == ROK.A(95119):
                        if (selection.SelectedShape == QOK.A(92921))
                            result = K(selection, shapes, shapeType, ROK.A(95123) != 0);
                        else if (selection.SelectedShape == QOK.A(209534))
                            result = J(selection, shapes, shapeType, ROK.A(95127) != 0);
                        else if (selection.SelectedShape == QOK.A(92652))
                            result = I(selection, shapes, shapeType, ROK.A(95131) != 0);
                        break;
                    case var t when (int)t == ROK.A(95135):
                        result = H(selection, shapes, shapeType, ROK.A(95139) != 0);
                        break;
                    case var t when (int)t == ROK.A(95143):
                        result = G(selection, shapes, shapeType, ROK.A(95147) != 0);
                        break;
                    case var t when (int)t == ROK.A(95151):
                        result = L(selection, shapes, shapeType, ROK.A(95155) != 0);
                        break;
                    case var t when (int)t == ROK.A(95159):
                        result = M(selection, shapes, shapeType, ROK.A(95163) != 0);
                        break;
                    case var t when (int)t == ROK.A(95167):
                        result = N(selection, shapes, shapeType, ROK.A(95171) != 0);
                        break;
                    case var t when (int)t == ROK.A(95175):
                        result = O(selection, shapes, shapeType, ROK.A(95179) != 0);
                        break;
                    case var t when (int)t == ROK.A(95183):
                        result = P(selection, shapes, shapeType, ROK.A(95187) != 0);
                        break;
                    case var t when (int)t == ROK.A(95191):
                        result = F(selection, shapes, shapeType, ROK.A(95195) != 0);
                        break;
                }
            }
            // The returned value is either null or a deferred query. Enumerating it again re-reads
            // the shapes list, including any changes the caller made to it.
            return result;
        }

        /// <summary>
        /// Collects every shape from the layers whose name matches EnteredTextValue, and returns an
        /// empty list rather than null when nothing matches. A FilterApplyAs of zero means
        /// case-sensitive matching; any other value means ordinal case-insensitive matching.
        /// </summary>
        public List<IxtadorShape> A(ScanMaster.CadForms.ShapeSelectionVM selection, IList<IxtadorLayer> layers)
        {
            // With the regex or substring options, a null text throws ArgumentNullException, and
            // it does so only when the loop below enumerates matches.
            var text = selection.EnteredTextValue;
            var shapes = new List<IxtadorShape>();
            IEnumerable<IxtadorLayer> matches;
            matches = null;
            // On the case-sensitive path the regex option wins over the operator. After that, the
            // QOK.A(213156) operator means substring search and QOK.A(213238) means exact ordinal
            // equality. Any other operator leaves matches null and yields an empty list.
            if (selection.FilterApplyAs == 0)
            {
                // Regex.IsMatch is unanchored, so the pattern "Cut" matches the layer "OuterCut".
                // An invalid pattern throws ArgumentException during the foreach below, not here,
                // because Where is deferred.
                if (selection.UseRegEx)
                    matches = layers.Where(layer => Regex.IsMatch(layer.Name, text));
                else if (selection.SelectedOperatorType == QOK.A(213156))
                    matches = layers.Where(layer => layer.Name.Contains(text));
                else if (selection.SelectedOperatorType == QOK.A(213238))
                    matches = layers.Where(layer => layer.Name == text);
            }
            else
            {
                // Unlike the branch above, any operator other than the substring key falls back to
                // equality, so matches is never null on this path. For example, the text "cut"
                // with the substring key keeps "LaserCUT", because IndexOf with OrdinalIgnoreCase
                // returns 5.
                if (selection.UseRegEx)
                    matches = layers.Where(layer => Regex.IsMatch(layer.Name, text, RegexOptions.IgnoreCase));
                else if (selection.SelectedOperatorType == QOK.A(213156))
                    matches = layers.Where(layer => layer.Name.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0);
                else
                    matches = layers.Where(layer => String.Equals(layer.Name, text, StringComparison.OrdinalIgnoreCase));
            }
            // The layer predicates run here, once per layer. Shapes are appended in layer order
            // and then in ShapeList order, and a shape held by two matching layers is added twice.
            if (matches != null)
                foreach (var layer in matches)
                {
                    // Layers with a null ShapeList are skipped instead of throwing.
                    if (layer.ShapeList != null)
                        foreach (var shape in layer.ShapeList)
                            shapes.Add(shape);
                }
            return shapes;
        }

        /// <summary>
        /// Filters by one coordinate of each shape's absolute start point, or of its end point when
        /// useEnd is true. PropertyName picks the axis among three QOK.A keys and
        /// SelectedOperatorType picks the comparison. A name or operator that matches no pair
        /// leaves result null.
        /// </summary>
        public IEnumerable<IxtadorShape> B(ScanMaster.CadForms.ShapeSelectionVM selection, IList<IxtadorShape> shapes, IxtadorShapeType shapeType, bool useEnd)
        {
            // Read once here, before the queries are built, so the lambdas capture this local
            // instead of reading the view model again during enumeration.
            var value = selection.EnteredFloatValue;
            IEnumerable<IxtadorShape> result;
            result = null;
            // The two blocks differ only in reading AbsStart or AbsEnd, so a change to one axis or
            // operator has to be made in both.
            if (!useEnd)
            {
                // These are separate if statements rather than else-if, so every pair is tested
                // and the last match sets result. The comparisons are exact on floating point.
                // With value 10, a start X of 9.9999 fails the QOK.A(213140) equality test but
                // passes the QOK.A(213148) less-or-equal test.
                if (selection.PropertyName == QOK.A(197120) && selection.SelectedOperatorType == QOK.A(213140))
                    result = shapes.Where(shape => shape.AbsStart.X == value);
                if (selection.PropertyName == QOK.A(197120) && selection.SelectedOperatorType == QOK.A(213143))
                    result = shapes.Where(shape => shape.AbsStart.X >= value);
                if (selection.PropertyName == QOK.A(197120) && selection.SelectedOperatorType == QOK.A(213148))
                    result = shapes.Where(shape => shape.AbsStart.X <= value);
                if (selection.PropertyName == QOK.A(197120) && selection.SelectedOperatorType == QOK.A(213151))
                    result = shapes.Where(shape => shape.AbsStart.X < value);
                if (selection.PropertyName == QOK.A(197120) && selection.SelectedOperatorType == QOK.A(213156))
                    result = shapes.Where(shape => shape.AbsStart.X > value);
                // QOK.A(196965) selects the Y coordinate, using the same operator keys as the X
                // checks above.
                if (selection.PropertyName == QOK.A(196965) && selection.SelectedOperatorType == QOK.A(213140))
                    result = shapes.Where(shape => shape.AbsStart.Y == value);
                if (selection.PropertyName == QOK.A(196965) && selection.SelectedOperatorType == QOK.A(213143))
                    result = shapes.Where(shape => shape.AbsStart.Y >= value);
                if (selection.PropertyName == QOK.A(196965) && selection.SelectedOperatorType == QOK.A(213148))
                    result = shapes.Where(shape => shape.AbsStart.Y <= value);
                if (selection.PropertyName == QOK.A(196965) && selection.SelectedOperatorType == QOK.A(213151))
                    result = shapes.Where(shape => shape.AbsStart.Y != value);
                if (selection.PropertyName == QOK.A(196965) && selection.SelectedOperatorType == QOK.A(213156))
                    result = shapes.Where(shape => shape.AbsStart.Y > value);
                // QOK.A(196980) selects the Z coordinate, again with the same operator keys.
                if (selection.PropertyName == QOK.A(196980) && selection.SelectedOperatorType == QOK.A(213140))
                    result = shapes.Where(shape => shape.AbsStart.Z == value);
                if (selection.PropertyName == QOK.A(196980) && selection.SelectedOperatorType == QOK.A(213143))
                    result = shapes.Where(shape => shape.AbsStart.Z >= value);
                if (selection.PropertyName == QOK.A(196980) && selection.SelectedOperatorType == QOK.A(213148))
                    result = shapes.Where(shape => shape.AbsStart.Z <= value);
                if (selection.PropertyName == QOK.A(196980) && selection.SelectedOperatorType == QOK.A(213151))
                    result = shapes.Where(shape => shape.AbsStart.Z != value);
                if (selection.PropertyName == QOK.A(196980) && selection.SelectedOperatorType == QOK.A(213156))
                    result = shapes.Where(shape => shape.AbsStart.Z > value);
            }
            else
            {
                // Same keys and comparisons as the start-point block, but each one reads AbsEnd
                // instead of AbsStart.
                if (selection.PropertyName == QOK.A(197120) && selection.SelectedOperatorType == QOK.A(213140))
                    result = shapes.Where(shape => shape.AbsEnd.X == value);
                if (selection.PropertyName == QOK.A(197120) && selection.SelectedOperatorType == QOK.A(213143))
                    result = shapes.Where(shape => shape.AbsEnd.X >= value);
                if (selection.PropertyName == QOK.A(197120) && selection.SelectedOperatorType == QOK.A(213148))
                    result = shapes.Where(shape => shape.AbsEnd.X <= value);
                if (selection.PropertyName == QOK.A(197120) && selection.SelectedOperatorType == QOK.A(213151))
                    result = shapes.Where(shape => shape.AbsEnd.X < value);
                if (selection.PropertyName == QOK.A(197120) && selection.SelectedOperatorType == QOK.A(213156))
                    result = shapes.Where(shape => shape.AbsEnd.X > value);
                if (selection.PropertyName == QOK.A(196965) && selection.SelectedOperatorType == QOK.A(213140))
                    result = shapes.Where(shape => shape.AbsEnd.Y == value);
                if (selection.PropertyName == QOK.A(196965) && selection.SelectedOperatorType == QOK.A(213143))
                    result = shapes.Where(shape => shape.AbsEnd.Y >= value);
                if (selection.PropertyName == QOK.A(196965) && selection.SelectedOperatorType == QOK.A(213148))
                    result = shapes.Where(shape => shape.AbsEnd.Y <= value);
                if (selection.PropertyName == QOK.A(196965) && selection.SelectedOperatorType == QOK.A(213151))
                    result = shapes.Where(shape => shape.AbsEnd.Y != value);
                if (selection.PropertyName == QOK.A(196965) && selection.SelectedOperatorType == QOK.A(213156))
                    result = shapes.Where(shape => shape.AbsEnd.Y > value);
                if (selection.PropertyName == QOK.A(196980) && selection.SelectedOperatorType == QOK.A(213140))
                    result = shapes.Where(shape => shape.AbsEnd.Z == value);
                if (selection.PropertyName == QOK.A(196980) && selection.SelectedOperatorType == QOK.A(213143))
                    result = shapes.Where(shape => shape.AbsEnd.Z >= value);
                if (selection.PropertyName == QOK.A(196980) && selection.SelectedOperatorType == QOK.A(213148))
                    result = shapes.Where(shape => shape.AbsEnd.Z <= value);
                if (selection.PropertyName == QOK.A(196980) && selection.SelectedOperatorType == QOK.A(213151))
                    result = shapes.Where(shape => shape.AbsEnd.Z != value);
                if (selection.PropertyName == QOK.A(196980) && selection.SelectedOperatorType == QOK.A(213156))
                    result = shapes.Where(shape => shape.AbsEnd.Z > value);
            }
            // Null when no property and operator pair matched; otherwise a deferred query over the
            // caller's shape list.
            return result;
        }
    }
}
