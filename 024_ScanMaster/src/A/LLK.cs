#pragma warning disable
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Data.SQLite;
using System.Data.SqlClient;
using System.Windows;
using System.Windows.Controls;
using System.Drawing.Imaging;
using Newtonsoft.Json;


using ScanMaster.Data;
using ScanMaster.Data.Views;
using ScanMaster.Data.Shapes;
using ScanMaster.Data.Automation;
using ScanMaster.Data.Util;
using ScanMaster.Data.Actions;
using ScanMaster.Workspaces;
using ScanMaster.Workspaces.Forms;
using ScanMaster.Data.Automation.Tiling.ICProcessor.Interfaces;
using ScanMaster.Data.Automation.Tiling.ICProcessor.Infra;
using ScanMaster.Data.Automation.Tiling.ICProcessor.Objects;


using Ixtador.Framework;
using Ixtador.Framework.IcProcessor.Interfaces.IcOptimization;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Graphs;
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.Complexity.GeometryOptimization;
using Ixtador.Framework.Acquisition;
using Ixtador.Forms;
using Ixtador.Forms.Cad;
using Ixtador.Forms.Cad.UI;
using Ixtador.Forms.Cad.Actions;
using Ixtador.Forms.Cad.CustomShape;
using Ixtador.Forms.Cad.GeometryOptimization;
using Ixtador.Forms.Diagnostics;
using Ixtador.Framework.ExternalAdapters.Conversion.Abstractions;
using Ixtador.Framework.Layers;
using Ixtador.Framework.StackOverFlow.Algorithms;
using Ixtador.Framework.Threading;
using Ixtador.Sectioning;
using Ixtador.Sectioning.AutoFocus.Service.Interface;
using Ixtador.Sectioning.External;
using Ixtador.Sectioning.ExternalApp;
using Ixtador.Sectioning.ImagingUtilities;
using Ixtador.Sectioning.ImagingUtilities.Parameters;
using Ixtador.Sectioning.LoadMap;
using Ixtador.Sectioning.OmniGravity;
using Ixtador.Sectioning.ProcessesRegistrationMgr;
using Ixtador.Sectioning.ProcessesRegistrationMgr.Containers;
using Ixtador.Sectioning.Properties;
using Ixtador.Sectioning.Robustness;
using Ixtador.Sectioning.ScanSynchronization;
using Ixtador.VectorImage;

using ScanMaster;
using ScanMaster.Acquire.Execution;
using ScanMaster.Acquire.Objects;
using ScanMaster.Acquire.Plugins;
using ScanMaster.Algorithms;
using ScanMaster.Analyze;
using ScanMaster.Automation;
using ScanMaster.Automation.Fitting;
using ScanMaster.Automation.Focusing;
using ScanMaster.Automation.Svm;
using ScanMaster.Automation.Tiling;
using ScanMaster.Automation.VectorImage;
using ScanMaster.Capacity;
using ScanMaster.Capture;
using ScanMaster.Charts;
using ScanMaster.Configuration;
using ScanMaster.Configuration.Acquire;
using ScanMaster.Crypto;
using ScanMaster.Data.Automation.Etching;
using ScanMaster.Data.Automation.ImageView;
using ScanMaster.Data.Automation.Services;
using ScanMaster.Data.Automation.Tiling.ICProcessor;
using ScanMaster.Data.ImageProcess;
using ScanMaster.Devices.Acquire.Base;
using ScanMaster.FishBone.Model;
using ScanMaster.Helpers;
using ScanMaster.Hidden;
using ScanMaster.Library;
using ScanMaster.Measurements;
using ScanMaster.Measurements.Datum;
using ScanMaster.Measurements.Fitting;
using ScanMaster.Measurements.Masking;
using ScanMaster.Measurements.Masking.Stitching;
using ScanMaster.Measurements.Regular;
using ScanMaster.Measurements.Regular.BasicProperties;
using ScanMaster.Measurements.Regular.ResultsChart;
using ScanMaster.Measurements.Regular.Statistics;
using ScanMaster.Measurements.Tiling;
using ScanMaster.Measurements.Tiling.Laser;
using ScanMaster.Measurements.Tiling.Spectroscopy;
using ScanMaster.Measurements.Tiling.Spectroscopy.SCDatabase;
using ScanMaster.Measurements.Tiling.Spectroscopy.SCHistogram;
using ScanMaster.Project;
using ScanMaster.PropertyProviders;

