/*
 * View model holding the options of a directional optimize: whether complex shapes are exploded,
 * the sort direction and a tolerance percentage. SortDirection and TolerancePercentage live in the
 * base class property store, keyed by the property expression, while IsExplodeComplexShapes uses a
 * plain field. The constructor assigns all three values and only then raises a change notification
 * for each.
 */
#pragma warning disable
using System;
using System.Windows;

using Ixtador.Framework;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.UndoRedo;
using Ixtador.Forms;
using Ixtador.Forms.Cad;
using Ixtador.Forms.Cad.CustomShape;
using Ixtador.Sectioning;

using ScanMaster;
using ScanMaster.Data;
using ScanMaster.Data.Util;

using ScanMasterDesigner.Framework;
using DevComponents.DotNetBar;
using System.Windows.Controls;
using RALVELIO;

using System.Data.SqlTypes;
using System.Data.SqlClient;
using System.Xml.Schema;

using ScanMaster.Properties;
using System.Windows.Controls.Primitives;
using ThreeDCore;
using System.Xml.Serialization;
using System.Data.SQLite;
using System.Data.OleDb;
using ScanMaster.Data.Shapes;
using ScanMaster.Data.Automation;
using System.Reflection.Emit;
using System.Windows.Media.TextFormatting;
using System.Windows.Threading;
using ScanMaster.Data.Automation.Tiling;
using System.Resources;
using Microsoft.Win32;
using Microsoft.VisualBasic;
using System.Dynamic;
using ScanMasterDesigner.Framework.Wpf;
using ScanMaster.PropertyViewer;
using A;

#pragma warning restore
namespace ScanMaster.Automation.Tiling
{
  public class TilingDirectionalOptimizeVM : PropertyStoreViewModelBase
  {
    public TilingDirectionalOptimizeVM(bool isExplodeComplexShapes, SortDirection sortDirection, float tolerancePercentage)
    {
      IsExplodeComplexShapes = isExplodeComplexShapes;
      SortDirection = sortDirection;
      TolerancePercentage = tolerancePercentage;
      // Because notifications are raised only after all three values are assigned, a handler
      // reading any property already sees the new values.
      base.RaisePropertyChanged<bool>(() => this.IsExplodeComplexShapes);
      base.RaisePropertyChanged<SortDirection>(() => this.SortDirection);
      base.RaisePropertyChanged<float>(() => this.TolerancePercentage);
    }

    public bool IsExplodeComplexShapes
    {
      get
      {
        try
        {
          return isExplodeComplexShapes;
        }
        catch (Exception ex)
        {
          QPK.A(ex, new object[]
          {
                        this
          });
          throw;
        }
      }
      // Only assigns the field; this setter raises no change notification of its own.
      set
      {
        try
        {
          isExplodeComplexShapes = value;
        }
        catch (Exception ex)
        {
          QPK.D(ex, new object[]
          {
                        this,
                        value
          });
          throw;
        }
      }
    }

    public SortDirection SortDirection
    {
      get
      {
        try
        {
          // The getter and setter pass the same property expression, so both address one store
          // entry.
          return base.GetFromStore<SortDirection>(() => this.SortDirection);
        }
        catch (Exception ex)
        {
          QPK.A(ex, new object[]
          {
                        this
          });
          throw;
        }
      }
      set
      {
        try
        {
          base.SetToStore<SortDirection>(() => this.SortDirection, value);
        }
        catch (Exception ex)
        {
          QPK.D(ex, new object[]
          {
                        this,
                        value
          });
          throw;
        }
      }
    }

    public float TolerancePercentage
    {
      get
      {
        try
        {
          return base.GetFromStore<float>(() => this.TolerancePercentage);
        }
        catch (Exception ex)
        {
          QPK.A(ex, new object[]
          {
                        this
          });
          throw;
        }
      }
      set
      {
        try
        {
          // No range check is made here; any float, including a negative value or NaN, is stored
          // as given.
          base.SetToStore<float>(() => this.TolerancePercentage, value);
        }
        catch (Exception ex)
        {
          QPK.D(ex, new object[]
          {
                        this,
                        value
          });
          throw;
        }
      }
    }

    /// <summary>
    /// Backing field for IsExplodeComplexShapes, kept outside the property store.
    /// </summary>
    private bool isExplodeComplexShapes;
  }
}
