using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Ixtador.Framework.Shapes;

namespace Ixtador.Framework.Algorithms
{
    /// <summary>
    /// A base class that provides common operation for logging layer/shape sequence changes.
    /// </summary>
    public class SequenceChangeDetail
    {
        /// <summary>
        /// Subclasses set this in their constructors so that readers of the log can tell which
        /// derived type an entry is.
        /// </summary>
        private SequenceChangeType _sequenceChangeType;

        /// <summary>
        /// Returns a default implementation of the SequenceChangeDetail.
        /// Do not use this object to instantiate a sequence change object.
        /// </summary>
        public SequenceChangeDetail()
        {
        }

        /// <summary>
        /// Gets/Sets the change type action of the sequence.
        /// </summary>
        public SequenceChangeType ChangeType
        {
            get => _sequenceChangeType;
            set => _sequenceChangeType = value;
        }
    }

    /// <summary>
    /// A class that manages the change logging activity caused by several operations 
    /// such as layer movement on the sequence editor.
    /// </summary>
    public class LayerIndexChangeDetail : SequenceChangeDetail
    {
        private int _layerBeforeIndex;
        private int _layerAfterIndex;

        /// <summary>
        /// Returns an implementation of the LayerIndexChangeDetail.
        /// </summary>
        /// <param name="layerBeforeIndex">Represents the layer index before the int operation was made.</param>
        /// <param name="layerAfterIndex">Represents the layer index after the int operation was made.</param>
        public LayerIndexChangeDetail(int layerBeforeIndex, int layerAfterIndex) : base()
        {
            // The change type is fixed here so that consumers can cast the logged entry to this
            // class.
            ChangeType = SequenceChangeType.LayerIndex;
            _layerBeforeIndex = layerBeforeIndex;
            _layerAfterIndex = layerAfterIndex;
        }

        /// <summary>
        /// Gets/Sets the layer index before the operation was made.
        /// </summary>
        public int LayerBeforeIndex
        {
            get => _layerBeforeIndex;
            set => _layerBeforeIndex = value;
        }
        /// <summary>
        /// Gets/Sets the layer index after the operation was made.
        /// </summary>
        public int LayerAfterIndex
        {
            get => _layerAfterIndex;
            set => _layerAfterIndex = value;
        }
    }

    /// <summary>
    /// A class that manages the change logging activity caused by several operations 
    /// such as shape movement on the sequence editor.
    /// </summary>
    public class ShapeIndexChangeDetail : SequenceChangeDetail
    {
        private int _layerBeforeIndex;
        private int _layerAfterIndex;

        private int _shapeBeforeIndex;
        private int _shapeAfterIndex;

        /// <summary>
        /// Returns an implementation of the ShapeIndexChangeDetail.
        /// </summary>
        /// <param name="layerBeforeIndex">Gets the layer index before the operation was made.</param>
        /// <param name="layerAfterIndex">Gets the layer index after the operation was made.</param>
        /// <param name="shapeBeforeIndex">Gets the shape index before the operation was made.</param>
        /// <param name="shapeAfterIndex">Gets the shape index after the operation was made.</param>
        public ShapeIndexChangeDetail(int layerBeforeIndex,
            int layerAfterIndex,
            int shapeBeforeIndex,
            int shapeAfterIndex)
            : base()
        {
            // One instance records both the layer indices and the shape indices of a move; moves
            // within a layer log the same layer index twice.
            ChangeType = SequenceChangeType.ShapeIndex;
            _layerBeforeIndex = layerBeforeIndex;
            _layerAfterIndex = layerAfterIndex;

            _shapeBeforeIndex = shapeBeforeIndex;
            _shapeAfterIndex = shapeAfterIndex;
        }

