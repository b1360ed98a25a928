/*
 * Tests the installer's copy step against real folders. Each case writes a small payload beside
 * the test assembly, runs InstallCore into a fresh temp folder, and then checks the copied files,
 * the returned exe path and the reports. Recorder keeps the reports in a list as they are made, so
 * the asserts can read them right after the call. Dispose deletes both folders after each case.
 */
using System;
using System.Collections.Generic;
using System.IO;
using NetHookSetup;
using Xunit;

namespace NetHook.Tests;

/// <summary>
/// One class, so its cases run one after another: each makes the "payload" folder beside the
/// test assembly, where InstallCore looks for it, and removes it again.
/// </summary>
public class SetupTests : IDisposable
{
    private readonly string _payload = Path.Combine(AppContext.BaseDirectory, "payload");
    /// <summary>
    /// A new GUID per instance gives each case its own destination folder.
    /// </summary>
    private readonly string _dest    = Path.Combine(Path.GetTempPath(), "NetHookSetupTests-" + Guid.NewGuid().ToString("N"));

    public void Dispose()
    {
        if (Directory.Exists(_payload)) Directory.Delete(_payload, recursive: true);
        if (Directory.Exists(_dest))    Directory.Delete(_dest, recursive: true);
    }

    /// <summary>Collects reports at once, where Progress&lt;T&gt; would post them later.</summary>
    private sealed class Recorder<T> : IProgress<T>
    {
        public List<T> Seen { get; } = new();
        public void Report(T value) => Seen.Add(value);
    }

    private void MakePayload(params string[] relPaths)
    {
        foreach (string rel in relPaths)
        {
            string path = Path.Combine(_payload, rel);
            Directory.CreateDirectory(Path.GetDirectoryName(path)!);
            File.WriteAllText(path, "bytes of " + rel);
        }
    }

    [Fact]
    public void InstallCore_CopiesPayloadAndReturnsExe()
    {
        string native = Path.Combine("hooks", "native.dll");
        MakePayload("NetHook.exe", native);
        Directory.CreateDirectory(_dest);
        // A stale exe in the destination lets the content check below prove that the payload copy
        // overwrote it.
        File.WriteAllText(Path.Combine(_dest, "NetHook.exe"), "an earlier install");
        var progress = new Recorder<double>();
        var status   = new Recorder<string>();

        string? exe = Setup.InstallCore(false, _dest, progress, status);

        Assert.Equal(Path.Combine(_dest, "NetHook.exe"), exe);
        Assert.Equal("bytes of NetHook.exe", File.ReadAllText(exe!));
        Assert.Equal("bytes of " + native, File.ReadAllText(Path.Combine(_dest, native)));
        // With two payload files the reports are 0.5 and then 1.0, so the last one must be exactly
        // 1.0.
        Assert.Equal(1.0, progress.Seen[^1]);
        Assert.Contains($"Copying {native}…", status.Seen);
    }

    [Fact]
    public void InstallCore_NoPayloadThrows_NoExeReturnsNull()
    {
        // Called before MakePayload, so the payload folder is absent and Directory.GetFiles
        // throws.
        Assert.Throws<DirectoryNotFoundException>(() => Setup.InstallCore(false, _dest, null, null));

        MakePayload(Path.Combine("hooks", "native.dll"));
        // A payload without NetHook.exe is still copied, but the call returns null.
        Assert.Null(Setup.InstallCore(false, _dest, null, null));
    }
}
