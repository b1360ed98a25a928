using System;
using System.IO;

namespace NetHookSetup;

/// <summary>
/// The install step behind <see cref="InstallerWindow"/>. Holds no WPF type, so the tests can
/// compile it in and run it where WPF does not.
/// </summary>
public static class Setup
{
    /// <summary>
    /// Copies every file under the "payload" folder beside the installer into
    /// <paramref name="dest"/>, subfolders kept, replacing the files of an earlier install.
    /// Returns the full path of NetHook.exe in dest when the payload held it, else null.
    /// </summary>
    /// <param name="silent">The window passes false; no caller needs a silent install yet.</param>
    /// <param name="progress">Files copied over all files, in 0..1, reported after each file.</param>
    /// <param name="status">"Copying …" with the file's relative path, reported before each file.</param>
    public static string? InstallCore(bool silent, string dest, IProgress<double>? progress, IProgress<string>? status)
    {
        // A missing payload folder or a failed copy throws as .NET throws it: the window's catch
        // shows the message and lets the user try again.
        string   source = Path.Combine(AppContext.BaseDirectory, "payload");
        string[] files  = Directory.GetFiles(source, "*", SearchOption.AllDirectories);

        for (int i = 0; i < files.Length; i++)
        {
            string rel    = Path.GetRelativePath(source, files[i]);
            string target = Path.Combine(dest, rel);
            status?.Report($"Copying {rel}…");
            Directory.CreateDirectory(Path.GetDirectoryName(target)!);
            File.Copy(files[i], target, overwrite: true);
            progress?.Report((i + 1) / (double)files.Length);
        }

        // Asks the payload, not dest, so an exe left by an earlier install is not launched.
        return File.Exists(Path.Combine(source, "NetHook.exe"))
            ? Path.GetFullPath(Path.Combine(dest, "NetHook.exe"))
            : null;
    }
}