        /// <summary>
        /// Gets/Sets the layer index before the operation was made.
        /// </summary>
        public int LayerBeforeIndex
        {
            get => _layerBeforeIndex;
            set => _layerBeforeIndex = value;
        }
        /// <summary>
        /// Gets/Sets the layer index after the operation was made.
        /// </summary>
        public int LayerAfterIndex
        {
            get => _layerAfterIndex;
            set => _layerAfterIndex = value;
        }
        /// <summary>
        /// Gets/Sets the shape index before the operation was made.
        /// </summary>
        public int ShapeBeforeIndex
        {
            get => _shapeBeforeIndex;
            set => _shapeBeforeIndex = value;
        }
        /// <summary>
        /// Gets/Sets the shape index after the operation was made.
        /// </summary>
        public int ShapeAfterIndex
        {
            get => _shapeAfterIndex;
            set => _shapeAfterIndex = value;
        }
    }

    /// <summary>
    /// A class that manages the change logging activity caused by several operations 
    /// such as reverse shape on the sequence editor.
    /// </summary>
    public class ShapeReverseChangeDetail : SequenceChangeDetail
    {
        private IxtadorShape _shapeAfterReverse;
        private int _layerIndex;
        private int _shapeIndex;

        /// <summary>
        /// Returns an implementation of the ShapeReverseChangeDetail.
        /// </summary>
        /// <param name="layerIndex">Gets the layer index.</param>
        /// <param name="shapeIndex">Gets the shape index.</param>
        /// <param name="shapeAfterReverse">Gets the reversed shape.</param>
        public ShapeReverseChangeDetail(int layerIndex,
            int shapeIndex, IxtadorShape shapeAfterReverse) : base()
        {
            // Holds a reference to the reversed shape, so a reader of the log gets the same object
            // that was put into the editor list.
            ChangeType = SequenceChangeType.ReverseShape;
            _layerIndex = layerIndex;
            _shapeIndex = shapeIndex;
            _shapeAfterReverse = shapeAfterReverse;
        }

        /// <summary>
        /// Gets/Sets the reverse version of the new shape after the old shape reversal was applied.
        /// </summary>
        public IxtadorShape ShapeAfterReverse
        {
            get => _shapeAfterReverse;
            set => _shapeAfterReverse = value;
        }

        /// <summary>
        /// Gets/sets the layer index where the specified shape exists.
        /// </summary>
        public int LayerIndex
        {
            get => _layerIndex;
            set => _layerIndex = value;
        }

        /// <summary>
        /// Gets/Sets the shape index where the specified shape exists.
        /// </summary>
        public int ShapeIndex
        {
            get => _shapeIndex;
            set => _shapeIndex = value;
        }
    }

    /// <summary>
    /// A class that holds information about the <see cref="IxtadorLayer"/> object and
    /// identified as <see cref="SequenceEditorLayer"/>.
    /// </summary>
    public class SequenceEditorLayer
    {
        private string _layerName;
        private List<SequenceEditorShape> _list;
        private IxtadorLayer _layer;

        /// <summary>
        /// Initializes an instance of <see cref="SequenceEditorLayer"/> class with
        /// default parameter values.
        /// </summary>
        /// <param name="layer">The <see cref="IxtadorLayer"/> object.</param>
        public SequenceEditorLayer(IxtadorLayer layer)
        {
            // The name is copied once when the layer is wrapped, so later renames of the layer are
            // not reflected here.
            _layerName = layer.LayerName;
            _list = new List<SequenceEditorShape>();
            _layer = layer;
        }

        /// <summary>
        /// Gets the name of the layer object.
        /// </summary>
        public string LayerName => _layerName;

        /// <summary>
        /// Gets the shape list of the layer object.
        /// </summary>
        public IList<SequenceEditorShape> ShapeList => _list;

        /// <summary>
        /// Gets the <see cref="IxtadorLayer"/> object.
        /// </summary>
        public IxtadorLayer Layer => _layer;
    }

    /// <summary>
    /// A class that holds the value of <see cref="SequenceEditorShape"/> object.
    /// </summary>
    public class SequenceEditorShape
    {
        private string _shapeName;
        private IxtadorShape _shape;
        /// <summary>
        /// This is the shape's position across all layers and starts at 1, not its index within its
        /// layer's list.
        /// </summary>
        private int _shapeIndex;
        private int _originalLayerIndex;

