/*
 * Keeps the display settings of a 3D canvas (grid mode, marking volume, ruler, shading,
 * transparency and selection mode) and pushes each change to an attached viewer control. It also
 * publishes the cursor position and a command for choosing the viewing direction. Each setter acts
 * only when the value really changes, and does nothing to the viewer while no viewer is attached.
 * The four toggle setters switch the selection mode to Neutral while they apply their change, then
 * restore the mode they saved.
 */
using System;
using ScanMasterDesigner.Framework.Wpf;

namespace ScanMaster.Scan3D.ViewModel
{
    public class CanvasHelper3D : ViewModelBase
    {
        /// <summary>
        /// Raised only by the transparency setter, after the new alpha value has gone to the
        /// viewer.
        /// </summary>
        public event EventHandler RedrawProcess;

        /// <summary>
        /// Null until a caller assigns ThreeDViewerControl, so every use of it checks for null
        /// first, except the private ruler helper, which is reached only after such a check.
        /// </summary>
        private RALVELIO.ThreeDViewer threeDViewerControl;

        private RALVELIO.GridMode gridMode;
        private bool markingVolumeVisible = false;
        private bool rulerVisible = false;
        private RALVELIO.ObjectSelectionMode selectionMode;
        private bool isShadedVisualStyle = false;
        private bool isTransparencyViewEnabled = false;

        /// <summary>
        /// The three cursor values change only through SetCoordinates.
        /// </summary>
        public float CursorXCoordinate { get; private set; }
        public float CursorYCoordinate { get; private set; }
        public float CursorZCoordinate { get; private set; }

        public RALVELIO.GridMode Canvas3DGridMode
        {
            get
            {
                return this.gridMode;
            }

            set
            {
                // Assigning the current value does nothing, so no viewer call is made and no
                // notification is raised.
                if (this.gridMode != value)
                {
                    this.gridMode = value;
                    if (this.threeDViewerControl != null)
                    {
                        this.threeDViewerControl.ActivateGrid(this.gridMode);
                    }

                    this.RaisePropertyChanged(() => this.Canvas3DGridMode);
                }
            }
        }

        public bool MarkingVolumeVisible
        {
            get
            {
                return this.markingVolumeVisible;
            }

            set
            {
                if (this.markingVolumeVisible != value)
                {
                    // Saved before it is forced to Neutral, so the mode in use before the change
                    // comes back afterwards, both in the field and on the viewer.
                    RALVELIO.ObjectSelectionMode tempSelectionMode = this.SelectionMode;
                    this.SelectionMode = RALVELIO.ObjectSelectionMode.Neutral;

                    this.markingVolumeVisible = value;
                    if (this.threeDViewerControl != null)
                    {
                        // On maps to PreviewLine and off maps to Blank.
                        var type = this.markingVolumeVisible ? RALVELIO.MarkingVolumeType.PreviewLine : RALVELIO.MarkingVolumeType.Blank;
                        this.threeDViewerControl.ChangeMarkingVolumeType(type);
                    }

                    this.RaisePropertyChanged(() => this.MarkingVolumeVisible);

                    this.SelectionMode = tempSelectionMode;
                }
            }
        }

        public bool RulerVisible
        {
            get
            {
                return this.rulerVisible;
            }

            set
            {
                if (this.rulerVisible != value)
                {
                    RALVELIO.ObjectSelectionMode tempSelectionMode = this.SelectionMode;
                    this.SelectionMode = RALVELIO.ObjectSelectionMode.Neutral;
                    this.rulerVisible = value;
                    if (this.threeDViewerControl != null)
                    {
                        // Goes through the helper because the viewer's own selection mode may
                        // differ from the field, which the Neutral assignment above may have left
                        // unchanged.
                        this.SetRulerVisibility(this.rulerVisible);
                    }

                    this.RaisePropertyChanged(() => this.RulerVisible);

                    this.SelectionMode = tempSelectionMode;
                }
            }
        }

        public bool IsShadedVisualStyle
        {
            get
            {
                return this.isShadedVisualStyle;
            }

            set
            {
                if (this.isShadedVisualStyle != value)
                {
                    RALVELIO.ObjectSelectionMode tempSelectionMode = this.SelectionMode;
                    this.SelectionMode = RALVELIO.ObjectSelectionMode.Neutral;
                    this.isShadedVisualStyle = value;
                    var visualStyle = this.isShadedVisualStyle ? RALVELIO.VisualStyle.Shaded : RALVELIO.VisualStyle.Wireframe;
                    if (this.threeDViewerControl != null)
                    {
                        this.threeDViewerControl.DisplayVisualStyle(visualStyle);
                    }

                    this.RaisePropertyChanged(() => this.IsShadedVisualStyle);

                    this.SelectionMode = tempSelectionMode;
                }
            }
        }

