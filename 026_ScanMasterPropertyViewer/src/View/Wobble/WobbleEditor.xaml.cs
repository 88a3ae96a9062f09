/*
 * Draws previews of three wobble patterns (Lissajous, circular and a user-edited table curve) with
 * ScottPlot, and keeps the table curve in sync with the view model. Each pattern has a shape plot
 * and a time graph. View-model events reach the handlers, which read settings, compute the shape
 * points and plot them. They then pass the shape to GenerateSamplePointsFromFunction, which
 * repeats it over 175,000 samples while moving along x, and sends the result to that pattern's
 * time graph. For the table pattern, draggable control points are cubic-interpolated to a
 * 1000-point curve that is written back to the view model; a custom right-click menu adds or
 * deletes control points. SetDataContext must run before any event fires, because every handler
 * casts DataContext to WobbleEditorVM.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ScanMaster.PropertyViewer.ViewModel.Wobble;
using WelveVex.ScanDevice.Base;
using ScottPlot;
using ScottPlot.Plottable;
using ScottPlot.Styles;

namespace ScanMaster.PropertyViewer.View.Wobble
{
    /// <summary>
    /// Interaction logic for WobbleEditor.xaml
    /// </summary>
    public partial class WobbleEditor : Window
    {
        /// <summary>
        /// Initial axis limits of ±50 for the shape plots, applied when RecipePanelVisibility is
        /// not "Visible".
        /// </summary>
        private double xMinLissajous = -50;
        private double xMaxLissajous = 50;
        private double yMinLissajous = -50;
        private double yMaxLissajous = 50;

        /// <summary>
        /// Initial ±750 shape-plot limits used when the recipe panel is visible; ReducePlotSize
        /// also takes its x/y range ratio from these four fields.
        /// </summary>
        private double xMinCircular = -750;
        private double xMaxCircular = 750;
        private double yMinCircular = -750;
        private double yMaxCircular = 750;

        /// <summary>
        /// Initial axis limits for the three time graphs.
        /// </summary>
        private double xMin = -750;
        private double xMax = 750;
        private double yMin = -750;
        private double yMax = 750;

        /// <summary>
        /// One-shot flags: each tab's initial limits are applied only on that tab's first draw, and
        /// later redraws start from whatever limits the plot currently has.
        /// </summary>
        private bool lissajousGraphLimitsSet = false;
        private bool circleGraphLimitsSet = false;
        private bool tableGraphLimitsSet = false;

        /// <summary>
        /// Table control points; every loop over them uses _totalControlPoints as the bound, so
        /// these arrays must hold at least that many entries.
        /// </summary>
        private double[] _xControlPoints;
        private double[] _yControlPoints;
        /// <summary>
        /// The 1000-point interpolated curve, or the view model's table values when control points
        /// are disabled; this feeds the list view and the table time graph.
        /// </summary>
        private double[] _xFinalValues;
        private double[] _yFinalValues;

        /// <summary>
        /// The orange final-curve scatter, set by both table drawing paths; the right-click and
        /// AddPoint handlers search it for the nearest point.
        /// </summary>
        private ScatterPlot _finalPlottable;
        /// <summary>
        /// Set after a control point is dragged; GraphView_Mouseup checks it to rebuild the time
        /// graph.
        /// </summary>
        private bool _addNewPointAction;
        
        //For displaying points in graph
        private double _mouseX;
        /// <summary>
        /// Last data-space mouse position from GraphView_OnMouseMove; the right-click control-point
        /// hit test reads these values rather than the click position.
        /// </summary>
        private double _mouseY;
        /// <summary>
        /// Created on the first draggable draw and reused afterwards; the mouse enter and leave
        /// handlers toggle it.
        /// </summary>
        private Crosshair crosshair;
        /// <summary>
        /// Index of the control point under the mouse at right-click time, or -1; DeletePoint
        /// removes this index.
        /// </summary>
        private int _pointSearched;
        /// <summary>
        /// Current control-point count, kept in step with the view model's TableControlPointCount
        /// by the add and delete paths.
        /// </summary>
        private int _totalControlPoints;
        private IStyle mainGraphStyle;
        private IStyle otherGraphStyle;
        /// <summary>
        /// True only while a drag is being recomputed, so CalculateTablePatternPoints skips
        /// AxisAuto and the view doesn't jump under the cursor.
        /// </summary>
        private bool _edited;

        public WobbleEditor()
        {
            InitializeComponent();
            // Swaps ScottPlot's built-in right-click menu on the table graph for the add/delete
            // point menu.
            GraphView.RightClicked -= GraphView.DefaultRightClickEvent;
            GraphView.RightClicked += CustomRightClickEvent;
            GraphView_MouseCoordinates.Content = "(0, 0)";
            mainGraphStyle = ScottPlot.Style.Blue1;
            otherGraphStyle = ScottPlot.Style.Blue1;
        }

        /// <summary>
        /// Each call adds another set of subscriptions, so calling it twice on one view model runs
        /// every handler twice.
        /// </summary>
        public void SetDataContext(WobbleEditorVM vm)
        {
            DataContext = vm;
            vm.ActionLissajousPatternDataChanged += Action_LissajousPatternDataChanged;
            vm.ActionTablePatternDataChanged += Action_TablePatternDataChanged;
            vm.ActionTablePatternTimeGraphDataChanged += Action_TablePatternTimeGraphDataChanged;
            vm.ActionCircularPatternDataChanged += Action_CircularPatternDataChanged;
        }

        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }

        /// <summary>
        /// Sweeps the closed shape (xd, yd) along x to build a time graph of 175,000 samples (1000
        /// × 175). Each output sample i takes shape point (i·skip) mod N and adds a steadily
        /// growing x offset. The pattern type decides which view-model settings set speed and skip,
        /// and which time graph gets the result.
        /// </summary>
        private void GenerateSamplePointsFromFunction(double[] xd, double[] yd, WobblePatternType wobblePatternType)
        {
            int _devicesamplerate = 1000;
            int _numberofphasecontrolpoints = 175;
            float _phasecorrectionsampleratekhz = 500;
            float _speed;
            float _desiredsamplerate;

            if (wobblePatternType == WobblePatternType.Lissajous || wobblePatternType == WobblePatternType.Custom)
            {
                _speed = ((WobbleEditorVM)DataContext).LissajousSpeedValue;
                _desiredsamplerate = ((WobbleEditorVM)DataContext).LissajousDesiredFreqValue * 1000;

                // Custom reuses the Lissajous sampling formula, but it takes speed and frequency
                // from the table settings.
                if (wobblePatternType == WobblePatternType.Custom)
                {
                    _speed = ((WobbleEditorVM)DataContext).TableSpeedValue;
                    _desiredsamplerate = ((WobbleEditorVM)DataContext).TableDesiredFreqValue * 1000;
                }

                // With a 1000 Hz device rate the sample period is 0.001; for example, speed 100
                // gives an x step of 0.1 per sample.
                var _sampleperiodrof = 1.0 / _devicesamplerate;
                var _desiredxstart = _speed * _sampleperiodrof;
                // Number of shape points skipped per output sample; for example, a desired
                // frequency of 2 gives 2000 / 500 = 4, so every fourth shape point is used.
                var _skipspowof = Convert.ToInt32(Math.Round((double)(_desiredsamplerate / _phasecorrectionsampleratekhz), 0));
                var _xvals = new double[_devicesamplerate * _numberofphasecontrolpoints];
                var _yvals = new double[_devicesamplerate * _numberofphasecontrolpoints];
                var _xd_i = 0;

                for (var _i = 0;
                       _i < (_numberofphasecontrolpoints * _devicesamplerate);
                       _i = _i + 1)
                {
                    // The shape index wraps at 1000, so the 1250-entry Lissajous arrays only ever
                    // contribute their first 1000 points.
                    _xvals[_i] = (_i * _desiredxstart) + xd[_xd_i % _devicesamplerate];
                    _yvals[_i] = yd[_xd_i % _devicesamplerate];
                    _xd_i = _xd_i + _skipspowof;
                }

                if (wobblePatternType == WobblePatternType.Lissajous)
                {
                    ProcessAndPlotTimeGraph(_xvals, _yvals);
                }
                else if (wobblePatternType == WobblePatternType.Custom)
                {
                    LoadTimeGraph(_xvals, _yvals);
                }
            }
            else if (wobblePatternType == WobblePatternType.Circular)
            {
                var _sampleperiod = 1.0 / _devicesamplerate;
                _speed = ((WobbleEditorVM)DataContext).CircularSpeedValue;
                var _thickness = ((WobbleEditorVM)DataContext).CircularThickness;

                // When thickness is zero or less, the circular time graph is not redrawn and keeps
                // its previous content.
                if (_thickness > 0)
                {
                    var _xvals = new double[_devicesamplerate * _numberofphasecontrolpoints];
                    var _yvals = new double[_devicesamplerate * _numberofphasecontrolpoints];
                    var _xd_i = 0;
                    var _skip = 0;
                    double _xstep = 0;
                    var _fillSamples = false;

                    if (((WobbleEditorVM)DataContext).CircularWobbleSubType == CircularWobbleSubType.ConstantFluence)
                    {
                        var _overlappct = ((WobbleEditorVM)DataContext).CircularOverlapPct;
                        // Constant fluence: the x advance per circle period is the pitch, (1 −
                        // overlap%/100) × thickness, and the period is the circumference
                        // π·thickness divided by speed.
                        var _pitch = (1 - _overlappct / 100) * _thickness;
                        var _period = Math.PI * _thickness / _speed;
                        var _pitchperperiod = _pitch / _period;
                        // Skip is the number of shape points advanced per sample,
                        // round((1/period)/500); a period of 0.002 gives 500/500 = 1.
                        _skip = Convert.ToInt32(Math.Round(1.0 / _period / _phasecorrectionsampleratekhz, 0));
                        _xstep = _pitchperperiod * _sampleperiod;
                        _fillSamples = true;
                    }
                    else if (((WobbleEditorVM)DataContext).CircularWobbleSubType == CircularWobbleSubType.ConstantOverlap)
                    {
                        var _overlappct = ((WobbleEditorVM)DataContext).CircularOverlapPct;
                        // Capping overlap at 99 keeps the factor (1 − overlap/100) above zero. At
                        // zero the period would be 0, 1/period infinite, and Convert.ToInt32 would
                        // throw OverflowException.
                        if (_overlappct > 99)
                        {
                            _overlappct = 99;
                        }

                        _xstep = _speed * _sampleperiod;
                        var _period = (double)((1 - _overlappct / 100) * _thickness) / _speed;
                        _skip = Convert.ToInt32(Math.Round(1.0 / _period / _phasecorrectionsampleratekhz, 0));
                        _fillSamples = true;
                    }
                    else if (((WobbleEditorVM)DataContext).CircularWobbleSubType == CircularWobbleSubType.ConstantPeriod)
                    {
                        var _period = ((WobbleEditorVM)DataContext).CircularPeriod / 1000;
                        // A period of zero or less leaves _fillSamples false; the arrays then stay
                        // all zeros, and that flat series is plotted.
                        if (_period > 0)
                        {
                            _xstep = _speed * _sampleperiod;
                            _skip = Convert.ToInt32(Math.Round(1.0 / _period / _phasecorrectionsampleratekhz, 0));
                            _fillSamples = true;
                        }
                    }

                    if (_fillSamples)
                    {
                        for (var _i = 0; _i < (_numberofphasecontrolpoints * _devicesamplerate); _i = _i + 1)
                        {
                            // For circular patterns xd has only 8 entries, not 1000, so this index
                            // wraps at the pattern length.
                            _xvals[_i] = (_i * _xstep) + xd[_xd_i % xd.Length];
                            _yvals[_i] = yd[_xd_i % yd.Length];
                            _xd_i = _xd_i + _skip;
                        }
                    }

                    ProcessAndPlotCircularTimeGraph(_xvals, _yvals);
                }
            }
        }       

        /// <summary>
        /// Reads the five Lissajous settings from the view model and redraws both Lissajous graphs.
        /// </summary>
        private void Action_LissajousPatternDataChanged(object sender, EventArgs param)
        {
            var lissajousWidthX = ((WobbleEditorVM)DataContext).LissajousXWidth;
            var lissajousWidthY = ((WobbleEditorVM)DataContext).LissajousYWidth;
            var lissajousPhase = ((WobbleEditorVM)DataContext).LissajousPhase;
            var lissajousXFrequency = ((WobbleEditorVM)DataContext).LissajousXFrequency;
            var lissajousYFrequency = ((WobbleEditorVM)DataContext).LissajousYFrequency;
            DrawLissajousPatternGraph(lissajousWidthX, lissajousWidthY, lissajousPhase, lissajousXFrequency, lissajousYFrequency);
        }   

        private void DrawLissajousPatternGraph(float XWidth, float YWidth, float Phase, float XFrequency, float YFrequency)
        {
            if (lissajousGraphLimitsSet == false)
            {
                // Visibility is compared as the string "Visible"; any other value picks the ±50
                // limits.
                if (((WobbleEditorVM) DataContext).RecipePanelVisibility == "Visible")
                {
                    LissajousGraphView.Plot.SetAxisLimits(xMinCircular, xMaxCircular, yMinCircular, yMaxCircular);
                }
                else
                {
                    LissajousGraphView.Plot.SetAxisLimits(xMinLissajous, xMaxLissajous, yMinLissajous, yMaxLissajous);
                }

                LissajousTimeGraphView.Plot.SetAxisLimits(xMin, xMax, yMin, yMax);
                lissajousGraphLimitsSet = true;
            }

            // Widths are scaled down (x by 1000, y by 450) to the plot units.
            var Wx = XWidth / 1000;
            var Wy = YWidth / 450;
            var φ = Math.PI / 180 * Phase;
            var Fx = XFrequency;
            var Fy = YFrequency;

            double[] xd = new double[1250];
            double[] yd = new double[1250];

            // Frequencies are rounded to whole numbers before use, so 1.4 and 1 draw the same
            // curve.
            var pointsIntervalOne = Math.Round(Fx, 0);
            var pointsIntervalTwo = Math.Round(Fy, 0);
            // The angle range is 2500/gcd(Fx·1000, Fy·2000), sampled in 2500 equal steps. For Fx =
            // Fy = 1, gcd(1000, 2000) = 1000, so the range is 2.5 and the step is 0.001. The loop
            // then stops at 1250 points, at angle 1.249.
            var gcd = (int)BigInteger.GreatestCommonDivisor(Convert.ToInt32(pointsIntervalOne * 1000), Convert.ToInt32(pointsIntervalTwo * 2000));
            var lcm = 2500.0 / gcd;
            var step = lcm / 2500.0;
            var i = 0;

            for (var angle = 0.0; angle < lcm; angle += step)
            {
                // Subtracting Wx·sin(φ) shifts the curve so it starts at x = 0 for any phase.
                var x = Wx * Math.Sin(pointsIntervalOne * angle + φ) - Wx * Math.Sin(φ);
                var y = Wy * Math.Sin(pointsIntervalTwo * angle);

                xd[i] = x;
                yd[i++] = y;

                // The loop would make about 2500 iterations, but the arrays hold 1250, so it stops
                // here.
                if (i >= 1250)
                {
                    break;
                }
            }

            // Three red segments mark the ends of the curve: first point to last point, origin to
            // last point, and origin to first point. Unset array entries default to 0, so overlays
            // 2 and 3 start at (0,0).
            var xValsOverlay1 = new double[2];
            var yValsOverlay1 = new double[2];
            xValsOverlay1[0] = xd[0];
            yValsOverlay1[0] = yd[0];
            xValsOverlay1[1] = xd[xd.Length - 1];
            yValsOverlay1[1] = yd[yd.Length - 1];


            var xValsOverlay2 = new double[2];
            var yValsOverlay2 = new double[2];
            xValsOverlay2[1] = xd[xd.Length - 1];
            yValsOverlay2[1] = yd[yd.Length - 1];

            var xValsOverlay3 = new double[2];
            var yValsOverlay3 = new double[2];
            xValsOverlay3[1] = xd[0];
            yValsOverlay3[1] = yd[0];

            var axis = LissajousGraphView.Plot.GetAxisLimits();
            // Clearing before adding stops repeated view-model events from stacking scatters on
            // the plot.
            LissajousGraphView.Plot.Clear();
            LissajousGraphView.Plot.Style(mainGraphStyle);
            LissajousGraphView.Plot.SetAxisLimits(axis.XMin, axis.XMax, axis.YMin, axis.YMax);
            LissajousGraphView.Plot.AddScatter(xd, yd, Color.White, lineWidth: 2, markerSize: 0);
            var scatter = LissajousGraphView.Plot.AddScatter(xValsOverlay1, yValsOverlay1, Color.Red, lineWidth: 2, markerSize: 0);
            LissajousGraphView.Plot.AddScatter(xValsOverlay2, yValsOverlay2, Color.Red, lineWidth: 2, markerSize: 0);
            var yscatter = LissajousGraphView.Plot.AddScatter(xValsOverlay3, yValsOverlay3, Color.Red, lineWidth: 2, markerSize: 0);

            LissajousGraphView.Plot.AxisAuto();

            LissajousGraphView.Refresh();
            // The shape arrays go on to the time-graph sampler, which uses the first 1000 of the
            // 1250 entries.
            GenerateSamplePointsFromFunction(xd, yd, WobblePatternType.Lissajous);
            
        }

        /// <summary>
        /// Replaces the Lissajous time graph with the given series and fits the axes to it.
        /// </summary>
        private void ProcessAndPlotTimeGraph(double[] xVals, double[] yVals)
        {
            var axis = LissajousTimeGraphView.Plot.GetAxisLimits();
            LissajousTimeGraphView.Plot.Clear();
            LissajousTimeGraphView.Plot.Style(otherGraphStyle);
            LissajousTimeGraphView.Plot.SetAxisLimits(axis.XMin, axis.XMax, axis.YMin, axis.YMax);
            LissajousTimeGraphView.Plot.AddScatter(xVals, yVals, Color.White, lineWidth: 2, markerSize: 0);
            LissajousTimeGraphView.Plot.AxisAuto();

            LissajousTimeGraphView.Refresh();
        }

        /// <summary>
        /// Syncs the radio buttons with the view model's subtype and then redraws. Setting
        /// IsChecked in code raises Checked, not Click, so the Click handlers below don't write the
        /// subtype back. Any other subtype leaves the graphs untouched.
        /// </summary>
        private void Action_CircularPatternDataChanged(object sender, EventArgs param)
        {
            if (((WobbleEditorVM)DataContext).CircularWobbleSubType == CircularWobbleSubType.ConstantFluence)
            {
                ConstantFluenceRadioButton.IsChecked = true;
                DrawCircularPatternGraph();
            }
            else if (((WobbleEditorVM)DataContext).CircularWobbleSubType == CircularWobbleSubType.ConstantOverlap)
            {
                LinearSpeedRadioButton.IsChecked = true;
                DrawCircularPatternGraph();
            }
            else if (((WobbleEditorVM)DataContext).CircularWobbleSubType == CircularWobbleSubType.ConstantPeriod)
            {
                ConstantPeriodRadioButton.IsChecked = true;
                DrawCircularPatternGraph();
            }
        }

        /// <summary>
        /// Draws the circular shape: a coarse circle of radius w = thickness/1000, centred at (w,
        /// 0) so it passes through the origin. It then builds the circular time graph from it.
        /// </summary>
        private void DrawCircularPatternGraph()
        {
            if (circleGraphLimitsSet == false)
            {
                if (((WobbleEditorVM)DataContext).RecipePanelVisibility == "Visible")
                {
                    CircularGraphView.Plot.SetAxisLimits(xMinCircular, xMaxCircular, yMinCircular, yMaxCircular);
                }
                else
                {
                    CircularGraphView.Plot.SetAxisLimits(xMinLissajous, xMaxLissajous, yMinLissajous, yMaxLissajous);
                }


                CircularTimeGraphView.Plot.SetAxisLimits(xMin, xMax, yMin, yMax);
                circleGraphLimitsSet = true;
            }

            CircularGraphView.Plot.Style(mainGraphStyle);
            CircularTimeGraphView.Plot.Style(otherGraphStyle);


            var radiusPercentage = 0.75f;
            // 2π / 0.75 ≈ 8.38 truncates to 8. The angle loop would reach a ninth angle, 6.0,
            // which is still below 2π, but the break at i ≥ count stops it before it writes past
            // the array.
            var count = Convert.ToInt32(Math.Truncate(Math.PI * 2 / radiusPercentage));

            var xd = new double[count];
            var yd = new double[count];

            var i = 0;
            var w = ((WobbleEditorVM)DataContext).CircularThickness / 1000;

            for (var angle = 0.0; angle < Math.PI * 2; angle += radiusPercentage)
            {

                var x = (w * Math.Cos(angle)) + w;
                var y = (w * Math.Sin(angle));
                xd[i] = x;
                yd[i] = y;
                ++i;

                if (i >= count)
                {
                    break;
                }
            }

            var axis = CircularGraphView.Plot.GetAxisLimits();
            CircularGraphView.Plot.Clear();
            CircularGraphView.Plot.SetAxisLimits(axis.XMin, axis.XMax, axis.YMin, axis.YMax);
            var s = CircularGraphView.Plot.AddScatter(xd, yd, Color.White, lineWidth: 2, markerSize: 0);

            CircularGraphView.Plot.AxisAuto();

            CircularGraphView.Refresh();

            // In recipe-panel mode, the x axis is rescaled only after AxisAuto has fitted the
            // circle.
            if (((WobbleEditorVM)DataContext).RecipePanelVisibility == "Visible")
            {
                ReducePlotSize();
            }

            GenerateSamplePointsFromFunction(xd, yd, WobblePatternType.Circular);
            
        }

        /// <summary>
        /// Multiplies only the x limits by (x range / y range) × 1000. The ±750 fields give a ratio
        /// of 1, so the factor is 1000; for example, x limits of −0.1..0.1 become −100..100, while
        /// y stays unchanged.
        /// </summary>
        private void ReducePlotSize()
        {
            if (CircularGraphView != null && CircularGraphView.Plot != null)
            {
                var axis = CircularGraphView.Plot.GetAxisLimits();
                var reductionFactor = (xMaxCircular - xMinCircular) / (yMaxCircular - yMinCircular);

                reductionFactor = reductionFactor * 1000; // Scale it to get it right with size.

                CircularGraphView.Plot.SetAxisLimits(axis.XMin * reductionFactor, axis.XMax * reductionFactor, axis.YMin, axis.YMax);

                CircularGraphView.Refresh();
            }
        }

        /// <summary>
        /// These three handlers only write the subtype to the view model; they draw nothing
        /// themselves.
        /// </summary>
        private void CheckBox_ConstantFluenceClick(object sender, RoutedEventArgs e)
        {
            ((WobbleEditorVM)DataContext).CircularWobbleSubType = CircularWobbleSubType.ConstantFluence;
        }


        private void CheckBox_LinearSpeedClick(object sender, RoutedEventArgs e)
        {
            ((WobbleEditorVM)DataContext).CircularWobbleSubType = CircularWobbleSubType.ConstantOverlap;
        }


        private void CheckBox_ConstantPeriodClick(object sender, RoutedEventArgs e)
        {
            ((WobbleEditorVM)DataContext).CircularWobbleSubType = CircularWobbleSubType.ConstantPeriod;
        }

        private void ProcessAndPlotCircularTimeGraph(double[] xVals, double[] yVals)
        {
            var axis = CircularTimeGraphView.Plot.GetAxisLimits();
            CircularTimeGraphView.Plot.Clear();
            CircularTimeGraphView.Plot.Style(otherGraphStyle);
            CircularTimeGraphView.Plot.SetAxisLimits(axis.XMin, axis.XMax, axis.YMin, axis.YMax);
            CircularTimeGraphView.Plot.AddScatter(xVals, yVals, Color.White, lineWidth: 1, markerSize: 0);
            CircularTimeGraphView.Plot.AxisAuto();

            CircularTimeGraphView.Refresh();
        }

        /// <summary>
        /// Handles table-pattern changes. When the view model flags TablePatternDataNeedToPlot,
        /// points are loaded from it, drawn as draggable or fixed depending on EnableControlPoints,
        /// and the flag is cleared so later events take the else branch. Otherwise it redraws the
        /// current points, or generates new random ones when the control-point count has changed.
        /// </summary>
        private void Action_TablePatternDataChanged(object sender, EventArgs param)
        {
            //Get Table PatternData out from ViewModel.            
            var xFreq = ((WobbleEditorVM)DataContext).TableXFrequency;
            var yFreq = ((WobbleEditorVM)DataContext).TableYFrequency;
            var numControlPoints = ((WobbleEditorVM)DataContext).TableControlPointCount;

            if (((WobbleEditorVM) DataContext).TablePatternDataNeedToPlot)
            {
                var xControlPoints = ((WobbleEditorVM)DataContext).CPointXVals;
                var yControlPoints = ((WobbleEditorVM)DataContext).CPointYVals;
               
                // The count and arrays are taken from the view model together, so later loops
                // bounded by _totalControlPoints index arrays of the matching size.
                _totalControlPoints = numControlPoints;

                _xControlPoints = xControlPoints;
                _yControlPoints = yControlPoints;

                if (((WobbleEditorVM)DataContext).EnableControlPoints)
                {
                    //If user has selected Add control points to table graph, then draw graphs such that user could modify
                    //those points..
                    DrawTablePatternDraggableGraph();
                    LoadTimeGraph();
                }
                else
                {
                    //If user hasn't selected Add Control point to user, then draw graphs such that user cannot modify those
                    //points.
                    var xValues = new double[((WobbleEditorVM)DataContext).TableXValues.Length];
                    var yValues = new double[((WobbleEditorVM)DataContext).TableXValues.Length];

                    for (int i = 0; i < ((WobbleEditorVM)DataContext).TableXValues.Length; i++)
                    {
                        xValues[i] = (double)((WobbleEditorVM)DataContext).TableXValues[i];
                        yValues[i] = (double)((WobbleEditorVM)DataContext).TableYValues[i];
                    }

                    _xFinalValues = xValues;
                    _yFinalValues = yValues;

                    DrawTablePatternNormalGraph();
                    LoadTimeGraph();
                }


                ((WobbleEditorVM)DataContext).TablePatternDataNeedToPlot = false;
                
            }
            else
            {
                // Same count: the existing points are redrawn. A new count replaces them with
                // random points, which only happens for counts of 5 or more.
                if (_totalControlPoints == numControlPoints)
                {
                    DrawTablePatternDraggableGraph();
                    LoadTimeGraph();
                }
                else
                {
                    _totalControlPoints = numControlPoints;
                    GenerateRandomPointsForTableControlPoints();
                    DrawTablePatternDraggableGraph();
                    LoadTimeGraph();
                }
            }
        }

        /// <summary>
        /// Rebuilds only the table time graph from the current final curve, for example after speed
        /// or frequency changes. It does nothing until a table curve has been computed and there is
        /// at least one control point.
        /// </summary>
        private void Action_TablePatternTimeGraphDataChanged(object sender, EventArgs param)
        {
            if (_totalControlPoints > 0)
            {
                if (_xFinalValues != null && _yFinalValues != null)
                {
                    GenerateSamplePointsFromFunction(_xFinalValues, _yFinalValues, WobblePatternType.Custom);
                }
            }
        }

        /// <summary>
        /// Fixed (non-editable) table view: plots the final values as a plain orange curve and sets
        /// _finalPlottable so the right-click search still works.
        /// </summary>
        private void DrawTablePatternNormalGraph()
        {
            if (tableGraphLimitsSet == false)
            {
                if (((WobbleEditorVM) DataContext).RecipePanelVisibility == "Visible")
                {
                    GraphView.Plot.SetAxisLimits(xMinCircular, xMaxCircular, yMinCircular, yMaxCircular);
                }
                else
                {
                    GraphView.Plot.SetAxisLimits(xMinLissajous, xMaxLissajous, yMinLissajous, yMaxLissajous);
                }

                TableTimeGraphView.Plot.SetAxisLimits(xMin, xMax, yMin, yMax);

                tableGraphLimitsSet = true;
            }

            var axis = GraphView.Plot.GetAxisLimits();

            GraphView.Plot.Clear();
            GraphView.Plot.SetAxisLimits(axis.XMin, axis.XMax, axis.YMin, axis.YMax);

            GraphView.Plot.Style(mainGraphStyle);

            //Just show one plot..
            while (GraphView.Plot.GetPlottables().Count() > 1)
            {
                GraphView.Plot.RemoveAt(0);
            }

            _finalPlottable = GraphView.Plot.AddScatter(_xFinalValues, _yFinalValues, Color.Orange, lineWidth: 2, markerSize: 0);

            GraphView.Plot.AxisAuto();

            GraphView.Refresh();
        }

        /// <summary>
        /// Editable table view. The draggable control-point scatter must be the first plottable
        /// after Clear, because CalculateTablePatternPoints casts GetPlottables().First() to
        /// ScatterPlotDraggable. It then derives the interpolated curve from it.
        /// </summary>
        private void DrawTablePatternDraggableGraph()
        {
            if (tableGraphLimitsSet == false)
            {
                if (((WobbleEditorVM) DataContext).RecipePanelVisibility == "Visible")
                {
                    GraphView.Plot.SetAxisLimits(xMinCircular, xMaxCircular, yMinCircular, yMaxCircular);
                }
                else
                {
                    GraphView.Plot.SetAxisLimits(xMinLissajous, xMaxLissajous, yMinLissajous, yMaxLissajous);
                }

                TableTimeGraphView.Plot.SetAxisLimits(xMin, xMax, yMin, yMax);
                tableGraphLimitsSet = true;
            }

            if (crosshair == null)
            {
                crosshair = GraphView.Plot.AddCrosshair(-1.1, 1.1);
            }

            var splot = new ScatterPlotDraggable(_xControlPoints, _yControlPoints);
            splot.MarkerSize = 10;
            splot.DragEnabled = true;
            splot.Color = Color.White;

            // Each drag event re-interpolates the curve through OnTablePatternControlPointDragged.
            splot.Dragged += OnTablePatternControlPointDragged;

            GraphView.Plot.Style(mainGraphStyle);

            var axis = GraphView.Plot.GetAxisLimits();

            GraphView.Plot.Clear();
            GraphView.Plot.SetAxisLimits(axis.XMin, axis.XMax, axis.YMin, axis.YMax);

            GraphView.Plot.Add(splot);

            GraphView.Plot.SetAxisLimits(axis.XMin, axis.XMax, axis.YMin, axis.YMax);

            GraphView_MouseCoordinates.Content = "(0, 0)";

            CalculateTablePatternPoints();
        }

        /// <summary>
        /// Interpolates the draggable control points into the final curve and writes it to the view
        /// model as float arrays. It keeps only the draggable plottable, then adds the orange curve
        /// and three red marker segments. With no plottables it returns without changing anything.
        /// </summary>
        private void CalculateTablePatternPoints()
        {
            var plottables = GraphView.Plot.GetPlottables();

            if (plottables.Length == 0)
            {
                return;
            }

            var lastPlot = (ScatterPlotDraggable) plottables.First();

            //Points how many do we want to draw.
            var pointsToGenerate = Math.Max((int)(-1.0 * 1.0), 1000);

            if (lastPlot.Xs != null && lastPlot.Ys != null)
            {
                (double[] xs, double[] ys) = ScottPlot.Statistics.Interpolation.Cubic.InterpolateXY(lastPlot.Xs, lastPlot.Ys, pointsToGenerate);

                (_xFinalValues, _yFinalValues) = (xs, ys);

                ((WobbleEditorVM)DataContext).TableXValues = new float[_xFinalValues.Length];
                ((WobbleEditorVM)DataContext).TableYValues = new float[_xFinalValues.Length];

                for (var i = 0; i < _xFinalValues.Length; i++)
                {
                    ((WobbleEditorVM)DataContext).TableXValues[i] = Convert.ToSingle(_xFinalValues[i]);
                    ((WobbleEditorVM)DataContext).TableYValues[i] = Convert.ToSingle(_yFinalValues[i]);
                }
                
                // The coordinate label shows the curve's first point after every recompute.
                GraphView_MouseCoordinates.Content = "(" + ((WobbleEditorVM)DataContext).TableXValues[0] + ", " + ((WobbleEditorVM)DataContext).TableYValues[0];

                //Remove all those plots other than normal plot one.
                while (GraphView.Plot.GetPlottables().Count() > 1)
                {
                    GraphView.Plot.RemoveAt(GraphView.Plot.GetPlottables().Count() - 1);
                }

                _finalPlottable = GraphView.Plot.AddScatter(_xFinalValues, _yFinalValues, Color.Orange, lineWidth: 2, markerSize: 0);
                
                // Red markers: a segment from curve point 0 to point 4 shows the start direction,
                // which needs at least 5 curve points. Two more segments join the last and first
                // points to (0,0), because unset entries are 0.
                var nextXVals = new double[2];
                var nextYVals = new double[2];
                nextXVals[0] = _xFinalValues[0];
                nextYVals[0] = _yFinalValues[0];
                nextXVals[1] = _xFinalValues[4];
                nextYVals[1] = _yFinalValues[4];

                var lastXVals = new double[2];
                var lastYVals = new double[2];
                lastXVals[0] = _xFinalValues[_xFinalValues.Length - 1];
                lastYVals[0] = _yFinalValues[_yFinalValues.Length - 1];
                
                var nextXVals1 = new double[2];
                var nextYVals1 = new double[2];
                nextXVals1[0] = _xFinalValues[0];
                nextYVals1[0] = _yFinalValues[0];

                GraphView.Plot.AddScatter(nextXVals, nextYVals, Color.Red, lineWidth: 2, markerSize: 0);
                GraphView.Plot.AddScatter(lastXVals, lastYVals, Color.Red, lineWidth: 2, markerSize: 0);
                GraphView.Plot.AddScatter(nextXVals1, nextYVals1, Color.Red, lineWidth: 2, markerSize: 0);

                if (_edited == false)
                {
                    //Auto scale the graph only while no point is being dragged.
                    GraphView.Plot.AxisAuto();
                }
                
                GraphView.Refresh();
            }
        }

        /// <summary>
        /// Brackets the recompute with _edited so the axes stay still during the drag. The time
        /// graph is rebuilt later on mouse-up, not on every Dragged event.
        /// </summary>
        private void OnTablePatternControlPointDragged(object sender, EventArgs e)
        {
            _edited = true;

            CalculateTablePatternPoints();

            _edited = false;

            _addNewPointAction = true;
            ((WobbleEditorVM)DataContext).ControlPointsModified();
        }

        /// <summary>
        /// Rebuilds the table list and time graph once the drag ends, rather than for every drag
        /// step.
        /// </summary>
        private void GraphView_Mouseup(object sender, MouseEventArgs e)
        {
            if (_addNewPointAction)
            {
                LoadTimeGraph();
            }
        }

        /// <summary>
        /// Shows the mouse position in data units, cut to 5 characters (0.123456 becomes 0.123),
        /// and stores it for the right-click hit test. It also moves the crosshair.
        /// </summary>
        private void GraphView_OnMouseMove(object sender, MouseEventArgs e)
        {
            var mousePosition = e.MouseDevice.GetPosition(GraphView);
            var mousePositionX = mousePosition.X;

            mousePosition = e.MouseDevice.GetPosition(GraphView);
            var mousePositionY = mousePosition.Y;

            (var mouseX, var mouseY) = GraphView.GetMouseCoordinates();

            var xPos = mouseX.ToString();
            if (xPos.Length > 4)
            {
                // Strings of exactly 5 characters pass through unchanged; only longer ones are
                // cut.
                xPos = xPos.Substring(0, 5);
            }

            var yPos = mouseY.ToString();
            if (yPos.Length > 4)
            {
                yPos = yPos.Substring(0, 5);
            }

            GraphView_MouseCoordinates.Content = "(" + xPos + ", " + yPos;
            
            _mouseX = mouseX;
            _mouseY = mouseY;

            if (crosshair != null)
            {
                crosshair.X = mouseX;
                crosshair.Y = mouseY;
            }

            GraphView.Refresh();
        }

        private void GraphView_MouseEnter(object sender, MouseEventArgs e)
        {
            if (crosshair != null)
            {
                crosshair.IsVisible = true;
            }
        }

        private void GraphView_MouseLeave(object sender, MouseEventArgs e)
        {
            if (crosshair != null)
            {
                crosshair.IsVisible = false;
            }

            GraphView.Refresh();
        }

        /// <summary>
        /// Refills the list view with each final point rounded to 5 decimals, then resamples the
        /// curve. The sampler calls the two-argument overload below to draw the time graph.
        /// </summary>
        private void LoadTimeGraph()
        {
            TablePatternItems_ListView.Items.Clear();

            if (_xFinalValues != null && _yFinalValues != null)
            {
                for (var i = 0; i < _xFinalValues.Length; i++)
                {
                    var index = TablePatternItems_ListView.Items.Add(new TablePatternItem() { Id = i, XVal = Math.Round(_xFinalValues[i], 5), YVal = Math.Round(_yFinalValues[i], 5) });
                }

                GenerateSamplePointsFromFunction(_xFinalValues, _yFinalValues, WobblePatternType.Custom);
            }
        }

        private void LoadTimeGraph(double[] xVals, double[] yVals)
        {
            var axis = TableTimeGraphView.Plot.GetAxisLimits();

            TableTimeGraphView.Plot.Clear();
            TableTimeGraphView.Plot.Style(otherGraphStyle);
            TableTimeGraphView.Plot.SetAxisLimits(axis.XMin, axis.XMax, axis.YMin, axis.YMax);


            var scatter = TableTimeGraphView.Plot.AddScatter(xVals, yVals, Color.White, lineWidth: 2, markerSize: 0);
            TableTimeGraphView.Plot.AxisAuto();

            TableTimeGraphView.Refresh();
        }

        /// <summary>
        /// Builds a WinForms context menu at the cursor. It offers "Add Point" when control points
        /// are enabled, the mouse is within 0.03 data units of the curve, and no control point is
        /// there. It offers "Delete point" when more than one control point exists and the mouse is
        /// on one. The two conditions on _pointSearched exclude each other, so only one item
        /// appears.
        /// </summary>
        private void CustomRightClickEvent(object s, EventArgs e)
        {
            (double xPos, double yPos) = GraphView.GetMouseCoordinates();

            var pixelsPerDecimalX = GraphView.Plot.XAxis.Dims.PxPerUnit;
            var pixelsPerDecimalY = GraphView.Plot.YAxis.Dims.PxPerUnit;

            // This ratio allows you to compare actual distance, not just pixel distance
            // A ratio of 2 means zooming is twice as close to the X axis than Y axis
            var xyRatio = pixelsPerDecimalX / pixelsPerDecimalY;
            (double pointX, double pointY, int pointIndex) = _finalPlottable.GetPointNearest(xPos, yPos, xyRatio);

            double pointDistance = Math.Sqrt(Math.Pow(xPos - pointX, 2) + Math.Pow(yPos - pointY, 2));

            var menStrip = new System.Windows.Forms.ContextMenuStrip();
            _pointSearched = GetPointIndexOfControlPoints();

            if (((WobbleEditorVM)DataContext).EnableControlPoints)
            {
                if (pointDistance < .03 && _pointSearched == -1)
                {
                    menStrip.Items.Add(new System.Windows.Forms.ToolStripMenuItem("Add Point", null, AddPoint));
                    menStrip.Show(System.Windows.Forms.Cursor.Position);
                }
            }
            
            if (_totalControlPoints > 1 && _pointSearched > -1)
            {
                var deleteItemIndex = menStrip.Items.Add(new System.Windows.Forms.ToolStripMenuItem("Delete point", null, DeletePoint));
                menStrip.Show(System.Windows.Forms.Cursor.Position);
            }

            // Returns the first control point within 0.03 data units of the last mouse-move
            // position, or −1 if none is that close.
            int GetPointIndexOfControlPoints()
            {
                var index = -1;

                for (var i = 0; i < _totalControlPoints; i++)
                {
                    var distance = Math.Sqrt(Math.Pow(_mouseX - _xControlPoints[i], 2) + Math.Pow(_mouseY - _yControlPoints[i], 2));

                    if (distance < .03)
                    {
                        index = i;
                        break;
                    }
                }

                return index;
            }
        }

        /// <summary>
        /// Removes control point _pointSearched. The menu offers this only with more than one
        /// point, so the new array is never empty. For example, deleting index 2 of 5 copies
        /// indices 0, 1, 3 and 4. It then pushes the new count and arrays to the view model and
        /// redraws.
        /// </summary>
        private void DeletePoint(object sender, EventArgs e)
        {
            // Add the point (at the index closest to the mouse) to a temporary array
            var tempXVal = new double[_totalControlPoints - 1];
            var tempYVal = new double[_totalControlPoints - 1];
            var tempArrayIndex = 0;
            
            for (var i = 0; i < _totalControlPoints; i++)
            {
                // Don't add the selected point to the temporary array since that's the one we want deleted
                if (i != _pointSearched)
                {
                    tempXVal[tempArrayIndex] = _xControlPoints[i];
                    tempYVal[tempArrayIndex] = _yControlPoints[i];
                    tempArrayIndex++;
                }
            }

            // Replace the existing array with the temporary array
            _xControlPoints = tempXVal;
            _yControlPoints = tempYVal;

            // Reduce the point count by 1
            _totalControlPoints--;

            ((WobbleEditorVM)DataContext).TableControlPointCount = _totalControlPoints;
            ((WobbleEditorVM)DataContext).CPointXVals = _xControlPoints;
            ((WobbleEditorVM)DataContext).CPointYVals = _yControlPoints;

            DrawTablePatternDraggableGraph();
            LoadTimeGraph();

            _pointSearched = -1;
        }

        /// <summary>
        /// Inserts the point on the final curve nearest the current mouse position into the
        /// control-point list, so the new point lies exactly on the existing curve. The insert
        /// position keeps the control points in the order they appear along the curve.
        /// </summary>
        private void AddPoint(object sender, EventArgs e)
        {
            (double xPos, double yPos) = GraphView.GetMouseCoordinates();

            var pixelsPerDecimalX = GraphView.Plot.XAxis.Dims.PxPerUnit;
            var pixelsPerDecimalY = GraphView.Plot.YAxis.Dims.PxPerUnit;

            // This ratio allows you to compare actual distance, not just pixel distance
            // A ratio of 2 means zooming is twice as close to the X axis than Y axis
            var xyRatio = pixelsPerDecimalX / pixelsPerDecimalY;
            (double pointX, double pointY, int pointIndex) = _finalPlottable.GetPointNearest(xPos, yPos, xyRatio);

            //Find the index on the final curve nearest to each control point.
            int[] distance = new int[_totalControlPoints];

            // Maps each control point to the index of its nearest point on the 1000-point curve.
            for (int i = 0; i < _totalControlPoints; i++)
            {
                (double X, double Y, int distanceIdx) = _finalPlottable.GetPointNearest(_xControlPoints[i], _yControlPoints[i], xyRatio);
                distance[i] = distanceIdx;
            }

            //Find the insert index

            var indexPos = 0;

            // A click beyond the last point, or before the first, falls back to inserting at
            // index 0.
            for (var i = 0; i < _totalControlPoints - 1; i++)
            {
                // For example, control points at curve indices 0, 250, 500, 750 and 999 with a
                // click at index 300: 250 < 300 < 500, so indexPos = 2 and the new point goes
                // between points 1 and 2.
                if (distance[i] < pointIndex && distance[i + 1] > pointIndex)
                {
                    indexPos = i + 1;
                    break;
                }
            }

            //Start adding new xControlPoints and yControlPoints from the insert position

            var _tempXVals = new double[_totalControlPoints + 1];
            var _tempYVals = new double[_totalControlPoints + 1];

            //Copy the values before the insert index as they are
            for (var i = 0; i < indexPos; i++)
            {
                _tempXVals[i] = _xControlPoints[i];
                _tempYVals[i] = _yControlPoints[i];
            }

            var insertPos = indexPos;

            _tempXVals[insertPos] = pointX;
            _tempYVals[insertPos] = pointY;

            //Insert the rest of the values with indexPos + 1
            for (int i = indexPos; i < _totalControlPoints; i++)
            {
                _tempXVals[insertPos + 1] = _xControlPoints[i];
                _tempYVals[insertPos + 1] = _yControlPoints[i];

                insertPos = insertPos + 1;
            }

            //Swap the values back...
            _xControlPoints = _tempXVals;
            _yControlPoints = _tempYVals;

            //Increase total control point count
            _totalControlPoints = _totalControlPoints + 1;

            ((WobbleEditorVM)DataContext).TableControlPointCount = _totalControlPoints;
            ((WobbleEditorVM)DataContext).CPointXVals= _xControlPoints;
            ((WobbleEditorVM)DataContext).CPointYVals = _yControlPoints;

            DrawTablePatternDraggableGraph();
            LoadTimeGraph();
        }

        /// <summary>
        /// Replaces the control points with random-walk arrays of _totalControlPoints entries and
        /// stores them in the view model. Counts below 5 leave both arrays as they were.
        /// </summary>
        private void GenerateRandomPointsForTableControlPoints()
        {
            if (_totalControlPoints >= 5)
            {
                var rand = new Random();
                var xvals = DataGen.RandomWalk(rand, _totalControlPoints, 0.2, -0.7);
                var yvals = DataGen.RandomWalk(rand, _totalControlPoints, -0.7, 0.2);
                _xControlPoints = xvals;
                _yControlPoints = yvals;
                ((WobbleEditorVM)DataContext).CPointXVals = _xControlPoints;
                ((WobbleEditorVM)DataContext).CPointYVals = _yControlPoints;
                
            }
        }
    }

    /// <summary>
    /// One row of the table list view: Id is the index on the final curve, and XVal and YVal are
    /// that point rounded to 5 decimals.
    /// </summary>
    public class TablePatternItem
    {
        public int Id { get; set; }

        public Double XVal { get; set; }

        public Double YVal { get; set; }
    }
}