        /// <summary>
        /// Initializes an instance of the <see cref="SequenceEditorShape"/> class using
        /// specified parameters.
        /// </summary>
        /// <param name="shapeName">The shape name.</param>
        /// <param name="shape">The shape object.</param>
        /// <param name="shapeIndex">The shape index.</param>
        /// <param name="originalLayerIndex"> The layer index in the list.</param>
        public SequenceEditorShape(string shapeName, IxtadorShape shape, int shapeIndex, int originalLayerIndex)
        {
            _shapeName = shapeName;
            _shape = shape;
            _shapeIndex = shapeIndex;
            _originalLayerIndex = originalLayerIndex;
        }

        /// <summary>
        /// Gets the layer index value.
        /// </summary>
        public int OriginalLayerIndex => _originalLayerIndex;

        /// <summary>
        /// Gets/sets the index of shape.
        /// </summary>
        public int ShapeIndex
        {
            get => _shapeIndex;
            set => _shapeIndex = value;
        }

        /// <summary>
        /// Gets the name of the shape.
        /// </summary>
        public string ShapeName => _shapeName;

        /// <summary>
        /// Gets the shape object.
        /// </summary>
        public IxtadorShape Shape => _shape;

        /// <summary>
        /// Returns a string representation of the shape object.
        /// </summary>
        /// <returns>Returns the shape name.</returns>
        public override string ToString()
        {
            // Simple text shapes are shown by their text content rather than their resource name.
            if (_shape.ShapeType == IxtadorShapeType.SimpleText)
            {
                return ((IxtadorSimpleText)_shape).TextString;
            }

            return ShapeName;
        }
    }

    /// <summary>
    /// A class that provides the core sequence editing functionality.
    /// </summary>
    public class SequenceManager
    {
        private ICustomShapeResources _customShapeResource;
        private ICustomShapeOperations _customShapeOperator;

        private List<SequenceEditorLayer> _layerSequenceList;
        private ISequenceEditorUI _sequenceEditorUI;

        private int _selectedShapeIndex;
        private int _selectedLayerIndex;
        private List<SequenceChangeDetail> _sequenceChangeList;

        /// <summary>
        /// Initializes an instance of the <see cref="SequenceManager"/> class with defult values.
        /// </summary>
        public SequenceManager()
        {
            // Placeholder implementations stand in until real ones are set, so the name lookups
            // and reversal calls below have a non-null target.
            _customShapeResource = new EmptyShapeResource();
            _customShapeOperator = new EmptyShapeOperator();
            // The shape and layer selections both start as none, so the handlers depend on the UI
            // reporting a selection before a move.
            _selectedShapeIndex = Constants.NONE;
            _selectedLayerIndex = Constants.NONE;
        }

        #region Events

        /// <summary>
        /// Occurs when the sequence has changed.
        /// </summary>
        public event EventHandler SequenceChanged;

        /// <summary>
        /// Occurs when a new shape selection has been made.
        /// </summary>
        public event EventHandler SelectedShapeChanged;

        /// <summary>
        /// Occurs when a new layer selection has been made.
        /// </summary>
        public event EventHandler SelectedLayerChanged;

        /// <summary>
        /// Occurs when the sequence changes have been accepted.
        /// </summary>
        public event EventHandler SequenceChangeAccepted;

        /// <summary>
        /// Occurs when the termination was executed.
        /// </summary>
        public event EventHandler Terminated;
        #endregion

        /// <summary>
        /// Gets the list of recorded change logs.
        /// </summary>
        /// <returns>Returns the list of recorded change logs.</returns>
        public IList<SequenceChangeDetail> GetSequenceChangedDetailList()
        {
            // This stays null until Initialize runs with a UI already set, because the list is
            // created only in that branch.
            return _sequenceChangeList;
        }

        #region APIs

