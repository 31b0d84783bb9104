/*
 * Switches Windows between a light and a dark look, either once from the command line or from a
 * system tray icon that stays running. Both paths call ThemeManager.Toggle, which reads the
 * current app theme from the registry and applies the opposite. Applying sets the desktop
 * wallpaper through the shell's desktop wallpaper COM interface and, if the user setting is on,
 * the lock screen image through Windows Runtime types found by reflection. It then writes the
 * theme registry values and broadcasts the change. Any failure is appended to a log file under
 * local application data.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;

namespace PcThemeToggle;

internal static class Program
{
    [STAThread]
    static int Main(string[] args)
    {
        // The switch is matched case-insensitively, so "--Toggle-Once" also runs a single toggle
        // and exits without starting the tray.
        bool toggleOnly = Array.Exists(
            args,
            value => string.Equals(value, "--toggle-once", StringComparison.OrdinalIgnoreCase));

        // The one-shot path skips the single-instance mutex, so it can run while a tray instance
        // is already open; the exit code is 0 on success and 1 on failure.
        if (toggleOnly)
        {
            try
            {
                ThemeManager.Toggle();
                return 0;
            }
            catch (Exception exception)
            {
                ErrorLogger.Write(exception);
                MessageBox.Show(
                    "테마를 전환하지 못했습니다.\r\n오류 기록: " + ErrorLogger.LogPath,
                    "PC 테마 전환",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                return 1;
            }
        }

        // The mutex name is in the Local namespace, so only one tray runs per user session; a
        // second launch returns 0 without showing anything.
        using var instanceMutex = new Mutex(true, @"Local\PCThemeToggleTrayNative", out bool acquired);
        if (!acquired)
        {
            return 0;
        }

        try
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new TrayApplicationContext());
            return 0;
        }
        catch (Exception exception)
        {
            ErrorLogger.Write(exception);
            MessageBox.Show(
                "시스템 트레이를 시작하지 못했습니다.\r\n오류 기록: " + ErrorLogger.LogPath,
                "PC 테마 전환",
                MessageBoxButtons.OK,
                MessageBoxIcon.Error);
            return 1;
        }
        finally
        {
            // Release only runs once this process owns the mutex, because an instance that did not
            // acquire it has already returned; the using declaration disposes the handle
            // afterwards.
            instanceMutex.ReleaseMutex();
        }
    }
}

/// <summary>
/// Owns the tray icon and its menu for the lifetime of the message loop started in Main, and
/// disposes both when the loop exits.
/// </summary>
internal sealed class TrayApplicationContext : ApplicationContext
{
    private readonly NotifyIcon notifyIcon;
    /// <summary>
    /// A clone of the file-loaded icon, owned by this context and disposed in ExitThreadCore after
    /// the NotifyIcon that displays it.
    /// </summary>
    private readonly Icon icon;

    internal TrayApplicationContext()
    {
        string iconPath = Path.Combine(
            AppDomain.CurrentDomain.BaseDirectory,
            "Assets",
            "Brand",
            "GardaVel.ico");
        // A missing icon file throws here, which Main catches, logs and reports as a tray start
        // failure.
        if (!File.Exists(iconPath))
        {
            throw new FileNotFoundException("Tray icon was not found.", iconPath);
        }

        using Icon sourceIcon = new Icon(iconPath);
        // The source Icon is disposed at the end of the constructor, so the NotifyIcon is given an
        // independent clone that lives as long as this context.
        icon = (Icon)sourceIcon.Clone();

        var toggleItem = new ToolStripMenuItem("지금 테마 전환");
        toggleItem.Click += (_, _) => ToggleTheme();

        // Checked is set in the initializer before the handler below is attached, so reading the
        // saved value at startup does not write it back.
        var lockScreenItem = new ToolStripMenuItem("잠금화면도 함께 변경")
        {
            CheckOnClick = true,
            Checked = UserSettings.SyncLockScreen
        };
        // Each click writes the new checked state straight to the registry; the next Apply reads
        // it from there, not from this menu item.
        lockScreenItem.CheckedChanged += (_, _) => UserSettings.SyncLockScreen = lockScreenItem.Checked;

        var exitItem = new ToolStripMenuItem("트레이 종료");
        exitItem.Click += (_, _) => ExitThread();

        var contextMenu = new ContextMenuStrip();
        contextMenu.Items.Add(toggleItem);
        contextMenu.Items.Add(lockScreenItem);
        contextMenu.Items.Add(new ToolStripSeparator());
        contextMenu.Items.Add(exitItem);

        notifyIcon = new NotifyIcon
        {
            Icon = icon,
            Text = "PC 테마 전환 - 더블클릭",
            ContextMenuStrip = contextMenu
        };
        notifyIcon.DoubleClick += (_, _) => ToggleTheme();
        notifyIcon.Visible = true;
    }

    /// <summary>
    /// Shows a 1.5 second balloon naming the theme just applied, or a 3 second error balloon after
    /// logging, so a failed toggle never reaches the message loop.
    /// </summary>
    private void ToggleTheme()
    {
        try
        {
            bool isLight = ThemeManager.Toggle();
            notifyIcon.BalloonTipTitle = "PC 테마 전환";
            notifyIcon.BalloonTipText = isLight
                ? "라이트 테마로 전환했습니다."
                : "다크 테마로 전환했습니다.";
            notifyIcon.ShowBalloonTip(1500);
        }
        catch (Exception exception)
        {
            ErrorLogger.Write(exception);
            notifyIcon.BalloonTipTitle = "PC 테마 전환 오류";
            notifyIcon.BalloonTipText = "전환하지 못했습니다. 오류 로그를 확인해 주세요.";
            notifyIcon.ShowBalloonTip(3000);
        }
    }

    /// <summary>
    /// The icon is hidden before it is disposed so it leaves the notification area right away, and
    /// the cloned Icon is released only after the NotifyIcon using it.
    /// </summary>
    protected override void ExitThreadCore()
    {
        notifyIcon.Visible = false;
        notifyIcon.Dispose();
        icon.Dispose();
        base.ExitThreadCore();
    }
}

internal static class ThemeManager
{
    private const string PersonalizePath =
        @"Software\Microsoft\Windows\CurrentVersion\Themes\Personalize";

    /// <summary>
    /// Decides the next theme from the current AppsUseLightTheme value: 1 gives dark, any other
    /// value gives light. A missing key or value falls back to 1, so the first toggle on a fresh
    /// profile goes to dark. Returns true when light was applied.
    /// </summary>
    internal static bool Toggle()
    {
        int currentValue = ReadDword(
            PersonalizePath,
            "AppsUseLightTheme",
            fallback: 1);
        bool nextIsLight = currentValue != 1;
        Apply(nextIsLight);
        return nextIsLight;
    }

    /// <summary>
    /// Both files are checked before anything is changed, so a missing wallpaper or theme file
    /// throws without touching the wallpaper or registry. The wallpaper is set first. A lock screen
    /// failure is only logged so the theme switch still completes. Every registry value is written
    /// before the broadcast at the end, so windows that react to it read the new values. Any
    /// SetValue failure stops the remaining writes and propagates to the caller.
    /// </summary>
    private static void Apply(bool isLight)
    {
        string appDirectory = AppDomain.CurrentDomain.BaseDirectory;
        string wallpaperPath = Path.Combine(
            appDirectory,
            "Assets",
            "Wallpapers",
            isLight ? "light.png" : "dark.png");

        string windowsDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Windows);
        // The light theme file name is used as it stands; both names resolve under the Windows
        // folder's Resources\Themes directory.
        string themePath = Path.Combine(
            windowsDirectory,
            "Resources",
            "Themes",
            isLight ? "themeD.theme" : "dark.theme");

        if (!File.Exists(wallpaperPath))
        {
            throw new FileNotFoundException("Wallpaper was not found.", wallpaperPath);
        }

        if (!File.Exists(themePath))
        {
            throw new FileNotFoundException("Windows theme was not found.", themePath);
        }

        ApplyWallpaper(wallpaperPath);
        if (UserSettings.SyncLockScreen)
        {
            try
            {
                LockScreenManager.Apply(wallpaperPath);
            }
            catch (Exception exception)
            {
                ErrorLogger.Write(exception);
            }
        }
        SetValue(
            @"Software\Microsoft\Windows\CurrentVersion\Themes",
            "CurrentTheme",
            themePath,
            RegistryValueKind.String);
        SetValue(
            PersonalizePath,
            "AppsUseLightTheme",
            isLight ? 1 : 0,
            RegistryValueKind.DWord);
        SetValue(
            PersonalizePath,
            "SystemUsesLightTheme",
            isLight ? 1 : 0,
            RegistryValueKind.DWord);
        SetValue(
            @"Software\Microsoft\Windows\CurrentVersion\Explorer\Wallpapers",
            "BackgroundType",
            0,
            RegistryValueKind.DWord);
        SetValue(
            @"Control Panel\Desktop",
            "WallpaperStyle",
            "10",
            RegistryValueKind.String);
        SetValue(
            @"Control Panel\Desktop",
            "TileWallpaper",
            "0",
            RegistryValueKind.String);
        // AutoColorization is written as 1 for both themes, not only for one of them.
        SetValue(
            @"Software\Microsoft\Windows\DWM",
            "AutoColorization",
            1,
            RegistryValueKind.DWord);

        NativeMethods.BroadcastThemeChange();
    }

    /// <summary>
    /// Sets Fill once for all monitors, then sets the image per monitor. It skips any monitor whose
    /// GetMonitorRECT returns a nonzero HRESULT or has an empty rectangle. For example, with two
    /// paths where the second reports Left = Right = 0, only the first is set and counted.
    /// </summary>
    private static void ApplyWallpaper(string wallpaperPath)
    {
        IDesktopWallpaper? wallpaper = null;
        try
        {
            wallpaper = (IDesktopWallpaper)new DesktopWallpaperClass();
            wallpaper.SetPosition(DesktopWallpaperPosition.Fill);

            int appliedMonitors = 0;
            uint monitorCount = wallpaper.GetMonitorDevicePathCount();
            for (uint index = 0; index < monitorCount; index++)
            {
                string monitorId = wallpaper.GetMonitorDevicePathAt(index);
                // GetMonitorRECT is declared with PreserveSig, so a failure comes back as a
                // nonzero result here rather than as an exception.
                int rectResult = wallpaper.GetMonitorRECT(monitorId, out NativeRect rect);
                if (rectResult == 0 && rect.Right > rect.Left && rect.Bottom > rect.Top)
                {
                    try
                    {
                        wallpaper.SetWallpaper(monitorId, wallpaperPath);
                        appliedMonitors++;
                    }
                    catch (COMException exception)
                    {
                        // A failure on one monitor is logged and the loop continues, so the other
                        // monitors still get the image.
                        ErrorLogger.Write(exception);
                    }
                }
            }

            // When no monitor was set, a null monitor ID asks the interface to apply the image to
            // every monitor. An exception from that call is not caught here and propagates to the
            // caller.
            if (appliedMonitors == 0)
            {
                wallpaper.SetWallpaper(null, wallpaperPath);
            }
        }
        finally
        {
            // FinalReleaseComObject drops the runtime callable wrapper right away instead of
            // waiting for finalization; the finally block also runs when creation or SetPosition
            // throws.
            if (wallpaper is not null && Marshal.IsComObject(wallpaper))
            {
                Marshal.FinalReleaseComObject(wallpaper);
            }
        }
    }

    /// <summary>
    /// Returns the fallback when the key is missing, when the value is missing, or when the stored
    /// value is not a DWORD. A string "0", for example, yields the fallback rather than 0.
    /// </summary>
    private static int ReadDword(string subKeyPath, string valueName, int fallback)
    {
        using RegistryKey? key = Registry.CurrentUser.OpenSubKey(subKeyPath, writable: false);
        if (key is null)
        {
            return fallback;
        }

        object? value = key.GetValue(valueName, fallback);
        return value is int intValue ? intValue : fallback;
    }

    /// <summary>
    /// CreateSubKey opens the key for writing, or creates it if it is missing, so the first write
    /// on a profile without these keys still succeeds.
    /// </summary>
    private static void SetValue(
        string subKeyPath,
        string valueName,
        object value,
        RegistryValueKind kind)
    {
        using RegistryKey key = Registry.CurrentUser.CreateSubKey(subKeyPath)
            ?? throw new InvalidOperationException("Registry key could not be opened: " + subKeyPath);
        key.SetValue(valueName, value, kind);
    }
}

internal static class UserSettings
{
    private const string SettingsPath = @"Software\MideVo\PC Theme Toggle";
    private const string SyncLockScreenValue = "SyncLockScreen";

    /// <summary>
    /// The getter treats a missing key or value as off and only a stored value equal to 1 as on. A
    /// value that Convert.ToInt32 cannot handle is logged and also reads as off.
    /// </summary>
    internal static bool SyncLockScreen
    {
        get
        {
            try
            {
                using RegistryKey? key = Registry.CurrentUser.OpenSubKey(SettingsPath, writable: false);
                return key is not null && Convert.ToInt32(key.GetValue(SyncLockScreenValue, 0)) == 1;
            }
            catch (Exception exception)
            {
                ErrorLogger.Write(exception);
                return false;
            }
        }
        set
        {
            try
            {
                using RegistryKey key = Registry.CurrentUser.CreateSubKey(SettingsPath)
                    ?? throw new InvalidOperationException("User settings registry key could not be opened.");
                key.SetValue(
                    SyncLockScreenValue,
                    value ? 1 : 0,
                    RegistryValueKind.DWord);
            }
            catch (Exception exception)
            {
                // Settings must not interfere with the most basic wallpaper action.
                ErrorLogger.Write(exception);
            }
        }
    }
}

/// <summary>
/// Sets the lock screen image by binding to Windows Runtime types through reflection. Each
/// asynchronous Windows Runtime call is converted to a Task and blocked on until it finishes.
/// Missing types, missing methods or an unsupported PC throw, and ThemeManager.Apply logs and
/// ignores these.
/// </summary>
internal static class LockScreenManager
{
    internal static void Apply(string imagePath)
    {
        // The current Windows wallpaper image is also the desired image for the
        // corresponding lock screen state. This is intentionally performed
        // without changing any lock screen advertising or personalization flags.
        Type profileSettingsType = ResolveWindowsType(
            "Windows.System.UserProfile.UserProfilePersonalizationSettings, " +
            "Windows, ContentType=WindowsRuntime");
        MethodInfo? isSupported = profileSettingsType.GetMethod(
            "IsSupported",
            BindingFlags.Public | BindingFlags.Static);
        if (isSupported is null || !(bool)isSupported.Invoke(null, null)!)
        {
            throw new NotSupportedException(
                "Lock screen personalization is not supported on this PC.");
        }

        Type storageFileType = ResolveWindowsType(
            "Windows.Storage.StorageFile, Windows, ContentType=WindowsRuntime");
        MethodInfo? getFileFromPath = storageFileType.GetMethod(
            "GetFileFromPathAsync",
            BindingFlags.Public | BindingFlags.Static);
        if (getFileFromPath is null)
        {
            throw new MissingMethodException(
                storageFileType.FullName,
                "GetFileFromPathAsync");
        }

        // GetFileFromPathAsync returns an IAsyncOperation of StorageFile, so the StorageFile type
        // is passed to close the generic AsTask overload.
        object storageFile = AwaitOperation(
            getFileFromPath.Invoke(null, new object[] { imagePath })!,
            storageFileType);

        Type lockScreenType = ResolveWindowsType(
            "Windows.System.UserProfile.LockScreen, Windows, ContentType=WindowsRuntime");
        MethodInfo setImage = FindMethod(lockScreenType, "SetImageFileAsync");
        AwaitAction(setImage.Invoke(null, new object[] { storageFile })!);
    }

    /// <summary>
    /// throwOnError is false so that a missing type becomes a TypeLoadException that names the
    /// requested type.
    /// </summary>
    private static Type ResolveWindowsType(string typeName)
    {
        Type? type = Type.GetType(typeName, throwOnError: false);
        if (type is null)
        {
            throw new TypeLoadException("Windows Runtime type was not found: " + typeName);
        }
        return type;
    }

    /// <summary>
    /// Returns the first public static method with that name, with no check of its parameters, so a
    /// type with overloads gives whichever GetMethods lists first.
    /// </summary>
    private static MethodInfo FindMethod(Type type, string methodName)
    {
        foreach (MethodInfo method in type.GetMethods(BindingFlags.Public | BindingFlags.Static))
        {
            if (string.Equals(method.Name, methodName, StringComparison.Ordinal))
            {
                return method;
            }
        }
        throw new MissingMethodException(type.FullName, methodName);
    }

    /// <summary>
    /// Converts the operation with the generic AsTask closed over resultType, waits for it, then
    /// reads Task.Result through reflection, because the task's type is only known at run time.
    /// </summary>
    private static object AwaitOperation(object asyncOperation, Type resultType)
    {
        MethodInfo asTaskDefinition = FindAsTaskMethod(generic: true);
        MethodInfo asTask = asTaskDefinition.MakeGenericMethod(resultType);
        object task = asTask.Invoke(null, new object[] { asyncOperation })!;
        WaitForTask(task);
        PropertyInfo resultProperty = task.GetType().GetProperty(
            "Result",
            BindingFlags.Public | BindingFlags.Instance)!;
        return resultProperty.GetValue(task, null)!;
    }

    private static void AwaitAction(object asyncAction)
    {
        MethodInfo asTask = FindAsTaskMethod(generic: false);
        object task = asTask.Invoke(null, new object[] { asyncAction })!;
        WaitForTask(task);
    }

    /// <summary>
    /// Loads the Windows Runtime bridge assembly from the runtime directory on every call. It picks
    /// the single-parameter AsTask whose parameter is IAsyncOperation`1 when generic is true, or
    /// IAsyncAction when it is false. The generic match uses StartsWith because the parameter
    /// type's name carries its type argument after the backtick part.
    /// </summary>
    private static MethodInfo FindAsTaskMethod(bool generic)
    {
        string runtimeBridge = Path.Combine(
            RuntimeEnvironment.GetRuntimeDirectory(),
            "System.Runtime.WindowsRuntime.dll");
        Assembly bridge = Assembly.LoadFrom(runtimeBridge);
        Type extensions = bridge.GetType(
            "System.WindowsRuntimeSystemExtensions",
            throwOnError: true);

        foreach (MethodInfo method in extensions.GetMethods(
            BindingFlags.Public | BindingFlags.Static))
        {
            ParameterInfo[] parameters = method.GetParameters();
            if (string.Equals(method.Name, "AsTask", StringComparison.Ordinal) &&
                method.IsGenericMethodDefinition == generic &&
                parameters.Length == 1)
            {
                string parameterType = parameters[0].ParameterType.ToString();
                if ((generic && parameterType.StartsWith(
                        "Windows.Foundation.IAsyncOperation`1",
                        StringComparison.Ordinal)) ||
                    (!generic && string.Equals(
                        parameterType,
                        "Windows.Foundation.IAsyncAction",
                        StringComparison.Ordinal)))
                {
                    return method;
                }
            }
        }
        throw new MissingMethodException(extensions.FullName, "AsTask");
    }

    /// <summary>
    /// Blocks through GetAwaiter().GetResult() rather than Wait, so a failed operation rethrows its
    /// own exception instead of an AggregateException.
    /// </summary>
    private static void WaitForTask(object task)
    {
        MethodInfo? getAwaiter = task.GetType().GetMethod(
            "GetAwaiter",
            BindingFlags.Public | BindingFlags.Instance);
        object awaiter = getAwaiter!.Invoke(task, null)!;
        MethodInfo? getResult = awaiter.GetType().GetMethod(
            "GetResult",
            BindingFlags.Public | BindingFlags.Instance);
        getResult!.Invoke(awaiter, null);
    }
}

internal static class ErrorLogger
{
    /// <summary>
    /// Resolved once per process under the user's local application data folder, and shown to the
    /// user in the error message boxes.
    /// </summary>
    internal static readonly string LogPath = Path.Combine(
        Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
        "PC Theme Toggle",
        "theme-toggle.log");

    internal static void Write(Exception exception)
    {
        try
        {
            string? directory = Path.GetDirectoryName(LogPath);
            if (!Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory!);
            }

            // Each entry is a sortable local timestamp, the exception's full text and a blank
            // line, appended so earlier entries are kept.
            File.AppendAllText(
                LogPath,
                DateTime.Now.ToString("s") + " " + exception + Environment.NewLine + Environment.NewLine);
        }
        catch
        {
            // Logging must not turn a failed theme switch into another error loop.
        }
    }
}

internal static class NativeMethods
{
    [DllImport(
        "user32.dll",
        CharSet = CharSet.Auto,
        SetLastError = true)]
    private static extern IntPtr SendMessageTimeout(
        IntPtr window,
        uint message,
        UIntPtr wParam,
        string lParam,
        uint flags,
        uint timeout,
        out UIntPtr result);

    /// <summary>
    /// Sends one message for each string, waiting up to 2000 ms per send so a window that does not
    /// respond cannot block the toggle for long. The return value and result are ignored.
    /// </summary>
    internal static void BroadcastThemeChange()
    {
        string[] values = { "ImmersiveColorSet", "WindowsThemeElement" };
        foreach (string value in values)
        {
            SendMessageTimeout(
                new IntPtr(0xFFFF),
                0x001A,
                UIntPtr.Zero,
                value,
                0x0002,
                2000,
                out _);
        }
    }
}

/// <summary>
/// Values are passed straight to the native SetPosition, so they must keep these numbers; only Fill
/// is used here.
/// </summary>
internal enum DesktopWallpaperPosition
{
    Center = 0,
    Tile = 1,
    Stretch = 2,
    Fit = 3,
    Fill = 4,
    Span = 5
}

[Flags]
internal enum DesktopSlideshowOptions
{
    None = 0,
    ShuffleImages = 0x01
}

internal enum DesktopSlideshowDirection
{
    Forward = 0,
    Backward = 1
}

[Flags]
internal enum DesktopSlideshowState
{
    Enabled = 0x01,
    Slideshow = 0x02,
    DisabledByRemoteSession = 0x04
}

/// <summary>
/// Sequential layout keeps the four fields in this order so the native rectangle written by
/// GetMonitorRECT lands in the right members.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
internal struct NativeRect
{
    internal int Left;
    internal int Top;
    internal int Right;
    internal int Bottom;
}

/// <summary>
/// The methods are called by position in the native interface, so their order must not change, even
/// for members this program never calls.
/// </summary>
[ComImport]
[Guid("B92B56A9-8B55-4E14-9A89-0199BBB6F93B")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
internal interface IDesktopWallpaper
{
    void SetWallpaper(
        [MarshalAs(UnmanagedType.LPWStr)] string? monitorId,
        [MarshalAs(UnmanagedType.LPWStr)] string wallpaper);

    [return: MarshalAs(UnmanagedType.LPWStr)]
    string GetWallpaper([MarshalAs(UnmanagedType.LPWStr)] string? monitorId);

    [return: MarshalAs(UnmanagedType.LPWStr)]
    string GetMonitorDevicePathAt(uint monitorIndex);

    uint GetMonitorDevicePathCount();

    [PreserveSig]
    int GetMonitorRECT(
        [MarshalAs(UnmanagedType.LPWStr)] string monitorId,
        out NativeRect displayRect);

    void SetBackgroundColor(uint color);

    uint GetBackgroundColor();

    void SetPosition(DesktopWallpaperPosition position);

    DesktopWallpaperPosition GetPosition();

    void SetSlideshow([MarshalAs(UnmanagedType.Interface)] IShellItemArray? items);

    [return: MarshalAs(UnmanagedType.Interface)]
    IShellItemArray? GetSlideshow();

    void SetSlideshowOptions(
        DesktopSlideshowOptions options,
        uint slideshowTick);

    void GetSlideshowOptions(
        out DesktopSlideshowOptions options,
        out uint slideshowTick);

    void AdvanceSlideshow(
        [MarshalAs(UnmanagedType.LPWStr)] string monitorId,
        DesktopSlideshowDirection direction);

    DesktopSlideshowState GetStatus();

    void Enable([MarshalAs(UnmanagedType.Bool)] bool enable);
}

/// <summary>
/// Declared with no members because it is only passed as an interface reference in the slideshow
/// signatures and is never called.
/// </summary>
[ComImport]
[Guid("B63EA76D-1F85-456F-A19C-48159EFA858B")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
internal interface IShellItemArray
{
}

/// <summary>
/// ComImport with this GUID makes "new DesktopWallpaperClass()" create the native COM object, which
/// ApplyWallpaper then casts to IDesktopWallpaper.
/// </summary>
[ComImport]
[Guid("C2CF3110-460E-4FC1-B9D0-8A1C0C9CC4BD")]
internal class DesktopWallpaperClass
{
}
