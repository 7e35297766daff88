namespace ElveRo.SKurve
{
	partial class Form1
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.labelVmax = new System.Windows.Forms.Label();
			this.numVmax = new System.Windows.Forms.NumericUpDown();
			this.labelVmin = new System.Windows.Forms.Label();
			this.numVmin = new System.Windows.Forms.NumericUpDown();
			this.labelAcceleration = new System.Windows.Forms.Label();
			this.numAcceleration = new System.Windows.Forms.NumericUpDown();
			this.labelDeceleration = new System.Windows.Forms.Label();
			this.numDeceleration = new System.Windows.Forms.NumericUpDown();
			this.labelJerk_acc = new System.Windows.Forms.Label();
			this.numJerk_acc = new System.Windows.Forms.NumericUpDown();
			this.labelJerk_dec = new System.Windows.Forms.Label();
			this.numJerk_dec = new System.Windows.Forms.NumericUpDown();
			this.labelSteps = new System.Windows.Forms.Label();
			this.numSteps = new System.Windows.Forms.NumericUpDown();
			this.buttonCompute = new System.Windows.Forms.Button();
			this.buttonSave = new System.Windows.Forms.Button();
			this.buttonLoad = new System.Windows.Forms.Button();
			this.chartTimeValue = new Syncfusion.Windows.Forms.Chart.ChartControl();
			this.chartStepValue = new Syncfusion.Windows.Forms.Chart.ChartControl();
			this.chartTimeStep = new Syncfusion.Windows.Forms.Chart.ChartControl();
			this.listStatus = new System.Windows.Forms.ListBox();
			((System.ComponentModel.ISupportInitialize)(this.numVmax)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numVmin)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numAcceleration)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numDeceleration)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numJerk_acc)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numJerk_dec)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numSteps)).BeginInit();
			this.SuspendLayout();
			//
			// labelVmax
			//
			this.labelVmax.Location = new System.Drawing.Point(12, 14);
			this.labelVmax.Name = "labelVmax";
			this.labelVmax.Size = new System.Drawing.Size(95, 20);
			this.labelVmax.Text = "Vmax [steps/s]";
			//
			// numVmax
			//
			this.numVmax.Location = new System.Drawing.Point(110, 12);
			this.numVmax.Maximum = ushort.MaxValue;
			this.numVmax.Name = "numVmax";
			this.numVmax.Size = new System.Drawing.Size(90, 20);
			this.numVmax.Value = 3000;
			//
			// labelVmin
			//
			this.labelVmin.Location = new System.Drawing.Point(12, 42);
			this.labelVmin.Name = "labelVmin";
			this.labelVmin.Size = new System.Drawing.Size(95, 20);
			this.labelVmin.Text = "Vmin [steps/s]";
			//
			// numVmin
			//
			this.numVmin.Location = new System.Drawing.Point(110, 40);
			this.numVmin.Maximum = ushort.MaxValue;
			this.numVmin.Name = "numVmin";
			this.numVmin.Size = new System.Drawing.Size(90, 20);
			this.numVmin.Value = 100;
			//
			// labelAcceleration
			//
			this.labelAcceleration.Location = new System.Drawing.Point(12, 70);
			this.labelAcceleration.Name = "labelAcceleration";
			this.labelAcceleration.Size = new System.Drawing.Size(95, 20);
			this.labelAcceleration.Text = "Acceleration";
			//
			// numAcceleration
			//
			this.numAcceleration.Location = new System.Drawing.Point(110, 68);
			this.numAcceleration.Maximum = ushort.MaxValue;
			this.numAcceleration.Name = "numAcceleration";
			this.numAcceleration.Size = new System.Drawing.Size(90, 20);
			this.numAcceleration.Value = 2;
			//
			// labelDeceleration
			//
			this.labelDeceleration.Location = new System.Drawing.Point(12, 98);
			this.labelDeceleration.Name = "labelDeceleration";
			this.labelDeceleration.Size = new System.Drawing.Size(95, 20);
			this.labelDeceleration.Text = "Deceleration";
			//
			// numDeceleration
			//
			this.numDeceleration.Location = new System.Drawing.Point(110, 96);
			this.numDeceleration.Maximum = ushort.MaxValue;
			this.numDeceleration.Name = "numDeceleration";
			this.numDeceleration.Size = new System.Drawing.Size(90, 20);
			this.numDeceleration.Value = 2;
			//
			// labelJerk_acc
			//
			this.labelJerk_acc.Location = new System.Drawing.Point(12, 126);
			this.labelJerk_acc.Name = "labelJerk_acc";
			this.labelJerk_acc.Size = new System.Drawing.Size(95, 20);
			this.labelJerk_acc.Text = "Jerk_acc [%]";
			//
			// numJerk_acc
			//
			this.numJerk_acc.Location = new System.Drawing.Point(110, 124);
			this.numJerk_acc.Maximum = byte.MaxValue;
			this.numJerk_acc.Name = "numJerk_acc";
			this.numJerk_acc.Size = new System.Drawing.Size(90, 20);
			this.numJerk_acc.Value = 20;
			//
			// labelJerk_dec
			//
			this.labelJerk_dec.Location = new System.Drawing.Point(12, 154);
			this.labelJerk_dec.Name = "labelJerk_dec";
			this.labelJerk_dec.Size = new System.Drawing.Size(95, 20);
			this.labelJerk_dec.Text = "Jerk_dec [%]";
			//
			// numJerk_dec
			//
			this.numJerk_dec.Location = new System.Drawing.Point(110, 152);
			this.numJerk_dec.Maximum = byte.MaxValue;
			this.numJerk_dec.Name = "numJerk_dec";
			this.numJerk_dec.Size = new System.Drawing.Size(90, 20);
			this.numJerk_dec.Value = 20;
			//
			// labelSteps
			//
			this.labelSteps.Location = new System.Drawing.Point(12, 182);
			this.labelSteps.Name = "labelSteps";
			this.labelSteps.Size = new System.Drawing.Size(95, 20);
			this.labelSteps.Text = "Steps";
			//
			// numSteps
			//
			this.numSteps.Location = new System.Drawing.Point(110, 180);
			this.numSteps.Maximum = uint.MaxValue;
			this.numSteps.Name = "numSteps";
			this.numSteps.Size = new System.Drawing.Size(90, 20);
			this.numSteps.Value = 5000;
			//
			// buttonCompute
			//
			this.buttonCompute.Location = new System.Drawing.Point(12, 210);
			this.buttonCompute.Name = "buttonCompute";
			this.buttonCompute.Size = new System.Drawing.Size(188, 28);
			this.buttonCompute.Text = "Compute";
			this.buttonCompute.Click += new System.EventHandler(this.buttonCompute_Click);
			//
			// buttonSave
			//
			this.buttonSave.Location = new System.Drawing.Point(12, 244);
			this.buttonSave.Name = "buttonSave";
			this.buttonSave.Size = new System.Drawing.Size(90, 28);
			this.buttonSave.Text = "Save";
			this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
			//
			// buttonLoad
			//
			this.buttonLoad.Location = new System.Drawing.Point(110, 244);
			this.buttonLoad.Name = "buttonLoad";
			this.buttonLoad.Size = new System.Drawing.Size(90, 28);
			this.buttonLoad.Text = "Load";
			this.buttonLoad.Click += new System.EventHandler(this.buttonLoad_Click);
			//
			// chartTimeValue
			//
			this.chartTimeValue.Location = new System.Drawing.Point(215, 12);
			this.chartTimeValue.Name = "chartTimeValue";
			this.chartTimeValue.Size = new System.Drawing.Size(773, 195);
			//
			// chartStepValue
			//
			this.chartStepValue.Location = new System.Drawing.Point(215, 213);
			this.chartStepValue.Name = "chartStepValue";
			this.chartStepValue.Size = new System.Drawing.Size(773, 195);
			//
			// chartTimeStep
			//
			this.chartTimeStep.Location = new System.Drawing.Point(215, 414);
			this.chartTimeStep.Name = "chartTimeStep";
			this.chartTimeStep.Size = new System.Drawing.Size(773, 195);
			//
			// listStatus
			//
			this.listStatus.Location = new System.Drawing.Point(12, 620);
			this.listStatus.Name = "listStatus";
			this.listStatus.Size = new System.Drawing.Size(976, 69);
			//
			// Form1
			//
			this.ClientSize = new System.Drawing.Size(1000, 700);
			this.Controls.Add(this.labelVmax);
			this.Controls.Add(this.numVmax);
			this.Controls.Add(this.labelVmin);
			this.Controls.Add(this.numVmin);
			this.Controls.Add(this.labelAcceleration);
			this.Controls.Add(this.numAcceleration);
			this.Controls.Add(this.labelDeceleration);
			this.Controls.Add(this.numDeceleration);
			this.Controls.Add(this.labelJerk_acc);
			this.Controls.Add(this.numJerk_acc);
			this.Controls.Add(this.labelJerk_dec);
			this.Controls.Add(this.numJerk_dec);
			this.Controls.Add(this.labelSteps);
			this.Controls.Add(this.numSteps);
			this.Controls.Add(this.buttonCompute);
			this.Controls.Add(this.buttonSave);
			this.Controls.Add(this.buttonLoad);
			this.Controls.Add(this.chartTimeValue);
			this.Controls.Add(this.chartStepValue);
			this.Controls.Add(this.chartTimeStep);
			this.Controls.Add(this.listStatus);
			this.Name = "Form1";
			this.Text = "SKurve";
			((System.ComponentModel.ISupportInitialize)(this.numVmax)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numVmin)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numAcceleration)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numDeceleration)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numJerk_acc)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numJerk_dec)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numSteps)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion

		private System.Windows.Forms.Label labelVmax;
		private System.Windows.Forms.NumericUpDown numVmax;
		private System.Windows.Forms.Label labelVmin;
		private System.Windows.Forms.NumericUpDown numVmin;
		private System.Windows.Forms.Label labelAcceleration;
		private System.Windows.Forms.NumericUpDown numAcceleration;
		private System.Windows.Forms.Label labelDeceleration;
		private System.Windows.Forms.NumericUpDown numDeceleration;
		private System.Windows.Forms.Label labelJerk_acc;
		private System.Windows.Forms.NumericUpDown numJerk_acc;
		private System.Windows.Forms.Label labelJerk_dec;
		private System.Windows.Forms.NumericUpDown numJerk_dec;
		private System.Windows.Forms.Label labelSteps;
		private System.Windows.Forms.NumericUpDown numSteps;
		private System.Windows.Forms.Button buttonCompute;
		private System.Windows.Forms.Button buttonSave;
		private System.Windows.Forms.Button buttonLoad;
		private Syncfusion.Windows.Forms.Chart.ChartControl chartTimeValue;
		private Syncfusion.Windows.Forms.Chart.ChartControl chartStepValue;
		private Syncfusion.Windows.Forms.Chart.ChartControl chartTimeStep;
		private System.Windows.Forms.ListBox listStatus;
	}
}