        /// <summary>
        /// Adds all specified layers in the sequence editor checkedlistbox control.
        /// </summary>
        /// <param name="layerList">The collection of <see cref="IxtadorLayer"/> objects.</param>
        public void Initialize(IList<IxtadorLayer> layerList)
        {
            if (layerList != null)
            {
                this.ConvertLayerList(layerList);
            }

            // SetUI must be called before this method; otherwise no handlers are attached, no
            // change log exists and no initial event is raised.
            if (_sequenceEditorUI != null)
            {
                // Each call adds another set of handlers, so calling Initialize twice on the same
                // UI makes every click run twice.
                _sequenceEditorUI.TerminateClicked += new EventHandler(OnTerminateClicked);
                _sequenceEditorUI.Accepted += new EventHandler(OnSequenceAccepted);
                _sequenceEditorUI.DownShapeClicked += new EventHandler(OnDownShapeClicked);
                _sequenceEditorUI.UpShapeClicked += new EventHandler(OnUpShapeClicked);
                _sequenceEditorUI.UpLayerClicked += new EventHandler(OnUpLayerClicked);
                _sequenceEditorUI.DownLayerClicked += new EventHandler(OnDownLayerClicked);
                _sequenceEditorUI.ReverseShapeClicked += new EventHandler(OnReverseShapeClicked);
                _sequenceEditorUI.ShapeSelectedChanged += new EventHandler(OnShapeSelectionChanged);
                _sequenceEditorUI.LayerSelectedChanged += new EventHandler(OnLayerSelectionChanged);

                _sequenceChangeList = new List<SequenceChangeDetail>();

                // Show first item of the sequence.

                _sequenceEditorUI.ShowSequences(_layerSequenceList, Constants.FIRST_ITEM);
                OnSequenceChanged();
            }
        }

        void OnTerminateClicked(object sender, EventArgs e)
        {
            Terminated.Raise(this, new EventArgs());
        }

        /// <summary>
        /// Sets the custom shape resource.
        /// This is useful if you are using custom shape.
        /// </summary>
        /// <param name="customShapeResource">The class object that implements <see cref="ICustomShapeResources"/> interface.</param>
        public void SetCustomShapeResource(ICustomShapeResources customShapeResource)
        {
            _customShapeResource = customShapeResource;
        }

        /// <summary>
        /// Sets the presentation layer object of the SequenceEditor.
        /// </summary>
        /// <param name="ui">The object that handles the UI.</param>
        public void SetUI(ISequenceEditorUI ui)
        {
            _sequenceEditorUI = ui;
        }
        #endregion

        #region Logging
        private void LogShapeIndexChangeDetail(int shapeBeforeIndex, int shapeAfterIndex, int layerIndex)
        {
            ShapeIndexChangeDetail detail = new ShapeIndexChangeDetail(layerIndex, layerIndex,
                shapeBeforeIndex, shapeAfterIndex);

            _sequenceChangeList.Add(detail);
        }

        private void LogLayerIndexChangeDetail(int layerBeforeIndex, int layerAfterIndex)
        {
            LayerIndexChangeDetail detail =
                new LayerIndexChangeDetail(layerBeforeIndex, layerAfterIndex);

            _sequenceChangeList.Add(detail);
        }

        private void LogReverseShapeDetail(int layerIndex, int shapeIndex, IxtadorShape reversedShape)
        {
            ShapeReverseChangeDetail detail =
                new ShapeReverseChangeDetail(layerIndex, shapeIndex, reversedShape);

            _sequenceChangeList.Add(detail);
        }
        #endregion

        #region Change sequence
        private void ConvertLayerList(IList<IxtadorLayer> layerList)
        {
            _layerSequenceList = new List<SequenceEditorLayer>();
            // The shape counter is not reset per layer, so numbering runs across all layers
            // starting from 1; the layer counter starts at -1 so the first layer gets 0.
            int sequenceShapeIndex = 0;
            int sequenceLayerIndex = -1;
            foreach (IxtadorLayer layer in layerList)
            {
                sequenceLayerIndex++;
                SequenceEditorLayer sequenceEditorLayer = new SequenceEditorLayer(layer);
                foreach (IxtadorShape shape in layer.ShapeList)
                {
                    sequenceShapeIndex++;

                    string name = _customShapeResource.GetShapeName(shape);

                    SequenceEditorShape item = new SequenceEditorShape(name,
                        shape, sequenceShapeIndex, sequenceLayerIndex);

                    sequenceEditorLayer.ShapeList.Add(item);
                }

                _layerSequenceList.Add(sequenceEditorLayer);
            }
        }

        void OnSequenceChanged()
        {
            // Call the delegate.
            SequenceChanged.Raise(this, new SequenceEditorEventArgs(_layerSequenceList, null));
        }

