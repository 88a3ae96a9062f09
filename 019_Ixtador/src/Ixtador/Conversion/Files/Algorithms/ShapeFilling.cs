using System;
using System.Collections.Generic;
using Ixtador.Framework.Shapes;
using Ixtador.Conversion.Files.Misc;
using Ixtador.Conversion.Files.EventArguments;
using Ixtador.Conversion.Files.Readers;
using Ixtador.Framework.Hatch;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes.Manipulator;

namespace Ixtador.Conversion.Files.Algorithms
{
    /// <summary>
    /// to process pattern filling to the shapes
    /// in readers, this class invokes FillingShapeFound event.
    /// if this class' instance handles FillingShapeFoundEvent event
    /// it can fill defined shapes with hatch patterns
    /// </summary>
    /// <example>
    /// when readers throws FillingShapeFoundEvent, this class can invoke
    /// FilledShapeFound event that returns hatch pattern list which are going to be filled filling shapes
    /// </example>
    internal class ShapeFilling : IProcessingAlgorithm
    {
        #region Private Properties
        /// <summary>
        /// filling shape list
        /// </summary>
        Dictionary<FillingShapeType, IList<IList<IxtadorShape>>> fillingShapes;

        /// <summary>
        /// stores universal shape document
        /// </summary>
        ShapeDocument documentOfShapes;

        /// <summary>
        /// holds processing type of this algorithm
        /// </summary>
        ProcessingType type;

        /// <summary>
        /// Hatch shape list, that triggers this algorithm instance
        /// </summary>
        List<IxtadorHatch> hatchShapes;

        /// <summary>
        /// temporarily stores patterns of text file ( from FilledShapeFound event)
        /// </summary>
        IList<HatchPattern> textHatchPatternList;

        /// <summary>
        /// is the instance that is used to get Unit information
        /// </summary>
        FileReader fileReader;

        #endregion

        #region Public Properties
        /// <summary>
        /// FilledShapeFound event to set hatch information
        /// </summary>
        public event EventHandler<FilledShapeEventArgs> FilledShapeFound;
        #endregion

        #region Constructor/Finalizer

        /// <summary>
        /// initializer
        /// </summary>
        public ShapeFilling(FileReader fileReader)
        {
            // Post processing: filling runs only after reading, once every filling shape has been
            // collected.
            type = ProcessingType.Post;
            fillingShapes = new Dictionary<FillingShapeType, IList<IList<IxtadorShape>>>();
            hatchShapes = new List<IxtadorHatch>();
            textHatchPatternList = new List<HatchPattern>();
            this.fileReader = fileReader;
        }
        #endregion

        #region Methods

        /// <summary>
        /// sets boundayr shape list and name of the layer that is going to be filled is set
        /// </summary>
        /// <param name="typeOfFillingShape">type of the filling shape which is passed from event argument</param>
        /// <param name="shapeList"> boundary shape list of the layer</param>
        /// <param name="shapeDocument">applicable shape document that is going to be filled</param>
        public void SetFillingShapeInformation(FillingShapeType typeOfFillingShape, IList<IxtadorShape> shapeList, ShapeDocument shapeDocument)
        {
            // An empty list is ignored, and the document is recorded only when shapes come with
            // it, so solid filling has no document until a non-empty list arrives.
            if (shapeList.Count > 0)
            {
                AddFillingShapes(typeOfFillingShape, shapeList);
                // shape document to extract layer and layer of the shapes
                this.documentOfShapes = shapeDocument;
            }
        }

        /// <summary>
        /// sets boundayr shape list and name of the layer that is going to be filled is set
        /// </summary>
        /// <param name="typeOfFillingShape">type of the filling shape which is passed from event argument</param>
        /// <param name="boundaryShapeList"> boundary shape list of the layer</param>
        /// <param name="hatchShape">applicable shape document that is going to be filled</param>
        public void SetFillingHatchShapeInformation(FillingShapeType typeOfFillingShape, IList<IxtadorShape> boundaryShapeList, IxtadorHatch hatchShape)
        {
            if (hatchShape != null)
            {

                // Hatch shapes and their boundary lists are added in step;
                // ProcessHatchShapePatternFilling pairs them by position, so the i-th SolidHatch
                // list belongs to the i-th hatch.
                AddFillingShapes(typeOfFillingShape, boundaryShapeList);
                hatchShapes.Add(hatchShape);
            }
        }

