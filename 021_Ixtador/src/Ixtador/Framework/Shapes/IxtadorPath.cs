using System;
using System.Collections.Generic;
using System.IO;
using Ixtador.Framework.Shapes.Manipulator;

namespace Ixtador.Framework.Shapes
{
    /// <summary>
    /// Ixtador.Framework.Shapes.IxtadorPath class, enables to create shapes like Elliptical shape, Round Cornered Rectangle, Bezier Curve shape, Arc,
    /// Rectangle, Polyline, Point & Line shape. It mainly comprises of list of Subpaths required for creating any of the above said shapes.
    /// </summary>
    [Serializable]
    public class IxtadorPath : IxtadorShape
    {
        /// <summary>
        /// The order matters: each subpath starts where the previous one ends, and the first starts
        /// at startPointOfPath.
        /// </summary>
        private List<Subpath> subPathList;

        /// <summary>
        /// store the starting point of the path.
        /// </summary>
        private IxtadorPoint startPointOfPath;

        private bool closed;

        /// <summary>
        /// Initializes a new instance of the Path class.
        /// </summary>
        public IxtadorPath()
        {
            // A path gets its own PathManipulator, which CopyShape later replaces with a copy of
            // the source manipulator.
            Manipulator = new PathManipulator();
            subPathList = new List<Subpath>();
            startPointOfPath = new IxtadorPoint();
            IsCountourPath = false;
        }

        /// <summary>
        /// Get access for subpath list of the path to the clients. Also, allows items to modified from
        /// the caller application. 
        /// Note: This property is exposed only for clients to access the paths shapes created using any of the graphics functionality.
        /// It will not be used for creating shapes explicitly. For Path creation use its explicit function calls.
        /// </summary>
        public IList<Subpath> SubpathList {
            // The list is returned directly, so callers can add, remove and reorder subpaths
            // without a copy.
            get { return subPathList; }
        }

        /// <summary>
        /// Get/Set the start point of Path.
        /// </summary>
        public IxtadorPoint StartPointOfPath {
            get {
                return startPointOfPath;
            }
            set {
                startPointOfPath = value;
            }
        }

        public IList<Subpath> Subpaths { get { return SubpathList; } }

        public IxtadorPoint StartPoint { get { return StartPointOfPath; } set { StartPointOfPath = value; } }

        public bool IsCountourPath { get; set; }

        public bool IsClosed { get { return Closed; } }

        /// <summary>
        /// The subpath at the index as a shape, starting where the one before it ends; null for
        /// an index past the last subpath.
        /// </summary>
        public IxtadorShape GetSubpath(int index)
        {
            if (index < 0 || index >= subPathList.Count)
            {
                return null;
            }
            return subPathList[index].GetShape(index == 0 ? startPointOfPath : subPathList[index - 1].SubpathEndPoint);
        }

        /// <summary>
        /// The point at the parameter: on a polyline or Bezier subpath the segment and its 0 to 1
        /// value, on an arc the 0 to 1 share of its sweep; null when the subpath is missing.
        /// </summary>
        public IxtadorPoint GetPoint(Ixtador.Framework.Util.PathParameter parameter)
        {
            IxtadorShape shape = GetSubpath(parameter.SubpathIndex);
            if (shape is IxtadorPolyline)
            {
                return ((IxtadorPolyline)shape).GetPoint(new Ixtador.Framework.Util.PolylineParameter(parameter.SegmentIndex, parameter.Parameter));
            }
            if (shape is IxtadorBezierPath)
            {
                return ((IxtadorBezierPath)shape).GetPoint(new Ixtador.Framework.Util.BezierParameter(parameter.SegmentIndex, parameter.Parameter));
            }
            IxtadorEllipticalArc arc = shape as IxtadorEllipticalArc;
            if (arc == null)
            {
                return null;
            }
            return new IxtadorPoint((float)(arc.StartAngle + parameter.Parameter * arc.SweepAngle), arc.AxisAngle, arc.MajorLength, arc.MajorLength * arc.RatioMinorMajor, arc.CenterPoint);
        }

