/*
 * Turns the status word returned by App.Compute into readable messages. The constructor maps every
 * error and warning constant of App to a text. Decode splits a status word into its error low byte
 * and its warning high byte and collects the matching texts, while IsError tests only the low
 * byte.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace ElveRo.SKurveDll
{
    public class StatusInfo
    {
        /// <summary>
        /// Keyed by the App constants: errors are whole values 1 to 9 or 65535, and warnings are
        /// single bits 256 to 16384, so no key repeats.
        /// </summary>
        Dictionary<UInt16, string> m_SMessage;

        public StatusInfo()
        {
            // Add throws on a repeated key, so any new constant needs a value not already used
            // here.
            m_SMessage = new Dictionary<ushort, string>();
            m_SMessage.Add(App.ERR_FATAL, "fatal error");
            m_SMessage.Add(App.ERR_COM, "communication error (PCD<->H222)");
            m_SMessage.Add(App.ERR_PARAM, "motion parameter like speed or accel/decel was 0");
            m_SMessage.Add(App.ERR_INPDIS, "LS or REF disabled, when LS or REF move started");
            m_SMessage.Add(App.ERR_NOSWITCH, "expected switch not found in valid area");
            m_SMessage.Add(App.ERR_AREA, "LS or REF move need to be done first when valid area was left");
            m_SMessage.Add(App.ERR_HALT, "command HALT was established");
            m_SMessage.Add(App.ERR_EMSTOP, "positioning on LS or REF need to be after emergency stop");
            m_SMessage.Add(App.ERR_STEPS, "desired no. of steps did not match with resulted no. of steps");
            m_SMessage.Add(App.ERR_ABORT, "aborted because exceeding steps numbers");

            m_SMessage.Add(App.WARN_JERK, "jerk value for acceleration phase is set to 0 due to less than 5 steps in phase 1");
            m_SMessage.Add(App.WARN_Vmax, "Vmax never reached");
            m_SMessage.Add(App.WARN_STEPadd, "one step added at the end of motion profile to reach correct no. of steps");
            m_SMessage.Add(App.WARN_STEPrem, "steps removed at the end of motion profile to reach correct no. of steps");
            m_SMessage.Add(App.WARN_Vstop, "Vstop to big (Vstop > 1.1*Vmin)");
            m_SMessage.Add(App.WARN_Vmin, "Vmin > Vmax -> Vmin reduced to Vmax");
            m_SMessage.Add(App.WARN_PARAM, "at least one parameter was out of range (to big or to small)");
        }

        public string[] Decode(UInt16 value)
        {
            UInt16 lcounter = 0;            // number of messages in the output array
            // At most eight messages can result, one error and seven warnings, so sixteen slots
            // never overflow; the array is trimmed to size at the end.
            string[] retVals = new string[16];       // return value
            // 65535 has every bit set, so it is caught first; decoded bit by bit it would also
            // yield all seven warnings and the unmapped low byte 255.
            if (value == App.ERR_ABORT)           // special case handling: abort
            {
                retVals[0] = m_SMessage[App.ERR_ABORT];
                lcounter = 1;
            }
            else
            {
                UInt16 lowByte = (UInt16)(value & 255);
                // The high byte stays unshifted so it can be masked directly with the WARN_
                // constants. For example, 515 gives low byte 3, the parameter error, and high byte
                // 512, the Vmax warning.
                UInt16 highByte = (UInt16)(value & 65280);

                if (lowByte != 0)
                {
                    // The low byte is one whole code, not a set of bits, and must be a key of the
                    // map, since the indexer throws KeyNotFoundException otherwise.
                    retVals[0] = m_SMessage[lowByte];
                    lcounter = 1;
                }
                if ((highByte & App.WARN_JERK) != 0)
                {
                    retVals[lcounter] = m_SMessage[App.WARN_JERK];
                    lcounter++;
                }
                if ((highByte & App.WARN_Vmax) != 0)
                {
                    retVals[lcounter] = m_SMessage[App.WARN_Vmax];
                    lcounter++;
                }
                if ((highByte & App.WARN_STEPadd) != 0)
                {
                    retVals[lcounter] = m_SMessage[App.WARN_STEPadd];
                    lcounter++;
                }
                if ((highByte & App.WARN_STEPrem) != 0)
                {
                    retVals[lcounter] = m_SMessage[App.WARN_STEPrem];
                    lcounter++;
                }
                if ((highByte & App.WARN_Vstop) != 0)
                {
                    retVals[lcounter] = m_SMessage[App.WARN_Vstop];
                    lcounter++;
                }
                if ((highByte & App.WARN_Vmin) != 0)
                {
                    retVals[lcounter] = m_SMessage[App.WARN_Vmin];
                    lcounter++;
                }
                if ((highByte & App.WARN_PARAM) != 0)
                {
                    retVals[lcounter] = m_SMessage[App.WARN_PARAM];
                    lcounter++;
                }
            }

            // For status 0 nothing was added, so the result is an empty array.
            Array.Resize<string>(ref retVals, lcounter);
            return retVals;
        }

        /// <summary>
        /// Status 65535 has low byte 255, so it counts as an error.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsError(UInt16 value)
        {
            // Only the low byte holds errors; warnings alone do not lcounter as an error.
            return (value & 0xff) != 0;
        }
    }
}
