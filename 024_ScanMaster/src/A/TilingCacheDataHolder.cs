/*
 * Builds and caches the per-cell data for one tiling pass of a parent panel. BuildCellDocuments
 * reads the tiling automation object, the scan project and the preservation flag from the parent.
 * It splits the project's shapes into cell content, optionally carries earlier cell edits over,
 * and turns the result into shape documents stored in DocumentListWithoutOrder.
 * OrderedDocumentList is only initialised here; nothing in this file fills it. Every accessor and
 * the build method pass a caught exception to QPK with this instance and rethrow it, so callers
 * still see the original failure.
 */
using System;
using System.Collections.Generic;
using Ixtador.Framework.Shapes;
using ScanMaster.Automation.Tiling;
using ScanMaster.Data.Laser;

namespace A
{
    /// <summary>
    /// Holds the working lists for one tiling pass: cell content split from the project, and the
    /// shape documents built from it. All three lists start empty, never null, so readers can
    /// enumerate them before BuildCellDocuments has run.
    /// </summary>
    internal class TilingCacheDataHolder
    {
        private List<SectionedCellContent> listWithoutOrder;

        private List<ShapeDocument> documentListWithoutOrder;

        /// <summary>
        /// Supplies every input to the build, and is also handed to the builder as the
        /// ILaserVariableService.
        /// </summary>
        private PartSizeTilingPanelVM parent;

        private List<ShapeDocument> orderedDocumentList;

        public TilingCacheDataHolder(PartSizeTilingPanelVM parent)
        {
            this.parent = parent;
            this.SectionedCellContentListWithoutOrder = new List<SectionedCellContent>();
            this.DocumentListWithoutOrder = new List<ShapeDocument>();
            this.OrderedDocumentList = new List<ShapeDocument>();
        }

        public List<SectionedCellContent> SectionedCellContentListWithoutOrder
        {
            get
            {
                try
                {
                    return this.listWithoutOrder;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, (object)this);
                    throw;
                }
            }
            set
            {
                try
                {
                    this.listWithoutOrder = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, (object)this, (object)value);
                    throw;
                }
            }
        }

        public List<ShapeDocument> DocumentListWithoutOrder
        {
            get
            {
                try
                {
                    return this.documentListWithoutOrder;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, (object)this);
                    throw;
                }
            }
            set
            {
                try
                {
                    this.documentListWithoutOrder = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, (object)this, (object)value);
                    throw;
                }
            }
        }

        public List<ShapeDocument> OrderedDocumentList
        {
            get
            {
                try
                {
                    return this.orderedDocumentList;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, (object)this);
                    throw;
                }
            }
            set
            {
                try
                {
                    this.orderedDocumentList = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, (object)this, (object)value);
                    throw;
                }
            }
        }

        public void BuildCellDocuments()
        {
            // Declared outside the try so the catch can report it; it stays 0 when preservation is
            // off or when sectioning throws first.
            float num = default;
            try
            {
                // The preservation flag also goes into sectioning, and the result replaces the
                // list through the property, so a reader holding the old list reference keeps the
                // stale list.
                this.SectionedCellContentListWithoutOrder = TilingCellDocumentBuilder.SectionShapesIntoCells(this.parent.TilingAutomationObject, this.parent.ScanProjectServices.ScanProject, (ILaserVariableService)this.parent, this.parent.PreservePathOrderingNParamEdits);
                if (this.parent.PreservePathOrderingNParamEdits)
                {
                    // The tolerance for KeepCellEdits is the canvas's selection pixel distance
                    // when a canvas exists, and otherwise the value ROK.esw returns for this
                    // constant.
                    num = (object)this.parent.Canvas != null ? this.parent.Canvas.Environment.SelectionPixelDistance : ROK.esw(157710);
                    // Runs after sectioning because it pairs the fresh cell content with the
                    // grid's cell list; its result replaces the list a second time.
                    this.SectionedCellContentListWithoutOrder = TilingCellDocumentBuilder.KeepCellEdits(this.parent.TilingAutomationObject.TilingGrid.TilingGridCellList, this.SectionedCellContentListWithoutOrder, num);
                }
                // Built from whichever cell list is current, so with preservation on, the
                // documents reflect the kept edits.
                this.DocumentListWithoutOrder = TilingCellDocumentBuilder.CreateCellDocuments(this.SectionedCellContentListWithoutOrder, this.parent.ScanProjectServices.ScanProject, (ILaserVariableService)this.parent);
            }
            catch (Exception ex)
            {
                // Reports the tolerance in use at the failure point along with the exception.
                QPK.D(ex, (object)this, (object)num);
                throw;
            }
        }
    }
}
