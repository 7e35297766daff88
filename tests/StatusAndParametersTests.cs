/*
 * Tests StatusInfo's decoding of status words and a save-then-load round trip of Parameters
 * through a temporary file.
 */
using System.IO;
using ElveRo.SKurve;
using ElveRo.SKurveDll;
using Xunit;

public class StatusAndParametersTests
{
    [Fact]
    public void Decode_GivesTheErrorFirstThenTheWarningsInBitOrder()
    {
        StatusInfo info = new StatusInfo();
        Assert.Empty(info.Decode(0));
        Assert.Equal(new[] { "aborted because exceeding steps numbers" }, info.Decode(0xffff));
        // 0x2209 has low byte 0x09 and high bits 0x0200 and 0x2000: the error text comes first,
        // then one warning per bit from low to high.
        Assert.Equal(new[] {
            "desired no. of steps did not match with resulted no. of steps",
            "Vmax never reached",
            "Vmin > Vmax -> Vmin reduced to Vmax" }, info.Decode(0x2209));
    }

    [Fact]
    public void IsError_OnlyForTheLowByte()
    {
        StatusInfo info = new StatusInfo();
        // Only a nonzero low byte counts as an error: 0x09 does, and 0x4400 has low byte 0.
        Assert.True(info.IsError(0x2209));
        Assert.False(info.IsError(0x4400));
        Assert.False(info.IsError(0));
    }

    [Fact]
    public void QSaveThenQLoad_GivesBackTheSevenValues()
    {
        string fileName = Path.GetTempFileName();
        Assert.True(Parameters.QSave(fileName, new Parameters(1, 2, 3, 4, 5, 6, 7)));
        Parameters P = Parameters.QLoad(fileName);
        File.Delete(fileName);
        Assert.Equal(fileName, P.FileName);
        // Values 1 to 7 go in in constructor order and come back in this property order.
        Assert.Equal(new uint[] { 1, 2, 3, 4, 5, 6, 7 },
            new uint[] { P.Acceleration, P.Deceleration, P.Jerk_acc, P.Jerk_dec, P.Steps, P.Vmax, P.Vmin });
    }
}
