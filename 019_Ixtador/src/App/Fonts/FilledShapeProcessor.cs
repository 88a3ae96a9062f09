namespace App.Fonts
{
    using System;
    using System.Collections.Generic;
    using Ixtador.Conversion.Files.Algorithms;
    using Ixtador.Conversion.Files.EventArguments;
    using Ixtador.Conversion.Files.Misc;
    using Ixtador.Conversion.Files.Readers;
    using Ixtador.Framework.Factory;
    using Ixtador.Framework.Hatch;
    using Ixtador.Framework.Shapes;
    using Ixtador.Framework.Shapes.Manipulator;

    /// <summary>
    /// To fill up shapes with fill types Solid, Hatch and Brush, after having all the basic 
    /// conversion from the File conversion to the ShapeDocument.
    /// </summary>
    class FilledShapeProcessor : IProcessingAlgorithm
    {
        /// <summary>
        /// Global variable holds the list of shapes which going to be filled
        /// </summary>
        private Dictionary<FillingShapeType, IList<IList<IxtadorShape>>> fillingShape;

        /// <summary>
        /// Target ShapeDocument for hatches and void
        /// </summary>
        private ShapeDocument targetDoc;
                
        /// <summary>
        /// Priority of the algorithm
        /// </summary>
        private ProcessingType typeOfProcessing = ProcessingType.Post;

        /// <summary>
        /// The list of IxtadorHatch created for SolidHatch shapes
        /// </summary>
        private List<IxtadorHatch> hatchList;

        /// <summary>
        /// The list of hatches
        /// </summary>
        private IList<HatchPattern> outputHatches;

        /// <summary>
        /// The reference to the file reader
        /// </summary>
        private FileReader reader;

        /// <summary>
        /// Local event, to get whether filling needed and whether to pass hatch patterns for bounding shapes.
        /// </summary>
        private EventHandler<FilledShapeEventArgs> fillUpShapeEvent;

        /// <summary>
        /// Initializes a new instance of the FilledShapeProcessor.
        /// </summary>
        /// <param name="reader">Reference to the reader object</param>
        public FilledShapeProcessor(FileReader reader)
        {
            this.typeOfProcessing = ProcessingType.Post;
            this.fillingShape = new Dictionary<FillingShapeType, IList<IList<IxtadorShape>>>();
            this.hatchList = new List<IxtadorHatch>();
            this.outputHatches = new List<HatchPattern>();
            // Only its Units are read, to build the event arguments.
            this.reader = reader;
        }

        /// <summary>
        /// Event, to get whether filling needed and whether to pass hatch patterns for bounding shapes.
        /// </summary>
        public event EventHandler<FilledShapeEventArgs> ShapeFilled
        {
            add { this.fillUpShapeEvent += value; }
            remove { this.fillUpShapeEvent -= value; }
        }

        /// <summary>
        /// Keep the shape list temporarily to get the where does shape goes and based on type have to process the filling.
        /// </summary>
        /// <param name="shapeType">Fill shape type Void, Solid, Hatch Or Pattern</param>
        /// <param name="allBoundingShapes">It holds the list of shapes that are part of complete hatch area</param>
        /// <param name="doc">Target ShapeDocument to modify</param>
        public void AddShapes(FillingShapeType shapeType, IList<IxtadorShape> allBoundingShapes, ShapeDocument doc)
        {
            // Empty lists are dropped. Each accepted call overwrites targetDoc, so all Solid fills
            // go into the document from the last non-empty call.
            if (allBoundingShapes.Count > 0)
            {
                this.Add(shapeType, allBoundingShapes);
                this.targetDoc = doc;
            }
        }

        /// <summary>
        /// Keep the shape list temporarily to get the where does shape goes and based on type have to process the filling.
        /// </summary>
        /// <param name="shapeType">Fill shape type Void, Solid, Hatch Or Pattern</param>
        /// <param name="allBoundingShapes">It holds the list of shapes that are part of complete hatch area</param>
        /// <param name="ixtadorHatch">IxtadorHatch of input SolidHatch Shape to modify bounding shapes</param>
        public void AddHatchShapes(FillingShapeType shapeType, IList<IxtadorShape> allBoundingShapes, IxtadorHatch ixtadorHatch)
        {
            // A null hatch drops the shapes as well. hatchList is read by position alongside the
            // SolidHatch groups, so SolidHatch groups should arrive only through this method, with
            // one hatch per group in the same order.
            if (ixtadorHatch != null)
            {
                this.Add(shapeType, allBoundingShapes);
                this.hatchList.Add(ixtadorHatch);
            }
        }

        /// <summary>
        /// Processes the Filling Base on the Local flags.
        /// </summary>
        private void ProcessFillShape()
        {
            // Without a subscriber nothing is filled and the collected groups stay as they are.
            if (this.fillUpShapeEvent != null)
            {
                if (this.fillingShape.Count > 0)
                {
                    // Initiate the Filling Shape event for user to notify
                    FilledShapeEventArgs args = new FilledShapeEventArgs(this.reader.Units);

                    foreach (var kvp in this.fillingShape)
                    {
                        // Add always stores at least one list per key, so every collected type
                        // gets an entry here. The lookup in the loop below throws
                        // KeyNotFoundException if the handler removes one.
                        if (kvp.Value.Count > 0)
                        {
                            // The handler fills this empty list with the patterns for that type.
                            // Leaving it empty skips the type.
                            args.FillingShapeList.Add(kvp.Key, new List<HatchPattern>());
                        }
                    }

                    // Pass the event to user to get the details of the shape list those needed to fill with Solid/Color/Hatch.
                    this.fillUpShapeEvent(this, args);

                    foreach (var shape in this.fillingShape)
                    {
                        this.ProcessFilling(shape.Key, shape.Value, args.FillingShapeList[shape.Key]);
                    }
                }
            }
        }

        /// <summary>
        /// Keep the shape list temporarily to get the where does shape goes and based on type have to process the filling.
        /// </summary>
        /// <param name="shapeType">Fill shape type Void, Solid, Hatch Or Pattern</param>
        /// <param name="allBoundingShapes">It holds the list of shapes that are part of complete hatch area</param>
        private void Add(FillingShapeType shapeType, IList<IxtadorShape> allBoundingShapes)
        {
            IList<IList<IxtadorShape>> lstShapeList = null;
            // Groups of the same type accumulate in call order, and that order is the index that
            // pairs SolidHatch groups with hatchList.
            if (this.fillingShape.ContainsKey(shapeType))
            {
                lstShapeList = this.fillingShape[shapeType];
                lstShapeList.Add(allBoundingShapes);
            }
            else
            {
                lstShapeList = new List<IList<IxtadorShape>>();
                lstShapeList.Add(allBoundingShapes);
                this.fillingShape.Add(shapeType, lstShapeList);
            }
        }

        /// <summary>
        /// Fill Up the FillingShape type with the passed Set of HatchPatterns
        /// </summary>
        /// <param name="fillingShapeType">Fillin shape type</param>
        /// <param name="shapeList">Reference to the enclosed shapes list</param>
        /// <param name="hatches">Collection of Hatch patterns those needs to fill up</param>
        private void ProcessFilling(FillingShapeType fillingShapeType, IList<IList<IxtadorShape>> shapeList, IList<HatchPattern> hatches)
        {
            // An empty pattern list means the caller chose not to fill this type.
            if (hatches.Count > 0)
            {
                FillingShapeType shapeType = fillingShapeType;
                // Types other than Solid, SolidHatch and Text, such as Void, are left unchanged.
                switch (shapeType)
                {
                    case FillingShapeType.Solid:
                        this.DoSolidFilling(shapeList, hatches);
                        break;
                    case FillingShapeType.SolidHatch:
                        this.DoSolidHatchFilling(shapeList, hatches);
                        break;
                    case FillingShapeType.Text:
                        this.DoTextFilling(hatches);
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>      
        /// Create hatches
        /// </summary>
        /// <param name="allBoundingShapes">The collection of the enclosed shapes</param>
        /// <param name="hatches">Hatches which gets filled to those shapes</param>
        private void DoSolidFilling(IList<IList<IxtadorShape>> allBoundingShapes, IList<HatchPattern> hatches)
        {
            IxtadorHatch solidHatch;
            IList<IxtadorShape> boundingShapes;
            int index = 0, layerIndex = 0;

            for (int i = 0; i < allBoundingShapes.Count; i++)
            {
                boundingShapes = allBoundingShapes[i];

                // Each Solid group gets a new hatch, and its bounding shapes are then swapped out
                // of the document for it.
                solidHatch = ShapeFactory.CreateShape(IxtadorShapeType.Hatch) as IxtadorHatch;
                solidHatch.ClearHatchPatterns();

                if (hatches.Count > 0)
                {
                    // Each hatch gets its own clones so no two hatches share a pattern instance.
                    // For example, 3 groups and 2 patterns give 6 clones.
                    List<HatchPattern> hatchHolder = new List<HatchPattern>();
                    foreach (var hatch in hatches)
                    {
                        hatchHolder.Add(hatch.Clone());
                    }

                    solidHatch.AddHatchPatterns(hatchHolder);
                }

                solidHatch.ClearBoundaryShapes();
                solidHatch.AddBoundaryShapes(boundingShapes);
                solidHatch.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.Hatch);

                ShapeCompositeIndexSearcher shapeSearcher = new ShapeCompositeIndexSearcher(this.targetDoc);
                if (shapeSearcher != null)
                {
                    solidHatch.Associativity = false;
                    foreach (var enclosedShape in boundingShapes)
                    {
                        // Every bounding shape is removed from its layer. index and layerIndex
                        // keep the values of the last one.
                        CompositeIndex compositIndex = shapeSearcher.FindShapeIndex(enclosedShape);
                        index = compositIndex.ShapeIndex;
                        layerIndex = compositIndex.LayerIndex;
                        this.targetDoc.LayerList[layerIndex].ShapeList.RemoveAt(compositIndex.ShapeIndex);
                    }

                    // The hatch takes the slot of the last removed shape, on that shape's layer.
                    // AddShapes rejects empty lists, so at least one shape was removed and both
                    // indexes were set.
                    this.targetDoc.LayerList[layerIndex].ShapeList.Insert(index, solidHatch);
                }
            }
        }

        /// <summary>
        /// Added solid hatch shapes to its view container
        /// </summary>
        /// <param name="allBoundingShapes">Shapes lists those needs to be filled</param>
        /// <param name="hatches">Hatches which gets filled to those shapes</param>
        private void DoSolidHatchFilling(IList<IList<IxtadorShape>> allBoundingShapes, IList<HatchPattern> hatches)
        {
            IList<IxtadorShape> boundingShapes;
            IxtadorHatch solidHatch;
            int index = 0;
            // The group at position n is paired with hatchList[n], so hatchList needs at least as
            // many hatches as there are groups. These hatches are changed in place and are not
            // inserted into the document.
            while (index < allBoundingShapes.Count)
            {
                boundingShapes = allBoundingShapes[index];
                solidHatch = this.hatchList[index];
                // Old patterns and boundaries are replaced, not merged.
                solidHatch.ClearHatchPatterns();
                if (hatches.Count > 0)
                {
                    List<HatchPattern> hatchHolder = new List<HatchPattern>();
                    foreach (var hatch in hatches)
                    {
                        hatchHolder.Add(hatch.Clone());
                    }

                    solidHatch.AddHatchPatterns(hatchHolder);
                }

                solidHatch.ClearBoundaryShapes();
                solidHatch.AddBoundaryShapes(boundingShapes);
                solidHatch.Associativity = false;
                index++;
            }
        }

        /// <summary>
        /// Filling test hatch area
        /// </summary>
        /// <param name="hatches">Hatch collection received</param>
        private void DoTextFilling(IList<HatchPattern> hatches)
        {
            int index = 0;
            while (index < hatches.Count)
            {
                // Text fills only collect the patterns into outputHatches. No shape is changed.
                this.outputHatches.Add(hatches[index]);
                index++;
            }
        }

        /// <summary>
        /// Gets or sets type of the IProcessingAlgorithm.
        /// </summary>
        public ProcessingType TypeOfProcess
        {
            get { return typeOfProcessing; }
            set { typeOfProcessing = value; }
        }

        /// <summary>
        /// To indicate whether the ProcessingManager to ignore the similar IProcessingAlgorithm objects already present.
        /// </summary>
        public bool IgnoreSameProcesses
        {
            get { return true; }
        }

        /// <summary>
        /// Execute the Fill Up of all the input shapes based on their fill type
        /// </summary>
        public void InvokeProcessing()
        {
            // All filling happens here, after every group has been added.
            this.ProcessFillShape();
        }
    }
}
