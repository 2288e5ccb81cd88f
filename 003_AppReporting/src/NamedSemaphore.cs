/*
 * Wraps a native semaphore as a WaitHandle: each constructor creates or opens it through
 * CreateSemaphore and stores the handle, so inherited waits and the Release methods act on it.
 */
using System.Runtime.InteropServices;
using App.Reporting;

namespace App.Reporting
{
internal class NamedSemaphore : System.Threading.WaitHandle
{
    /// <summary>
    /// Passing a null name makes the semaphore unnamed.
    /// </summary>
    internal NamedSemaphore(int initialCount, int maximumCount) : this(initialCount, maximumCount, (string)null)
    {
    }

    internal NamedSemaphore(int initialCount, int maximumCount, string name)
    {
        System.IntPtr thisHandle = NativeMethods.CreateSemaphore(System.IntPtr.Zero, initialCount, maximumCount, name);
        base.Handle = thisHandle;
    }

    internal NamedSemaphore(int initialCount, int maximumCount, string name, out bool createdNew)
    {
        createdNew = false;
        System.IntPtr thisHandle = NativeMethods.CreateSemaphore(System.IntPtr.Zero, initialCount, maximumCount, name);
        int num = Marshal.GetLastWin32Error();
        // createdNew is false only when the last Win32 error right after the call equals 183; any
        // other value counts as new.
        createdNew = !(num == 183);
        base.Handle = thisHandle;
    }

    internal int Release()
    {
        return Release(1);
    }

    internal int Release(int releaseCount)
    {
        int result = 0;
        // On success, result receives the count before this release, so count 2 released by 1
        // returns 2; on failure a bare Exception is thrown.
        if (!NativeMethods.ReleaseSemaphore(base.Handle, releaseCount, out result))
        {
            throw new System.Exception();
        }
        return result;
    }
}
} // namespace App.Reporting
