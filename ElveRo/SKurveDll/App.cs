using System;
using System.Runtime.InteropServices;

namespace ElveRo.SKurveDll
{
    /// <summary>
    /// COM-visible entry point for the S-curve calculation. Compute clamps its inputs, derives the
    /// phase boundaries tj1..tj6, then walks the phases in order and reports each step through the
    /// callback.
    /// </summary>
    [Guid("7F495EF4-9141-460b-AE66-BAD2147341B5"),
     ProgId("Lanverex.SKurve")]
    public class App : IApp
    {
        public static UInt32 NUM_TIMESTEP = 3125000000;
        public static UInt16 KORR_STEPS = 3;

        // Constants for out of bounds calculation/fillBuffer
        public static UInt32 T_MAX = UInt32.MaxValue;       // max timestep for querings
        public static UInt16 ERR_FATAL = 1;         // fatal error
        public static UInt16 ERR_COM = 2;           // communication error (PCD <-> H222)
        public static UInt16 ERR_PARAM = 3;         // motion parameters like speed or accel/decel was 0
        public static UInt16 ERR_INPDIS = 4;        // LS or REF disabled, when LS or REF move started
        public static UInt16 ERR_NOSWITCH = 5;      // expected switch not found in valid area
        public static UInt16 ERR_AREA = 6;          // LS or REF move need to be done first when valid area was left
        public static UInt16 ERR_HALT = 7;          // command HALT was established
        public static UInt16 ERR_EMSTOP = 8;        // positioning on LS or REF need to be after emergency stop
        public static UInt16 ERR_STEPS = 9;         // desired no. of steps did not match with resulted no. of steps
        public static UInt16 ERR_ABORT = 65535;     // aborted because exceeding steps numbers

        public static UInt16 WARN_JERK = 256;       // jerk value for acceleration phase is set to 0 due to less than 5 steps in phase 1
        public static UInt16 WARN_Vmax = 512;       // Vmax never reached
        public static UInt16 WARN_STEPadd = 1024;   // one step added at the end of motion profile to reach correct no. of steps
        public static UInt16 WARN_STEPrem = 2048;   // steps removed at the end of motionprofile to reach correct no. of steps
        public static UInt16 WARN_Vstop = 4096;     // Vstop to big (Vstop > 1.1*Vmin)
        public static UInt16 WARN_Vmin = 8192;      // Vmin > Vmax -> Vmin redefined to Vmax
        public static UInt16 WARN_PARAM = 16384;    // at least one parameter was out of range (to big or to small)
        