        public bool IsTransparencyViewEnabled
        {
            get
            {
                return this.isTransparencyViewEnabled;
            }

            set
            {
                if (this.isTransparencyViewEnabled != value)
                {
                    RALVELIO.ObjectSelectionMode tempSelectionMode = this.SelectionMode;
                    this.SelectionMode = RALVELIO.ObjectSelectionMode.Neutral;

                    this.isTransparencyViewEnabled = value;
                    // Switching on gives alpha 0.75 and switching off gives 0.
                    var alphaValue = this.isTransparencyViewEnabled ? 0.75f : 0f;
                    if (this.threeDViewerControl != null)
                    {
                        this.threeDViewerControl.SetTransparency(alphaValue);
                    }

                    // Listeners are told to redraw before the property notification is raised.
                    if (this.RedrawProcess != null)
                    {
                        this.RedrawProcess(this, new EventArgs());
                    }

                    this.RaisePropertyChanged(() => this.IsTransparencyViewEnabled);

                    this.SelectionMode = tempSelectionMode;
                }
            }
        }

        public RALVELIO.ObjectSelectionMode SelectionMode
        {
            get
            {
                return this.selectionMode;
            }

            set
            {
                // Unlike the other settings, this setter raises no PropertyChanged.
                if (this.selectionMode != value)
                {
                    this.selectionMode = value;
                    if (this.threeDViewerControl != null)
                    {
                        this.threeDViewerControl.SetSelectionMode(this.selectionMode);
                    }
                }
            }
        }

        public RALVELIO.ThreeDViewer ThreeDViewerControl
        {
            get
            {
                return this.threeDViewerControl;
            }

            set
            {
                // Attaching a viewer does not replay the stored settings. They reach it only on a
                // later change of value.
                this.threeDViewerControl = value;
            }
        }

        public DelegateCommand<RALVELIO.ViewingDirection> ViewingDirectionCommand
        {
            get
            {
                // Each read builds a new command, and each command forwards the chosen direction
                // to SetViewingDirection.
                return new DelegateCommand<RALVELIO.ViewingDirection>(
                    delegate(RALVELIO.ViewingDirection directionToBeViewed)
                    {
                        this.SetViewingDirection(directionToBeViewed);
                    });
            }
        }

        public CanvasHelper3D()
        {
            // These run before any viewer can be attached, so they only set fields. Transparency
            // keeps its default of false.
            this.Canvas3DGridMode = RALVELIO.GridMode.Line;
            this.MarkingVolumeVisible = true;
            this.RulerVisible = true;
            this.SelectionMode = RALVELIO.ObjectSelectionMode.Neutral;
            this.IsShadedVisualStyle = true;
        }

        public void SetCoordinates(float x, float y, float z)
        {
            this.CursorXCoordinate = x;
            this.RaisePropertyChanged(() => this.CursorXCoordinate);
            this.CursorYCoordinate = y;
            this.RaisePropertyChanged(() => this.CursorYCoordinate);
            this.CursorZCoordinate = z;
            this.RaisePropertyChanged(() => this.CursorZCoordinate);
        }

        public void Copy(CanvasHelper3D source)
        {
            // Because the setters skip equal values, only the settings that differ from the source
            // are sent to the viewer.
            this.Canvas3DGridMode = source.Canvas3DGridMode;
            this.MarkingVolumeVisible = source.MarkingVolumeVisible;
            this.RulerVisible = source.RulerVisible;
            this.IsShadedVisualStyle = source.IsShadedVisualStyle;
            this.IsTransparencyViewEnabled = source.IsTransparencyViewEnabled;
            // Assigned last, so the selection mode that each toggle setter above saved and
            // restored is finally replaced by the source's mode.
            this.SelectionMode = source.SelectionMode;
        }

        private void SetRulerVisibility(bool visibility)
        {
            // Reads the mode from the viewer, not from the field. Example: if the viewer is in a
            // non-Neutral mode, it is set to Neutral around the ruler call and then set back.
            RALVELIO.ObjectSelectionMode tempSelectionMode = this.threeDViewerControl.SelectionMode;
            if (tempSelectionMode != RALVELIO.ObjectSelectionMode.Neutral)
            {
                this.SelectionMode = RALVELIO.ObjectSelectionMode.Neutral;
                this.threeDViewerControl.SetRulerVisibility(visibility);
                this.SelectionMode = tempSelectionMode;
            }
            else
            {
                this.threeDViewerControl.SetRulerVisibility(visibility);
            }
        }

        private void SetViewingDirection(RALVELIO.ViewingDirection directionToBeViewed)
        {
            if (this.threeDViewerControl != null)
            {
                // Nothing happens when no viewer is attached.
                this.threeDViewerControl.ViewDirection(directionToBeViewed);
            }
        }
    }
}
