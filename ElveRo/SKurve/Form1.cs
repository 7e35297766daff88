/*
 * Runs a Windows Forms window that reads motion parameters from numeric inputs and passes them to
 * App.Compute, collecting one Results entry for each point the callback reports. Compute writes
 * back the values it actually used, and the handler copies them into the inputs. It then hands the
 * same result list to three chart models, each of which maps Results fields to one chart's axes,
 * and decodes the returned status into a list. Save and Load go through Parameters and remember
 * the last file name. Each model holds a reference to the list and raises a Reset change, so the
 * chart re-reads every point.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using Syncfusion.Windows.Forms.Chart;
using Syncfusion.Windows.Forms.Tools;
using Syncfusion.Windows.Forms;
using System.Collections.Generic;
using ElveRo.SKurveDll;

namespace ElveRo.SKurve
{
	// ========================================= //
	// MAIN - STARTUP

	static class Program
	{
		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main()
		{
			// Visual styles and the text rendering default must be set before the first window is
			// created, which is why Run comes last.
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			Application.Run(new Form1());
		}
    }

	/// <summary>
	/// Main window: the parameters of App.Compute, its three curves and its status.
	/// </summary>
	public partial class Form1 : Form
	{
		/// <summary>
		/// Each of the three models is bound to one chart in the constructor and receives every new
		/// result list from buttonCompute_Click.
		/// </summary>
		internal TimeValueDataModel m_timeValueModel = new TimeValueDataModel();
		internal StepValueDataModel m_stepValueModel = new StepValueDataModel();
		internal TimeStepDataModel m_timeStepModel = new TimeStepDataModel();
		private StatusInfo m_statusInfo = new StatusInfo();
		/// <summary>
		/// The name of the last file saved or loaded is passed to Parameters.Save and
		/// Parameters.Load, and is replaced only when they report a non-empty FileName.
		/// </summary>
		private string m_fileName = string.Empty;

		public Form1()
		{
			InitializeComponent();
			// Each chart gets one line series backed by its own model, so the charts read points
			// from the models rather than holding copies.
			AddSeries(chartTimeValue, "velocity [steps/s] over time [s]", m_timeValueModel);
			AddSeries(chartStepValue, "velocity [steps/s] over step", m_stepValueModel);
			AddSeries(chartTimeStep, "step over time [s]", m_timeStepModel);
		}

		/// <summary>
		/// Setting SeriesModel makes the chart ask the model for Count, GetX, GetY and GetEmpty
		/// whenever it draws, and subscribe to the model's Changed event.
		/// </summary>
		private static void AddSeries(ChartControl chart, string name, IChartSeriesModel model)
		{
			ChartSeries series = new ChartSeries(name, ChartSeriesType.Line);
			series.SeriesModel = model;
			chart.Series.Add(series);
		}

		private void buttonCompute_Click(object sender, EventArgs e)
		{
			// Converting decimal to an integral type truncates the fraction, so 12.7 becomes 12,
			// and it throws OverflowException if the value is outside the target type's range.
			UInt16 acceleration = (UInt16)numAcceleration.Value;
			UInt16 deceleration = (UInt16)numDeceleration.Value;
			byte jerkAcc = (byte)numJerk_acc.Value;
			byte jerkDec = (byte)numJerk_dec.Value;
			// Steps is passed by ref below, but its returned value is not copied back into
			// numSteps.
			UInt32 steps = (UInt32)numSteps.Value;
			List<Results> results = new List<Results>();
			IApp app = new App();
			// The callback appends one Results(step, x, y) for each call and always returns true.
			// stepStatus is not used, so the charts show every reported point in the order Compute
			// reports them.
			UInt16 status = app.Compute((UInt16)numVmax.Value, (UInt16)numVmin.Value, ref acceleration, ref deceleration,
				ref jerkAcc, ref jerkDec, ref steps,
				delegate(uint step, uint x, uint y, UInt16 stepStatus) { results.Add(new Results(step, x, y)); return true; });

			// Compute clamps these to their ranges and hands the values used back.
			numAcceleration.Value = acceleration;
			// The NumericUpDown Value setter throws ArgumentOutOfRangeException if the returned
			// value lies outside the control's Minimum to Maximum range.
			numDeceleration.Value = deceleration;
			numJerk_acc.Value = jerkAcc;
			numJerk_dec.Value = jerkDec;
			// All three models receive the same list instance, and each call fires that model's
			// Reset notification so its chart redraws from the new data.
			m_timeValueModel.RaiseDataChanged(results);
			m_stepValueModel.RaiseDataChanged(results);
			m_timeStepModel.RaiseDataChanged(results);

			// IsError picks red; any other status, including one that only carries notes, shows in
			// dark orange.
			listStatus.ForeColor = m_statusInfo.IsError(status) ? System.Drawing.Color.Red : System.Drawing.Color.DarkOrange;
			listStatus.Items.Clear();
			// Clearing first keeps the status of earlier runs out of the list.
			listStatus.Items.AddRange(m_statusInfo.Decode(status));
		}

		private void buttonSave_Click(object sender, EventArgs e)
		{
			Parameters P = new Parameters((ushort)numAcceleration.Value, (ushort)numDeceleration.Value, (byte)numJerk_acc.Value,
				(byte)numJerk_dec.Value, (uint)numSteps.Value, (ushort)numVmax.Value, (ushort)numVmin.Value);
			// After Save, the stored name is updated only if P.FileName is not empty.
			Parameters.Save(m_fileName, P);
			if (P.FileName != string.Empty)
				m_fileName = P.FileName;
		}

		private void buttonLoad_Click(object sender, EventArgs e)
		{
			// A cancelled dialog or a failed load gives an empty FileName and leaves the inputs as they are.
			Parameters P = Parameters.Load(m_fileName);
			if (P.FileName == string.Empty)
				return;
			// The file name is stored before the inputs are set. If a setter throws because a
			// loaded value is out of range, the name is already remembered but the later inputs
			// keep their old values.
			m_fileName = P.FileName;
			numAcceleration.Value = P.Acceleration;
			numDeceleration.Value = P.Deceleration;
			numJerk_acc.Value = P.Jerk_acc;
			numJerk_dec.Value = P.Jerk_dec;
			numSteps.Value = P.Steps;
			numVmax.Value = P.Vmax;
			numVmin.Value = P.Vmin;
		}
	}


    /// <summary>
    /// Chart model for velocity over time: it divides x by 1,000,000 for the X axis and y by
    /// 100,000 for the Y axis.
    /// </summary>
    public class TimeValueDataModel : IChartSeriesModel
    {
        #region private fields

        /// <summary>
        /// This is the invocation list behind Changed; it stays null until the chart subscribes.
        /// </summary>
        private System.ComponentModel.ListChangedEventHandler mOnChanged;

        /// <summary>
        /// Chart data 
        /// </summary>
        private List<Results> m_resultData;

        #endregion

        #region Event

        /// <summary>
        ///Event declaration
        /// </summary>
        public event System.ComponentModel.ListChangedEventHandler Changed
        {
            // The add accessor uses a lock-free retry: it combines onto a snapshot and swaps the
            // result in only if the field still holds that snapshot. Otherwise it loops with the
            // newer value, so a handler added at the same time from another thread is not lost.
            add
            {
                System.ComponentModel.ListChangedEventHandler handler1;
                System.ComponentModel.ListChangedEventHandler handler2 = this.mOnChanged;
                do
                {
                    handler1 = handler2;
                    System.ComponentModel.ListChangedEventHandler handler3 = (System.ComponentModel.ListChangedEventHandler)System.Delegate.Combine(handler1, value);
                    handler2 = System.Threading.Interlocked.CompareExchange<System.ComponentModel.ListChangedEventHandler>(ref this.mOnChanged, handler3, handler1);
                }
                while ((handler2 != handler1));
            }
            // The remove accessor uses the same compare-and-retry loop as add, but with
            // Delegate.Remove instead of Combine.
            remove
            {
                System.ComponentModel.ListChangedEventHandler handler1;
                System.ComponentModel.ListChangedEventHandler handler2 = this.mOnChanged;
                do
                {
                    handler1 = handler2;
                    System.ComponentModel.ListChangedEventHandler handler3 = (System.ComponentModel.ListChangedEventHandler)System.Delegate.Remove(handler1, value);
                    handler2 = System.Threading.Interlocked.CompareExchange<System.ComponentModel.ListChangedEventHandler>(ref this.mOnChanged, handler3, handler1);
                }
                while ((handler2 != handler1));
            }
        } 
        #endregion



        #region IChartSeriesModel Members

        /// <summary>
        /// Number of data points
        /// </summary>
        public int Count
        {
            get
            {
                // Before the first RaiseDataChanged there is no list, so the chart sees zero
                // points instead of a null reference.
                if (this.m_resultData == null)
                    return 0;

                return this.m_resultData.Count;
            }
        }

        /// <summary>
        /// Set true when no data value exists at corresponding x-value
        /// </summary>
        /// <param name="xIndex">x data point index</param>
        /// <returns>true/false</returns>
        public bool GetEmpty(int xIndex)
        {
            // Every index is reported as holding a value, so the line has no gaps.
            return false;
        }

        /// <summary>
        /// X-axis data value
        /// </summary>
        /// <param name="xIndex">x data point index</param>
        /// <returns>x-value</returns>
        public double GetX(int xIndex)
        {
            // For example, x = 2,500,000 plots at 2.5 on the X axis.
            return this.m_resultData[xIndex].x/1000000.0;
        }

        /// <summary>
        /// Y-axis data value
        /// </summary>
        /// <param name="xIndex">x data point index</param>
        /// <returns>y-values</returns>
        public double[] GetY(int xIndex)
        {
            double[] data = new double[1];
            // The chart expects an array of y-values per point; this series has one. For example,
            // y = 150,000,000 plots at 1,500.
            data[0] = this.m_resultData[xIndex].y/100000.0;
            return data;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Raises ListChanged Event for re-binding the new data
        /// </summary>
        public void RaiseDataChanged(List<Results> newData)
        {
            // The model keeps a reference to the caller's list rather than a copy, so later
            // changes to that list show on the next redraw.
            m_resultData = newData;

            if (this.mOnChanged != null)
            {
                // Reset with index -1 tells the chart that the whole data set changed, so it
                // re-reads Count and every point.
                this.mOnChanged(this, new System.ComponentModel.ListChangedEventArgs(System.ComponentModel.ListChangedType.Reset, -1));
            }
        } 
        #endregion
    }

    /// <summary>
    /// This chart model follows the same pattern as TimeValueDataModel, but it plots y divided by
    /// 100,000 against the unscaled step number.
    /// </summary>
    public class StepValueDataModel : IChartSeriesModel
    {
        #region private fields

        private System.ComponentModel.ListChangedEventHandler mOnChanged;

        /// <summary>
        /// Chart data 
        /// </summary>
        private List<Results> m_resultData;

        #endregion

        #region Event

        /// <summary>
        ///Event declaration
        /// </summary>
        public event System.ComponentModel.ListChangedEventHandler Changed
        {
            // This is the same compare-and-swap subscription loop as in TimeValueDataModel.
            add
            {
                System.ComponentModel.ListChangedEventHandler handler1;
                System.ComponentModel.ListChangedEventHandler handler2 = this.mOnChanged;
                do
                {
                    handler1 = handler2;
                    System.ComponentModel.ListChangedEventHandler handler3 = (System.ComponentModel.ListChangedEventHandler)System.Delegate.Combine(handler1, value);
                    handler2 = System.Threading.Interlocked.CompareExchange<System.ComponentModel.ListChangedEventHandler>(ref this.mOnChanged, handler3, handler1);
                }
                while ((handler2 != handler1));
            }
            // Handlers are removed with the same retry-until-unchanged loop used by add.
            remove
            {
                System.ComponentModel.ListChangedEventHandler handler1;
                System.ComponentModel.ListChangedEventHandler handler2 = this.mOnChanged;
                do
                {
                    handler1 = handler2;
                    System.ComponentModel.ListChangedEventHandler handler3 = (System.ComponentModel.ListChangedEventHandler)System.Delegate.Remove(handler1, value);
                    handler2 = System.Threading.Interlocked.CompareExchange<System.ComponentModel.ListChangedEventHandler>(ref this.mOnChanged, handler3, handler1);
                }
                while ((handler2 != handler1));
            }
        } 
        #endregion



        #region IChartSeriesModel Members

        /// <summary>
        /// Number of data points
        /// </summary>
        public int Count
        {
            get
            {
                // With no data yet, the chart gets zero points.
                if (this.m_resultData == null)
                    return 0;

                return this.m_resultData.Count;
            }
        }

        /// <summary>
        /// Set true when no data value exists at corresponding x-value
        /// </summary>
        /// <param name="xIndex">x data point index</param>
        /// <returns>true/false</returns>
        public bool GetEmpty(int xIndex)
        {
            return false;
        }

        /// <summary>
        /// X-axis data value
        /// </summary>
        /// <param name="xIndex">x data point index</param>
        /// <returns>x-value</returns>
        public double GetX(int xIndex)
        {
            // The step number is used on the X axis without scaling, so step 42 plots at 42.
            return this.m_resultData[xIndex].step;
        }

        /// <summary>
        /// Y-axis data value
        /// </summary>
        /// <param name="xIndex">x data point index</param>
        /// <returns>y-values</returns>
        public double[] GetY(int xIndex)
        {
            double[] data = new double[1];
            // For example, y = 50,000 plots at 0.5.
            data[0] = this.m_resultData[xIndex].y / 100000.0;
            return data;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Raises ListChanged Event for re-binding the new data
        /// </summary>
        public void RaiseDataChanged(List<Results> newData)
        {
            // This stores the shared list by reference and then notifies the chart with a full
            // Reset.
            m_resultData = newData;

            if (this.mOnChanged != null)
            {
                this.mOnChanged(this, new System.ComponentModel.ListChangedEventArgs(System.ComponentModel.ListChangedType.Reset, -1));
            }
        }
        #endregion
    }

    /// <summary>
    /// This chart model shows step over time: x divided by 1,000,000 on the X axis and the raw step
    /// number on the Y axis. Its subscription and Reset logic match the other two models.
    /// </summary>
    public class TimeStepDataModel : IChartSeriesModel
    {
        #region private fields

        private System.ComponentModel.ListChangedEventHandler mOnChanged;

        /// <summary>
        /// Chart data 
        /// </summary>
        private List<Results> m_resultData;

        #endregion

        #region Event

        /// <summary>
        ///Event declaration
        /// </summary>
        public event System.ComponentModel.ListChangedEventHandler Changed
        {
            // This is the same lock-free add loop as the other models, which retries whenever the
            // field changed between the read and the swap.
            add
            {
                System.ComponentModel.ListChangedEventHandler handler1;
                System.ComponentModel.ListChangedEventHandler handler2 = this.mOnChanged;
                do
                {
                    handler1 = handler2;
                    System.ComponentModel.ListChangedEventHandler handler3 = (System.ComponentModel.ListChangedEventHandler)System.Delegate.Combine(handler1, value);
                    handler2 = System.Threading.Interlocked.CompareExchange<System.ComponentModel.ListChangedEventHandler>(ref this.mOnChanged, handler3, handler1);
                }
                while ((handler2 != handler1));
            }
            // Removal uses the matching compare-and-swap retry loop.
            remove
            {
                System.ComponentModel.ListChangedEventHandler handler1;
                System.ComponentModel.ListChangedEventHandler handler2 = this.mOnChanged;
                do
                {
                    handler1 = handler2;
                    System.ComponentModel.ListChangedEventHandler handler3 = (System.ComponentModel.ListChangedEventHandler)System.Delegate.Remove(handler1, value);
                    handler2 = System.Threading.Interlocked.CompareExchange<System.ComponentModel.ListChangedEventHandler>(ref this.mOnChanged, handler3, handler1);
                }
                while ((handler2 != handler1));
            }
        } 
        #endregion



        #region IChartSeriesModel Members

        /// <summary>
        /// Number of data points
        /// </summary>
        public int Count
        {
            get
            {
                // Until results arrive, this model reports zero points.
                if (this.m_resultData == null)
                    return 0;

                return this.m_resultData.Count;
            }
        }

        /// <summary>
        /// Set true when no data value exists at corresponding x-value
        /// </summary>
        /// <param name="xIndex">x data point index</param>
        /// <returns>true/false</returns>
        public bool GetEmpty(int xIndex)
        {
            return false;
        }

        /// <summary>
        /// X-axis data value
        /// </summary>
        /// <param name="xIndex">x data point index</param>
        /// <returns>x-value</returns>
        public double GetX(int xIndex)
        {
            // The time axis uses the same scaling as TimeValueDataModel, so x = 1,000,000 plots at
            // 1.0.
            return this.m_resultData[xIndex].x/1000000.0;
        }

        /// <summary>
        /// Y-axis data value
        /// </summary>
        /// <param name="xIndex">x data point index</param>
        /// <returns>y-values</returns>
        public double[] GetY(int xIndex)
        {
            double[] data = new double[1];
            // The step number goes on the Y axis unchanged.
            data[0] = this.m_resultData[xIndex].step;
            return data;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Raises ListChanged Event for re-binding the new data
        /// </summary>
        public void RaiseDataChanged(List<Results> newData)
        {
            // The list is kept by reference and the chart is told to reload everything.
            m_resultData = newData;

            if (this.mOnChanged != null)
            {
                this.mOnChanged(this, new System.ComponentModel.ListChangedEventArgs(System.ComponentModel.ListChangedType.Reset, -1));
            }
        }
        #endregion
    }
}