        Callback m_Notify;
        /// <summary>
        /// Vmin, Vmax, Acceleration or Deceleration of zero returns 0xffff before any step is
        /// reported. Clamped Acceleration, Deceleration and jerk shares are written back through
        /// the ref parameters; Steps is read but never written.
        /// </summary>
        public virtual UInt16 Compute(UInt16 Vmax, UInt16 Vmin, ref UInt16 Acceleration, ref UInt16 Deceleration, ref byte Jerk_acc, ref byte Jerk_dec, ref UInt32 Steps, Callback Notify)
        {
            // declarations
            UInt32 t = 0;                    // actual time
            UInt32 period = 0;               // duration of the actual step (time * 1024)
            UInt32 velocity = 0;             // actual velocity (steps/s * 100000)
            UInt32 tj1 = 0;                  // end of acceleration with rising jerk
            UInt32 tj2 = 0;                  // end of linear acceleration
            UInt32 tj3 = 0;                  // start of deceleration
            UInt32 tj4 = 0;                  // end of deceleration with rising jerk
            UInt32 tj5 = 0;                  // end of linear deceleration
            UInt32 tj6 = 0;                  // end of deceleration
            UInt32 tV1 = 0, tV2 = 0;         // time for acceleration and deceleration
            UInt32 tVa1 = 0;                 // steps for acceleration
            UInt32 accRate = 0, decRate = 0; // velocity change factor in the linear phases
            UInt32 jerkAcc = 0, jerkDec = 0; // velocity change factor in the jerk phases
            UInt32 velMin = 0, velMax = 0;   // Vmin and Vmax scaled by 100000
            UInt32 periodMin = 0, periodMax = 0;   // step duration at Vmin and Vmax
            
            UInt16 Error;        // bitfield for error codes (low byte) and warnings (high byte)
            UInt32 Steps_ist;    // actual steps for calculation
            byte maxStates;
            // Upper bound on callbacks, Steps plus 10 percent. With Steps = 100 the limit is 110,
            // and crossing it returns 0xffff.
            UInt32 numFillBufferCalls = Steps / 10 + Steps;       // how many calls of fillBuffer at max. should be allowed - defined by Steps
            UInt16 notifyError = 0;

            m_Notify = Notify;

            // init vars
            Error = 0;
            Steps_ist = 0;
            // Holds the sub-unit remainder of period/1024 so truncation does not drift. It is
            // carried between phases and never reset.
            UInt32 upCounter = 0;            // low part of the time stabilizer

            // Vmin bounds check
            if (Vmin == 0)
                return ERR_ABORT;                  // not allowed -> error return without calculations
            else
            {
                if (Vmin < 10)      { Vmin = 10; Error |= WARN_PARAM; }         // if Vmin to small we will check for 10 Steps/sec
                else if (Vmin > 10000) { Vmin = 10000; Error |= WARN_PARAM; }      // if Vmin to big we will check for 10.000 Steps/sec
            }
            // Vmax bounds check
            if (Vmax == 0)
                return ERR_ABORT;                  // not allowed -> error return without calculations
            else
            {
                if (Vmax < 20) { Vmax = 20; Error |= WARN_PARAM; }    // if Vmax to small we will check for 20 Steps/sec
                else if (Vmax > 20000) { Vmax = 20000; Error |= WARN_PARAM; }    // if Vmax to big we will check for 20.000 Steps/sec
            }

            // Acceleration bounds check
            if (Acceleration < 1)
                return ERR_ABORT;                  // not allowed -> error return without calculations
            else if (Acceleration > 1000) { Acceleration = 1000; Error |= WARN_PARAM; }    // acceleration limited to 1000
            // Deceleration bounds check
            if (Deceleration < 1)
                return ERR_ABORT;                  // not allowed -> error return without calculations
            else if (Deceleration > 1000) { Deceleration = 1000; Error |= WARN_PARAM; }    // deceleration limited to 1000
            if (Jerk_acc > 50) { Jerk_acc = 50; Error |= WARN_PARAM; }         // jerk acc between 0 and 0.5
            if (Jerk_dec > 50) { Jerk_dec = 50; Error |= WARN_PARAM; }         // jerk dec between 0 and 0.5

            if (Vmin > Vmax)            // Vmin above Vmax -> Vmin reduced to Vmax
            {
                Vmin = Vmax;
                // The Vmin warning is recorded when no other warning is set yet.
                if ((Error & 0xff00) == 0) Error = (UInt16)((Error & 0x00ff) | WARN_Vmin);
            }

            // Every error set before this point returns early, so this block always runs. The low
            // byte is still zero here.
            if ((Error & 0x00ff) == 0)
            {
                // Loop that drops the acceleration jerk when its first phase would be shorter than
                // five steps. It leaves by break, either with Jerk_acc at zero or once five steps
                // fit within tj1, so it runs at most twice.
                while (true)
                {
                    maxStates = 3;
                    int vDiff = Vmax - Vmin;
                    // Large speed spans with a low Vmin reserve one or two more states. Jerk_dec
                    // == 0 reserves one state less: adding 255 to the byte wraps to minus one.
                    if ((vDiff > 4500) && (Vmin < 150)) maxStates = 4;
                    if ((vDiff > 4500) && (Vmin < 230)) maxStates++;
                    if (Jerk_dec == 0) maxStates += 255;
                    UInt32 stepsTotal = Steps;
                    // With too few steps, Vmax collapses to Vmin and the move runs at constant
                    // speed.
                    if (stepsTotal <= maxStates)
                        Vmax = Vmin;

                    double dVt = (Vmax - Vmin) * 1000.0;
                    tV1 = (UInt32)(dVt / Acceleration + 0.5);       // acceleration time
                    tV2 = (UInt32)(dVt / Deceleration + 0.5);       // deceleration time
                    double vMean = (Vmax + Vmin) * 0.5;
                    tVa1 = (UInt32)(tV1 * vMean / 1000000);                       // steps for acceleration
                    UInt32 decSteps = (UInt32)(tV2 * vMean / 1000000 + 1);        // steps for deceleration

                    // check Steps -> to less for acceleration and deceleration?
                    UInt32 remaining = stepsTotal - maxStates;
                    if (remaining < tVa1 + decSteps && stepsTotal > maxStates)
                    {   // adapt Vmax to Steps
                        float ratio = (float)(tVa1 + decSteps) / remaining;
                        // Scales Vmax by 1/sqrt(ratio), since the ramp steps grow with Vmax
                        // squared. For ratio 4, Vmax 2000 becomes 1000.
                        Vmax = (UInt16)((UInt32)(Vmax / System.Math.Sqrt(ratio)) & 0xffff);
                        if (Vmax < Vmin) Vmax = Vmin;

                        dVt = (Vmax - Vmin) * 1000.0;
                        tV1 = (UInt32)(dVt / Acceleration + 0.5);
                        tV2 = (UInt32)(dVt / Deceleration + 0.5);
                        vMean = (Vmax + Vmin) * 0.5;
                        tVa1 = (UInt32)(tV1 * vMean / 1000000);
                        decSteps = (UInt32)(tV2 * vMean / 1000000 + 1);

                        Error = (UInt16)((Error & 0x00ff) | WARN_Vmax);
                    }

                    UInt32 constSteps;           // steps at constant velocity
                    if (stepsTotal >= decSteps + tVa1)
                        constSteps = stepsTotal - decSteps - tVa1;
                    else
                        constSteps = 0;

                    double jerkAccPart = Jerk_acc * 0.01;
                    tj1 = (UInt32)(jerkAccPart * tV1);
                    tj2 = tV1 - tj1;

                    float tConst;                // time at constant velocity in seconds
                    // Times are in microseconds. For example, 500 steps at 1000 steps/s give 0.5
                    // s, that is 500000 us.
                    if (Vmax == Vmin)
                        tConst = (float)stepsTotal / Vmax;
                    else if (constSteps >= maxStates)
                        tConst = (float)(constSteps - maxStates) / Vmax;
                    else
                        tConst = 0;

                    double tConstUs = tConst * 1000000.0;
                    // Saturates the phase ends just below UInt32.MaxValue so tj3..tj6 cannot wrap.
                    if (tConstUs > (float)(UInt32.MaxValue - tV2 - tV1))
                    {
                        tj6 = UInt32.MaxValue - 1;
                        tj3 = UInt32.MaxValue - 1 - tV2;
                    }
                    else
                    {
                        tj3 = (UInt32)((float)tV1 + tConstUs);
                        tj6 = tj3 + tV2;
                    }
                    double tjDec = Jerk_dec * tV2 * 0.01;
                    tj5 = (UInt32)(tj6 - tjDec);
                    tj4 = (UInt32)(tj3 + tjDec);
                    double linAccPart = 1.0 - jerkAccPart;
                    // 1638400 = 100000 * 16384 / 1000, a fixed-point scale that matches the >> 24
                    // in the linear phases.
                    accRate = (UInt32)(Acceleration * 1638400 / linAccPart + 0.5);
                    decRate = (UInt32)(Deceleration * 1638400 / (1.0 - Jerk_dec * 0.01) + 0.5);

                    if (Jerk_acc == 0)
                        break;

                    // check that the phase with rising jerk takes at least 5 steps
                    jerkAcc = (UInt32)(Acceleration * 3.3554432e9 / (tj1 * linAccPart) + 0.5);
                    t = 0;
                    maxStates = 0;
                    do
                    {
                        // Looks ahead at the first five step times with the same fixed-point
                        // arithmetic as CoarseStepPeriod.
                        UInt32 v = (JerkVelocity(jerkAcc, (t + 1) >> 2) + Vmin * 100000u) >> 7;
                        period = NUM_TIMESTEP / v;
                        t = (((4437824u - period * v) * 128u / (v >> 1) + period * 256u) >> 10) + t;
                        maxStates++;
                    } while (maxStates < 5);
                    if (t <= tj1)
                        break;

                    Jerk_acc = 0;
                    Error = (UInt16)((Error & 0x00ff) | WARN_JERK);
                }

                velMin = Vmin * 100000u;
                velMax = Vmax * 100000u;
                // Periods are in microseconds * 1024. At Vmin = 1000, periodMin = 1024000.
                periodMin = (UInt32)(1024000000 / Vmin);
                periodMax = (UInt32)(1024000000 / Vmax);
                UInt32 tjDecTime = tj4 - tj3;
                // When Jerk_dec is zero, tj4 equals tj3 and jerkDec stays 0, which avoids a
                // division by zero.
                if (tjDecTime != 0)
                    jerkDec = (UInt32)(Deceleration * 3.3554432e9 / ((1.0 - Jerk_dec * 0.01) * tjDecTime) + 0.5);
                period = 0;
                t = 0;
                velocity = velMin;
            }

            // acceleration with rising jerk
            while (t < tj1)
            {
                velocity = JerkVelocity(jerkAcc, t) + velMin;
                fillBuffer_Y(Steps_ist, velocity, t, ref notifyError);
                Steps_ist++;
                if (Steps_ist > numFillBufferCalls)
                    return ERR_ABORT;

                period = StepPeriod(velocity);
                t = AdvanceTime(t, period, ref upCounter);
            }

            // linear acceleration
            while (t >= tj1 && t < tj2)
            {
                // Velocity gain for one step: period times rate, rounded by adding half of 2^24
                // before the shift.
                UInt32 dv = (UInt32)(((UInt64)period * accRate + 0x00800000) >> 24);
                UInt32 rest = velMax - velocity;
                // Clamps the gain so velocity never exceeds velMax.
                if (dv >= rest)
                    dv = rest;
                velocity += dv;
                fillBuffer_Y(Steps_ist, velocity, t, ref notifyError);
                Steps_ist++;
                if (Steps_ist > numFillBufferCalls)
                    return ERR_ABORT;

                period = StepPeriod(velocity);
                t = AdvanceTime(t, period, ref upCounter);

                // When t passes tV1 with fewer steps than tVa1, the deceleration phases are pushed
                // later by the missing steps times the step period at Vmax.
                if (t >= tV1)
                {
                    UInt32 shift = 0;
                    if (Steps_ist < tVa1)
                        shift = (tVa1 - Steps_ist) * (periodMax >> 10);
                    ShiftDeceleration(t - tV1 + shift, ref tj3, ref tj4, ref tj5, ref tj6);
                }
            }

            // acceleration with falling jerk
            while (t >= tj2 && t < tV1)
            {
                velocity = velMax - JerkVelocity(jerkAcc, tV1 - t);
                fillBuffer_Y(Steps_ist, velocity, t, ref notifyError);
                Steps_ist++;
                if (Steps_ist > numFillBufferCalls)
                    return ERR_ABORT;

                period = CoarseStepPeriod(velocity);
                t = AdvanceTime(t, period, ref upCounter);

                if (t >= tV1 && Steps_ist < tVa1)
                    ShiftDeceleration((tVa1 - Steps_ist) * (periodMax >> 10) - tV1 + t, ref tj3, ref tj4, ref tj5, ref tj6);
            }

            // constant velocity at Vmax
            while (t >= tV1 && t < tj3)
            {
                velocity = velMax;
                fillBuffer_Y(Steps_ist, velMax, t, ref notifyError);
                Steps_ist++;
                if (Steps_ist > numFillBufferCalls)
                    return ERR_ABORT;

                // Every step of this phase runs at velMax, so time advances by periodMax.
                upCounter += periodMax & 1023;
                UInt32 dt = periodMax >> 10;
                if (t >= UInt32.MaxValue - dt)
                    t = UInt32.MaxValue - 1;
                else
                {
                    t = dt + t;
                    if (upCounter >= 1024)          // if overflow on low part , the high part should increment
                    {
                        t++;
                        upCounter -= 1024;
                    }
                }
            }

            // The deceleration dv in the linear phase is based on the current period, so it starts
            // from the period at Vmax.
            period = periodMax;

            // deceleration with rising jerk
            while (t >= tj3 && t < tj4)
            {
                velocity = velMax - JerkVelocity(jerkDec, t - tj3);
                fillBuffer_Y(Steps_ist, velocity, t, ref notifyError);
                Steps_ist++;
                if (Steps_ist > numFillBufferCalls)
                    return ERR_ABORT;

                period = CoarseStepPeriod(velocity);
                // Once the requested steps are reached, the remaining phase ends collapse to t.
                // This ends deceleration early and marks WARN_STEPrem.
                if (Steps_ist >= Steps)
                {   // all steps done
                    tj4 = t;
                    tj5 = t;
                    tj6 = t;
                    Error = (UInt16)((Error & 0x00ff) | WARN_STEPrem);
                }
                t = AdvanceTime(t, period, ref upCounter);
            }

            // linear deceleration
            while (t >= tj4 && t < tj5)
            {
                UInt32 dv = (UInt32)(((UInt64)period * decRate + 0x00800000) >> 24);
                // Stops the linear deceleration once another decrement would go below velMin.
                if (velocity >= velMin + dv)
                {
                    velocity -= dv;
                    fillBuffer_Y(Steps_ist, velocity, t, ref notifyError);
                    Steps_ist++;
                    if (Steps_ist > numFillBufferCalls)
                        return ERR_ABORT;

                    period = StepPeriod(velocity);
                    if (Steps_ist >= Steps)
                    {   // all steps done
                        tj5 = t;
                        tj6 = t;
                        Error |= WARN_STEPrem;
                    }
                    t = AdvanceTime(t, period, ref upCounter);
                }
                else
                {   // Vmin reached
                    tj5 = t;
                    tj6 = t;
                }
            }

            // deceleration with falling jerk
            while (t >= tj5 && t < tj6)
            {
                velocity = JerkVelocity(jerkDec, tj6 - t) + velMin;
                fillBuffer_Y(Steps_ist, velocity, t, ref notifyError);
                Steps_ist++;
                if (Steps_ist > numFillBufferCalls)
                    return ERR_ABORT;

                period = StepPeriod(velocity);
                if (Steps_ist >= Steps)
                {   // all steps done
                    tj6 = t;
                    Error = (UInt16)((Error & 0x00ff) | WARN_STEPrem);
                }
                t = AdvanceTime(t, period, ref upCounter);
            }

            // remaining steps at Vmin
            while (t >= tj6 && Steps_ist < Steps)
            {
                velocity = velMin;
                fillBuffer_Y(Steps_ist, velMin, t, ref notifyError);
                Steps_ist++;
                if (Steps_ist > numFillBufferCalls)
                    return ERR_ABORT;

                UInt32 dt = periodMin >> 10;
                if (t >= UInt32.MaxValue - dt)
                    t = UInt32.MaxValue - 1;
                else
                    t = dt + t;

                if ((Error & 0xff00) == 0)
                    Error = (UInt16)((Error & 0x00ff) | WARN_STEPadd);
            }

            // WARN_Vstop is set when the final velocity ends above 110 percent of Vmin, but only
            // if no other warning is present.
            if (velocity > velMin * 1.1 && (Error & 0xff00) == 0)
                Error = (UInt16)((Error & 0x00ff) | WARN_Vstop);
            // ERR_STEPS replaces the low byte only when no error is already there; the warning
            // byte is kept.
            if (Steps_ist != Steps && (Error & 0x00ff) == 0)
                Error = (UInt16)((Error & 0xff00) | ERR_STEPS);
            return Error;
        }

