using System;
using System.Runtime.InteropServices;

namespace MouseJiggle
{
    /// <summary>
    /// SetThreadExecutionState works per thread. Both methods must run on the same thread, here the
    /// UI thread, or the reset won't clear the earlier request.
    /// </summary>
    public class PowerHelper
    {
        /// <summary>
        /// Enables an application to inform the system that it is in use, thereby preventing the system from entering sleep or turning off the display while the application is running.
        /// </summary>
        /// <seealso cref="NativeMethods.EXECUTION_STATE"/>
        public static void ForceSystemAwake()
        {
            // The flags combine as 0x80000000 | 0x2 | 0x1 = 0x80000003. With ES_CONTINUOUS, the
            // display and system stay required until a later continuous call clears them, not just
            // for one idle-timer reset.
            NativeMethods.SetThreadExecutionState(NativeMethods.EXECUTION_STATE.ES_CONTINUOUS | NativeMethods.EXECUTION_STATE.ES_DISPLAY_REQUIRED | NativeMethods.EXECUTION_STATE.ES_SYSTEM_REQUIRED);
        }

        /// <summary>
        /// Informs the system that the state being set should remain in effect until the next call that uses ES_CONTINUOUS and one of the other state flags is cleared.
        /// </summary>
        /// <seealso cref="NativeMethods.EXECUTION_STATE"/>
        public static void ResetSystemDefault()
        {
            // ES_CONTINUOUS on its own clears the display and system flags set by
            // ForceSystemAwake, so normal sleep and screen timeouts apply again.
            NativeMethods.SetThreadExecutionState(NativeMethods.EXECUTION_STATE.ES_CONTINUOUS);
        }
    }


    /// <summary>An internal static class that offers methods/access to P/Invoke a native C++ DLLs.
    /// This class cannot be inherited.</summary>
    internal static class NativeMethods
    {

        /// <summary>
        /// Enables an application to inform the system that it is in use, thereby preventing the system from entering sleep or turning off the display while the application is running.
        /// </summary>
        /// <param name="esFlags">The thread's execution requirements.</param>
        /// <returns>
        /// If the function succeeds, the return value is the previous thread execution state.
        /// If the function fails, the return value is NULL. To get extended error information, call <i>GetLastError</i>.
        /// </returns>
        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern EXECUTION_STATE SetThreadExecutionState(EXECUTION_STATE esFlags);

        /// <summary>
        /// Defines the execution state values for the <see cref="SetThreadExecutionState"/> function.
        /// </summary>
        [Flags]
        public enum EXECUTION_STATE : uint
        {
            /// <summary>
            /// Enables away mode. This value must be specified with ES_CONTINUOUS.
            /// Away mode should be used only by media-recording and media-distribution applications that must perform critical background processing on <b>desktop computers</b> while the computer appears to be sleeping.
            /// See <a href="https://en.wikipedia.org/wiki/Power_management#Away_mode">Away mode Wiki</a> and
            /// <a href="https://msdn.microsoft.com/en-us/library/aa373208.aspx#away_mode">Remarks: Away mode</a>.
            /// </summary>
            ES_AWAYMODE_REQUIRED = 0x00000040,

            /// <summary>
            /// Informs the system that the state being set should remain in effect until the next call that uses ES_CONTINUOUS and one of the other state flags is cleared.
            /// </summary>
            ES_CONTINUOUS = 0x80000000,

            /// <summary>
            /// Forces the display to be on and resets the display idle timer.
            /// You cannot use this flag without <see cref="ES_CONTINUOUS"/>, because it doesn't have any effect to reset display idle timer.
            /// </summary>
            ES_DISPLAY_REQUIRED = 0x00000002,

            /// <summary>
            /// Forces the system to be in the working state by resetting the system idle timer.
            /// You cannot use this flag without <see cref="ES_CONTINUOUS"/>, because it doesn't have any effect to reset system idle timer.
            /// </summary>
            ES_SYSTEM_REQUIRED = 0x00000001
        }
    }
}
