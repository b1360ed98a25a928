/*
 * Runs a WPF setup window that moves through two pages, choosing an install folder and reading and
 * accepting the legal notice, and then runs the install on a worker thread. The pages are not
 * separate windows: handlers switch each page's visibility and swap which buttons are shown.
 * OnContinue checks the path before showing the notice, and OnInstall checks acceptance and the
 * path again, then awaits Setup.InstallCore while two Progress objects update the bar and status
 * text. The shared fields link the steps: _installing makes OnClosing refuse to close,
 * _installedExe is what OnLaunch starts, and ExitCode tells the caller how the window ended.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Microsoft.Win32;
using NetHook;

namespace NetHookSetup;

/// <summary>
/// Installer front-end for NetHook-Setup.exe.
/// Pages: Installation Location → License & Legal Notice (EULA) → Install.
/// </summary>
public partial class InstallerWindow : Window
{
    /// <summary>
    /// Starts at 1, so closing the window any way before a finished install reports cancel or
    /// failure. A successful install, the Launch button or the Close button sets it to 0.
    /// </summary>
    public int ExitCode { get; private set; } = 1;          // 0 = installed, 1 = cancelled / failed

    /// <summary>
    /// True only while InstallCore runs: set before the await, cleared on success or failure, and
    /// read by OnClosing.
    /// </summary>
    private bool   _installing;
    /// <summary>
    /// Path returned by InstallCore; it stays null until an install succeeds, and while it is null
    /// OnLaunch starts nothing.
    /// </summary>
    private string? _installedExe;

    public InstallerWindow(string defaultDest)
    {
        // Has to run first, because it creates PathBox, LegalBody and the other named controls
        // that the next lines use.
        InitializeComponent();
        PathBox.Text = defaultDest;

        // The notice is built once here, so going back and forth between pages doesn't add its
        // controls a second time.
        BuildLegalNotice();
    }

    /// <summary>Render <see cref="LegalNotice"/> into styled XAML controls.</summary>
    private void BuildLegalNotice()
    {
        LegalTitle.Text    = LegalNotice.Title;
        LegalSubtitle.Text = LegalNotice.Subtitle;

        foreach (LegalBlock b in LegalNotice.Blocks)
        {
            switch (b.Kind)
            {
                case LegalBlockKind.Heading:
                    AddHeading(b.Text);
                    break;
                case LegalBlockKind.Bullet:
                    AddBullet(b.Text);
                    break;
                case LegalBlockKind.Footnote:
                    AddPara(b.Text, small: true);
                    break;
                // Intro gets no styling of its own here: it looks just like a Paragraph.
                default:                      // Paragraph, Intro
                    AddPara(b.Text);
                    break;
            }
        }
    }

    private void AddHeading(string text)
    {
        // FindResource throws if no "Gold" resource is found, so that brush, and "Fg" and "SubFg"
        // below, must be defined in resources the window can reach.
        LegalBody.Children.Add(new TextBlock
        {
            Text       = text,
            FontSize   = 12.5,
            FontWeight = FontWeights.SemiBold,
            Foreground = (Brush)FindResource("Gold"),
            Margin     = new Thickness(0, 14, 0, 4),
            TextWrapping = TextWrapping.Wrap,
        });
    }

    /// <summary>
    /// small is set only for the Footnote. It gives 10.5 point text, the dimmer SubFg brush, no
    /// bottom gap and a 15 unit line height, against 11.5, Fg, a 6 unit gap and 17 for normal
    /// paragraphs.
    /// </summary>
    private void AddPara(string text, bool small = false)
    {
        LegalBody.Children.Add(new TextBlock
        {
            Text         = text,
            FontSize     = small ? 10.5 : 11.5,
            Foreground   = (Brush)FindResource(small ? "SubFg" : "Fg"),
            Margin       = new Thickness(0, 0, 0, small ? 0 : 6),
            TextWrapping = TextWrapping.Wrap,
            LineHeight   = small ? 15 : 17,
        });
    }

    private void AddBullet(string text)
    {
        // LastChildFill lets the text, added last, take the width left over after the dot, so
        // wrapped lines stay indented beside the dot instead of running under it.
        var row = new DockPanel { Margin = new Thickness(8, 0, 0, 4), LastChildFill = true };
        var dot = new TextBlock
        {
            Text       = "•",
            Foreground = (Brush)FindResource("Gold"),
            Margin     = new Thickness(0, 0, 8, 0),
            VerticalAlignment = VerticalAlignment.Top,
        };
        DockPanel.SetDock(dot, Dock.Left);
        row.Children.Add(dot);
        row.Children.Add(new TextBlock
        {
            Text         = text,
            Foreground   = (Brush)FindResource("Fg"),
            TextWrapping = TextWrapping.Wrap,
            LineHeight   = 17,
        });
        LegalBody.Children.Add(row);
    }

    // ── navigation between pages ────────────────────────────────────────────

    private void OnContinue(object sender, RoutedEventArgs e)
    {
        // Only checks the path; the cleaned-up value is thrown away, and OnInstall checks it again
        // before installing.
        if (!ValidateDest(out _)) return;

        FolderPage.Visibility = Visibility.Collapsed;
        LegalPage.Visibility  = Visibility.Visible;
        BackBtn.Visibility    = Visibility.Visible;
        ContinueBtn.Visibility = Visibility.Collapsed;
        AcceptBtn.Visibility   = Visibility.Visible;
        // Matches the button to the checkbox on every visit, since the box may have been ticked on
        // an earlier visit before going Back.
        AcceptBtn.IsEnabled    = AcceptCheck.IsChecked == true;
        StatusText.Text        = "Please review and accept the license & legal notice.";
    }

    private void OnBack(object sender, RoutedEventArgs e)
    {
        LegalPage.Visibility   = Visibility.Collapsed;
        FolderPage.Visibility  = Visibility.Visible;
        BackBtn.Visibility     = Visibility.Collapsed;
        AcceptBtn.Visibility   = Visibility.Collapsed;
        ContinueBtn.Visibility = Visibility.Visible;
        StatusText.Text        = "Ready to install.";
    }

    /// <summary>
    /// Turning on the button is not the only gate: OnInstall checks the checkbox itself again.
    /// </summary>
    private void OnAcceptToggled(object sender, RoutedEventArgs e)
        => AcceptBtn.IsEnabled = AcceptCheck.IsChecked == true;

    // ── Page 1: install location ────────────────────────────────────────────

    /// <summary>Trim and expand the install path; sets <paramref name="dest"/> on success.</summary>
    private bool ValidateDest(out string dest)
    {
        dest = PathBox.Text.Trim();
        // Text made only of spaces trims down to nothing and is rejected here.
        if (dest.Length == 0) { StatusText.Text = "Please choose an installation folder."; return false; }
        // GetFullPath resolves a relative entry against the current directory, so "apps\tool"
        // becomes a full path under it. Input it can't parse throws, and the catch turns that into
        // a status message.
        try { dest = Path.GetFullPath(dest); }
        catch { StatusText.Text = "That installation path is not valid."; return false; }
        return true;
    }

    private void OnBrowse(object sender, RoutedEventArgs e)
    {
        var dlg = new OpenFolderDialog { Title = "Choose where to install NetHook" };

        // Start the picker in the chosen path's parent folder, if it exists.
        try
        {
            // For "C:\Tools\NetHook" this gives "C:\Tools". Empty or malformed text can make
            // GetParent throw, and the catch below lets the picker open at its default place.
            string? parent = Directory.GetParent(PathBox.Text.Trim())?.FullName;
            if (parent != null && Directory.Exists(parent)) dlg.InitialDirectory = parent;
        }
        catch { /* ignore - picker just opens at its default location */ }

        // ShowDialog returns a nullable bool, so a cancel or a closed dialog leaves the current
        // path alone.
        if (dlg.ShowDialog(this) != true) return;

        // Append the product folder unless the user already picked it.
        string dest = dlg.FolderName;
        // Trailing separators are removed first so GetFileName returns the last folder name.
        // Picking "D:\Tools" gives "D:\Tools\NetHook", while "D:\Tools\nethook" stays as picked
        // because the check ignores case.
        if (!string.Equals(Path.GetFileName(dest.TrimEnd(Path.DirectorySeparatorChar)),
                           "NetHook", StringComparison.OrdinalIgnoreCase))
            dest = Path.Combine(dest, "NetHook");

        PathBox.Text = dest;
    }

    // ── install ─────────────────────────────────────────────────────────────

    private async void OnInstall(object sender, RoutedEventArgs e)
    {
        if (AcceptCheck.IsChecked != true)
        {
            StatusText.Text = "You must accept the license & legal notice to install.";
            return;
        }

        // If the path is no longer valid, the window goes back to the folder page so it can be
        // corrected.
        if (!ValidateDest(out string dest)) { OnBack(sender, e); return; }

        // Set before anything is awaited, so the window can't be closed mid-install; disabling the
        // controls also stops a second install or a page change.
        _installing = true;
        BackBtn.IsEnabled = CancelBtn.IsEnabled = AcceptBtn.IsEnabled = AcceptCheck.IsEnabled = false;
        Bar.Visibility    = Visibility.Visible;
        Bar.Value         = 0;

        // Progress<T> marshals callbacks back to the UI thread automatically.
        var progress = new Progress<double>(v => Bar.Value = v * 100.0);
        // Both Progress objects are made on the UI thread, so their callbacks run there. Progress
        // values are scaled by 100, so a report of 0.25 sets the bar to 25.
        var status   = new Progress<string>(s => StatusText.Text = s);

        try
        {
            // Task.Run keeps the file work off the UI thread. An exception from InstallCore comes
            // back at the await and lands in the catch below.
            _installedExe = await System.Threading.Tasks.Task.Run(
                () => Setup.InstallCore(false, dest, progress, status));

            _installing      = false;
            // Sets the bar to 100 in case the last progress report was lower.
            Bar.Value        = 100;
            StatusText.Text  = "Installation complete.";

            // Swap buttons to the finish state.
            BackBtn.Visibility = CancelBtn.Visibility = AcceptBtn.Visibility = Visibility.Collapsed;
            AcceptCheck.Visibility = Visibility.Collapsed;
            LaunchBtn.Visibility   = CloseBtn.Visibility = Visibility.Visible;
            // Set here so that closing through the title bar after this point also reports
            // success.
            ExitCode = 0;
        }
        catch (Exception ex)
        {
            // Clearing the flag lets the window close again, and turning the controls back on lets
            // the user retry from the notice page.
            _installing      = false;
            Bar.Visibility   = Visibility.Collapsed;
            StatusText.Text  = "Installation failed.";
            BackBtn.IsEnabled = CancelBtn.IsEnabled = AcceptBtn.IsEnabled = AcceptCheck.IsEnabled = true;
            MessageBox.Show(this, ex.Message, "NetHook Setup - installation failed",
                MessageBoxButton.OK, MessageBoxImage.Error);
        }
    }

    private void OnLaunch(object sender, RoutedEventArgs e)
    {
        try
        {
            // UseShellExecute has the shell open the file, and it starts with the install folder
            // as its working directory. Any error is swallowed and the window closes anyway.
            if (_installedExe != null)
                Process.Start(new ProcessStartInfo(_installedExe) { UseShellExecute = true, WorkingDirectory = Path.GetDirectoryName(_installedExe) });
        }
        catch { /* ignore */ }
        ExitCode = 0;
        Close();
    }

    private void OnCancel(object sender, RoutedEventArgs e) { ExitCode = 1; Close(); }
    private void OnCloseDone(object sender, RoutedEventArgs e) { ExitCode = 0; Close(); }

    protected override void OnClosing(CancelEventArgs e)
    {
        // Closing is refused while the install runs; once it ends, the window can be closed again.
        if (_installing) { e.Cancel = true; return; }   // can't abort a file-copy mid-flight
        base.OnClosing(e);
    }
}