        void OnDownShapeClicked(object sender, EventArgs e)
        {
            // Moves the selected shape one place toward the front of the list by swapping it with
            // the item before it. Index 0 cannot move further down.
            if (_selectedShapeIndex > Constants.FIRST_ITEM)
            {
                IList<SequenceEditorShape> list =
                    _layerSequenceList[_selectedLayerIndex].ShapeList;

                SequenceEditorShape selectedShapeItem = list[_selectedShapeIndex];
                SequenceEditorShape itemBeforeSelectedItem = list[_selectedShapeIndex - 1];

                // Swap the indices first.
                int shapeIndexFromSelected = selectedShapeItem.ShapeIndex;
                int shapeIndexFromBeforeSelected = itemBeforeSelectedItem.ShapeIndex;

                // The earlier item is removed and reinserted at the selected position, which swaps
                // the pair. For example, with [A,B] and B selected at index 1, the result is
                // [B,A].
                bool isRemoved = list.Remove(itemBeforeSelectedItem);

                selectedShapeItem.ShapeIndex = shapeIndexFromBeforeSelected;
                itemBeforeSelectedItem.ShapeIndex = shapeIndexFromSelected;

                list.Insert(_selectedShapeIndex, itemBeforeSelectedItem);
                LogShapeIndexChangeDetail(_selectedShapeIndex, _selectedShapeIndex - 1,
                    _selectedLayerIndex);

                // Call the delegate.
                SelectedShapeChanged.Raise(this,
                    new SequenceEditorEventArgs(_layerSequenceList, selectedShapeItem.Shape));

                // The selection is decremented in place, so it follows the moved shape to its new
                // index.
                _sequenceEditorUI.ShowFirstSequenceItem(_layerSequenceList, _selectedLayerIndex,
                    --_selectedShapeIndex);
            }
        }

        void OnUpShapeClicked(object sender, EventArgs e)
        {
            IList<SequenceEditorShape> list = _layerSequenceList[_selectedLayerIndex].ShapeList;
            // The last item cannot move up, and the list is read before this check, so a layer
            // must already be selected.
            if (_selectedShapeIndex >= Constants.FIRST_ITEM && _selectedShapeIndex < list.Count - 1)
            {
                SequenceEditorShape selectedShapeItem = list[_selectedShapeIndex];
                SequenceEditorShape itemAfterSelectedShapeItem = list[_selectedShapeIndex + 1];

                // Swap the indices first.
                int shapeIndexFromSelected = selectedShapeItem.ShapeIndex;
                int shapeIndexFromAfterSelected = itemAfterSelectedShapeItem.ShapeIndex;

                bool isRemoved = list.Remove(selectedShapeItem);

                selectedShapeItem.ShapeIndex = shapeIndexFromAfterSelected;
                itemAfterSelectedShapeItem.ShapeIndex = shapeIndexFromSelected;

                // After the removal, index + 1 is just past the former next item, so the pair ends
                // up swapped.
                list.Insert(_selectedShapeIndex + 1, selectedShapeItem);

                LogShapeIndexChangeDetail(_selectedShapeIndex, _selectedShapeIndex + 1,
                    _selectedLayerIndex);

                // Call the delegate.
                SelectedShapeChanged.Raise(this,
                    new SequenceEditorEventArgs(_layerSequenceList, selectedShapeItem.Shape));

                _sequenceEditorUI.ShowFirstSequenceItem(_layerSequenceList, _selectedLayerIndex, ++_selectedShapeIndex);
            }
        }

