/*
 * Streams live readings from a connected instrument into an OxyPlot chart and forwards timed
 * snapshots to a report through the MVVM Light messenger. A 2-second System.Timers.Timer polls
 * CommandsToInstrument.GetLiveData, stores the values on each GraphData in the shared GraphList,
 * appends one point per plotted line series, and pans the time axis once the selected duration is
 * exceeded. A SendParameters message arms a report; starting the stream activates it, and
 * UpdateReport then sends SendLiveData at each interval and once more when the report ends.
 * Selection is capped at four parameters, matched by a four-colour pool, each selected parameter
 * getting its own left Y-axis. The dialog factories below wrap the Win32 save/open dialogs and
 * MessageBox for use by view models.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

using System.Timers;

using System.IO;

using Microsoft.Win32;

using GalaSoft.MvvmLight.CommandWpf;
using OxyPlot;
using OxyPlot.Axes;
using OxyPlot.Series;

using Discovery;

using GalaSoft.MvvmLight.Messaging;

using BrivaZa.Model;

namespace BrivaZa.ViewModel
{
    /// <summary>
    /// Start/stop, export and the Y-axis set are driven by the selection calls from the view
    /// (CanSelect, AssignColor) and by the toggle commands; most state is read or changed on the
    /// timer thread as well as the UI thread.
    /// </summary>
    public class DataStreamingViewModel : BrivaZaViewModelBase
    {
        /// <summary>
        /// CanSelect raises this to at most 4 and lowers it only while it is above 1;
        /// ParameterSelectionCheck compares it with 4 to lock unchecked rows.
        /// </summary>
        private int _selectedCount;
        /// <summary>
        /// Raises Elapsed on a thread-pool thread rather than the dispatcher, so ticks run
        /// concurrently with UI commands; report state is guarded by _reportLock for that reason.
        /// </summary>
        private Timer _updateCollectionTimer;
        
        /// <summary>
        /// One factory is kept for the life of the view model, so the same save dialog is reused on
        /// every export.
        /// </summary>
        private SaveFileDialogFactory _saveFileDialog;

        /// <summary>
        /// _lastElapsedTime holds the previous tick's elapsed time; the gap between it and
        /// _elapsedTime is how far UpdateData pans the chart.
        /// </summary>
        private TimeSpan _lastElapsedTime, _elapsedTime;
        /// <summary>
        /// Copied from the last accepted SendParameters message and read by UpdateReport.
        /// </summary>
        private TimeSpan _reportInterval, _reportDuration;
        /// <summary>
        /// Wall-clock time of the last start; elapsed time is measured from it, not counted in
        /// ticks.
        /// </summary>
        private DateTime _startTime;
        /// <summary>
        /// Elapsed time at which the next report snapshot is due; it advances by one
        /// _reportInterval per snapshot sent.
        /// </summary>
        private TimeSpan _reportNextIntervalElapsed;
        /// <summary>
        /// _startStopFlag is true while stopped (button shows Start); _graphTileFlag is true while
        /// the tile view is shown.
        /// </summary>
        private bool _startStopFlag, _graphTileFlag;

        /// <summary>
        /// AssignColor pops one colour per newly selected parameter and pushes it back on
        /// deselection, so the four entries line up with the four-selection limit in CanSelect.
        /// </summary>
        private Stack<Color> _colorPool = new Stack<Color>(
            new List<Color>() { Colors.Blue, Colors.Red, Colors.Green, Colors.Orange });

        /// <summary>
        /// Shared by ReceiveParameters and UpdateReport so a new configuration cannot interleave
        /// with a snapshot being built on the timer thread.
        /// </summary>
        private object _reportLock = new object();
        /// <summary>
        /// Active means a report is running with the current stream; setup means parameters were
        /// received and the next start will activate it.
        /// </summary>
        private bool _isReportActive = false;
        private bool _isReportSetup = false;
        
        /// <summary>
        /// Most recent instrument reading, forwarded to the report in each SendLiveData.
        /// </summary>
        private PCA400DerivedValues _values;

        /// <summary>
        /// Source of GraphList; the same GraphData objects are shared with whatever else holds this
        /// collection.
        /// </summary>
        IGraphDataCollection _gd;
        InstrumentConfigViewModel _configVm;

        public DataStreamingViewModel(TransportManager transport,
            InstrumentConfigViewModel configVm,
            IGraphDataCollection gd) 
            : base(transport)
        {
            _configVm = configVm;

            _gd = gd;
            // Registers this instance with the shared collection before GraphList is read below.
            _gd.RegisterDataStreaming(this);

            _saveFileDialog = new SaveFileDialogFactory();

            ToggleButtonText = LocRM.GetString("StartLabel");
            ToggleViewLabel = LocRM.GetString("TileViewLabel");

            _startStopFlag = true;
            _graphTileFlag = false;

            ToggleButtonColor = "Green";
            EnableExport = false;
            EnableReset = false;
            AutoScroll = true;

            // Commands bound by the view: start/stop, switch between graph and tile view, and CSV
            // export.
            ToggleStreaming = new RelayCommand(ToggleStreamTask);
            ToggleView = new RelayCommand(ToggleViewTask);
            SaveData = new RelayCommand(MakeCSVFile);

            // Must exist before SelectedDuration is assigned and before SetUpModel adds the time
            // axis.
            PlotModel = new PlotModel();

            DurationChoices = new List<TimeSpan>()
                { new TimeSpan(0, 0, 30), new TimeSpan(0, 1, 0), new TimeSpan(0, 5, 0),
                    new TimeSpan(0, 10, 0), new TimeSpan(0, 30, 0) };
            // The setter runs UpdateTimeAxis, which does nothing yet because the model has no
            // axes; SetUpModel then reads this value (30 s) as the time axis maximum, so this
            // assignment has to come first.
            SelectedDuration = DurationChoices.FirstOrDefault();

            // Sets the first graph visible by default. 
            GraphList[0].ToGraph = true;

            SetUpModel();

            // Report configuration arrives by message; the delegate only forwards it to
            // ReceiveParameters.
            Messenger.Default.Register<SendParameters>(this,
                delegate(SendParameters action)
                {
                    ReceiveParameters(action);
                });
            
            // Interval is 2000 ms; the timer is created stopped and only StreamControl_Start
            // starts it.
            _updateCollectionTimer = new Timer(2000);
            _updateCollectionTimer.Elapsed += new ElapsedEventHandler(updateCollectionTimer_Tick);
            
            // Initial query so the parameter enable flags and last values are filled before the
            // user starts streaming.
            GetInfoFromInstrument();
        }

        #region Report Communications

        //Sets up the report portion of the live graphs
        private void ReceiveParameters(SendParameters action)
        {
            // New parameters are accepted only while no report is running, so interval and
            // duration cannot change mid-report; a message with ParamCount of zero disarms a
            // pending report instead.
            lock (_reportLock)
            {
                if (!_isReportActive)
                {
                    if (action.ParamCount > 0)
                    {
                        _reportInterval = (TimeSpan)action.Interval;
                        _reportDuration = (TimeSpan)action.Duration;
                        _isReportSetup = true;
                    }
                    else
                    {
                        _isReportActive = false;
                        _isReportSetup = false;
                    }
                }
            }
        }

        /// <summary>
        /// Called on every tick with forceDone false, and with true after a manual stop or a lost
        /// connection. Example with interval 10 s and duration 60 s: the next-due time starts at 0,
        /// so the first tick (about 2 s) sends and moves it to 10 s; ticks at 10 s, 20 s and so on
        /// each send once; when elapsed reaches 60 s the stream is stopped and a final snapshot
        /// with IsDone true is sent. Nothing happens unless a report is active.
        /// </summary>
        private void UpdateReport(bool forceDone)
        {
            lock (_reportLock)
            {
                if (_isReportActive)
                {
                    bool sendDataFlag = false;

                    // Only one interval is added per tick, so after a long gap the due time
                    // catches up over several ticks, sending once on each.
                    if (_elapsedTime >= _reportNextIntervalElapsed)
                    {
                        _reportNextIntervalElapsed += _reportInterval;
                        sendDataFlag = true;
                    }

                    if (_elapsedTime >= _reportDuration)
                    {
                        // Stops the timer from inside its own tick; the report flags are cleared
                        // just below through forceDone.
                        StreamControl_Stop();
                        sendDataFlag = true;
                        forceDone = true;
                    }

                    // Ending the report for any reason clears both flags, so a further
                    // SendParameters message is needed before the next start runs a report.
                    if (forceDone)
                    {
                        _isReportActive = false;
                        _isReportSetup = false;
                        sendDataFlag = true;
                    }

                    if (sendDataFlag)
                    {
                        // IsDone is read after the flags are cleared, so it is true only in the
                        // final message. Data is the live GraphList reference itself, and
                        // Timestamp converts elapsed time back to wall-clock time.
                        SendLiveData action = new SendLiveData()
                        {
                            Data = GraphList,
                            IsDone = !_isReportActive,
                            Values = _values,
                            Timestamp = (_startTime + _elapsedTime)
                        };

                        Messenger.Default.Send(action);
                    }
                }
            }
        }
        #endregion

        #region Graph Functions

        /// <summary>
        /// Creates the time axis for the graphs, shared between all series.
        /// </summary>
        private void SetUpModel()
        {
            // Builds the single bottom time axis. Its key "xAxis" is how UpdateTimeAxis and
            // UpdateData find it again, and AbsoluteMinimum of 0 keeps panning from going before
            // the start of the stream.
            PlotModel.Title = LocRM.GetString("GraphTitle");

            // Create a set of TimeSpanAxes for the graph. 
            TimeSpanAxis timeAxis = new TimeSpanAxis()
            {
                Key = "xAxis",
                MajorGridlineStyle = LineStyle.Solid,
                MinorGridlineStyle = LineStyle.Dot,
                Title = "Time",
                Position = AxisPosition.Bottom,
                AbsoluteMinimum = 0.0,
                Minimum = 0.0,
                Maximum = TimeSpanAxis.ToDouble(SelectedDuration),
                IsZoomEnabled = false
            };

            PlotModel.Axes.Add(timeAxis);
        }

        /// <summary>
        /// Changes the number and scale of the Y-axes on the live graph.
        /// </summary>
        /// <param name="data">Holds the parameter and other relevant information</param>
        /// <param name="add">If the new axis will be added or subtracted from the graph.</param>
        private void ChangePlotAxes(GraphData data, bool add)
        {
            //Adds a new Y-axis if the parameter is changed to 'selected'
            if (add)
            {
                // Adding a parameter creates a left Y-axis keyed by the parameter name, the same
                // key LoadData puts in YAxisKey, so the series binds to it. MinimumRange is five
                // resolution steps, e.g. resolution 0.1 gives a range of at least 0.5 even when
                // the reading is flat. Removing a parameter drops both its axis and its line
                // series.
                OxyColor c = OxyColor.FromRgb(data.Color.R, data.Color.G, data.Color.B);
                LinearAxis newAxis = new LinearAxis()
                {
                    Key = data.Parameter,
                    TextColor = c,
                    AxislineColor = c,
                    MajorGridlineStyle = LineStyle.Solid,
                    MinorGridlineStyle = LineStyle.Dot,
                    Position = AxisPosition.Left,
                    IsZoomEnabled = false,
                    IsPanEnabled = false,
                    MaximumPadding = 0.1,
                    MinimumPadding = 0.1,
                    MinimumMajorStep = data.Resolution,
                    MinimumRange = data.Resolution * 5,
                };
                PlotModel.Axes.Add(newAxis);
            }
            //Removes the Y-axis if the parameter is changed to 'not-selected'
            else
            {
                PlotModel.Axes.Remove(PlotModel.GetAxisOrDefault(data.Parameter, null));
                
                //Remove the Series associated with the Y-axis as well.
                bool removeFlag = false;
                // The loop variable is assigned on every pass, so removal depends on removeFlag
                // and not on whether series was changed.
                LineSeries series = new LineSeries();
                // Every series in the model is created by LoadData as a LineSeries, which this
                // cast relies on.
                foreach (LineSeries s in PlotModel.Series)
                {
                    series = s;
                    if (s.Title.Equals(data.Parameter))
                    {
                        removeFlag = true;
                        break;
                    }
                }
                if (removeFlag)
                {
                    PlotModel.Series.Remove(series);
                }
            }

            //Change the 'tier' of the axes, to allow them to stack on the left side.
            int tier = 0;
            // Tiers are renumbered in collection order: the time axis takes tier 0 at the bottom
            // and the left axes take 1, 2, 3 in the order added, so they stack side by side rather
            // than overlapping.
            foreach (Axis a in PlotModel.Axes)
            {
                a.PositionTier = tier++;
            }
            // Passing true refreshes data as well as layout, so the added or removed axis shows at
            // once.
            PlotModel.InvalidatePlot(true);            
        }

        //Updates the time axis length based on the selected graph duration. 
        private void UpdateTimeAxis()
        {
            //First, check to make sure the axes are set up.
            if (PlotModel != null && PlotModel.Axes.Count() > 0)
            {
                //Set the Maximum value of the time axis
                PlotModel.GetAxisOrDefault("xAxis", null).Maximum = TimeSpanAxis.ToDouble(SelectedDuration);
                // Resetting undoes any panning, so the view returns to 0 through the new duration.
                PlotModel.ResetAllAxes();
                PlotModel.InvalidatePlot(true);
            }
        }

        /// <summary>
        /// Sets up the graph before collecting data.
        /// </summary>
        private void LoadData()
        {
            //Clear any series that were already present from the last reading.
            PlotModel.Series.Clear();

            // One series per parameter with ToGraph set, each titled with the parameter name;
            // UpdateData and ChangePlotAxes find the matching GraphData or series by that title.
            // Existing points are copied in, which after ResetData is an empty list.
            foreach (GraphData d in GraphList)
            {
                if (d.ToGraph)
                {
                    //Translate the graphDataStruct values into OxyColors
                    OxyColor lineColor = OxyColor.FromRgb(d.Color.R, d.Color.G, d.Color.B);

                    LineSeries series = new LineSeries
                    {
                        StrokeThickness = 2,
                        MarkerSize = 3,
                        Color = lineColor,
                        MarkerStroke = lineColor,
                        CanTrackerInterpolatePoints = true,
                        Title = d.Parameter,
                        InterpolationAlgorithm = InterpolationAlgorithms.CanonicalSpline,
                        YAxisKey = d.Parameter
                    };
                    
                    foreach (DataPoint dp in d.Points)
                    {
                        series.Points.Add(dp);
                    }
                    
                    PlotModel.Series.Add(series);
                }
            }
            PlotModel.InvalidatePlot(true);
        }

        /// <summary>
        /// Updates the data that is used for the live graphs. 
        /// </summary>
        private void UpdateData()
        {            
            // Measured from the wall clock, so a late tick still places its point at the real time
            // since start.
            _elapsedTime = DateTime.Now.Subtract(_startTime);

            // A null result means no reading this tick: no point is added and the chart is not
            // panned, though _elapsedTime has already moved on.
            PCA400DerivedValues values = CommandsToInstrument.GetLiveData(Transport);

            if (values != null)
            {
                //Get data from PCA
                updateParameters(values);

                //Update the points used by the live graphs, then replot.
                foreach (LineSeries series in PlotModel.Series)
                {
                    // Looks up the GraphData whose Parameter equals the series title, then adds
                    // the point it makes for the current elapsed time.
                    GraphData d = GraphList.Find(delegate(GraphData gd) { return gd.Parameter.Equals(series.Title); });
                    series.Points.Add(d.MakeDataPoint(_elapsedTime));

                }

                //Shift the graph by the amount of time elapsed since the last data collection occurred.
                //This keeps the length of the time axis constant.
                if (_elapsedTime > SelectedDuration)
                {
                    // Once elapsed time passes the window, the axis is panned left by the screen
                    // distance between the previous and current times. Example with a 30 s window:
                    // ticks at 30 s and 32 s shift the view by 2 s, keeping the visible span at 30
                    // s.
                    Axis timeAxis = PlotModel.GetAxisOrDefault("xAxis", null);

                    double first = timeAxis.Transform(TimeSpanAxis.ToDouble(_lastElapsedTime));
                    double next = timeAxis.Transform(TimeSpanAxis.ToDouble(_elapsedTime));

                    // With AutoScroll off the points are still added, but the view stays where the
                    // user left it.
                    if (AutoScroll)
                        timeAxis.Pan(new ScreenPoint(next, 0), new ScreenPoint(first, 0));
                }

                PlotModel.InvalidatePlot(true);
            }
        }

        /// <summary>
        /// Updates the values of the struct the stores the current reading of one parameter.
        /// </summary>
        private void updateParameters(PCA400DerivedValues values)
        {
            // Kept for the report, and refreshes the formatted value, unit and numeric value of
            // every parameter, plotted or not, from the configured units and NOx factor.
            _values = values;

            foreach (GraphData d in GraphList)
            {
                // Pressure is formatted in the configured pressure units, as the unit string is.
                d.LastValueString = DerivedValuesHelper.FormatDerivedValue(values, d.Parameter, _configVm.PollutionUnits, _configVm.TemperatureUnits,
                    _configVm.NOxFactor, _configVm.PressureUnits);

                d.UnitString = DerivedValuesHelper.GetUnits(d.Parameter, _configVm.TemperatureUnits,
                    _configVm.PollutionUnits, _configVm.PressureUnits);

                float lastValNum;
                // The number is recovered by parsing the formatted text with en-US rules; any text
                // that does not parse gives 0.
                if (!float.TryParse(d.LastValueString, NumberStyles.Float, CultureInfo.GetCultureInfo("en-US"), out lastValNum)) lastValNum = 0;
                d.LastValue = lastValNum;
            }
        }
        #endregion

        #region Streaming Control

        // This event is associated with updateCollectionTimer, and is called at regular intervals
        // based on the selected reading interval, this method is what charts the data.
        private void updateCollectionTimer_Tick(object sender, ElapsedEventArgs e)
        {
            // Saved before UpdateData overwrites _elapsedTime, so the pan distance is exactly one
            // tick's worth of time.
            _lastElapsedTime = _elapsedTime;
            // No polling during a firmware update or without a USB or Bluetooth link, but the
            // report is still checked, with elapsed time frozen at its last value.
            if (!Transport.FirmwareUpdate)
            {
                if(Transport.USBConnected || Transport.BluetoothConnected)
                    UpdateData();
            }
            UpdateReport(false);
        }

        /// <summary>
        /// This starts the streaming of data from the instrument.
        /// </summary>
        private void StreamControl_Start()
        {
            //Update the button's text and color to a stop button in red.
            ToggleButtonText = LocRM.GetString("StopLabel");
            // False marks the stream as running; CanSelect then refuses changes and
            // ParameterSelectionCheck disables every checkbox.
            _startStopFlag = false;

            //Make sure the check boxes are set correctly
            ParameterSelectionCheck();

            ToggleButtonColor = "Red";
            // Reset must come before LoadData so the new series start with no points from the
            // previous run.
            ResetData();
            LoadData();

            // The first tick fires about 2 s after this, so _startTime and the zeroed counters
            // below are in place before any tick reads them.
            _updateCollectionTimer.Start();
            _startTime = DateTime.Now;
            
            // A due time of zero makes the first tick send a report snapshot.
            _reportNextIntervalElapsed = TimeSpan.Zero;
            _elapsedTime = TimeSpan.Zero;

            // A report runs only if a SendParameters message armed it before start.
            if (_isReportSetup)
            {                
                _isReportActive = true;
            }
            EnableExport = false;
            EnableReset = false;
            
            GetInfoFromInstrument();
        }

        /// <summary>
        /// Stops polling and re-enables selection and export. The report is not touched here;
        /// callers follow it with UpdateReport(true) when a running report must end.
        /// </summary>
        private void StreamControl_Stop()
        {
            //Update the button's text and color to a start button in green
            ToggleButtonText = LocRM.GetString("StartLabel");
            _startStopFlag = true;
            //Make sure the check boxes are set correctly
            ParameterSelectionCheck();
            ToggleButtonColor = "Green";

            _updateCollectionTimer.Stop();
            EnableExport = true;
            EnableReset = true;            
        }

        /// <summary>
        /// Refreshes all of the dependant and independent variables and then starts the streaming of data.
        /// </summary>
        private void ToggleStreamTask()
        {
            // True means stopped, so the command starts; otherwise it stops and closes any running
            // report with a final IsDone snapshot.
            if (_startStopFlag)
            {
                StreamControl_Start();
            }
            else
            {
                StreamControl_Stop();
                UpdateReport(true);
            }
        }        

        /// <summary>
        /// Toggles the view of the live data to be an emulation of the device LCD. 
        /// This means that there is a maximum of 4 values that can be simulataneously
        /// viewd, but none of the additional information (such as date/time values) are included.
        /// </summary>
        private void ToggleViewTask()
        {
            // Swaps the two visibility strings and the button label; any value other than
            // "Visible" or "Hidden" leaves everything unchanged.
            if (GraphVisibility.Equals("Visible"))
            {
                GraphVisibility = "Hidden";
                TileVisibility = "Visible";
                ToggleViewLabel = LocRM.GetString("GraphViewLabel");
                _graphTileFlag = true;
            }
            else if (GraphVisibility.Equals("Hidden"))
            {
                GraphVisibility = "Visible";
                TileVisibility = "Hidden";
                ToggleViewLabel = LocRM.GetString("TileViewLabel");
                _graphTileFlag = false;
            }
        }

        // Reset the data on the graphs, but leaves the time axis the same so the x-axis doesn't have to resize for a new plot.
        private void ResetData()
        {
            // Clears the plotted series and every GraphData point list, then undoes panning; the
            // time axis maximum is left at SelectedDuration.
            PlotModel.Series.Clear();
            foreach (GraphData d in GraphList)
            {
                d.Points.Clear();
            }
            PlotModel.ResetAllAxes();
            PlotModel.InvalidatePlot(true);
        }

        #endregion

        /// <summary>
        /// Exports the live graph data into a CSV (comma separated values) file. For use with Microsoft Excel.
        /// </summary>
        private void MakeCSVFile()
        {
            //Create a save file dialog to get the name and location of the file.
            _saveFileDialog.CreateNewDialog("CSV (*.csv)|*.csv");
            
            // Null when the dialog gave no usable file or opening failed; in that case nothing is
            // written.
            Stream fileStream = _saveFileDialog.GetFileStream();

            if(fileStream != null)
            {
                CsvFileWriter csv = new CsvFileWriter(fileStream);

                List<CsvRow> rowList = new List<CsvRow>(); //A list of all the rows that will be put on the file.

                // The first plotted parameter creates the rows (header plus one per point, each
                // starting with its X value); later parameters append their Y values to the row
                // with the same index. Example: A with points (2,5),(4,6) and B with (2,7),(4,8)
                // give rows [Time, A, B], [2, 5, 7], [4, 6, 8].
                bool firstFlag = true;

                //Reads data from the DataPoint list and formats it into a list of rows.
                foreach(GraphData d in GraphList)
                {
                    if (d.ToGraph)
                    {
                        // Reset per parameter so each one writes from the header row downward.
                        int i = 0; //item number
                        if (firstFlag)
                        {
                            rowList.Add(new CsvRow());
                            rowList[i].Add(LocRM.GetString("TimeLabel"));
                        }
                        rowList[i++].Add(d.Parameter);

                        foreach (DataPoint dp in d.Points)
                        {
                            if (firstFlag)
                            {
                                rowList.Add(new CsvRow());
                                rowList[i].Add(dp.X.ToString());
                            }
                            rowList[i++].Add(dp.Y.ToString());
                        }
                        firstFlag = false;
                    }
                }

                //Writes the rows to the file.                    
                foreach (CsvRow row in rowList)
                {
                    csv.WriteRow(row);
                }

                // Close flushes the writer's output to the chosen file before it is disposed.
                csv.Close();
                csv.Dispose();
            }
        }

        /// <summary>
        /// Reads one live value set to decide which parameters may be selected. With the instrument
        /// clock year at 0 the values are not applied and BEFlag stays true. The flag enables EA
        /// and disables and deselects Lambda, Eta, CO/CO2 and QA; when false the reverse applies,
        /// except that EA is also deselected. With commands enabled but no reading, nothing
        /// changes.
        /// </summary>
        protected override void GetInfoFromInstrument()
        {
            if (EnableCommands)
            {
                PCA400DerivedValues values = CommandsToInstrument.GetLiveData(Transport);
                if (values != null)
                {
                    // Defaults to true, so an instrument with an unset clock is handled as if the
                    // EA mode were on.
                    bool BEFlag = true; //Used for EA disabling
                    //Make sure the instrument clock is set first
                    if (values.Timestamp.Data.RtcYear != 0)
                    {

                        updateParameters(values);
                        BEFlag = values.JalnolixEquations;
                    }

                    foreach( GraphData d in GraphList)
                    {
                        switch(d.Parameter)
                        {
                            //Special disabling for the EA parameter
                            case "EA":
                                if (BEFlag)
                                {
                                    d.GlobalEnable = true;
                                }
                                else
                                {
                                    d.GlobalEnable = false;
                                    d.ToGraph = false;
                                    d.ToReport = false;
                                }
                                break;
                            //The others are disabled when the EA parameter is enabled.
                            case "Lambda":
                            case "Eta":
                            case "CO/CO2":
                            case "QA":
                                if (BEFlag)
                                {
                                    d.GlobalEnable = false;
                                    d.ToGraph = false;
                                    d.ToReport = false;
                                }
                                else
                                {
                                    d.GlobalEnable = true;
                                }
                                break;
                            default:
                                d.GlobalEnable = true;
                                break;
                        }
                    }
                    // Re-applies checkbox enabling after the GlobalEnable changes above.
                    ParameterSelectionCheck();

                    return;
                }
            }
            else
            {
                // With commands unavailable, the displayed readings are blanked instead of keeping
                // stale values.
                foreach( GraphData d in GraphList)
                {
                    d.LastValueString = "";
                }
            }
        }


        /// <summary>
        /// Returns whether a checkbox change may go ahead, and updates the count when it does. Only
        /// allowed while stopped. Selecting succeeds below 4, e.g. count 3 becomes 4 but count 4 is
        /// refused; deselecting succeeds only above 1, so at least one parameter stays selected.
        /// </summary>
        public bool CanSelect(bool value)
        {
            if (_startStopFlag)
            {
                if (value)
                {
                    if (_selectedCount < 4)
                    {
                        _selectedCount++;
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    if (!value && _selectedCount > 1)
                    {
                        _selectedCount--;
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Assigns a color to the graph depending on if the parameter is being charted.
        /// </summary>
        /// <param name="value">If the parameter is being charted</param>
        /// <param name="item">The parameter to color</param>
        public void AssignColor(bool value, GraphData item)
        {
            // Selecting takes a colour from the pool and deselecting returns it and shows black;
            // the Y-axis is then added or removed to match.
            if (value)
            {
                item.Color = _colorPool.Pop();
            }
            else
            {
                _colorPool.Push(item.Color);
                item.Color = Colors.Black;
            }
            ChangePlotAxes(item, value);
        }

        /// <summary>
        /// This method is used to fire off the event triggers in the XAML.
        /// </summary>
        public void ParameterSelectionCheck()
        {
            // While stopped with commands enabled: at four selections only checked rows stay
            // enabled so no fifth can be added; below four each row follows its GlobalEnable.
            // While streaming or without commands, every row is disabled.
            if (EnableCommands && _startStopFlag)
            {
                if (_selectedCount >= 4)
                {
                    foreach (GraphData c in GraphList)
                    {
                        if(!c.ToGraph)
                        {
                            c.GraphEnabled = false;
                        }
                        else
                        {
                            c.GraphEnabled = true;
                        }
                    }
                }
                else
                {
                    foreach (GraphData c in GraphList)
                    {
                        c.GraphEnabled = c.GlobalEnable;
                    }
                }
            }
            else
            {
                foreach (GraphData c in GraphList)
                {
                    c.GraphEnabled = false;
                }
            }
        }

        /// <summary>
        /// Re-reads every localised label; the toggle labels are chosen from the current flags so a
        /// language change keeps the state they describe.
        /// </summary>
        protected override void SetLanguageStrings()
        {
            // PlotModel is only assigned in the constructor, so it may not exist yet when this
            // runs.
            if (PlotModel != null)
            {
                PlotModel.Title = LocRM.GetString("GraphTitle");
            }
            ToGraphLabel = LocRM.GetString("ToGraphColumnLabel");
            ParameterColumnLabel = LocRM.GetString("ParameterColumnLabel");
            ReadingColumnLabel = LocRM.GetString("ReadingColumnLabel");
            UnitsColumnLabel = LocRM.GetString("UnitsColumnLabel");
            SelectionInstructionLabel = LocRM.GetString("SelectionInstruction");
            GraphInstructionLabel = LocRM.GetString("GraphInstruction");
            ToggleScrollingLabel = LocRM.GetString("ToggleScrollingLabel");
            ExportDataLabel = LocRM.GetString("ExportDataLabel");
            TimeRangeLabel = LocRM.GetString("TimeRangeLabel");
            
            // Skipped until the constructor has set both toggle labels for the first time.
            if (ToggleButtonText != null && ToggleViewLabel != null)
            {
                ToggleButtonText = _startStopFlag ? LocRM.GetString("StartLabel") : LocRM.GetString("StopLabel");
                ToggleViewLabel = _graphTileFlag ? LocRM.GetString("GraphViewLabel") : LocRM.GetString("TileViewLabel");
            }
            
        }

        /// <summary>
        /// Any transport change during a firmware update, or with neither USB nor Bluetooth
        /// connected, stops streaming, ends a running report and disables the checkboxes. Since
        /// this runs on every property change in that state, the stop path must be harmless to
        /// repeat.
        /// </summary>
        protected override void Transport_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.Transport_PropertyChanged(sender, e);
            if(Transport.FirmwareUpdate || (!Transport.USBConnected && !Transport.BluetoothConnected))
            {
                StreamControl_Stop();
                UpdateReport(true);
                ParameterSelectionCheck();
            }
        }

        #region Public Properties

        /// <summary>
        /// Visibility is held as the strings "Visible" and "Hidden", which ToggleViewTask compares
        /// by value.
        /// </summary>
        public string GraphVisibility { get { return m_sGraphVisibility; } set { Set(ref m_sGraphVisibility, value); } }
        private string m_sGraphVisibility = "Visible";
        public string TileVisibility { get { return m_sTileVisibility; } set { Set(ref m_sTileVisibility, value); } }
        private string m_sTileVisibility = "Hidden";
        

        public string ToggleButtonText { get { return m_sToggleButtonText; } set { Set(ref m_sToggleButtonText, value); } }
        private string m_sToggleButtonText;
        public string ToGraphLabel { get { return m_sToGraphLabel; } set { Set(ref m_sToGraphLabel, value); } }
        private string m_sToGraphLabel;
        public string ParameterColumnLabel { get { return m_sParameterColumnLabel; } set { Set(ref m_sParameterColumnLabel, value); } }
        private string m_sParameterColumnLabel;
        public string ReadingColumnLabel { get { return m_sReadingColumnLabel; } set { Set(ref m_sReadingColumnLabel, value); } }
        private string m_sReadingColumnLabel;
        public string UnitsColumnLabel { get { return m_sUnitsColumnLabel; } set { Set(ref m_sUnitsColumnLabel, value); } }
        private string m_sUnitsColumnLabel;
        public string SelectionInstructionLabel { get { return m_sSelectionInstructionLabel; } set { Set(ref m_sSelectionInstructionLabel, value); } }
        private string m_sSelectionInstructionLabel;
        public string GraphInstructionLabel { get { return m_sGraphInstructionLabel; } set { Set(ref m_sGraphInstructionLabel, value); } }
        private string m_sGraphInstructionLabel;
        public string ToggleScrollingLabel { get { return m_sToggleScrollingLabel; } set { Set(ref m_sToggleScrollingLabel, value); } }
        private string m_sToggleScrollingLabel;
        public string ExportDataLabel { get { return m_sExportDataLabel; } set { Set(ref m_sExportDataLabel, value); } }
        private string m_sExportDataLabel;
        public string ToggleViewLabel { get { return m_sToggleViewLabel; } set { Set(ref m_sToggleViewLabel, value); } }
        private string m_sToggleViewLabel;
        public string TimeRangeLabel { get { return m_sTimeRangeLabel; } set { Set(ref m_sTimeRangeLabel, value); } }
        private string m_sTimeRangeLabel;


        /// <summary>
        /// No copy is made: this is the shared collection's list, so changes here are seen by every
        /// other holder of it.
        /// </summary>
        public List<GraphData> GraphList {
            get
            {
                return _gd.GraphList;
            }
        }

        private PlotModel m_plotModel;
        public PlotModel PlotModel { get { return m_plotModel; } set { Set(ref m_plotModel, value); } }

        public List<TimeSpan> DurationChoices { get; set; }
        private TimeSpan m_selectedDuration;
        /// <summary>
        /// Changing the duration also rescales the time axis right away.
        /// </summary>
        public TimeSpan SelectedDuration { get { return m_selectedDuration; } set { Set(ref m_selectedDuration, value); UpdateTimeAxis(); } }

        private string m_sToggleButtonColor;
        public string ToggleButtonColor { get { return m_sToggleButtonColor; } set { Set(ref m_sToggleButtonColor, value); } }

        private bool m_bEnableExport;
        public bool EnableExport { get { return m_bEnableExport; } set { Set(ref m_bEnableExport, value); } }
        private bool m_bEnableReset;
        public bool EnableReset { get { return m_bEnableReset; } set { Set(ref m_bEnableReset, value); } }
        private bool m_bAutoScroll;
        public bool AutoScroll { get { return m_bAutoScroll; } set { Set(ref m_bAutoScroll, value); } }

        public ICommand ToggleStreaming { get; protected set; }
        public ICommand ToggleView { get; protected set; }
        public ICommand SaveData { get; protected set; }
        

        #endregion
    }

    /// <summary>
    /// Creates the save dialog once and reuses it, so the filter from the first call stays in place
    /// and later filter arguments are ignored.
    /// </summary>
    public class SaveFileDialogFactory : IFileDialogFactory
    {
        private SaveFileDialog m_saveFile;

        public void CreateNewDialog(string filter)
        {
            if (m_saveFile == null)
            {
                m_saveFile = new SaveFileDialog();
                m_saveFile.CreatePrompt = true;
                m_saveFile.OverwritePrompt = true;
                m_saveFile.ValidateNames = true;
                m_saveFile.Filter = filter;
            }
            else
            {
                // Clears the previous name so the reused dialog does not offer the last export's
                // file.
                m_saveFile.FileName = null;
            }
            // The dialog result is ignored; GetFileStream decides from the file name left in the
            // dialog.
            m_saveFile.ShowDialog();
        }

        /// <summary>
        /// Opens the chosen file. InvalidOperationException and IOException are shown in a message
        /// box and give null, which callers treat as no file.
        /// </summary>
        public Stream GetFileStream()
        {
            Stream openStream = null;
            try
            {
                openStream = m_saveFile.OpenFile();
            }
            catch (InvalidOperationException e)
            {
                MessageBox.Show(e.Message);
                // Clears the name after an invalid-operation failure so it is not reused.
                m_saveFile.FileName = null;
                
            }
            catch (IOException e)
            {
                MessageBox.Show(e.Message);
            }

            return openStream;
        }

        /// <summary>
        /// Returns the dialog's current name, which may be null after a cancel or failure.
        /// </summary>
        public string GetFilePath()
        {
            return m_saveFile.FileName;
        }
    }

    /// <summary>
    /// Shows error messages; CreateCancelError returns true only when the user answers Yes.
    /// </summary>
    public class ErrorDialogFactory : IErrorDialogFactory
    {
        public void CreateNewError(string err, string header)
        {
            MessageBox.Show(err, header, MessageBoxButton.OK, MessageBoxImage.Error);
        }

        public bool CreateCancelError(string err, string header)
        {
            if (System.Windows.MessageBox.Show(err, header, MessageBoxButton.YesNo, MessageBoxImage.Error) == MessageBoxResult.Yes)
            {
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Unlike the save factory, builds a fresh open dialog on every call, requiring an existing
    /// file and path.
    /// </summary>
    public class OpenFileDialogFactory : IFileDialogFactory
    {
        private OpenFileDialog m_readFile;

        public void CreateNewDialog(string filFilter)
        {
            m_readFile = new OpenFileDialog();
            m_readFile.CheckFileExists = true;
            m_readFile.CheckPathExists = true;
            m_readFile.ValidateNames = true;
            m_readFile.Filter = filFilter;
            m_readFile.FileName = null;
            
            m_readFile.ShowDialog();
        }

        /// <summary>
        /// Same error handling as the save factory: failures are shown in a message box and give
        /// null.
        /// </summary>
        public Stream GetFileStream()
        {
            Stream openStream = null;
            try
            {
                openStream = m_readFile.OpenFile();
            }
            catch (InvalidOperationException e)
            {
                System.Windows.MessageBox.Show(e.Message);
                m_readFile.FileName = null;
            }
            catch (IOException e)
            {
                System.Windows.MessageBox.Show(e.Message);
            }

            return openStream;
        }

        public string GetFilePath()
        {
            return m_readFile.FileName;
        }
    }

    /// <summary>
    /// Yes/No warning prompt; returns true only when the user answers Yes.
    /// </summary>
    public class SureDialogFactory : ISureDialogFactory
    {
        public bool CreateSureDialog(string msg, string header)
        {
            if (System.Windows.MessageBox.Show(msg, header, MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes)
            {
                return true;
            }
            return false;
        }
    }
}
