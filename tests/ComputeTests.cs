/*
 * Tests drive Form1 through its named controls and call App.Compute directly. They check the three
 * chart models, the status list and the status word returned for zero, oversized or conflicting
 * inputs. Find and Compute are shared helpers; Compute records each callback's step, x and y in
 * order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ElveRo.SKurve;
using ElveRo.SKurveDll;
using Xunit;

public class ComputeTests
{
    /// <summary>
    /// Find searches nested controls by Name, and Single throws unless exactly one matches, so a
    /// renamed or duplicated designer control fails here.
    /// </summary>
    static T Find<T>(Form form, string name) where T : Control
    {
        return (T)form.Controls.Find(name, true).Single();
    }

    [Fact]
    public void ComputeButton_FillsTheThreeChartsAndTheStatusList()
    {
        using (Form1 form = new Form1())
        {
            form.Show();
            Find<NumericUpDown>(form, "numVmax").Value = 3000;
            Find<NumericUpDown>(form, "numVmin").Value = 100;
            Find<NumericUpDown>(form, "numAcceleration").Value = 2;
            Find<NumericUpDown>(form, "numDeceleration").Value = 2;
            Find<NumericUpDown>(form, "numJerk_acc").Value = 20;
            Find<NumericUpDown>(form, "numJerk_dec").Value = 20;
            Find<NumericUpDown>(form, "numSteps").Value = 5000;
            // PerformClick raises the Click event that the designer wires to buttonCompute_Click.
            Find<Button>(form, "buttonCompute").PerformClick();

            // Each model holds one point per step, so 5000 steps give 5000 points in all three.
            Assert.Equal(5000, form.m_timeValueModel.Count);
            Assert.Equal(5000, form.m_stepValueModel.Count);
            Assert.Equal(5000, form.m_timeStepModel.Count);
            // The first velocity point equals Vmin (100), and the peak below equals Vmax (3000).
            Assert.Equal(100.0, form.m_timeValueModel.GetY(0)[0]);
            Assert.Equal(3000.0, Enumerable.Range(0, 5000).Max(i => form.m_stepValueModel.GetY(i)[0]));
            // The time-step model's last Y is step 4999, the last of steps 0 to 4999.
            Assert.Equal(4999.0, form.m_timeStepModel.GetY(4999)[0]);
            Assert.InRange(form.m_timeValueModel.GetX(4999), 3.0, 3.2);
            // For these inputs the only expected status text is the note that one step was
            // appended.
            Assert.Equal(new[] { "one step added at the end of motion profile to reach correct no. of steps" },
                Find<ListBox>(form, "listStatus").Items.Cast<string>());
        }
    }

    /// <summary>
    /// jerkDec and steps are value parameters here, so whatever IApp.Compute writes back to them
    /// stays inside the helper; acc, dec and jerkAcc do reach the caller. The callback always
    /// returns true.
    /// </summary>
    static ushort Compute(ushort vmax, ushort vmin, ref ushort acc, ref ushort dec, ref byte jerkAcc, byte jerkDec, uint steps, List<uint[]> calls)
    {
        IApp app = new App();
        return app.Compute(vmax, vmin, ref acc, ref dec, ref jerkAcc, ref jerkDec, ref steps,
            (step, x, y, status) => { calls.Add(new[] { step, x, y }); return true; });
    }

    [Theory]
    [InlineData(0, 100, 2, 2)]
    [InlineData(3000, 0, 2, 2)]
    [InlineData(3000, 100, 0, 2)]
    [InlineData(3000, 100, 2, 0)]
    public void ZeroSpeedOrRate_AbortsWithoutAStep(ushort vmax, ushort vmin, ushort acc, ushort dec)
    {
        List<uint[]> calls = new List<uint[]>();
        byte jerkAcc = 20;
        // Any zero among vmax, vmin, acc and dec makes Compute return 0xffff before any callback.
        Assert.Equal(0xffff, Compute(vmax, vmin, ref acc, ref dec, ref jerkAcc, 20, 5000, calls));
        Assert.Empty(calls);
    }

    [Fact]
    public void AccelerationOver1000_IsClampedWithTheRangeWarning()
    {
        ushort acc = 1500, dec = 2;
        byte jerkAcc = 0;
        // With jerkAcc 0 the status must be WARN_PARAM alone, and acc comes back clamped from 1500
        // to 1000.
        ushort status = Compute(3000, 100, ref acc, ref dec, ref jerkAcc, 20, 5000, new List<uint[]>());
        Assert.Equal(1000, acc);
        Assert.Equal(App.WARN_PARAM, status);
    }

    [Fact]
    public void MoveTooShortForVmax_SetsWarnVmax()
    {
        ushort acc = 2, dec = 2;
        byte jerkAcc = 20;
        List<uint[]> calls = new List<uint[]>();
        ushort status = Compute(3000, 100, ref acc, ref dec, ref jerkAcc, 20, 500, calls);
        // Only the WARN_Vmax bit is masked, so other bits may be set; 500 steps are too few to
        // reach the peak of 3000 * 100000 = 300000000.
        Assert.Equal(App.WARN_Vmax, status & App.WARN_Vmax);
        Assert.True(calls.Max(c => c[2]) < 3000u * 100000);
    }

    [Fact]
    public void VminAboveVmax_RunsAtConstantSpeedWithTheVminWarning()
    {
        ushort acc = 2, dec = 2;
        byte jerkAcc = 0;
        List<uint[]> calls = new List<uint[]>();
        ushort status = Compute(1000, 2000, ref acc, ref dec, ref jerkAcc, 20, 5000, calls);
        // Vmin 2000 above Vmax 1000 gives exactly WARN_Vmin and a flat run at 1000 steps/s.
        Assert.Equal(App.WARN_Vmin, status);
        Assert.Equal(5000, calls.Count);
        for (uint i = 0; i < calls.Count; i++)
            Assert.Equal(new[] { i, i * 1000, 1000u * 100000 }, calls[(int)i]);
    }
}
