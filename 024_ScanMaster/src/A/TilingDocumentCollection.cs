/*
 * Holds the tiling results gathered for an owner as section cell contents and documents, plus a
 * separate ordered document list.
 */
using System.Collections.Generic;
using Ixtador.Framework.Shapes;
using ScanMaster.Automation.Tiling;
using ScanMaster.Data.Laser;

namespace A
{
  internal class TilingDocumentCollection
  {
    private KIK owner;
    /// <summary>
    /// All three lists start empty rather than null.
    /// </summary>
    public TilingDocumentCollection(KIK owner)
    {
      this.owner = owner;
      this.SectionedCellContentListWithoutOrder = new List<SectionedCellContent>();
      this.DocumentListWithoutOrder = new List<ShapeDocument>();
      this.OrderedDocumentList = new List<ShapeDocument>();
    }

    public List<SectionedCellContent> SectionedCellContentListWithoutOrder { get; set; }

    public List<ShapeDocument> DocumentListWithoutOrder { get; set; }

    public List<ShapeDocument> OrderedDocumentList { get; set; }

    /// <summary>
    /// Replaces both unordered lists with fresh results from MJK, passing the owner as the laser
    /// variable service. OrderedDocumentList is left unchanged.
    /// </summary>
    public void Collect()
    {
      this.SectionedCellContentListWithoutOrder = MJK.C(this.owner.TilingAutomationObject, this.owner.ScanProjectServices.ScanProject, (ILaserVariableService) this.owner);
      this.DocumentListWithoutOrder = MJK.A(this.owner, this.owner.ScanProjectServices.ScanProject, (ILaserVariableService) this.owner);
    }
  }
}
