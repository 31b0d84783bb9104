/*
 * Checks that a toggle copies the new wallpaper to the lock screen only while SyncLockScreen is
 * on.
 */
using System;
using Xunit;

namespace PcThemeToggle;

public class LockScreenTests
{
    /// <summary>
    /// throwOnError makes an unresolved Windows assembly fail the test instead of yielding null.
    /// </summary>
    private static Uri? LockScreenImage() =>
        (Uri?)Type.GetType("Windows.System.UserProfile.LockScreen, Windows, ContentType=WindowsRuntime", throwOnError: true)!
            .GetProperty("OriginalImageFile")!
            .GetValue(null);

    [Fact]
    public void SwitchSetsLockScreenOnlyWhenChecked()
    {
        Desktop.UseWindowsFolder(withThemes: true);
        long logLength = Desktop.LogLength;
        try
        {
            UserSettings.SyncLockScreen = true;
            bool isLight = ThemeManager.Toggle();
            Assert.Equal(Desktop.WallpaperFile(isLight), LockScreenImage()!.LocalPath);
            Assert.Equal(logLength, Desktop.LogLength);

            UserSettings.SyncLockScreen = false;
            ThemeManager.Toggle();
            // Sync is off, so the image stays the first toggle's wallpaper.
            Assert.Equal(Desktop.WallpaperFile(isLight), LockScreenImage()!.LocalPath);
        }
        finally
        {
            UserSettings.SyncLockScreen = false;
        }
    }
}
