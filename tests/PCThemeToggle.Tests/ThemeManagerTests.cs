/*
 * Drives ThemeManager through the --toggle-once entry, its private ApplyWallpaper and a failing
 * Toggle, then checks registry values and monitor wallpapers through Desktop. Each check reads the
 * current state first, so the tests pass from either theme.
 */
using System;
using System.IO;
using System.Reflection;
using Xunit;

namespace PcThemeToggle;

public class ThemeManagerTests
{
    private const string PersonalizePath = @"Software\Microsoft\Windows\CurrentVersion\Themes\Personalize";

    [Fact]
    public void ToggleOnceSwitchesThemeAndWallpaperThenBack()
    {
        Desktop.UseWindowsFolder(withThemes: true);
        // Two runs cover both directions whatever theme the machine starts in.
        for (int run = 0; run < 2; run++)
        {
            // The toggle must land on the opposite of the current theme.
            bool isLight = !Desktop.LightTheme;

            Assert.Equal(0, Desktop.Main("--toggle-once"));

            Assert.Equal(isLight ? 1 : 0, Desktop.Value(PersonalizePath, "AppsUseLightTheme"));
            Assert.Equal(isLight ? 1 : 0, Desktop.Value(PersonalizePath, "SystemUsesLightTheme"));
            // Light expects themeD.theme and dark expects dark.theme, both under Resources/Themes.
            Assert.Equal(
                Path.Combine("Resources", "Themes", isLight ? "themeD.theme" : "dark.theme"),
                Desktop.Value(@"Software\Microsoft\Windows\CurrentVersion\Themes", "CurrentTheme"));
            Assert.Equal(Desktop.WallpaperFile(isLight), Desktop.Wallpaper(0));
        }
    }

    [Fact]
    public void WallpaperSkipsMonitorsWithoutAreaAndFallsBackToAll()
    {
        MethodInfo applyWallpaper = typeof(ThemeManager).GetMethod(
            "ApplyWallpaper", BindingFlags.NonPublic | BindingFlags.Static)!;
        try
        {
            // Both monitors report 0x0, so none has an area and the image must reach all of them.
            Environment.SetEnvironmentVariable("DESKTOP_MONITORS", "0x0,0x0");
            applyWallpaper.Invoke(null, new object[] { "/images/all.png" });
            Assert.Equal("/images/all.png", Desktop.Wallpaper(0));
            Assert.Equal("/images/all.png", Desktop.Wallpaper(1));

            // Only monitor 0 has an area here; monitor 1 must keep all.png from the step above, so
            // the order of these steps matters.
            Environment.SetEnvironmentVariable("DESKTOP_MONITORS", "1920x1080,0x0");
            applyWallpaper.Invoke(null, new object[] { "/images/first.png" });
            Assert.Equal("/images/first.png", Desktop.Wallpaper(0));
            Assert.Equal("/images/all.png", Desktop.Wallpaper(1));
        }
        finally
        {
            // Cleared so later tests see no monitor override.
            Environment.SetEnvironmentVariable("DESKTOP_MONITORS", null);
        }
    }

    [Fact]
    public void MissingThemeFileThrowsAndLeavesRegistryAlone()
    {
        // No theme files in the working directory, so Toggle cannot find its .theme file.
        Desktop.UseWindowsFolder(withThemes: false);
        object? apps = Desktop.Value(PersonalizePath, "AppsUseLightTheme");
        object? system = Desktop.Value(PersonalizePath, "SystemUsesLightTheme");

        FileNotFoundException exception = Assert.Throws<FileNotFoundException>(() => ThemeManager.Toggle());

        Assert.EndsWith(".theme", exception.FileName);
        // Values read before the failure must be unchanged: the missing file stops Toggle before
        // any registry write.
        Assert.Equal(apps, Desktop.Value(PersonalizePath, "AppsUseLightTheme"));
        Assert.Equal(system, Desktop.Value(PersonalizePath, "SystemUsesLightTheme"));
    }
}