        void OnDownLayerClicked(object sender, EventArgs e)
        {
            if (_selectedLayerIndex > Constants.FIRST_ITEM)
            {
                SequenceEditorLayer selectedLayerItem = _layerSequenceList[_selectedLayerIndex];
                SequenceEditorLayer itemBeforeSelectedLayer =
                    _layerSequenceList[_selectedLayerIndex - 1];

                // The earlier layer is reinserted at the selected index, so the selected layer
                // moves one place toward the front.
                bool isRemoved = _layerSequenceList.Remove(itemBeforeSelectedLayer);
                _layerSequenceList.Insert(_selectedLayerIndex, itemBeforeSelectedLayer);
                LogLayerIndexChangeDetail(_selectedLayerIndex, _selectedLayerIndex - 1);
                // Renumbering runs after the lists are swapped and uses the indices the two layers
                // had before the move.
                DoSwapIndexToDown(selectedLayerItem, itemBeforeSelectedLayer);

                // Call the delegate.
                SelectedLayerChanged.Raise(this,
                    new SelectionChangedEventArgs(_selectedLayerIndex - 1, Constants.NONE));

                _sequenceEditorUI.ShowSequences(_layerSequenceList, _selectedLayerIndex - 1);
            }
        }

        void OnUpLayerClicked(object sender, EventArgs e)
        {
            if (_selectedLayerIndex >= Constants.FIRST_ITEM && _selectedLayerIndex < _layerSequenceList.Count - 1)
            {
                SequenceEditorLayer selectedLayerItem = _layerSequenceList[_selectedLayerIndex];
                SequenceEditorLayer itemAfterSelectedLayer =
                    _layerSequenceList[_selectedLayerIndex + 1];

                bool isRemoved = _layerSequenceList.Remove(selectedLayerItem);
                _layerSequenceList.Insert(_selectedLayerIndex + 1, selectedLayerItem);
                LogLayerIndexChangeDetail(_selectedLayerIndex, _selectedLayerIndex + 1);
                // Gives the layer that moved down the lower block of global indices and shifts the
                // selected layer's shapes to follow right after it.
                DoSwapIndex(selectedLayerItem, itemAfterSelectedLayer);

                // Call the delegate.
                SelectedLayerChanged.Raise(this,
                    new SelectionChangedEventArgs(_selectedLayerIndex + 1, Constants.NONE));

                _sequenceEditorUI.ShowSequences(_layerSequenceList, _selectedLayerIndex + 1);
            }
        }

        void OnReverseShapeClicked(object sender, EventArgs e)
        {
            IList<SequenceEditorShape> list = _layerSequenceList[_selectedLayerIndex].ShapeList;

            // Reversal depends only on the custom operator; with the placeholder operator a null
            // result leaves the shape unchanged and logs nothing.
            if (_selectedShapeIndex >= Constants.FIRST_ITEM && _selectedShapeIndex < list.Count)
            {
                IxtadorShape shape = list[_selectedShapeIndex].Shape;

                IxtadorShape reversedShape = _customShapeOperator.ReverseShape(shape);

                if (reversedShape != null)
                {
                    LogReverseShapeDetail(_selectedLayerIndex,
                        _selectedShapeIndex, reversedShape);

                    // A new wrapper replaces the old one, so the global index and original layer
                    // are carried over. The name is taken from the unreversed shape.
                    SequenceEditorShape sequenceShape = new SequenceEditorShape(
                        _customShapeResource.GetShapeName(shape), reversedShape,
                        list[_selectedShapeIndex].ShapeIndex,
                        list[_selectedShapeIndex].OriginalLayerIndex);

                    list[_selectedShapeIndex] = sequenceShape;

                    // Call the delegate.
                    SelectedShapeChanged.Raise(this,
                        new SequenceEditorEventArgs(_layerSequenceList, list[_selectedShapeIndex].Shape));
                }

                _sequenceEditorUI.ShowFirstSequenceItem(_layerSequenceList, _selectedLayerIndex, _selectedShapeIndex);
            }
        }
        #endregion