        public bool Closed {
            get {
                return closed;
            }
            set {
                closed = value;
            }
        }

        /// <summary>
        ///  To get the object list, from subpathlist of path
        /// </summary>
        private List<IxtadorShape> GetObjectList()
        {
            List<IxtadorShape> objectList = new List<IxtadorShape>();
            IxtadorShape retIxtadorShape;
            // Each subpath needs its start point to be rebuilt as a shape, taken from the end of
            // the previous subpath; a null subpath at an earlier index would reach GetEndPoint.
            for(int index = 0; index < this.subPathList.Count; index++) {
                if(index == 0) {
                    // May return null for a subpath it cannot map; the null is kept so the count
                    // and order still match the subpaths.
                    retIxtadorShape = this.subPathList[index].GetShape(this.startPointOfPath);
                }
                else {
                    retIxtadorShape = this.subPathList[index].GetShape(this.subPathList[index - 1].SubpathEndPoint);
                }
                objectList.Add(retIxtadorShape);
            }
            return objectList;
        }

        /// <summary>
        /// Get the shape type, in this case it is Path.
        /// </summary>
        public override IxtadorShapeType ShapeType {
            get {
                return IxtadorShapeType.Path;
            }
        }

        /// <summary>
        /// Subpaths are deep-copied one by one so edits to the copy do not reach the source; start
        /// point and closed flag are not copied here.
        /// </summary>
        protected override void CopyShape(IxtadorShape sourceShape)
        {
            IxtadorPath sourcePath = (IxtadorPath)sourceShape;
            this.Manipulator = sourcePath.Manipulator;
            IsCountourPath = sourcePath.IsCountourPath;
            startPointOfPath = sourcePath.startPointOfPath.Clone();
            closed = sourcePath.closed;
            List<Subpath> sourceProp = new List<Subpath>();
            for(int count = 0; count < sourcePath.subPathList.Count; count++) {
                sourceProp.Add(sourcePath.subPathList[count].Clone());
            }
            this.subPathList = sourceProp;
        }
        /// <summary>
        /// Add the collection of sub path to the current path list.
        /// </summary>
        /// <param name="subpathCollection"></param>
        public void AddSubpaths(IEnumerable<Subpath> subpathCollection)
        {
            this.subPathList.AddRange(subpathCollection);
        }
        /// <summary>
        /// Insert the collection of sub path to the current path list.
        /// </summary>
        /// <param name="index">index at the location its inserted at</param>
        /// <param name="subpathCollection"></param>
        public void InsertSubpaths(int index, IEnumerable<Subpath> subpathCollection)
        {
            this.subPathList.InsertRange(index, subpathCollection);
        }

        public override void Serialize(BinaryWriter writer, float serializeVersion)
        {
            // Version 1.0 and earlier store each subpath as a full shape record with a type id, so
            // the path is rebuilt as shapes first.
            if(serializeVersion <= 1.0f) {
                List<IxtadorShape> listTemp = this.GetObjectList();
                base.Serialize(writer, serializeVersion);
                if(startPointOfPath != null) {
                    writer.Write(true);
                    startPointOfPath.Serialize(writer);
                }
                else {
                    writer.Write(false);
                }
                writer.Write(closed);
                writer.Write(listTemp.Count);
                for(int count = 0; count < listTemp.Count; count++) {
                    // An unmappable subpath is written as INVALID with no body so the reader can
                    // skip it and keep the count.
                    if(listTemp[count] == null) {
                        //Not Suppported
                        writer.Write((int)IxtadorShapeType.None);
                    }
                    else {
                        writer.Write((int)listTemp[count].ShapeType);
                        listTemp[count].Serialize(writer, serializeVersion);
                    }
                }
            }
            else {
                base.Serialize(writer, serializeVersion);
                if(startPointOfPath != null) {
                    writer.Write(true);
                    startPointOfPath.Serialize(writer);
                }
                else {
                    writer.Write(false);
                }
                writer.Write(closed);
                writer.Write(subPathList.Count);
                for(int count = 0; count < subPathList.Count; count++) {
                    // Each subpath is stored as its type id then its own data, which the reader
                    // uses to choose the subpath class.
                    writer.Write((int)subPathList[count].SubpathType);
                    subPathList[count].Serialize(writer, serializeVersion);    
                }
            }
        }