        // velocity change in a jerk phase after the time dt
        private static UInt32 JerkVelocity(UInt32 rate, UInt32 dt)
        {
            // Splits dt into 16-bit halves so the products fit in 64 bits. The result is about
            // rate*dt^2 / 2^26, rounded.
            long low = dt & 0xffff;
            long high = dt & 0xffff0000;
            long r = rate;
            long r2 = rate << 1;
            return (UInt32)(((r * high + low * r2) * high + r * low * low + 33554432L) >> 26);
        }

        // duration of one step at the given velocity (time * 1024)
        private static UInt32 StepPeriod(UInt32 velocity)
        {
            // At high velocity the exact division path could overflow 32 bits, so the coarse
            // version is used instead.
            if (velocity >= 20000000)
                return CoarseStepPeriod(velocity);

            // 3125000000 / velocity, with velocity in steps/s*1e5, gives microseconds/1024*... ;
            // the remainder then refines the fractional bits.
            UInt32 period = NUM_TIMESTEP / velocity;
            UInt32 rest = (4437824u - period * velocity) * 128u;
            UInt32 fraction = rest / velocity;
            return (rest - velocity * fraction) / (velocity >> 8) + (period * 128u + fraction) * 256u;
        }

        private static UInt32 CoarseStepPeriod(UInt32 velocity)
        {
            // Drops 7 bits of velocity precision so the remainder arithmetic stays within 32 bits.
            UInt32 v = velocity >> 7;
            UInt32 period = NUM_TIMESTEP / v;
            return (4437824u - period * v) * 128u / (v >> 1) + period * 256u;
        }