using ScanMaster.Analyze.AoiAlignment;
using ScanMaster.Analyze.AoiAlignment.Applying;
using ScanMaster.Analyze.AoiAlignment.Applying.Pattern;
using ScanMaster.Analyze.AoiAlignment.Applying.Pattern.RmsPatternApplier;
using ScanMaster.Analyze.Charts.SurfaceCharts;
using ScanMaster.Analyze.Charts.XYCharts;
using ScanMaster.Analyze.ReferenceUnit;
using ScanMaster.Analyze.ReferenceUnit.Cancellation;
using ScanMaster.Analyze.Stream;
using ScanMaster.Analyze.Stream.Definitions;
using ScanMaster.Analyze.Stream.Definitions.Parameters;
using ScanMaster.Analyze.Stream.Streams;
using ScanMaster.Analyze.Stream.Streams.RmsCalculators;
using ScanMaster.Analyze.Stream.Streams.RmsCalculators.Infra;
using ScanMaster.Analyze.Stream.Streams.RmsCalculators.Infra.Cache;
using ScanMaster.Analyze.Stream.Streams.RmsCalculators.Infra.Cache.Updater;
using ScanMaster.Analyze.Stream.Streams.RmsCalculators.Infra.NoiseFilter;
using ScanMaster.Analyze.Stream.Streams.RmsCalculators.Model;
using ScanMaster.Analyze.Stream.Streams.RmsCalculators.Model.UnitSlots;
using ScanMaster.Analyze.Stream.Streams.StreamDisplay.Context;
using ScanMaster.Analyze.Stream.Streams.StreamDisplay.DataTypes.ScanMetrics.MetricActions;
using ScanMaster.Analyze.ToolTip.Producers;
using ScanMaster.Analyze.ToolTip.Producers.Context;
using ScanMaster.Analyze.ToolTip.Producers.Context.ArrayOfArray;
using ScanMaster.Analyze.Views.Menu.ActionItems;
using ScanMaster.AutoCut;
using ScanMaster.AutoCut.Backup;
using ScanMaster.AutoCut.BackupUi;
using ScanMaster.AutoCut.CasLoadPort;
using ScanMaster.AutoCut.ChuckBasedCut;
using ScanMaster.AutoCut.Config;
using ScanMaster.AutoCut.ConfigIO;
using ScanMaster.AutoCut.Events;
using ScanMaster.AutoCut.GestureRecognition;
using ScanMaster.AutoCut.Infra;
using ScanMaster.AutoCut.ManualControl;
using ScanMaster.AutoCut.RmsBasedOptimization;
using ScanMaster.AutoCut.Setup;
using ScanMaster.AutoCut.Setup.Entities;
using ScanMaster.AutoCut.StreamOrchestrator;
using ScanMaster.AutoCut.Workflow;
using ScanMaster.FairCrop;
using ScanMaster.FairCrop.Execution;
using ScanMaster.FairCrop.Execution.Objects;
using ScanMaster.FairCrop.Research;
using ScanMaster.Helpers.ThreeDConnection;
using ScanMaster.Helpers.VectorImageCoordinateTransformations;
using ScanMaster.Hidden.Editors;
using ScanMaster.Hidden.Testers;
using ScanMaster.Measurements.BarGeometry;
using ScanMaster.Measurements.CellEvaluationParameters.EntityCornerRoundness;
using ScanMaster.Measurements.CellEvaluationParameters.Line;
using ScanMaster.Measurements.CellEvaluationParameters.MaskShape;
using ScanMaster.Measurements.Datum.Optimization;
using ScanMaster.Measurements.Explorer;
using ScanMaster.Measurements.Fitting.CoefficientOfDetermination;
using ScanMaster.Measurements.Fitting.Gaussian;
using ScanMaster.Measurements.Masking.Stitching.NativeStitching;
using ScanMaster.Measurements.Regular.CoefficientOfDetermination;
using ScanMaster.Measurements.Regular.CoefficientOfDetermination.ExternalProvider;
using ScanMaster.Measurements.Regular.Control;
using ScanMaster.Measurements.Regular.ResultsChart.Processors;
using ScanMaster.Measurements.ResultSchema;
using ScanMaster.Measurements.TextSummary;
using ScanMaster.Measurements.Tiling.Controls;
using ScanMaster.Measurements.Tiling.Laser.Common;
using ScanMaster.Measurements.Tiling.Regular;
using ScanMaster.Measurements.Tiling.Regular.Results;
using ScanMaster.Measurements.Tiling.Spectroscopy.FlipGlass;
using ScanMaster.Measurements.Tiling.Spectroscopy.FlipGlass.Range;
using ScanMaster.Measurements.Tiling.Spectroscopy.SCDatabase.Stitching;
using ScanMaster.Measurements.Tiling.Spectroscopy.SCHistogram.Analysis;
using ScanMaster.Measurements.Tiling.Spectroscopy.SCHistogram.Column;
using ScanMaster.Measurements.Tiling.Spectroscopy.SCHistogram.Data;
using ScanMaster.Measurements.Tiling.Spectroscopy.SCHistogram.IQR;
using ScanMaster.Popups;
using ScanMaster.Project.Migrator;
using ScanMaster.PropertyProviders.Resolver;