        public override void Deserialize(BinaryReader reader, float deserializeVersion)
        {
            if(deserializeVersion <= 1.0f)
            {
                base.Deserialize(reader, deserializeVersion);
                if(reader.ReadBoolean()) {
                    this.startPointOfPath.Deserialize(reader);
                }
                else {
                    // After a null start point is read, a later call that reads this path into the
                    // same object would fail at startPointOfPath.Deserialize.
                    startPointOfPath = null;
                }
                closed = reader.ReadBoolean();
                // Subpaths read here are added to whatever is already in the list, so this is
                // expected on an empty path.
                int newSize = reader.ReadInt32();
                for(int count = 0; count < newSize; count++) {
                    //first deserialize sub class of the shape to see what sub shape it contains
                    IxtadorShape tempShape = Ixtador.Framework.Factory.ShapeFactory.CreateShape((IxtadorShapeType)(reader.ReadInt32()));
                    if(tempShape == null) {
                        // A null entry is added so the number of entries matches the stored count;
                        // code walking the list has to allow nulls.
                        this.subPathList.Add(null);
                        continue;
                    }
                    else {
                        tempShape.Deserialize(reader, deserializeVersion);
                    }
                    //If any unknown type encounters simply through it.
                    if((int)(tempShape.ShapeType) == (int)(IxtadorShapeType.Polyline)) { //Polyline class also contains line shape in it
                        PolylineSubpath newSubPath = new PolylineSubpath();
                        newSubPath.SetShape(tempShape);
                        this.subPathList.Add(newSubPath);
                    }
                    else if((int)(tempShape.ShapeType) == (int)(IxtadorShapeType.EllipticalArc)) {
                        EllipticalArcSubpath newSubPath = new EllipticalArcSubpath();
                        newSubPath.SetShape(tempShape);
                        this.subPathList.Add(newSubPath);
                    }
                    else if((int)(tempShape.ShapeType) == (int)(IxtadorShapeType.BezierPath)) {
                        BezierSubpath newSubPath = new BezierSubpath();
                        newSubPath.SetShape(tempShape);
                        this.subPathList.Add(newSubPath);
                    }
                }                
            }
            else {
               base.Deserialize(reader, deserializeVersion);
               if(reader.ReadBoolean()) {
                   this.startPointOfPath.Deserialize(reader);
               }
               else {
                   this.startPointOfPath = null;
               }
               closed = reader.ReadBoolean();
               int newSize = reader.ReadInt32();

               for(int count = 0; count < newSize; count++) {
                   // An unknown subpath type is not read at all, so the data that follows it would
                   // be read from the wrong position.
                   SubpathType type = (SubpathType)(reader.ReadInt32());
                   if(type == SubpathType.Polyline) {
                       PolylineSubpath newSubPath = new PolylineSubpath();
                       newSubPath.Deserialize(reader, deserializeVersion);
                       this.subPathList.Add(newSubPath);
                   }
                   else if(type == SubpathType.EllipticalArc) {
                       EllipticalArcSubpath newSubPath = new EllipticalArcSubpath();
                       newSubPath.Deserialize(reader, deserializeVersion);
                       this.subPathList.Add(newSubPath);
                   }
                   else if(type == SubpathType.BezierPath) {
                       BezierSubpath newSubPath = new BezierSubpath();
                       newSubPath.Deserialize(reader, deserializeVersion);
                       this.subPathList.Add(newSubPath);
                   }
               }
            }
        }
    }

}