        #region Swappers
        private static void DoSwapIndex(
            SequenceEditorLayer selectedLayerItem,
            SequenceEditorLayer itemAfterSelectedLayer)
        {
            IList<SequenceEditorShape> selectedShapes = selectedLayerItem.ShapeList;
            IList<SequenceEditorShape> upShapes = itemAfterSelectedLayer.ShapeList;

            int selectedShapeFirstIndex = Constants.NONE;
            int nextShapeIndex = Constants.NONE;

            // Nothing is renumbered if either layer is empty. For example, with selected shapes at
            // 3 and 4 and the next layer's shape at 5, the next layer's shape becomes 3 and the
            // selected shapes become 4 and 5.
            if (selectedShapes.Count > 0 && upShapes.Count > 0)
            {
                selectedShapeFirstIndex = selectedShapes[Constants.FIRST_ITEM].ShapeIndex;
                nextShapeIndex = upShapes[Constants.FIRST_ITEM].ShapeIndex;

                for (int upIndex = Constants.FIRST_ITEM; upIndex < upShapes.Count; upIndex++)
                {
                    upShapes[upIndex].ShapeIndex = selectedShapeFirstIndex + upIndex;
                    nextShapeIndex = selectedShapeFirstIndex + upIndex + 1;
                }

                for (int selectedIndex = Constants.FIRST_ITEM;
                    selectedIndex < selectedShapes.Count; selectedIndex++)
                {
                    selectedShapes[selectedIndex].ShapeIndex = nextShapeIndex + selectedIndex;
                }
            }
        }

        private static void DoSwapIndexToDown(
            SequenceEditorLayer selectedLayerItem,
            SequenceEditorLayer itemBeforeSelectedLayer)
        {

            IList<SequenceEditorShape> distinateShapes = itemBeforeSelectedLayer.ShapeList;
            IList<SequenceEditorShape> selectedShapes = selectedLayerItem.ShapeList;

            int distinateShapeFirstIndex = Constants.NONE;
            int nextShapeIndex = Constants.NONE;

            // This mirrors the DoSwapIndex method for a move toward the front: the selected
            // layer's shapes take the earlier layer's starting index, and the earlier layer's
            // shapes follow on.
            if (distinateShapes.Count > 0 && selectedShapes.Count > 0)
            {
                distinateShapeFirstIndex = distinateShapes[0].ShapeIndex;
                nextShapeIndex = selectedShapes[0].ShapeIndex;

                for (int selectedIndex = 0;
                    selectedIndex < selectedShapes.Count;
                    selectedIndex += 1)
                {
                    selectedShapes[selectedIndex].ShapeIndex = distinateShapeFirstIndex + selectedIndex;

                    nextShapeIndex = distinateShapeFirstIndex + selectedIndex + 1;
                }

                for (int distinateIndex = 0;
                    distinateIndex < distinateShapes.Count;
                    distinateIndex += 1)
                {
                    distinateShapes[distinateIndex].ShapeIndex = nextShapeIndex + distinateIndex;
                }
            }
        }
        #endregion

        #region Event Handlers
        private void OnShapeSelectionChanged(object sender, EventArgs e)
        {
            // The new index is stored before it is checked, so a none value still replaces the
            // previous selection.
            _selectedShapeIndex = ((SelectionChangedEventArgs)e).ShapeIndex;
            IList<SequenceEditorShape> list = _selectedLayerIndex != Constants.NONE ?
                _layerSequenceList[_selectedLayerIndex].ShapeList : null;

            IxtadorShape selectedShape = null;
            if (_selectedShapeIndex != Constants.NONE && list != null)
            {
                selectedShape = list[_selectedShapeIndex].Shape;
            }

            // Call the delegate.
            SelectedShapeChanged.Raise(this,
                new SequenceEditorEventArgs(_layerSequenceList, selectedShape));
        }

        private void OnLayerSelectionChanged(object sender, EventArgs e)
        {
            _selectedLayerIndex = ((SelectionChangedEventArgs)e).LayerIndex;
            // Selecting a layer resets the shown shape to its first item; clearing the selection
            // empties the view and reports that no shape is selected.
            if (_selectedLayerIndex != Constants.NONE)
            {
                _sequenceEditorUI.ShowFirstSequenceItem(_layerSequenceList, _selectedLayerIndex,
                    Constants.FIRST_ITEM);
            }
            else
            {
                _sequenceEditorUI.ShowFirstSequenceItem(null, Constants.NONE,
                    Constants.NONE);

                // Call the delegate.
                SelectedShapeChanged.Raise(this,
                    new SequenceEditorEventArgs(_layerSequenceList, null));
            }
        }

        void OnSequenceAccepted(object sender, EventArgs e)
        {
            SequenceChangeAccepted.Raise(this, new EventArgs());
        }
        #endregion
    }
}
