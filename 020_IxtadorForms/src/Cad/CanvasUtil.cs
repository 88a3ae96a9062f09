namespace Ixtador.Forms.Cad
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using Ixtador.Framework.Algorithms;
    using Ixtador.Framework.Shapes;
    using Ixtador.Forms.Cad.Dialog;
    using Ixtador.Framework.Text;
    using Ixtador.Framework;
    
    /// <summary>
    /// This class exposes utility functions to check and filter shapes
    /// by their flags and layers on the canvas.
    /// </summary>
    public sealed class CanvasUtil
    {
        #region Private Constructor
        /// <summary>
        /// Private constructor: the class only exposes static helpers and is never instantiated.
        /// </summary>
        private CanvasUtil()
        {}
        #endregion

        /// <summary>
        /// Only elliptical arcs can be flagged here; every other shape type returns false.
        /// </summary>
        private static bool IsUnknownOrNotSupportForModificationShape(IxtadorShape shape)
        {
            bool result = false;
            // Elliptical arc whose start angle is beyond a full turn.
            var unknownCircle = shape as IxtadorEllipticalArc;
            if(unknownCircle != null)
            {
                float twoPie = 2 * (float)Math.PI;
                // A start angle outside [-2π, 2π] radians, e.g. 7.0 > 6.2832, marks the arc as
                // unsupported for modification; exactly ±2π is still accepted.
                if (unknownCircle.StartAngle < -twoPie || unknownCircle.StartAngle > twoPie )
                    result = true;
                
            }
            return result;
        }

        /// <summary>
        /// To filter those shapes which are not locked.
        /// </summary>
        /// <param name="shapeList"></param>
        /// <param name="actReceiver"></param>
        /// <returns></returns>
        public static IList<IxtadorShape> FilterLockedShapes(IEnumerable<IxtadorShape> shapeList, IActionReceiver actReceiver)
        {
            // Keeps input order; a shape is kept only when neither it nor its layer carries the
            // Locked flag.
            PagedList<IxtadorShape> unlockedShapes = new PagedList<IxtadorShape>();
            // One searcher is built per call and reused for every shape in the loop.
            ShapeCompositeIndexSearcher ixtadorShapeCompositeSearcher = new ShapeCompositeIndexSearcher(actReceiver.Document);
            foreach (var shape in shapeList)
            {
                if ((shape.Flags & IxtadorShapeFlags.Locked) != IxtadorShapeFlags.Locked)
                {
                    var compositeIndex = ixtadorShapeCompositeSearcher.FindShapeIndex(shape);
                    // Unlike GetShapesNotLockedOrNotInLockedLayers, an unlocked shape with no
                    // composite index throws here instead of being skipped.
                    if (compositeIndex != null)
                    {
                        IxtadorLayer layer = actReceiver.Document.Layers[compositeIndex.LayerIndex];
                        if ((layer.LayerFlags & IxtadorLayerFlags.Locked) != IxtadorLayerFlags.Locked)
                            unlockedShapes.Add(shape);
                    }
                    else
                        throw new IxtadorFrameworkException(ErrorCode.InvalidArguments, Strings.S_CANVASUTIL_ERROR_SHAPE_NO_EXIST);
                }
            }
            return unlockedShapes;
        }

        /// <summary>
        /// Returns list of Shape whose flags are not exactly the Disabled flag
        /// </summary>
        /// <param name="shapeList"></param>
        /// <returns></returns>
        public static IList<IxtadorShape> GetOnlyEnableShapes(IEnumerable<IxtadorShape> shapeList)
        {
            PagedList<IxtadorShape> enableShapes = new PagedList<IxtadorShape>();
            foreach (var shape in shapeList)
            {
                // Keeps every shape whose flags differ from exactly Disabled, so a shape with
                // Disabled plus any other flag is kept and one with only Disabled is dropped.
                if (shape.Flags != IxtadorShapeFlags.Disabled)
                {
                    enableShapes.Add(shape);
                }
            }
            return enableShapes;
        }

        /// <summary>
        /// To check the shape list contain Locked shape or not.
        /// </summary>
        /// <param name="shapeList"></param>
        /// <param name="actReceiver"></param>
        /// <returns></returns>
        public static bool IsLockedShapeInShapeList(IEnumerable<IxtadorShape> shapeList, IActionReceiver actReceiver)
        {
            bool lockedShapeInShapeList = false;
            ShapeCompositeIndexSearcher ixtadorShapeCompositeSearcher = new ShapeCompositeIndexSearcher(actReceiver.Document);
            foreach (var shape in shapeList)
            {
                // check if the shape has Locking flag
                if ((shape.Flags & IxtadorShapeFlags.Locked) > 0)
                {
                    lockedShapeInShapeList = true;
                    break;
                }

                // check if the Layer flag is Locked
                var compositeIndex = ixtadorShapeCompositeSearcher.FindShapeIndex(shape);
                if (compositeIndex != null)
                {
                    IxtadorLayer layer = actReceiver.Document.Layers[compositeIndex.LayerIndex];
                    if ((layer.LayerFlags & IxtadorLayerFlags.Locked) > 0)
                    {
                        lockedShapeInShapeList = true;
                        break;
                    }
                }                
                else
                    throw new IxtadorFrameworkException(ErrorCode.InvalidArguments, Strings.S_CANVASUTIL_ERROR_SHAPE_NO_EXIST);
            }
            return lockedShapeInShapeList;
        }

        /// <summary>
        /// To check the shape list contain Locked shape or not.
        /// </summary>
        /// <param name="shapeList"></param>
        /// <param name="shapeDocument"></param>
        /// <returns></returns>
        public static bool IsLockedShapeInShapeList(IEnumerable<IxtadorShape> shapeList, ShapeDocument shapeDocument)
        {
            bool lockedShapeInShapeList = false;
            // Same rules as the IActionReceiver overload, but layers are looked up in the given
            // document instead of the workspace.
            ShapeCompositeIndexSearcher ixtadorShapeCompositeSearcher = new ShapeCompositeIndexSearcher(shapeDocument);
            foreach (var shape in shapeList)
            {
                // check if the shape has Locking flag
                if ((shape.Flags & IxtadorShapeFlags.Locked) > 0)
                {
                    lockedShapeInShapeList = true;
                    break;
                }

                // check if the Layer flag is Locked
                var compositeIndex = ixtadorShapeCompositeSearcher.FindShapeIndex(shape);
                if (compositeIndex != null)
                {
                    IxtadorLayer layer = shapeDocument.Layers[compositeIndex.LayerIndex];
                    if ((layer.LayerFlags & IxtadorLayerFlags.Locked) > 0)
                    {
                        lockedShapeInShapeList = true;
                        break;
                    }
                }
                else
                    throw new IxtadorFrameworkException(ErrorCode.InvalidArguments, Strings.S_CANVASUTIL_ERROR_SHAPE_NO_EXIST);
            }
            return lockedShapeInShapeList;
        }

        /// <summary>
        /// To filter those hatch shapes which are associated
        /// </summary>
        /// <param name="shapeList"></param>
        /// <returns></returns>
        public static IList<IxtadorShape> FilterAssociatedHatch(IList<IxtadorShape> shapeList)
        {
            PagedList<IxtadorShape> shapes = new PagedList<IxtadorShape>();
            
            foreach (var shape in shapeList)
            {
                if (shape.ShapeType == IxtadorShapeType.Hatch)
                {
                    IxtadorHatch hatch = (IxtadorHatch)shape;
                    // Non-hatch shapes always pass; only associated hatches are dropped.
                    if (hatch.Associativity == false)
                    {
                        shapes.Add(hatch);
                    }
                }
                else
                    shapes.Add(shape);
            }
            return shapes;
        }

        /// <summary>
        /// To filter those associated Hatch and Associate Path Text
        /// </summary>
        /// <param name="shapeList"></param>
        /// <returns></returns>
        public static IList<IxtadorShape> FilterAssociatedHatchAndPathText(IEnumerable<IxtadorShape> shapeList)
        {
            PagedList<IxtadorShape> tempShapes = new PagedList<IxtadorShape>();
            
            foreach (var shape in shapeList)
            {
                // Associated path text and associated hatches are dropped; all other shapes pass
                // through unchanged.
                if (shape.ShapeType == IxtadorShapeType.PathText)
                {
                    IxtadorPathText text = (IxtadorPathText)shape;
                    if (text.Associativity == false)
                        tempShapes.Add(text);
                }
                else if (shape.ShapeType == IxtadorShapeType.Hatch)
                {
                    IxtadorHatch hatch = (IxtadorHatch)shape;
                    if (hatch.Associativity == false)
                        tempShapes.Add(hatch);
                }
                else
                    tempShapes.Add(shape);
            }
            return tempShapes;
        }

        /// <summary>
        /// To filter those associated PathText shapes
        /// </summary>
        /// <param name="shapeList"></param>
        /// <returns></returns>
        public static IList<IxtadorShape> FilterAssociatedPathText(IList<IxtadorShape> shapeList)
        {
            PagedList<IxtadorShape> shapes = new PagedList<IxtadorShape>();
            
            foreach (var shape in shapeList)
            {
                if (shape.ShapeType == IxtadorShapeType.PathText)
                {
                    IxtadorPathText text = (IxtadorPathText)shape;
                    if (text.Associativity == false)
                        shapes.Add(text);
                }
                else
                    shapes.Add(shape);
            }
            return shapes;
        }

        /// <summary>
        /// To check whether the Shape List contains any Locked or Hidden Shape
        /// </summary>
        /// <param name="shapeList"></param>
        /// <param name="actReceiver"></param>
        /// <returns></returns>
        public static bool IsLockedOrHiddenShapeInShapeList(IEnumerable<IxtadorShape> shapeList, IActionReceiver actReceiver)
        {
            bool isShapeListLockedorHidden = false;

            // preparation for shape composite index
            ShapeCompositeIndexSearcher ixtadorShapeCompositeSearcher = new ShapeCompositeIndexSearcher(actReceiver.Document);
            
            foreach (var shape in shapeList)
            {
                // check if the shape has Locked or Hidden flag
                if ((shape.Flags & IxtadorShapeFlags.Locked) > 0 ||
                    (shape.Flags & IxtadorShapeFlags.Hidden) > 0)
                {
                    isShapeListLockedorHidden = true;
                    break;
                }

                // check if the Layer flag is Locked or Hidden
                var compositeIndex = ixtadorShapeCompositeSearcher.FindShapeIndex(shape);
                if (compositeIndex != null)
                {
                    IxtadorLayer layer = actReceiver.Document.Layers[compositeIndex.LayerIndex];
                    if ((layer.LayerFlags & IxtadorLayerFlags.Locked) > 0 ||
                        (layer.LayerFlags & IxtadorLayerFlags.Hidden) > 0)
                    {
                        isShapeListLockedorHidden = true;
                        break;
                    }
                }                
                else
                    throw new IxtadorFrameworkException(ErrorCode.InvalidArguments, Strings.S_CANVASUTIL_ERROR_SHAPE_NO_EXIST);
            }
            return isShapeListLockedorHidden;
        }

        /// <summary>
        /// To check whether the User Can Modify the Shape List contains any Locked or Hidden or not supported shape.
        /// </summary>
        /// <param name="shapeList"></param>
        /// <param name="actReceiver"></param>
        /// <returns></returns>
        public static bool IsLockedOrHiddenOrNotSupportForModificationShapeInShapeList(IEnumerable<IxtadorShape> shapeList, IActionReceiver actReceiver)
        {
            bool  isShapeListLockedorHidden= IsLockedOrHiddenShapeInShapeList(shapeList, actReceiver);
            // The unsupported-shape scan only runs when the lock/hide scan found nothing, so a
            // missing composite index can throw before it is reached.
            isShapeListLockedorHidden = isShapeListLockedorHidden ? isShapeListLockedorHidden : IsNotSupportForModificationShapeInShapeList(shapeList);
            return isShapeListLockedorHidden;
        }

        /// <summary>
        /// To check whether the Shape List contains any not supported shape or not
        /// </summary>
        /// <param name="shapeList"></param>
        /// <returns></returns>
        public static bool IsNotSupportForModificationShapeInShapeList(IEnumerable<IxtadorShape> shapeList)
        {
            bool isNotSupported = false;

            foreach (var shape in shapeList)
            {
                // Stops at the first unsupported shape; an empty list returns false.
                if(IsUnknownOrNotSupportForModificationShape(shape))
                {
                    isNotSupported = true;
                    break;
                }
            }

            return isNotSupported;
        }

        /// <summary>
        /// To filter those shapes which are supported for modification.
        /// </summary>
        /// <returns></returns>
        public static IList<IxtadorShape> FilterNotSupportedShapes(IEnumerable<IxtadorShape> shapeList)
        {
            PagedList<IxtadorShape> filteredShape = new PagedList<IxtadorShape>();
            foreach (var shape in shapeList)
            {
                // Keeps input order and drops only shapes the unsupported check rejects.
                if (!IsUnknownOrNotSupportForModificationShape(shape))
                {
                    filteredShape.Add(shape);
                }

            }
            return filteredShape;
        }
        /// <summary>
        /// To filter those shapes which are not locked and not laying in locked layer.
        /// </summary>
        /// <param name="shapes"></param>
        /// <param name="shapeDocument"></param>
        /// <returns></returns>
        public static IList<IxtadorShape> GetShapesNotLockedOrNotInLockedLayers(IEnumerable<IxtadorShape> shapes, ShapeDocument shapeDocument)
        {
            PagedList<IxtadorShape> notLockedShapes = new PagedList<IxtadorShape>();

            // shape composite index searcher is expensive to create
            // so we create this object outside the loop here
            ShapeCompositeIndexSearcher ixtadorShapeCompositeSearcher = new ShapeCompositeIndexSearcher(shapeDocument);

            IxtadorLayer layer;
            // container for the result of searching for existing shape composite
            CompositeIndex containerOld;
            int layerNo;

            foreach (var s in shapes)
            {
                // this shape not locked
                if ((s.Flags & IxtadorShapeFlags.Locked) != IxtadorShapeFlags.Locked)
                {
                    // Shapes without a composite index are silently left out of the result rather
                    // than raising an error.
                    containerOld = ixtadorShapeCompositeSearcher.FindShapeIndex(s);

                    // check if this shape is found in Layer list
                    if (containerOld != null)
                    {
                        layerNo = containerOld.LayerIndex;
                        layer = shapeDocument.Layers[layerNo];

                        // add this shape in notLockedShapes, if it is not in a locked layer
                        if ((layer.LayerFlags & IxtadorLayerFlags.Locked) != IxtadorLayerFlags.Locked)
                        {
                            notLockedShapes.Add(s);
                        }
                    }
                }//if ((s.Flags & IxtadorShapeFlags.Locked) != IxtadorShapeFlags.Locked)
            }//foreach (var s in shapes)

            return notLockedShapes;
        }

        /// <summary>
        /// To check whether the shape is locked or not laying in a locked layer, typically the layer locks when dwgs are saparately loaded
        /// </summary>
        /// <param name="shape"></param>
        /// <param name="shapeDocument"></param>
        /// <returns></returns>
        public static bool IsShapeIsLockedOrInLockedLayer(IxtadorShape shape, ShapeDocument shapeDocument)
        {
            // Returns true from the shape flag alone without building a searcher; otherwise builds
            // one per call, so prefer the overload taking a searcher inside loops.
            if ((shape.Flags & IxtadorShapeFlags.Locked) == IxtadorShapeFlags.Locked)
            {
                return true;
            }
            else
            {
                bool isInLockedLayer = false;
                ShapeCompositeIndexSearcher ixtadorShapeCompositeSearcher = new ShapeCompositeIndexSearcher(shapeDocument);
                var compositeIndex = ixtadorShapeCompositeSearcher.FindShapeIndex(shape);
                // A shape with no composite index counts as not in a locked layer.
                if (null != compositeIndex)
                {
                    int layerNo = compositeIndex.LayerIndex;
                    IxtadorLayer layer = shapeDocument.Layers[layerNo];

                    if ((layer.LayerFlags & IxtadorLayerFlags.Locked) == IxtadorLayerFlags.Locked)
                    {
                        isInLockedLayer = true;
                    }
                }

                return isInLockedLayer;
            }
        }

        /// <summary>
        /// Same as the overload above, but reuses the caller's searcher so loops avoid rebuilding
        /// it per shape.
        /// </summary>
        public static bool IsShapeIsLockedOrInLockedLayer(IxtadorShape shape, ShapeDocument shapeDocument, ShapeCompositeIndexSearcher compositeSearcher)
        {
            if ((shape.Flags & IxtadorShapeFlags.Locked) == IxtadorShapeFlags.Locked)
            {
                return true;
            }
            else
            {
                bool isInLockedLayer = false;
                var compositeIndex = compositeSearcher.FindShapeIndex(shape);
                if (null != compositeIndex)
                {
                    int layerNo = compositeIndex.LayerIndex;
                    IxtadorLayer layer = shapeDocument.Layers[layerNo];

                    if ((layer.LayerFlags & IxtadorLayerFlags.Locked) == IxtadorLayerFlags.Locked)
                    {
                        isInLockedLayer = true;
                    }
                }//if (null != compositeIndex)

                return isInLockedLayer;
            }//else - Shape is not locked
        }

        /// <summary>
        /// To check whether the shape is unselectable or not laying in a unselectable layer, typically the layer is unselectable property when imported a *.hflock file.
        /// </summary>
        /// <param name="shape"></param>
        /// <param name="shapeDocument"></param>
        /// <returns></returns>
        public static bool IsShapeIsNonSelectableOrInNonSelectableLayer(IxtadorShape shape, ShapeDocument shapeDocument)
        {
            // The per-call searcher is only built when the shape itself is selectable.
            if ((shape.Flags & IxtadorShapeFlags.NotSelectable) == IxtadorShapeFlags.NotSelectable)
            {
                return true;
            }
            else
            {
                bool isInNonSelectableLayer = false;
                ShapeCompositeIndexSearcher ixtadorShapeCompositeSearcher = new ShapeCompositeIndexSearcher(shapeDocument);
                var compositeIndex = ixtadorShapeCompositeSearcher.FindShapeIndex(shape);
                if (null != compositeIndex)
                {
                    int layerNo = compositeIndex.LayerIndex;
                    IxtadorLayer layer = shapeDocument.Layers[layerNo];

                    if ((layer.LayerFlags & IxtadorLayerFlags.NotSelectable) == IxtadorLayerFlags.NotSelectable)
                    {
                        isInNonSelectableLayer = true;
                    }
                }

                return isInNonSelectableLayer;
            }
        }

        /// <summary>
        /// Reuses the caller's searcher; a shape with no composite index counts as selectable.
        /// </summary>
        public static bool IsShapeIsNonSelectableOrInNonSelectableLayer(IxtadorShape shape, ShapeDocument shapeDocument, ShapeCompositeIndexSearcher compositeSearcher)
        {
            if ((shape.Flags & IxtadorShapeFlags.NotSelectable) == IxtadorShapeFlags.NotSelectable)
            {
                return true;
            }
            else
            {
                bool isInNonSelectableLayer = false;
                var compositeIndex = compositeSearcher.FindShapeIndex(shape);
                if (null != compositeIndex)
                {
                    int layerNo = compositeIndex.LayerIndex;
                    IxtadorLayer layer = shapeDocument.Layers[layerNo];

                    if ((layer.LayerFlags & IxtadorLayerFlags.NotSelectable) == IxtadorLayerFlags.NotSelectable)
                    {
                        isInNonSelectableLayer = true;
                    }
                }//if (null != compositeIndex)

                return isInNonSelectableLayer;
            }//else - Shape is not non selectable
        }
        /// <summary>
        /// To check weather the shape is hidden or not laying in hidden layer, typically the layers hidden when imported a *.hflock file.
        /// </summary>
        /// <param name="shape"></param>
        /// <param name="shapeDocument"></param>
        /// <param name="compositeSearcher"></param>
        /// <returns></returns>
        public static bool IsShapeIsHiddenOrInHiddenLayer(IxtadorShape shape, ShapeDocument shapeDocument, ShapeCompositeIndexSearcher compositeSearcher)
        {
            // A shape with no composite index counts as not in a hidden layer.
            if ((shape.Flags & IxtadorShapeFlags.Hidden) == IxtadorShapeFlags.Hidden)
            {
                return true;
            }
            else
            {
                bool isInHiddenLayer = false;
                var compositeIndex = compositeSearcher.FindShapeIndex(shape);
                if (null != compositeIndex)
                {
                    int layerNo = compositeIndex.LayerIndex;
                    IxtadorLayer layer = shapeDocument.Layers[layerNo];

                    if ((layer.LayerFlags & IxtadorLayerFlags.Hidden) == IxtadorLayerFlags.Hidden)
                    {
                        isInHiddenLayer = true;
                    }
                }//if (null != compositeIndex)

                return isInHiddenLayer;
            }//else - Shape is not hidden
        }

        /// <summary>
        /// To check weather the shape is hidden or non selectable.
        /// </summary>
        /// <param name="shape"></param>
        /// <param name="layer"></param>
        /// <returns></returns>
        public static bool IsShapeIsHiddenOrNonSelectableOrInHiddenLayerOrInNonSelectableLayer(IxtadorShape shape, IxtadorLayer layer)
        {
            // If shape is hidden, then nothing to check
            if (((shape.Flags & IxtadorShapeFlags.Hidden) > 0) ||
                ((shape.Flags & IxtadorShapeFlags.NotSelectable) > 0))
            {
                return true;
            }

            bool isInHiddenLayer = false;
            bool isInNonSelectableLayer = false;

            if ((layer.LayerFlags & IxtadorLayerFlags.Hidden) > 0)
            {
                isInHiddenLayer = true;
            }

            if ((layer.LayerFlags & IxtadorLayerFlags.NotSelectable) != 0)
            {
                isInNonSelectableLayer = true;
            }

            return (isInHiddenLayer || isInNonSelectableLayer);
        }

        /// <summary>
        /// Is shape list has Shapes to paste.
        /// </summary>
        /// <returns></returns>
        public static bool IsShapesAvailableToPasteOnCanvas()
        {
            bool isShapVisibleToPaste = false;
            // Reads the Windows clipboard, which WinForms requires to be accessed from an STA
            // thread.
            IDataObject clipboardData = Clipboard.GetDataObject();

            if (clipboardData != null)
            {
                // Only the application's own copy format counts; other clipboard content such as
                // text is ignored.
                if (clipboardData.GetDataPresent(Ixtador.Framework.Properties.Resources.S_CopyPasteShapeDataFormat))
                    isShapVisibleToPaste = true;
            }

            return isShapVisibleToPaste;
        }

        /// <summary>
        /// Checks whether shape is locked or in locked layer or hidden or in hidden layer
        /// </summary>
        /// <param name="shape"></param>
        /// <param name="shapeDocument"></param>
        /// <returns></returns>
        public static bool IsShapeIsLockedOrInLockedLayerOrHiddenOrInHiddenLayer(IxtadorShape shape, ShapeDocument shapeDocument)
        {
            // Locked or hidden on the shape itself short-circuits before the costly searcher is
            // created.
            if ((shape.Flags & IxtadorShapeFlags.Locked) == IxtadorShapeFlags.Locked || (shape.Flags & IxtadorShapeFlags.Hidden) == IxtadorShapeFlags.Hidden)
            {
                return true;
            }
            else
            {
                bool isInLockedOrHiddenLayer = false;
                ShapeCompositeIndexSearcher ixtadorShapeCompositeSearcher = new ShapeCompositeIndexSearcher(shapeDocument);
                var compositeIndex = ixtadorShapeCompositeSearcher.FindShapeIndex(shape);
                if (null != compositeIndex)
                {
                    int layerNo = compositeIndex.LayerIndex;
                    IxtadorLayer layer = shapeDocument.Layers[layerNo];

                    if ((layer.LayerFlags & IxtadorLayerFlags.Locked) == IxtadorLayerFlags.Locked
                        || (layer.LayerFlags & IxtadorLayerFlags.Hidden) == IxtadorLayerFlags.Hidden)
                    {
                        isInLockedOrHiddenLayer = true;
                    }
                }

                return isInLockedOrHiddenLayer;
            }
        }

        /// <summary>
        /// To check whether the shape is locked or hidden or laying in a locked or Hidden layer or is not supported for modification, typically the layers hidden when imported a *.hflock file.
        /// </summary>
        /// <param name="shape"></param>
        /// <param name="shapeDocument"></param>
        /// <returns></returns>
        public static bool IsShapeIsLockedOrInLockedLayerOrHiddenOrInHiddenLayerNotSupportForModification(IxtadorShape shape, ShapeDocument shapeDocument)
        {
            bool isInLockedLayerOrHiddenLayer = false;
            // Layer flags are only inspected when the shape itself is neither locked nor hidden.
            if ((shape.Flags & IxtadorShapeFlags.Locked) != IxtadorShapeFlags.Locked && (shape.Flags & IxtadorShapeFlags.Hidden) != IxtadorShapeFlags.Hidden)
            {
                var ixtadorShapeCompositeSearcher = new ShapeCompositeIndexSearcher(shapeDocument);
                var compositeIndex = ixtadorShapeCompositeSearcher.FindShapeIndex(shape);
                if (null != compositeIndex)
                {
                    int layerNo = compositeIndex.LayerIndex;
                    IxtadorLayer layer = shapeDocument.Layers[layerNo];

                    if ((layer.LayerFlags & IxtadorLayerFlags.Locked) == IxtadorLayerFlags.Locked
                        || (layer.LayerFlags & IxtadorLayerFlags.Hidden) == IxtadorLayerFlags.Hidden)
                    {
                        isInLockedLayerOrHiddenLayer = true;
                    }
                }
            }
            else
                isInLockedLayerOrHiddenLayer = true;

            // The unsupported-shape check runs only when no lock or hide condition was found.
            isInLockedLayerOrHiddenLayer = isInLockedLayerOrHiddenLayer ? isInLockedLayerOrHiddenLayer : IsUnknownOrNotSupportForModificationShape(shape);

            return isInLockedLayerOrHiddenLayer;
        }

        /// <summary>
        /// To add a new layer in the document
        /// </summary>
        /// <param name="iActReceiver"></param>
        /// <param name="newLayerName"></param>
        public static IxtadorLayer AddNewLayer(IActionReceiver iActReceiver, string newLayerName)
        {
            //Fill the new layer properties
            IxtadorLayer newLayer = new IxtadorLayer();
            // A new layer starts with no flags: visible, unlocked and selectable.
            newLayer.LayerName = newLayerName;
            newLayer.LayerFlags = IxtadorLayerFlags.None;

            //Update Document.
            ShapeDocument sDocument = new ShapeDocument();
            sDocument.Layers.Add(newLayer);
            iActReceiver.AddNewShapes(sDocument);

            return newLayer;
        }

        /// <summary>
        /// This method returns wheter the selected shapes exist in muliple layers of found in one layer.
        /// </summary>
        /// <param name="shapeDocument"></param>
        /// <param name="shapeList"></param>
        /// <returns></returns>
        public static bool AreTheaseShapesBelongsToMultipleLayers(ShapeDocument shapeDocument, List<IxtadorShape> shapeList)
        {
            bool areMultipleLayers = false;
            // With one layer or fewer no lookups are made and false is returned.
            if (shapeDocument.Layers.Count > 1)
            {
                ShapeCompositeIndexSearcher ixtadorShapeCompositeSearcher = new ShapeCompositeIndexSearcher(shapeDocument);
                // int.MinValue marks "no layer seen yet"; the first shape's layer becomes the
                // reference and later shapes are compared with it.
                int layerNo = int.MinValue;
                foreach (var shape in shapeList)
                {
                    // Every shape is expected to have a composite index; none here leads to a
                    // NullReferenceException on LayerNo.
                    var compositeIndex = ixtadorShapeCompositeSearcher.FindShapeIndex(shape);

                    if (layerNo == int.MinValue)
                    {
                        layerNo = compositeIndex.LayerIndex;
                        continue;
                    }//if (layerNo == int.MinValue)

                    if (layerNo != compositeIndex.LayerIndex)
                    {
                        areMultipleLayers = true;
                        break;
                    }//if (layerNo != compositeIndex.LayerIndex)
                }
            }//if (shapeDocument.Layers.Count > 1)
            return areMultipleLayers;
        }

        /// <summary>
        /// Open layer select dialog box and update the UI state as required.
        /// </summary>
        /// <param name="iActReceiver"></param>
        /// <param name="selectedShapeList"></param>
        public static void GetLayerFromUserAndActivateAsRequired(IActionReceiver iActReceiver, IList<IxtadorShape> selectedShapeList)
        {
            List<IxtadorShape> layerSelectedShapeList = new List<IxtadorShape>();

            // Copies into a List so the call resolves to the List<IxtadorShape> overload instead
            // of recursing into this one.
            for (int i = 0; i < selectedShapeList.Count; i++)
            {

                layerSelectedShapeList.Add(selectedShapeList[i]);
            }

            GetLayerFromUserAndActivateAsRequired(iActReceiver, layerSelectedShapeList);
        }

        /// <summary>
        /// Open layer select dialog box and update the UI state as required.
        /// </summary>
        /// <param name="iActReceiver"></param>
        /// <param name="selectedShapes"></param>
        public static void GetLayerFromUserAndActivateAsRequired(IActionReceiver iActReceiver, List<IxtadorShape> selectedShapes)
        {
            int layerNo = GetLayerFromUserAndReturnTheSelectedLayerNumber(iActReceiver, selectedShapes);

            // int.MinValue means no layer was chosen, so the active layer stays unchanged.
            if (layerNo > int.MinValue)
            {
                ((Canvas)iActReceiver).SelectLayer(iActReceiver.Document.Layers[layerNo]);
            }//if (layerNo > int.MinValue)
        }

        /// <summary>
        /// To return the selected layer no
        /// </summary>
        /// <param name="iActReceiver"></param>
        /// <param name="selectedShapeList"></param>
        /// <returns></returns>
        public static int GetLayerFromUserAndReturnTheSelectedLayerNumber(IActionReceiver iActReceiver, IList<IxtadorShape> selectedShapeList)
        {
            List<IxtadorShape> layerSelectedShapeList = new List<IxtadorShape>();

            // Copies into a List so the List<IxtadorShape> overload is called instead of this one.
            for (int i = 0; i < selectedShapeList.Count; i++)
            {

                layerSelectedShapeList.Add(selectedShapeList[i]);                
            }

            return GetLayerFromUserAndReturnTheSelectedLayerNumber(iActReceiver, layerSelectedShapeList);
        }

        /// <summary>
        /// To return the selected layer no
        /// </summary>
        /// <param name="iActReceiver"></param>
        /// <param name="shape"></param>
        public static int SelectThisShapeLayer(IActionReceiver iActReceiver, IxtadorShape shape)
        {
            // Throws if the shape has no composite index, since LayerNo is read from a null
            // result.
            int layerNo = new ShapeCompositeIndexSearcher(iActReceiver.Document).FindShapeIndex(shape).LayerIndex;
            ((Canvas)iActReceiver).SelectLayer(iActReceiver.Document.Layers[layerNo]);

            return layerNo;
        }

        /// <summary>
        /// Open layer select dialog box and return the layer number of the selected layer.
        /// </summary>
        /// <param name="iActReceiver"></param>
        /// <param name="selectedShapes"></param>
        public static int GetLayerFromUserAndReturnTheSelectedLayerNumber(IActionReceiver iActReceiver, List<IxtadorShape> selectedShapes)
        {
            // Stays int.MinValue when all shapes share one layer, the dialog is cancelled, or no
            // layer name matches.
            int layerNo = int.MinValue;
            // The dialog is shown only when the selection spans more than one layer.
            if (AreTheaseShapesBelongsToMultipleLayers(iActReceiver.Document, selectedShapes))
            {
                ILayerSelectDialog layerDlg = (ILayerSelectDialog)iActReceiver.CanvasDialogFactory.CreateDialog(CanvasDialogType.LayerSelect);                
                layerDlg.Initialize(iActReceiver);

                DialogResult result = layerDlg.ShowFormModal();

                if (result == DialogResult.OK)
                {
                    string recentSelectedLayerName = string.Empty;

                    if (layerDlg.ExistingLayerSelect)
                    {
                        IxtadorLayer layer = FindLayer(iActReceiver.Document, layerDlg.SelectedLayerName);

                        if (layer != null)
                        {
                            recentSelectedLayerName = layer.LayerName;

                            // Invalidate the Status bar
                            iActReceiver.InvalidateView(InvalidateViewLevels.ActionLayers, true);
                        }                        
                    }//if (layerDlg.ExistingLayerSelect)
                    else if (layerDlg.NewLayerSelect)
                    {
                        recentSelectedLayerName = layerDlg.EnteredTextValue;
                    }//else if (layerDlg.NewLayerSelect)

                    // An empty name means neither an existing layer was found nor a new name
                    // given, so no search is made.
                    if (recentSelectedLayerName.Equals(string.Empty) == false)
                    {
                        int currentLayerNo = 0;

                        // Searches layer numbers 0..Count-1 for the first layer whose name matches
                        // exactly (case-sensitive), assuming layer numbers are contiguous from
                        // zero.
                        while (currentLayerNo < iActReceiver.Document.Layers.Count)
                        {
                            if (iActReceiver.Document.Layers[currentLayerNo].LayerName.Equals(recentSelectedLayerName))
                            {                                
                                layerNo = currentLayerNo;                                
                                break;
                            }

                            ++currentLayerNo;
                        }//while (currentLayerNo < iActReceiver.Document.Layers.Count)

                    }//if (recentSelectedLayerName.Equals(string.Empty) == false)
                }//if (result == DialogResult.OK)                
                
                
            }//if (AreTheaseShapesBelongsToMultipleLayers(iActReceiver.Document, selectedShapes))
            return layerNo;
        }

        private static IxtadorLayer FindLayer(ShapeDocument shapeDocument, string layerName)
        {
            foreach (IxtadorLayer layer in shapeDocument.Layers)
            {
                if (layer.LayerName == layerName)
                {
                    return layer;
                }
            }
            return null;
        }
    }
}
