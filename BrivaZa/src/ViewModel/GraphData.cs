/*
 * Holds one measured parameter's plotting and reporting state: its latest value, its list of
 * time-stamped points with the Y range they span, its colour, and whether it is chosen for the
 * graph or the report. This class does not decide selection changes itself. The ToGraph and
 * ToReport setters ask the injected DataStreamingViewModel or ReportGenerationViewModel whether
 * the change is allowed, then tell that view model to check the selections again. Until those view
 * models are assigned, both setters ignore writes. MakeDataPoint turns LastValue into a new point
 * and widens Minimum and Maximum to cover it.
 */
using GalaSoft.MvvmLight;
using OxyPlot;
using OxyPlot.Axes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;

namespace BrivaZa.ViewModel
{
    public class GraphData : ObservableObject
    {
        private bool m_bToGraph;
        private bool m_bToReport;
        private string m_sParameter;
        private double m_lastValue;
        private string m_sLastValueString;
        private string m_sUnitString;
        private List<DataPoint> m_points;
        private Color m_color;
        private bool m_bReportEnabled;
        private bool m_bGraphEnabled;
        private bool m_bGlobalEnable;
        private bool m_bRefdO2;
        private int m_nMinimum;
        private int m_nMaximum;
        private int m_nAbsoluteMinimum;
        private int m_nAbsoluteMaximum;
        private double _resolution;

        /// <summary>
        /// Both are assigned after construction (GraphDataCollection does this for every entry);
        /// while null, ToGraph and ToReport ignore all writes.
        /// </summary>
        public DataStreamingViewModel GraphVm { get; set; }
        public ReportGenerationViewModel ReportVm { get; set; }

        public bool ToGraph
        {
            get { return m_bToGraph; }
            set
            {
                if (null == GraphVm) return;   //Guard case for unit testing
                if (m_bToGraph == value) return;
                // A refused request leaves the flag unchanged, but ParameterSelectionCheck below
                // still runs, so the streaming view model is notified after every attempted
                // change, accepted or not.
                if(GraphVm.CanSelect(value))
                {
                    Set(ref m_bToGraph, value);
                    GraphVm.AssignColor(value, this);    
                }
                GraphVm.ParameterSelectionCheck();
            }
        }
        public bool ToReport
        {
            get { return m_bToReport; }
            set
            {
                if (null == ReportVm) return;   //Guard against unit testing
                if (m_bToReport == value) return;
                if(ReportVm.CanSelect(this, value))
                {
                    Set(ref m_bToReport, value);
                }
                ReportVm.ParameterSelectionCheck(true);
            }
        }
        public string Parameter { get { return m_sParameter; } set { Set(ref m_sParameter, value); } }
        public double LastValue { get { return m_lastValue; } set { Set(ref m_lastValue, value); } }
        public string LastValueString { get { return m_sLastValueString; } set { Set(ref m_sLastValueString, value); } }
        public string UnitString { get { return m_sUnitString; } set { Set(ref m_sUnitString, value); } }
        public List<DataPoint> Points { get { return m_points; } set { Set(ref m_points, value); } }
        public string ColorString { get { return m_color.ToString(); } }
        public Color Color { get { return m_color; } set { Set(ref m_color, value); RaisePropertyChanged("ColorString"); } }
        /// <summary>
        /// Effective only when both this flag and GlobalEnable are true; the raw flag is kept, so
        /// turning GlobalEnable back on restores the earlier per-kind setting.
        /// </summary>
        public bool ReportEnabled { get { return m_bReportEnabled && m_bGlobalEnable; } set { Set(ref m_bReportEnabled, value); } }
        public bool GraphEnabled { get { return m_bGraphEnabled && m_bGlobalEnable; } set { Set(ref m_bGraphEnabled, value); } }
        public bool GlobalEnable
        {
            get { return m_bGlobalEnable; }
            set
            {
                Set(ref m_bGlobalEnable, value);
                //This order is imporatant.
                RaisePropertyChanged("GraphEnabled");
                RaisePropertyChanged("ReportEnabled");
                // Disabling clears both selections through their setters rather than the fields,
                // so the change still passes through the view models' CanSelect and selection
                // checks.
                if (!value)
                {
                    ToGraph = false;
                    ToReport = false;
                }
            }
        }
        //Indicates that the gas value should be reference by the DIluent O2 value
        //as well as by the diluent fraction.
        public bool RefdO2 { get { return m_bRefdO2; } set { Set(ref m_bRefdO2, value); } }
        public int Minimum { get { return m_nMinimum; } set { Set(ref m_nMinimum, value); } }
        public int Maximum { get { return m_nMaximum; } set { Set(ref m_nMaximum, value); } }
        public int AbsoluteMinimum { get { return m_nAbsoluteMinimum; } set { Set(ref m_nAbsoluteMinimum, value); } }
        public int AbsoluteMaximum { get { return m_nAbsoluteMaximum; } set { Set(ref m_nAbsoluteMaximum, value); } }
        public double Resolution { get { return _resolution; } set { Set(ref _resolution, value); } }

        public GraphData(string name, int min, int max, bool refO2, double resolution = 1.0)
        {
            // Both per-kind flags start true but GlobalEnable starts false, so the entry is
            // disabled for graph and report until GlobalEnable is turned on.
            GraphEnabled = true;
            ReportEnabled = true;
            GlobalEnable = false;
            Color = Colors.Black;
            Points = new List<DataPoint>();
            Parameter = name;
            Minimum = min;
            Maximum = max;
            // The absolute bounds keep the constructor range, while Minimum and Maximum are
            // overwritten by the first data point.
            AbsoluteMinimum = min;
            AbsoluteMaximum = max;
            LastValue = 0;
            Resolution = resolution;
            RefdO2 = refO2;
        }

        public DataPoint MakeDataPoint(TimeSpan elapsed)
        {
            DataPoint dp = new DataPoint(TimeSpanAxis.ToDouble(elapsed), LastValue);
            int roundedHighYValue = (int)Math.Ceiling(dp.Y);
            int roundedLowYValue = (int)Math.Floor(dp.Y);
            // The first point replaces the constructor range entirely; e.g. LastValue 3.2 gives
            // Minimum 3 and Maximum 4. A later 5.7 only raises Maximum to 6, and a later -0.5 only
            // lowers Minimum to -1.
            if (0 == Points.Count)
            {
                Minimum = roundedLowYValue;
                Maximum = roundedHighYValue;
            }
            else
            {
                if (roundedHighYValue > Maximum)
                {
                    Maximum = roundedHighYValue;
                }
                if (roundedLowYValue < Minimum)
                {
                    Minimum = roundedLowYValue;
                }
            }
            // The point is appended after the range check, so Count is still 0 during the first
            // call; adding to the list raises no property change for Points.
            Points.Add(dp);
            return dp;
        }
    }
}