        /// <summary>
        /// fill shape list of the shape list
        /// </summary>
        private void FillShapes()
        {
            // With no handler attached, nothing is filled and the document is left as read.
            if (FilledShapeFound != null && fillingShapes.Count > 0)
            {
                FilledShapeEventArgs filledShapeArgs = new FilledShapeEventArgs(fileReader.Units);
                // get required hatch information
                foreach (KeyValuePair<FillingShapeType, IList<IList<IxtadorShape>>> pair in fillingShapes)
                {
                    if (pair.Value.Count > 0)
                    {
                        // An empty pattern list is prepared per type for the handler to fill; a
                        // type left empty is skipped later.
                        filledShapeArgs.FillingShapeList.Add(pair.Key, new List<HatchPattern>());
                    }
                }
                FilledShapeFound.Invoke(this, filledShapeArgs);
                // after all filling shapes are gone through, filling shapes shall be filled
                foreach (KeyValuePair<FillingShapeType, IList<IList<IxtadorShape>>> pair in fillingShapes)
                {
                    // Every collected type has a non-empty list, so every key added above is
                    // present and this lookup does not throw.
                    ProcessPatternFilling(pair.Key, pair.Value, filledShapeArgs.FillingShapeList[pair.Key]);
                }
            }
        }

        /// <summary>
        /// adds Filling shapes of specified type
        /// </summary>
        /// <param name="typeOfFillingShape">filling shape type of the inserted shapes</param>
        /// <param name="boundaryShapeList">filling shapes</param>
        private void AddFillingShapes(FillingShapeType typeOfFillingShape, IList<IxtadorShape> boundaryShapeList)
        {

            if (fillingShapes.ContainsKey(typeOfFillingShape))
            {
                IList<IList<IxtadorShape>> list = fillingShapes[typeOfFillingShape];
                list.Add(boundaryShapeList);
            }
            else
            {
                IList<IList<IxtadorShape>> list = new List<IList<IxtadorShape>>();
                list.Add(boundaryShapeList);
                fillingShapes.Add(typeOfFillingShape, list);
            }
        }

        /// <summary>
        /// process hatch filling to the shapes
        /// </summary>
        /// <param name="fillingShapeType"></param>
        /// <param name="shapeLists"></param>
        /// <param name="hatchPatternList"></param>
        private void ProcessPatternFilling(FillingShapeType fillingShapeType, IList<IList<IxtadorShape>> shapeLists, IList<HatchPattern> hatchPatternList)
        {
            // No patterns means no change: boundary shapes stay in place and existing hatches keep
            // their patterns.
            if (hatchPatternList.Count > 0)
            {
                switch (fillingShapeType)
                {
                    case FillingShapeType.Solid:
                        ProcessShapePatternFilling(shapeLists, hatchPatternList);
                        break;
                    case FillingShapeType.SolidHatch:
                        ProcessHatchShapePatternFilling(shapeLists, hatchPatternList);
                        break;
                    case FillingShapeType.Text:
                        // just pass hatch pattern list to the text file
                        ProcessTextShapePatternFilling(hatchPatternList);
                        break;
                }
            }
        }

