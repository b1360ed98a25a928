using System;
using System.IO;
using System.Windows;

namespace NetHookSetup;

/// <summary>Start of NetHook-Setup.exe.</summary>
public static class Program
{
    /// <summary>
    /// Shows the installer and hands its <see cref="InstallerWindow.ExitCode"/> on as the
    /// process's exit code: 0 = installed, 1 = cancelled / failed.
    /// </summary>
    [STAThread]
    public static int Main()
    {
        // The per-user programs folder, so the install needs no administrator rights.
        string dest   = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                                     "Programs", "NetHook");
        var    window = new InstallerWindow(dest);
        new Application().Run(window);
        return window.ExitCode;
    }
}
