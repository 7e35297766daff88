/*
 * Declares the contract that App implements: Compute takes motion parameters by value or ref and
 * reports each computed step through Callback as step index, time and velocity.
 */
using System;
using System.Runtime.InteropServices;

namespace ElveRo.SKurveDll
{
    [Guid("46400E6A-63E1-4308-96DD-7CC52C18CC3D")]
    [return: MarshalAs(UnmanagedType.U1)]
    public delegate bool Callback(uint step, uint x, uint y, UInt16 status);
    
    [Guid("C7D9C469-1C96-46ee-A5C2-D59A651795AB")]
    public interface IApp
    {
        UInt16 Compute(UInt16 Vmax, UInt16 Vmin, ref UInt16 Acceleration, ref UInt16 Deceleration,
                        ref byte Jerk_acc, ref byte Jerk_dec, ref UInt32 Steps, Callback Notify);
    }
}
