/*
 * Wraps one engraving layer's data for binding, reading and writing its layer id, section id and Z
 * value straight through to the wrapped object and raising a change notification after each write.
 * Selection state lives in the view model's property store instead, and a SelectionChanged event
 * fires when it changes. GetBoundary asks the native engraving data for this layer's points in a
 * given unit and folds them into a bounding rectangle.
 */
using System;
using System.Globalization;
using System.Linq;
using ThreeDCore;
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.Wpf;
using ScanMasterDesigner.Framework.Extensions;
using Ixtador.Forms.Wpf.Controls;
using System.Windows;
using Ixtador.Framework.Shapes;
using System.Linq.Expressions;

namespace ScanMaster.Scan3D.ViewModel.Engraving
{
    public class EngravingLayerVM : PropertyStoreViewModelBase
    {
        /// <summary>
        /// The constructor fills this with a new instance, so the pass-through properties have a
        /// target before EngravingLayer is assigned.
        /// </summary>
        EngravingLayerData engravingLayer;
        public EngravingLayerVM()
        {
            this.engravingLayer = new EngravingLayerData();
        }

        public EngravingLayerData EngravingLayer
        {
            get
            {
                return this.engravingLayer;
            }
            set
            {
                // Replacing the wrapped object raises no change notification, so bound LayerId,
                // SectionId and ZValue values are not refreshed by this setter.
                this.engravingLayer = value;
            }
        }

        public string Name
        {
            // The id is formatted with the invariant culture, so layer 3 shows as the localized
            // prefix followed by "3" in every locale.
            get { return LocalizingResources.PrimitiveShapes_Layer + this.LayerId.ToString(CultureInfo.InvariantCulture); }
        }
        public int LayerId
        {
            get
            {
                return this.engravingLayer.LayerId;
            }
            set
            {
                this.engravingLayer.LayerId = value;
                this.RaisePropertyChanged(() => this.LayerId);
            }
        }

        public int SectionId
        {
            get
            {
                return this.engravingLayer.SectionId;
            }
            set
            {
                this.engravingLayer.SectionId = value;
                this.RaisePropertyChanged(() => this.SectionId);
            }
        }

        public double ZValue
        {
            get
            {
                return this.engravingLayer.ZValue;
            }
            set
            {
                this.engravingLayer.ZValue = value;
                this.RaisePropertyChanged(() => this.ZValue);
            }
        }

        public bool IsSelected
        {
            get
            {
                return this.GetFromStore(() => this.IsSelected);
            }
            set
            {
                // The event is raised only when SetToStore returns true, so a write it does not
                // report as a change notifies no listener.
                if (this.SetToStore(() => this.IsSelected, value))
                {
                    if (this.SelectionChanged != null)
                    {
                        this.SelectionChanged(this, EventArgs.Empty);
                    }
                }
            }
        }

        public event EventHandler SelectionChanged;

        /// <summary>
        /// Returns null when the handle is zero, when the native call returns an empty array, or
        /// when no polyline holds a point.
        /// </summary>
        public IxtadorRectangle GetBoundary(IntPtr engravingNativeDataHolder, Unit unit3D)
        {
            IxtadorRectangle boundingRect = null;
            if (engravingNativeDataHolder != IntPtr.Zero)
            {
                float x;
                float y;
                // The returned array is flat: a polyline count first, then for each polyline its
                // point count followed by that many x, y, pen speed triples.
                double[] engravedLayer = ThreeDCoreMain.GetEngravedLayer(engravingNativeDataHolder, this.LayerId, false, unit3D);
                if (engravedLayer.Length != 0)
                {
                    Int32 layerIndex = 0;
                    // The loop is driven by the array length rather than by this count.
                    double numberOfPolylines = engravedLayer[layerIndex++];
                    while (layerIndex != -1 && layerIndex < engravedLayer.Count())
                    {
                        int numberOfPointInPolyline = (int)engravedLayer[layerIndex];
                        layerIndex++;
                        for (int k = 0; k < numberOfPointInPolyline; k++)
                        {
                            x = (float)engravedLayer[layerIndex++];
                            y = (float)engravedLayer[layerIndex++];
                            // The third value of each triple does not affect the boundary, but the
                            // index must still step over it.
                            layerIndex++;//Pen Speed
                            // The first point seeds both corners; later points only widen them.
                            // For the array [1, 2, 0, 0, s, 3, 4, s] the corners end at (0, 0) and
                            // (3, 4).
                            if (boundingRect == null)
                            {
                                boundingRect = new IxtadorRectangle();
                                boundingRect.LowerLeftPoint = new IxtadorPoint(x, y);
                                boundingRect.UpperRightPoint = new IxtadorPoint(x, y);
                            }
                            else
                            {
                                if (boundingRect.LowerLeftPoint.X > x)
                                {
                                    boundingRect.LowerLeftPoint.X = x;
                                }
                                if (boundingRect.LowerLeftPoint.Y > y)
                                {
                                    boundingRect.LowerLeftPoint.Y = y;
                                }
                                if (boundingRect.UpperRightPoint.X < x)
                                {
                                    boundingRect.UpperRightPoint.X = x;
                                }
                                if (boundingRect.UpperRightPoint.Y < y)
                                {
                                    boundingRect.UpperRightPoint.Y = y;
                                }
                            }
                        }
                        if (layerIndex >= engravedLayer.Length)
                        {
                            // Setting -1 once the index reaches the end stops the loop; in the
                            // example above the index lands on 8, the array length.
                            layerIndex = -1;
                        }
                    }
                }
            }
            return boundingRect;
        }
    }
}
