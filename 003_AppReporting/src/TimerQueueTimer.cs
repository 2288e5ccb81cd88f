/*
 * Wraps a native timer-queue timer that raises a managed EventHandler on each tick. The
 * constructor creates the timer on the default queue and hands it a delegate, which TimerCallback
 * forwards to the stored handler. DeleteTimer, also reached through IDisposable, removes the timer
 * and clears the handle. NativeMethods supplies the P/Invoke declarations.
 */
using System;
using System.Threading;

using System.Runtime.InteropServices;
using System.Security;

namespace App.Reporting
{
    [SuppressUnmanagedCodeSecurity]
    internal class TimerQueueTimer : IDisposable
    {
        IntPtr _hTimer;
        /// <summary>
        /// Kept in a field so the delegate stays reachable while native code holds a pointer to it;
        /// otherwise the garbage collector could free it before a tick.
        /// </summary>
        TimerWaitCallback _callback;
        EventHandler _tickCallback;

        /// <summary>
        /// resulutionMs is passed as the first due time and timeMs as the repeat period, both in
        /// milliseconds.
        /// </summary>
        internal TimerQueueTimer(uint resulutionMs, uint timeMs, EventHandler tickCallback)
        {
            _tickCallback = tickCallback;

            _callback = new TimerWaitCallback(TimerCallback);
            if (!NativeMethods.CreateTimerQueueTimer(ref _hTimer, NativeMethods.NullHandle, _callback, IntPtr.Zero, resulutionMs, timeMs, NativeMethods.ExecuteFlags))
            {
                throw new Exception();
            }
        }

        /// <summary>
        /// Runs on a thread owned by the native timer queue, so handlers must marshal to the UI
        /// thread before touching controls.
        /// </summary>
        void TimerCallback(IntPtr lpParameter, int reserved)
        {
            if (_tickCallback != null)
            {
                _tickCallback(this, EventArgs.Empty);
            }
        }

        void IDisposable.Dispose()
        {
            DeleteTimer();
        }

        internal void DeleteTimer()
        {
            // Together with clearing the handle below, this check makes repeated calls, such as
            // Dispose after DeleteTimer, do nothing.
            if (_hTimer != IntPtr.Zero)
            {
                // A zero completion event makes the call return without waiting, so a callback
                // already running may still finish afterwards.
                bool bSucceeded = NativeMethods.DeleteTimerQueueTimer(IntPtr.Zero, _hTimer, IntPtr.Zero);
                _hTimer = IntPtr.Zero;
            }
        }
    }

    [SuppressUnmanagedCodeSecurity]
    internal class NativeMethods
    {
        internal const uint ExecuteFlags = 32u;
        internal const int SemaphoreModifyState = 32768;
        internal const int SemaphoreAllAccess = 24576;
        internal const int NoFlags = 0;
        internal const int ReadOnlyFlag = 2048;
        internal const int ThreeValue = 3;
        internal const int FourValue = 4;
        internal const int OneValue = 1;
        internal const int ReleaseFlags = 32771;
        internal const int ReleaseAllFlags = 32772;
        internal const int MappingFlags = 26625;

        /// <summary>
        /// Zero, set in the static constructor, which selects the default timer queue.
        /// </summary>
        internal static IntPtr NullHandle;

        [DllImport("kernel32.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        internal static extern bool CreateTimerQueueTimer(ref IntPtr Timer, IntPtr TimerQueue, TimerWaitCallback Callback, IntPtr Parameter, uint DueTime, uint Period, uint Flags);

        [DllImport("kernel32.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        internal static extern bool DeleteTimerQueueTimer(IntPtr TimerQueue, IntPtr Timer, IntPtr CompletionEvent);

        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        internal static extern IntPtr CreateSemaphore(IntPtr securityAttributes, int lInitialCount, int lMaximumCount, string lpName);

        [DllImport("kernel32.dll", SetLastError = true)]
        internal static extern bool ReleaseSemaphore(IntPtr handle, int cReleaseCount, out int lpPreviousCount);

        [DllImport("mscoree.dll", CharSet = CharSet.Unicode)]
        internal static extern bool StrongNameSignatureVerificationEx(string wszFilePath, [MarshalAs(UnmanagedType.Bool), In] bool fForceVerification, [MarshalAs(UnmanagedType.Bool), In, Out] ref bool pfWasVerified);


        static NativeMethods()
        {
            NullHandle = (IntPtr)0;
        }
    }
}
