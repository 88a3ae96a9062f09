/*
 * Collects the output of a joining pass in three lists: one entry per joined shape, a list of
 * shapes, and a list of other shapes. The fields are readonly and the properties have no setters.
 * Each JoiningResult therefore keeps the same three list objects for its whole life, and callers
 * fill them through the returned IList references.
 */
using System;
using System.Collections.Generic;

using Ixtador.Framework.Shapes;

namespace A
{
    internal class JoiningResult
    {
        private readonly List<JoinedShapeResult> resultList;
        private readonly List<IxtadorShape> shapeList;
        private readonly List<IxtadorShape> otherShapeList;

        public JoiningResult()
        {
            // These are created once here and can never be replaced, only changed in place, so any
            // reference a caller keeps stays current.
            resultList = new List<JoinedShapeResult>();
            shapeList = new List<IxtadorShape>();
            otherShapeList = new List<IxtadorShape>();
        }

        public IList<JoinedShapeResult> ResultList
        {
            get
            {
                try
                {
                    // Returns the live list rather than a copy. Adding to the returned IList adds
                    // to this result.
                    return resultList;
                }
                catch (Exception ex)
                {
                    QJ.A(ex, this);
                    throw;
                }
            }
        }

        public IList<IxtadorShape> ShapeList
        {
            get
            {
                try
                {
                    return shapeList;
                }
                catch (Exception ex)
                {
                    QJ.A(ex, this);
                    throw;
                }
            }
        }

        public IList<IxtadorShape> OtherShapeList
        {
            get
            {
                try
                {
                    return otherShapeList;
                }
                catch (Exception ex)
                {
                    QJ.A(ex, this);
                    throw;
                }
            }
        }
    }
}