using Omni.IO;
using RALVELIO;
using System.Xml.Serialization;
using ScanMaster.Data.Automation.Sections;
using Ixtador.Framework.Utility;
using ScanMaster.Analyze.Charts.XYCharts.MotifCharts;
using ScanMaster.Measurements.Tiling.SpecialEvaluation;
using ScanMaster.Interfaces;
using ScanMasterDesigner.Framework;
using ScanMaster.Common;
using ScanMaster.Analyze.Charts.XYCharts.MetrologyCharts;
using ScanMaster.Writers;
using ScanMaster.Languages;
using ScanMaster.Languages.Extensions;
using ScanMaster.Acquire.Plugins.LiquidEtching;
using Ixtador.Framework.Ui;
using ScanMaster.Data.VActions;
using ScanMaster.Data.VActions.Replicators;
using Ixtador.Forms.Undo;
using ScanMaster.Acquire.Shareables;
using Ixtador.Conversion.Fbj;
using ScanMaster.Acquire.Plugins.Etcher;
using ScanMaster.Data.Commands.Svm;
using ScanMaster.Acquire.Instruction;
using System.Windows.Threading;
using Ixtador.Framework.UndoRedo;
using ScanMaster.Measurements.Datum.ControlCounters;
using ScanMaster.Helpers.WaferPlanProvider;
using ScanMaster.Documents;
using ScanMaster.Measurements.DatumRepetitions;
using ScanMaster.Data.Aois;
using ScanMaster.Data.Documents.Document;
using ScanMaster.Acquire.Devices;
using ScanMaster.Collections;
using ScanMaster.Common.ThreeDDocument;
using LiveCharts;
using ScanMaster.Acquire.LiveCamera;
using ScanMaster.Data.Automation.ImageView.AutoPatternRecognition;
using ScanMaster.Analyze.Views.Menu;
using ScanMaster.Data.Automation.LogicalDie.Measurements.RelativeDistanceBetweenBumps;
using ScanMaster.Acquire.Devices.ThreeHamonyMachine;
using ScanMaster.Data.ParameterSpecs.Wafers;
using ScanMaster.Acquire.Plugins.NanoTopo;
using ScanMaster.Common.DataInspection;
using ScanMaster.Gm;
using ScanMaster.Gm.GmBuilder;
using ScanMaster.Automation.Aux;
using ScanMaster.Data.Automation.Tiling;
using JsonNet.PrivateSettersContractResolvers;
using ScanMaster.Common379;
using A;
using ScanMaster.Documents379;

