// Stand-in for the few members of Syncfusion's Windows Forms chart that SKurve calls; that package
// is not served here. It reads each series' model and hands the drawing on to ZedGraph.
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using ZedGraph;

namespace Syncfusion.Windows.Forms.Tools { }

namespace Syncfusion.Windows.Forms.Chart
{
    /// <summary>
    /// The type argument is ignored in this stub and every series is drawn as a plain line, unlike
    /// Syncfusion, whose constructor stores it as the series type.
    /// </summary>
    public interface IChartSeriesModel
    {
        int Count { get; }
        bool GetEmpty(int xIndex);
        double GetX(int xIndex);
        double[] GetY(int xIndex);
        event ListChangedEventHandler Changed;
    }

    public enum ChartSeriesType { Line }

    public class ChartSeries
    {
        private IChartSeriesModel m_model;
        internal ChartControl Chart;

        public ChartSeries(string name, ChartSeriesType type)
        {
            Name = name;
        }

        public string Name { get; set; }

        public IChartSeriesModel SeriesModel
        {
            get { return m_model; }
            set
            {
                if (m_model != null) m_model.Changed -= OnModelChanged;
                m_model = value;
                if (m_model != null) m_model.Changed += OnModelChanged;
                OnModelChanged(this, null);
            }
        }

        private void OnModelChanged(object sender, ListChangedEventArgs e)
        {
            if (Chart != null) Chart.Redraw();
        }
    }

    public class ChartSeriesCollection : List<ChartSeries>
    {
        private readonly ChartControl m_chart;

        internal ChartSeriesCollection(ChartControl chart)
        {
            m_chart = chart;
        }

        public new void Add(ChartSeries series)
        {
            base.Add(series);
            series.Chart = m_chart;
            m_chart.Redraw();
        }
    }

    public class ChartControl : ZedGraphControl
    {
        public ChartControl()
        {
            Series = new ChartSeriesCollection(this);
            GraphPane.Title.IsVisible = false;
            GraphPane.XAxis.Title.IsVisible = false;
            GraphPane.YAxis.Title.IsVisible = false;
        }

        public ChartSeriesCollection Series { get; private set; }

        // Re-reads every point of every series, skipping the empty ones, and rescales the axes.
        internal void Redraw()
        {
            GraphPane.CurveList.Clear();
            foreach (ChartSeries series in Series)
            {
                PointPairList points = new PointPairList();
                IChartSeriesModel model = series.SeriesModel;
                for (int i = 0; model != null && i < model.Count; i++)
                {
                    if (!model.GetEmpty(i))
                        points.Add(model.GetX(i), model.GetY(i)[0]);
                }
                GraphPane.AddCurve(series.Name, points, Color.Blue, SymbolType.None);
            }
            AxisChange();
            Invalidate();
        }
    }
}
