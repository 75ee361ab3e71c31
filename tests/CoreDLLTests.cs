/*
 * Tests scheduling and Win32-style waits: one test makes three scheduling calls and checks each
 * line of the notify file in call order, the other checks event timeouts, signaling and mutex
 * acquisition.
 */
using System;
using System.IO;
using Win32;
using Xunit;

public class CoreDLLTests
{
    [Fact]
    public void SchedulesRuns()
    {
        // Clearing old output keeps the line indexes below matching this run's calls.
        File.Delete("CoreDLL.notify");
        Win32Helper.RunAppAtTime("a", new DateTime(2026, 12, 24, 18, 30, 5));
        DateTime start = DateTime.Now.AddHours(2);
        Win32Helper.RunAppAtTime("b", TimeSpan.FromHours(2));
        CoreDLL.CeRunAppAtEvent("c", 5);
        string[] lines = File.ReadAllLines("CoreDLL.notify");
        Assert.Equal("a 2026-12-24 18:30:05", lines[0]);
        // Skips the "b " prefix; one second either side absorbs the gap between computing start
        // and scheduling.
        Assert.InRange(DateTime.Parse(lines[1][2..]), start.AddSeconds(-1), start.AddSeconds(1));
        Assert.Equal("c event 5", lines[2]);
    }

    [Fact]
    public void WaitsOnEventsAndMutexes()
    {
        IntPtr handle = CoreDLL.CreateEvent(IntPtr.Zero, false, false, null);
        // 0x102 is WAIT_TIMEOUT, so the unsignaled event must time out.
        Assert.Equal(0x102, CoreDLL.WaitForSingleObject(handle, 50));
        CoreDLL.SetEvent(handle);
        Assert.Equal(0, CoreDLL.WaitForSingleObject(handle, -1));
        CoreDLL.CloseHandle(handle);
        IntPtr mutex = CoreDLL.CreateMutex(IntPtr.Zero, false, null);
        Assert.Equal(0, CoreDLL.WaitForSingleObject(mutex, 0));
        Assert.NotEqual(IntPtr.Zero, CoreDLL.ReleaseMutex(mutex));
    }
}