#pragma warning restore
namespace A
{
  /// <summary>
  /// Custom shape that overlays the original outlines of cutter-compensated shapes in red dashes,
  /// above the actions layer. The outline list is rebuilt lazily, only on a draw that follows
  /// RequestRefresh.
  /// </summary>
  internal class LLK : ICustomShape
  {
    public LLK(CLK A, HKJ B)
    {
      tilingView = A;
      projectHost = B;
      originalShapes = new List<IxtadorShape>();
      // Starts dirty so the first draw with the display switched on builds the list.
      isRefreshNeeded = true;
    }

    private bool IsOriginalShapesDisplayOn
    {
      get
      {
        try
        {
          // Reads the ribbon toggle on every draw, so switching it takes effect on the next
          // repaint without a refresh request.
          return projectHost.TwoDScanProjectService.Ribbon2DManager.D;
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
    }

    private bool IsSynchronizationNeeded
    {
      get
      {
        try
        {
          return tilingView.IsSynchronizedWithScanImagesNeed;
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
    }

    /// <summary>
    /// Rebuilds the outline list. While scan images still need syncing nothing from the current
    /// view is added. In one view mode the outlines come only from the current view's shapes; the
    /// flag can instead route collection through every document that TilingUtil.B returns.
    /// </summary>
    private void RefreshOriginalShapes()
    {
      bool flag = false;
      IList<IxtadorShape> list = null;
      IEnumerator<IxtadorShape> enumerator = null;
      CutterCompensatedShape cutterCompensatedShape = null;
      IEnumerator<ShapeDocument> enumerator2 = null;
      IList<IxtadorShape> list2 = null;
      CutterCompensatedShape cutterCompensatedShape2 = null;
      try
      {
        flag = ROK.A(148006) != 0;
        // The list is cleared first, so a pass that collects nothing leaves the overlay empty
        // rather than stale.
        originalShapes.Clear();
        if (IsSynchronizationNeeded)
        {
          // The flag is reassigned here and in the mode-0 branch from fixed values, so which path
          // then collects from all documents depends on those values.
          flag = ROK.A(148010) != 0;
        }
        else if ((int)tilingView.TilingViewMode == ROK.A(148014))
        {
          list = new List<IxtadorShape>();
          TilingUtil.A(tilingView, list);
          if (list.Count > 0)
          {
            enumerator = list.GetEnumerator();
            try
            {
              while (enumerator.MoveNext())
              {
                // Only cutter-compensated shapes add outlines; other shape types are skipped.
                cutterCompensatedShape = (enumerator.Current as CutterCompensatedShape);
                if (cutterCompensatedShape != null)
                {
                  originalShapes.AddRange(cutterCompensatedShape.ResultedOriginalShapeList);
                }
              }
            }
            finally
            {
              if (enumerator != null)
              {
                enumerator.Dispose();
              }
            }
          }
        }
        else if (tilingView.TilingViewMode == 0)
        {
          flag = ROK.A(148022) != 0;
        }
        // Collects from every document in turn. This can run after the current-view pass has
        // already filled the list, so nothing here removes duplicates between the two passes.
        if (flag)
        {
          enumerator2 = TilingUtil.B(tilingView).GetEnumerator();
          try
          {
            while (enumerator2.MoveNext())
            {
              list2 = TilingUtil.A(enumerator2.Current);
              if (list2.Count > 0)
              {
                enumerator = list2.GetEnumerator();
                try
                {
                  while (enumerator.MoveNext())
                  {
                    cutterCompensatedShape2 = (enumerator.Current as CutterCompensatedShape);
                    if (cutterCompensatedShape2 != null)
                    {
                      originalShapes.AddRange(cutterCompensatedShape2.ResultedOriginalShapeList);
                    }
                  }
                }
                finally
                {
                  if (enumerator != null)
                  {
                    enumerator.Dispose();
                  }
                }
              }
            }
          }
          finally
          {
            if (enumerator2 != null)
            {
              enumerator2.Dispose();
            }
          }
        }
      }
      catch (Exception ex)
      {
        QPK.G(ex, new object[]
        {
                    this,
                    flag,
                    list,
                    enumerator,
                    cutterCompensatedShape,
                    enumerator2,
                    list2,
                    cutterCompensatedShape2
        });
        throw;
      }
    }

    /// <summary>
    /// Only marks the list dirty. The rebuild waits until the next draw while the display is on, so
    /// repeated requests cost a single rebuild.
    /// </summary>
    public void RequestRefresh()
    {
      try
      {
        isRefreshNeeded = true;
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

    public void Initialize(IActionReceiver actReceiver)
    {
      try
      {
        actionReceiver = actReceiver;
      }
      catch (Exception ex)
      {
        QPK.D(ex, new object[]
        {
                    this,
                    actReceiver
        });
        throw;
      }
    }

    public void DrawOnTopOfSnapping(IShapeDraw graphics)
    {
      try
      {
      }
      catch (Exception ex)
      {
        QPK.D(ex, new object[]
        {
                    this,
                    graphics
        });
        throw;
      }
    }

    public void DrawOnTopOfActions(IShapeDraw graphics)
    {
      List<IxtadorShape>.Enumerator enumerator = default(List<IxtadorShape>.Enumerator);
      IxtadorShape ixtadorShape = null;
      try
      {
        if (IsOriginalShapesDisplayOn)
        {
          // The dirty flag is cleared only after a rebuild succeeds. If RefreshOriginalShapes
          // throws, the flag stays set and the rebuild is tried again on the next draw.
          if (isRefreshNeeded)
          {
            this.RefreshOriginalShapes();
            isRefreshNeeded = false;
          }
          // Dash mode and the red colour apply only to these outlines and are switched off after
          // the loop. An exception inside the loop leaves dash mode on.
          graphics.EnableDashMode();
          graphics.SetDrawingColor(IxtadorColor.Red);
          enumerator = originalShapes.GetEnumerator();
          try
          {
            while (enumerator.MoveNext())
            {
              ixtadorShape = enumerator.Current;
              graphics.DrawShapes(ixtadorShape);
            }
          }
          finally
          {
            enumerator.Dispose();
          }
          graphics.DisableDashMode();
        }
      }
      catch (Exception ex)
      {
        QPK.E(ex, new object[]
        {
                    this,
                    graphics,
                    enumerator,
                    ixtadorShape
        });
        throw;
      }
    }

    public void DrawOnTopOfShapes(IShapeDraw graphics)
    {
      try
      {
      }
      catch (Exception ex)
      {
        QPK.D(ex, new object[]
        {
                    this,
                    graphics
        });
        throw;
      }
    }

    public void DrawOnTopOfAxis(IShapeDraw graphics)
    {
      try
      {
      }
      catch (Exception ex)
      {
        QPK.D(ex, new object[]
        {
                    this,
                    graphics
        });
        throw;
      }
    }

    public void DrawOnTopOfGrid(IShapeDraw graphics)
    {
      try
      {
      }
      catch (Exception ex)
      {
        QPK.D(ex, new object[]
        {
                    this,
                    graphics
        });
        throw;
      }
    }

    public void DrawOnBottom(IShapeDraw graphics)
    {
      try
      {
      }
      catch (Exception ex)
      {
        QPK.D(ex, new object[]
        {
                    this,
                    graphics
        });
        throw;
      }
    }

    public Ixtador.Forms.Cad.IAction GetEditingAction()
    {
      Ixtador.Forms.Cad.IAction result;
      try
      {
        result = null;
      }
      catch (Exception ex)
      {
        QPK.A(ex, new object[]
        {
                    this
        });
        throw;
      }
      return result;
    }

    public bool SelectShape(IxtadorPoint point)
    {
      bool result;
      try
      {
        result = false;
      }
      catch (Exception ex)
      {
        QPK.D(ex, new object[]
        {
                    this,
                    point
        });
        throw;
      }
      return result;
    }

    private CLK tilingView;

    private IActionReceiver actionReceiver;

    private bool isRefreshNeeded;

    private List<IxtadorShape> originalShapes;

    private HKJ projectHost;
  }
}
