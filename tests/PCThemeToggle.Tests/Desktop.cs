/*
 * Helpers the tests share to run the program and read back what it changed. Main reaches the
 * program's non-public entry point, UseWindowsFolder picks the working directory that theme files
 * are looked up in, and Value, LightTheme, Wallpaper and LogLength read the registry, a monitor's
 * wallpaper and the error log size. Parallel runs are off because all tests share this process's
 * registry, current directory and desktop.
 */
using System;
using System.IO;
using System.Reflection;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PcThemeToggle;

// The state that the program changes: the registry, the stand-in desktop of this process and the log.
internal static class Desktop
{
    internal static int Main(params string[] args)
    {
        // Main is not public, so reflection with NonPublic is needed to reach it.
        MethodInfo main = typeof(Program).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static)!;
        // args goes in as one element so it binds to the string[] parameter, and the boxed exit
        // code is unboxed.
        return (int)main.Invoke(null, new object[] { args })!;
    }

    // The working directory stands for the Windows folder under Mono: stubs/windows, or an empty one.
    internal static void UseWindowsFolder(bool withThemes)
    {
        string folder = Path.Combine(Path.GetTempPath(), "pc-theme-toggle-no-windows");
        if (withThemes)
        {
            DirectoryInfo directory = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            // Walks up from the test binaries until a parent holds stubs/windows.
            while (!Directory.Exists(Path.Combine(directory.FullName, "stubs", "windows")))
            {
                directory = directory.Parent!;
            }
            folder = Path.Combine(directory.FullName, "stubs", "windows");
        }
        Directory.CreateDirectory(folder);
        // This is process-wide, so later relative paths resolve here.
        Directory.SetCurrentDirectory(folder);
    }

    internal static object? Value(string subKeyPath, string valueName)
    {
        using RegistryKey? key = Registry.CurrentUser.OpenSubKey(subKeyPath);
        // Null when the key or the value is missing.
        return key?.GetValue(valueName);
    }

    /// <summary>
    /// Only a stored 0 means dark: a missing value gives Equals(null, 0) false, so light.
    /// </summary>
    internal static bool LightTheme =>
        !Equals(Value(@"Software\Microsoft\Windows\CurrentVersion\Themes\Personalize", "AppsUseLightTheme"), 0);

    internal static string WallpaperFile(bool isLight) => Path.Combine(
        AppDomain.CurrentDomain.BaseDirectory, "Assets", "Wallpapers", isLight ? "light.png" : "dark.png");

    internal static string Wallpaper(uint monitorIndex)
    {
        IDesktopWallpaper wallpaper = (IDesktopWallpaper)new DesktopWallpaperClass();
        return wallpaper.GetWallpaper(wallpaper.GetMonitorDevicePathAt(monitorIndex));
    }

    /// <summary>
    /// 0 when no log exists yet.
    /// </summary>
    internal static long LogLength => File.Exists(ErrorLogger.LogPath) ? new FileInfo(ErrorLogger.LogPath).Length : 0;
}
