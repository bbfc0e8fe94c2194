/*
 * The settings window: one tab each for the Status, Clients and Connect panes, refreshed whenever
 * the host reports a change. Status shows the service and pipe with pause, emergency stop and
 * restart; Connect drives HTTP, checks an agent profile and copies the setup prompt.
 */
using System.Windows.Forms;

namespace ComputerUse.WindowsHost;

/// <summary>
/// Keeps no copy of host state: every refresh reads the host again and rewrites the controls, which
/// are fields so RefreshPanes can reach them.
/// </summary>
internal sealed class SettingsForm : Form
{
    private readonly HostApplication _host;
    private readonly IAgentCommand _agent;
    private readonly Label _service = ClientsPane.Note("");
    private readonly Label _pipe = ClientsPane.Note("");
    private readonly Button _pause = ClientsPane.Button(Msg.TrayPause, ButtonTone.Primary);
    private readonly Button _stop = ClientsPane.Button(Msg.TrayEmergencyStop, ButtonTone.Danger);
    private readonly Button _restart = ClientsPane.Button(Msg.TrayRestart, ButtonTone.Normal);
    private readonly ClientsPane _clients;
    private readonly CheckBox _http = new() { Text = L10n.T(Msg.ConnectHttpToggle), AutoSize = true };
    private readonly Label _httpStatus = ClientsPane.Note("");
    /// <summary>
    /// DropDown lets a name be typed that is not yet in the list.
    /// </summary>
    private readonly ComboBox _profile = new() { DropDownStyle = ComboBoxStyle.DropDown, Width = 240 };
    private readonly Button _refreshProfiles = ClientsPane.Button(Msg.ConnectRefreshProfiles, ButtonTone.Normal);
    private readonly Label _profileStatus = ClientsPane.Note("");
    private readonly Button _copyPrompt = ClientsPane.Button(Msg.ConnectCopySetupPrompt, ButtonTone.Primary);
    private readonly Label _promptStatus = ClientsPane.Note("");

    internal SettingsForm(HostApplication host, IAgentCommand agent)
    {
        _host = host;
        _agent = agent;
        // The Clients pane reads the same host, and RefreshPanes drives its refresh.
        _clients = new ClientsPane(host);
        Text = L10n.T(Msg.SettingsTitle);
        ClientSize = new System.Drawing.Size(640, 520);
        var tabs = new TabControl { Dock = DockStyle.Fill };
        tabs.TabPages.Add(Page(SettingsPage.Status, _service, _pipe, ClientsPane.Actions(_pause, _stop, _restart)));
        tabs.TabPages.Add(Page(SettingsPage.Clients, _clients));
        tabs.TabPages.Add(Page(SettingsPage.Connect,
            _http, _httpStatus,
            ClientsPane.Note(L10n.T(Msg.ConnectProfile)), ClientsPane.Actions(_profile, _refreshProfiles), _profileStatus,
            ClientsPane.Actions(_copyPrompt), _promptStatus));
        Controls.Add(tabs);
        _pause.Click += async (_, _) => await host.TogglePauseAsync();
        _stop.Click += async (_, _) => await host.EmergencyStopAsync();
        _restart.Click += async (_, _) => await host.RestartServicesAsync();
        // Click, not CheckedChanged, so setting Checked in RefreshPanes sends no command; by the
        // time Click fires the box already holds the new value.
        _http.Click += async (_, _) => await host.SetHttpAsync(_http.Checked);
        _refreshProfiles.Click += async (_, _) => await CheckProfileAsync();
        _copyPrompt.Click += async (_, _) => await CopySetupPromptAsync();
        // Changed may come from the reader thread, so the refresh is posted to the window thread;
        // before the handle exists it is skipped and Load does the first refresh.
        host.Changed += (_, _) => { if (IsHandleCreated) BeginInvoke(new Action(RefreshPanes)); };
        Load += (_, _) => RefreshPanes();
    }

    /// <summary>A file: URI app id shows as its local path; any other id as it is.</summary>
    internal static string DisplayAppId(string appId)
        => Uri.TryCreate(appId, UriKind.Absolute, out var uri) && uri.IsFile ? uri.LocalPath : appId;

    /// <summary>
    /// The title key is PaneGeneral moved by the page's value, so SettingsPage must stay in step
    /// with the Pane keys in L10n.
    /// </summary>
    private static TabPage Page(SettingsPage page, params Control[] controls)
    {
        var stack = new VerticalStack { Padding = new Padding(12) };
        foreach (var control in controls) stack.Add(control);
        // AutoScroll on the tab lets a stack taller than the page be scrolled.
        var tab = new TabPage(L10n.T(Msg.PaneGeneral + (int)page)) { AutoScroll = true };
        tab.Controls.Add(stack);
        return tab;
    }

    private void RefreshPanes()
    {
        // Reads, for example, "Service: Ready".
        _service.Text = L10n.F(Msg.ClientsDetailLine, L10n.T(Msg.StatusService), _host.ServiceStatus);
        _pipe.Text = L10n.F(Msg.ClientsDetailLine, L10n.T(Msg.StatusPipe), _host.IsRunning ? _host.PipeName : L10n.T(Msg.StatusPipeNotReady));
        _pause.Text = L10n.T(_host.IsPaused ? Msg.TrayResume : Msg.TrayPause);
        // Pause and stop need a running runtime and no restart in progress; restart stays
        // available after a fault or a failed start.
        _pause.Enabled = _stop.Enabled = _host.IsRunning && !_host.IsBusy;
        _restart.Enabled = !_host.IsBusy;
        _clients.RefreshCards();
        _http.Enabled = _host.IsRunning;
        // The box shows what the runtime last reported, so a click only sticks once a state event
        // confirms it.
        _http.Checked = _host.HttpEnabled;
        _httpStatus.Text = _host.HttpStatus;
    }

    private async Task CheckProfileAsync()
    {
        // The typed name is kept so it can be put back after the list is replaced.
        var name = _profile.Text;
        // An ArgumentException marks a name the agent rejects before running anything; any other
        // failure reads as a load failure.
        try
        {
            var report = await _agent.PreflightAsync(name, CancellationToken.None);
            _profile.Items.Clear();
            _profile.Items.AddRange(report.Profiles);
            _profile.Text = name;
            // Any state outside the four known ones reads as unauthorized.
            _profileStatus.Text = L10n.T(report.Profile.State switch
            {
                "missing" => Msg.ConnectProfileMissing,
                "invalid" => Msg.ConnectProfileInvalidCredential,
                "unverified" => Msg.ConnectProfileUnverified,
                "valid" => Msg.ConnectProfileValid,
                _ => Msg.ConnectProfileUnauthorized
            });
        }
        catch (ArgumentException) { _profileStatus.Text = L10n.T(Msg.ConnectProfileInvalid); }
        catch (Exception) { _profileStatus.Text = L10n.T(Msg.ConnectProfileLoadFailed); }
    }

    private async Task CopySetupPromptAsync()
    {
        _promptStatus.Text = L10n.T(Msg.ConnectSetupPromptBusy);
        // The button stays off until the call ends, with or without success, so prompts do not
        // overlap; an empty box asks for the prompt with no profile.
        _copyPrompt.Enabled = false;
        try
        {
            Clipboard.SetText(await _agent.SetupPromptAsync(_profile.Text.Length == 0 ? null : _profile.Text, CancellationToken.None));
            _promptStatus.Text = L10n.T(Msg.ConnectSetupPromptCopied);
        }
        catch (Exception) { _promptStatus.Text = L10n.T(Msg.ConnectSetupPromptFailed); }
        finally { _copyPrompt.Enabled = true; }
    }
}