        /// <summary>
        /// pattern filling to the shape
        /// </summary>
        /// <param name="shapeLists"> list of shape lists</param>
        /// <param name="hatchPatternList"> hatch paatterns which are going to be filled to the shape at least one pattern is available</param>
        private void ProcessShapePatternFilling(IList<IList<IxtadorShape>> shapeLists, IList<HatchPattern> hatchPatternList)
        {
            IxtadorHatch hatch;
            IList<IxtadorShape> shapeList;
            // layerIndex is where this shape will be placed
            int layerIndex = 0;
            // shapeIndex is where the filled shape will be placed
            int shapeIndex = 0;

            for (int i = 0; i < shapeLists.Count; i++)
            {
                shapeList = shapeLists[i];
                // A fresh hatch is made per boundary list, with its own clones of the patterns so
                // hatches never share pattern objects.
                hatch = (IxtadorHatch)ShapeFactory.CreateShape(IxtadorShapeType.Hatch);
                hatch.ClearHatchPatterns();
                if (hatchPatternList.Count > 0)
                {
                    List<HatchPattern> hatchPatternList1 = new List<HatchPattern>();
                    foreach (HatchPattern hatchPattern in hatchPatternList)
                    {
                        hatchPatternList1.Add(hatchPattern.Clone());
                    }
                    hatch.AddHatchPatterns(hatchPatternList1);
                }
                hatch.ClearBoundaryShapes();
                hatch.AddBoundaryShapes(shapeList);
                hatch.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.Hatch);
                // The searcher is created afresh per list, because removing boundary shapes shifts
                // the indexes in the layer.
                ShapeCompositeIndexSearcher shapeCompositeSearcher = new ShapeCompositeIndexSearcher(documentOfShapes);
                if (shapeCompositeSearcher != null)
                {
                    hatch.Associativity = false;
                    // Each boundary shape is removed from the document as it is found, so the
                    // hatch replaces it rather than being drawn over it.
                    foreach (IxtadorShape shape in shapeList)
                    {
                        // for every shape in every shape list find the index in the layer and layer index in the shape document
                        // in order to create hatch at the appropriate part of the list
                        // ShapeIndex is the index of the boundary shape in the layer
                        CompositeIndex shapeIndexSearch =
                            shapeCompositeSearcher.FindShapeIndex(shape);
                        shapeIndex= shapeIndexSearch.ShapeIndex;
                        layerIndex = shapeIndexSearch.LayerIndex;

                        // remove boundary shape
                        documentOfShapes.LayerList[layerIndex].ShapeList.RemoveAt(shapeIndexSearch.ShapeIndex);
                    }

                    // The hatch goes into the layer and slot of the last boundary shape removed;
                    // documentOfShapes must have been set by SetFillingShapeInformation.
                    documentOfShapes.LayerList[layerIndex].ShapeList.Insert(shapeIndex, hatch);
                }
            }
        }

        /// <summary>
        /// sets hatch pattern list of the existed shapes
        /// </summary>
        /// <param name="shapeLists">list of shape lists</param>
        /// <param name="hatchPatternList">hatch paatterns which are going to be filled to the shape (at least one pattern is available)</param>
        private void ProcessHatchShapePatternFilling(IList<IList<IxtadorShape>> shapeLists, IList<HatchPattern> hatchPatternList)
        {
            IList<IxtadorShape> shapeList;
            IxtadorHatch hatch;
            for (int i = 0; i < shapeLists.Count; i++)
            {
                shapeList = shapeLists[i];
                hatch = hatchShapes[i];
                // The existing hatch's patterns are swapped for clones of the handler's patterns;
                // its boundary is reset from the collected list.
                hatch.ClearHatchPatterns();
                // change hatch pattern list  if there is at least one hatch pattern
                if (hatchPatternList.Count > 0)
                {
                    List<HatchPattern> hatchPatternList1 = new List<HatchPattern>();
                    foreach (HatchPattern hatchPattern in hatchPatternList)
                    {
                        hatchPatternList1.Add(hatchPattern.Clone());
                    }
                    hatch.AddHatchPatterns(hatchPatternList1);
                }
                hatch.ClearBoundaryShapes();
                hatch.AddBoundaryShapes(shapeList);
                hatch.Associativity = false;
            }
        }

        /// <summary>
        /// adds hatch pattern list to text array of hatchpatterns.
        /// </summary>
        /// <param name="hatchPatternList">hatch patterns to be applied to text</param>
        private void ProcessTextShapePatternFilling(IList<HatchPattern> hatchPatternList)
        {
            // text file does not have hatch pattern, therefore just process this list
            for (int i = 0; i < hatchPatternList.Count; i++)
            {
                // Text patterns are only collected here; they are appended, so two calls add the
                // same patterns twice.
                textHatchPatternList.Add(hatchPatternList[i]);
            }
        }
        #endregion

        #region Implementation of IProcessingAlgorithm
        /// <summary>
        /// gets processing type of the algorithm, this shall not be null
        /// </summary>
        public ProcessingType TypeOfProcess
        {
            get
            {
                return type;
            }
            set
            {
                type = value;
            }
        }

        /// <summary>
        /// gets if it is possible to use this algorithm for the same processing type
        /// </summary>
        public bool IgnoreSameProcesses
        {
            get
            {
                // True lets the caller run only one instance of this algorithm per processing
                // type.
                return true;
            }
        }

        /// <summary>
        /// invokes the human interface part of the algorithm, this may be empty
        /// </summary>
        public void InvokeProcessing()
        {
            FillShapes();
        }
        #endregion
    }
}
