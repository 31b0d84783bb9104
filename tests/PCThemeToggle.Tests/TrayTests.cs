/*
 * Exercises the tray through TrayApplicationContext, reading its private notifyIcon by reflection
 * and clicking context-menu items by position. Tests cover the single-instance mutex, switching
 * themes, an error balloon with a log entry, the saved lock-screen checkbox and exiting. Menu
 * positions are fixed: 0 switches, 1 toggles lock-screen sync, 3 exits.
 */
using System;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Xunit;

namespace PcThemeToggle;

public class TrayTests
{
    private static NotifyIcon Icon(TrayApplicationContext context) =>
        (NotifyIcon)typeof(TrayApplicationContext)
            .GetField("notifyIcon", BindingFlags.NonPublic | BindingFlags.Instance)!
            .GetValue(context)!;

    private static ToolStripMenuItem Item(TrayApplicationContext context, int index) =>
        (ToolStripMenuItem)Icon(context).ContextMenuStrip.Items[index];

    [Fact]
    public async Task SecondInstanceReturnsAtOnce()
    {
        using ManualResetEventSlim held = new ManualResetEventSlim();
        using ManualResetEventSlim done = new ManualResetEventSlim();
        // A mutex belongs to the thread that owns it, so a separate thread takes it and later
        // releases it itself.
        Thread owner = new Thread(() =>
        {
            using Mutex mutex = new Mutex(true, @"Local\PCThemeToggleTrayNative", out bool _);
            held.Set();
            done.Wait();
            mutex.ReleaseMutex();
        });
        owner.Start();
        // Main must start only after the mutex is held, or it would take it first.
        held.Wait();
        try
        {
            Task<int> second = Task.Run(() => Desktop.Main());
            // The 10-second delay turns a blocking Main into a failed assertion instead of a hung
            // test.
            Assert.Same(second, await Task.WhenAny(second, Task.Delay(TimeSpan.FromSeconds(10))));
            Assert.Equal(0, await second);
        }
        finally
        {
            // Lets the owner release the mutex and end before the test returns.
            done.Set();
            owner.Join();
        }
    }

    [Fact]
    public void SwitchItemTogglesAndSaysWhichTheme()
    {
        Desktop.UseWindowsFolder(withThemes: true);
        using TrayApplicationContext context = new TrayApplicationContext();
        for (int run = 0; run < 2; run++)
        {
            bool isLight = !Desktop.LightTheme;

            // PerformClick runs the Click handler synchronously, so the theme has changed on the
            // next line.
            Item(context, 0).PerformClick();

            Assert.Equal(isLight, Desktop.LightTheme);
            Assert.Equal(isLight ? "라이트 테마로 전환했습니다." : "다크 테마로 전환했습니다.", Icon(context).BalloonTipText);
        }
    }

    [Fact]
    public void FailedSwitchShowsErrorBalloonAndLogs()
    {
        // Missing theme files make the switch fail.
        Desktop.UseWindowsFolder(withThemes: false);
        using TrayApplicationContext context = new TrayApplicationContext();
        long logLength = Desktop.LogLength;

        Item(context, 0).PerformClick();

        Assert.Equal("PC 테마 전환 오류", Icon(context).BalloonTipTitle);
        // The failure must append to the error log.
        Assert.True(Desktop.LogLength > logLength);
    }

    [Fact]
    public void LockScreenCheckIsSavedAndShownAtNextStart()
    {
        const string settingsPath = @"Software\MideVo\PC Theme Toggle";
        // Starts from a known unchecked state.
        UserSettings.SyncLockScreen = false;
        using (TrayApplicationContext context = new TrayApplicationContext())
        {
            Assert.False(Item(context, 1).Checked);
            Item(context, 1).PerformClick();
            // Checking stores 1 under the program's HKCU settings key.
            Assert.Equal(1, Desktop.Value(settingsPath, "SyncLockScreen"));
        }

        // A fresh context must read the saved value when it is built.
        using (TrayApplicationContext context = new TrayApplicationContext())
        {
            Assert.True(Item(context, 1).Checked);
            Item(context, 1).PerformClick();
            Assert.Equal(0, Desktop.Value(settingsPath, "SyncLockScreen"));
        }
    }

    [Fact]
    public void ExitItemHidesIconAndEndsTheLoop()
    {
        // No using: the exit item is expected to end the context itself.
        TrayApplicationContext context = new TrayApplicationContext();
        NotifyIcon icon = Icon(context);
        bool exited = false;
        // ThreadExit is raised when the context exits its thread, so this flag shows the message
        // loop would end.
        context.ThreadExit += (_, _) => exited = true;

        Item(context, 3).PerformClick();

        Assert.False(icon.Visible);
        Assert.True(exited);
    }
}
