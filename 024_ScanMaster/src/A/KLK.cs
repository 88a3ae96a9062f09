#pragma warning disable
using System;
using System.Data.OleDb;
using System.Data.SQLite;
using System.Data.SqlClient;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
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

#pragma warning restore
namespace A
{
  /// <summary>
  /// Custom shape that draws the selected tiling cell's bounds as a dashed coral rectangle beneath
  /// the other layers. Every other drawing hook and the editing and selection members do nothing,
  /// so the outline can never be picked or edited.
  /// </summary>
  internal class KLK : ICustomShape
  {
    /// <summary>
    /// The view is held as given and may be null; every member below checks it before use, so a
    /// null view simply draws nothing.
    /// </summary>
    public KLK(DLK dlk)
    {
      tilingCellView = dlk;
    }

    /// <summary>
    /// Returns the value cached by the last UpdateCellRectangle call, not a fresh calculation. It
    /// is null until that call has run with a selected cell that has a document.
    /// </summary>
    public IxtadorRectangle CellRectangle
    {
      get
      {
        try
        {
          return cellRectangle;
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
    /// Works out the selected cell's bounds from the grid type. A rectangular grid uses its column
    /// and row edge positions, a mosaic grid uses a face of its half-edge structure, and any other
    /// grid, or a missing cell or document, yields null.
    /// </summary>
    private static IxtadorRectangle CalculateCellRectangle(DLK dlk)
    {
      IxtadorRectangle result;
      IxtadorRectangle ixtadorRectangle = null;
      RectangularCellTilingGrid rectangularCellTilingGrid = null;
      MosaicCellTilingGrid mosaicCellTilingGrid = null;
      int columnIndex = 0;
      int nextColumnIndex = 0;
      int rowIndex = 0;
      int nextRowIndex = 0;
      float left = 0f;
      float right = 0f;
      float bottom = 0f;
      float top = 0f;
      int faceIndex = 0;
      try
      {
        if (dlk != null)
        {
          if (dlk.SelectedCellData != null)
          {
            if (dlk.SelectedCellData.Document != null)
            {
              // Both casts are tried, and the rectangular grid wins when it matches. A grid that
              // is neither type leaves both null and the result stays null.
              rectangularCellTilingGrid = dlk.TilingAutomationObjectVM.TilingAutomationObject.TilingGrid as RectangularCellTilingGrid;
              mosaicCellTilingGrid = dlk.TilingAutomationObjectVM.TilingAutomationObject.TilingGrid as MosaicCellTilingGrid;
              if (rectangularCellTilingGrid != null)
              {
                rowIndex = dlk.SelectedCellData.RowIndex;
                columnIndex = dlk.SelectedCellData.ColumnIndex;
                // A cell spans from its own edge to the next one, so XPositions must hold one more
                // entry than there are columns, and YPositions one more than rows. For example,
                // column 2 spans XPositions[2] to XPositions[3], and the last column reads one
                // past its own index.
                nextColumnIndex = columnIndex + 1;
                nextRowIndex = rowIndex + 1;
                left = rectangularCellTilingGrid.XPositions[columnIndex];
                right = rectangularCellTilingGrid.XPositions[nextColumnIndex];
                // Y positions are taken to grow upward: the row's own edge becomes the bottom and
                // the next edge the top, giving the lower-left and upper-right corners.
                bottom = rectangularCellTilingGrid.YPositions[rowIndex];
                top = rectangularCellTilingGrid.YPositions[nextRowIndex];
                ixtadorRectangle = new IxtadorRectangle();
                ixtadorRectangle.LowerLeftPoint = new IxtadorPoint(left, bottom);
                ixtadorRectangle.UpperRightPoint = new IxtadorPoint(right, top);
              }
              else if (mosaicCellTilingGrid != null)
              {
                // The cell index is shifted by a fixed offset before it indexes FaceList, so cell
                // numbering and face numbering are not the same. An index that falls outside the
                // face list throws here and is logged before it is rethrown.
                faceIndex = dlk.SelectedCellData.CellIndex + ROK.A(147938);
                ixtadorRectangle = DJK.fhf(mosaicCellTilingGrid.HalfEdgeStructure.FaceList[faceIndex]);
              }
            }
          }
        }
        result = ixtadorRectangle;
      }
      catch (Exception ex)
      {
        // All locals are passed to the logger so a failed lookup records which grid and which
        // indices were involved.
        QPK.A(ex, new object[]
        {
                    dlk,
                    ixtadorRectangle,
                    rectangularCellTilingGrid,
                    mosaicCellTilingGrid,
                    columnIndex,
                    nextColumnIndex,
                    rowIndex,
                    nextRowIndex,
                    left,
                    right,
                    bottom,
                    top,
                    faceIndex
        });
        throw;
      }
      return result;
    }

    /// <summary>
    /// Recomputes the cached rectangle only when a cell with a document is selected. Otherwise the
    /// previous rectangle is kept rather than cleared, so a stale outline may remain until the next
    /// valid selection.
    /// </summary>
    public void UpdateCellRectangle()
    {
      try
      {
        if (tilingCellView != null)
        {
          if (tilingCellView.SelectedCellData != null)
          {
            if (tilingCellView.SelectedCellData.Document != null)
            {
              cellRectangle = CalculateCellRectangle(tilingCellView);
            }
          }
        }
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

    /// <summary>
    /// Draws only while a cell with a document is selected. The cached rectangle can still be null
    /// if UpdateCellRectangle has not yet run, and is then passed to DrawRectangle as null.
    /// </summary>
    public void DrawOnBottom(IShapeDraw graphics)
    {
      try
      {
        if (tilingCellView != null && tilingCellView.SelectedCellData != null)
        {
          if (tilingCellView.SelectedCellData.Document != null)
          {
            graphics.SetDrawingColor(IxtadorColor.GetIxtadorColor(System.Drawing.Color.Coral));
            // Dash mode is switched on just for this rectangle and turned off straight after, so
            // the shapes drawn next are not dashed.
            graphics.EnableDashMode();
            graphics.DrawRectangle(cellRectangle);
            graphics.DisableDashMode();
          }
        }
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

    private DLK tilingCellView;

    private IActionReceiver actionReceiver;

    private IxtadorRectangle cellRectangle;
  }
}