        private static UInt32 AdvanceTime(UInt32 t, UInt32 period, ref UInt32 upCounter)
        {
            // Keeps the 10 fractional bits of the period; each time 1024 accumulates, one whole
            // microsecond is added.
            upCounter += period & 1023;     // upCounter ist the low part of the time stabilizer
            UInt32 t2 = t + (period >> 10);         // t2 ist the new time value -->  t = t + period /1024
            if (t2 >= UInt32.MaxValue)
                return UInt32.MaxValue - 1;

            if (upCounter >= 1024)          // if overflow on low part , the high part should increment
            {
                t2++;
                upCounter -= 1024;       // be careful - it is not set to 0 !!
            }
            return t2;
        }

        // moves the deceleration phases by the given time
        private static void ShiftDeceleration(UInt32 shift, ref UInt32 tj3, ref UInt32 tj4, ref UInt32 tj5, ref UInt32 tj6)
        {
            // Each boundary is shifted only while the sum does not wrap. The nesting keeps later
            // boundaries unshifted whenever an earlier one saturates.
            if (shift < UInt32.MaxValue - tj3)
            {
                tj3 += shift;
                if (shift < UInt32.MaxValue - tj4)
                {
                    tj4 += shift;
                    if (shift < UInt32.MaxValue - tj5)
                    {
                        tj5 += shift;
                        if (shift < UInt32.MaxValue - tj6)
                            tj6 += shift;
                    }
                }
            }
        }

        /// <summary>
        /// The byte-sized bool matches the COM boolean of the callback's caller.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        private bool fillBuffer_Y(UInt32 stepsInBuffer_Y, UInt32 act_v_Y, UInt32 act_runtime_Y, ref UInt16 reportedError)
        {
            bool result = m_Notify(stepsInBuffer_Y, act_runtime_Y, act_v_Y, reportedError);
            // The status goes to the callback once and is then cleared, so it is reported only on
            // the next call after being set.
            if (reportedError != 0) { reportedError = 0; }
            return result;
        }
    }
}
