/*
 * Schedules an application or named event to run at a given time through CoreDLL.dll, and declares
 * imports for mutexes, events, waits and handle closing. RunAppAtTime turns a DateTime into a file
 * time, shifts it to local time, has native code fill a SystemTime, and passes that to
 * CeRunAppAtTime. The TimeSpan overload adds its offset to the current local time and delegates.
 */
using System;
using System.Runtime.InteropServices;

namespace Win32
{
    public static class Win32Helper
    {
        public static void RunAppAtTime(string applicationEvent, DateTime startTime)
        {
            // ToFileTime gives a UTC file time, so the next native call converts it back to local
            // time before it becomes calendar fields.
            long fileTime = startTime.ToFileTime();
            long lpLocalFileTime = 0L;
            SystemTime lpSystemTime = new SystemTime();
            CoreDLL.FileTimeToLocalFileTime(ref fileTime, ref lpLocalFileTime);
            // SystemTime is a class, so it is passed by reference and the native call fills its
            // fields in place.
            CoreDLL.FileTimeToSystemTime(ref lpLocalFileTime, lpSystemTime);
            CoreDLL.CeRunAppAtTime(applicationEvent, lpSystemTime);
        }

        public static void RunAppAtTime(string applicationEvent, TimeSpan timeDisplacement)
        {
            // An offset of five minutes at 10:00 local gives a start time of 10:05 local.
            DateTime startTime = DateTime.Now + timeDisplacement;
            RunAppAtTime(applicationEvent, startTime);
        }
    }
    /// <summary>
    /// Sequential layout keeps the eight 16-bit fields in declared order, matching the native
    /// SYSTEMTIME layout.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class SystemTime
    {
        public short wYear, wMonth, wDayOfWeek, wDay, wHour, wMinute, wSecond, wMilliseconds;
    }
    public static partial class CoreDLL
    {
        [DllImport("CoreDLL.dll")]
        public static extern int CeRunAppAtTime(string application, SystemTime startTime);

        [DllImport("CoreDLL.dll")]
        public static extern int CeRunAppAtEvent(string application, int EventID);

        [DllImport("CoreDLL.dll")]
        public static extern int FileTimeToSystemTime(ref long lpFileTime, SystemTime lpSystemTime);

        [DllImport("CoreDLL.dll")]
        public static extern int FileTimeToLocalFileTime(ref long lpFileTime, ref long lpLocalFileTime);
    }
    public static partial class CoreDLL
    {
        [DllImport("CoreDLL")]
        public static extern IntPtr CreateMutex(IntPtr SecurityPtr, bool initialOwner, string name);

        [DllImport("CoreDLL")]
        public static extern IntPtr ReleaseMutex(IntPtr mutexHandle);
    }
    public static partial class CoreDLL
    {
        #region Event

        [DllImport("CoreDLL.dll")]
        public static extern IntPtr CreateEvent(IntPtr alwaysZero, bool manualReset, bool initialState, string name);

        [DllImport("CoreDLL.dll")]
        public static extern int WaitForSingleObject(IntPtr handle, int waitTimeInMilliseconds);

        [DllImport("CoreDLL.dll", EntryPoint = "EventModify")]
        private static extern int EventModify(IntPtr handle, int eventAction);

        /// <summary>
        /// Calls the private EventModify import with a fixed action code and returns its result.
        /// </summary>
        public static int SetEvent(IntPtr handle)
        {
            return EventModify(handle, 3);
        }

        [DllImport("CoreDLL.dll")]
        public static extern int CloseHandle(IntPtr handle);

        #endregion
    }
}
