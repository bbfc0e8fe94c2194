/*
 * Tests the settings window as the program starts it: its panes, the status refresh on a host
 * change, and the profile check's status line.
 */
using System.Windows.Forms;
using Xunit;

namespace ComputerUse.WindowsHost.Tests;

public sealed class SettingsFormTests
{
    /// <summary>
    /// Yields each child before its own descendants, recursing through the whole tree, so controls
    /// nested inside tab pages and panels are found from the form.
    /// </summary>
    private static IEnumerable<Control> All(Control parent)
        => parent.Controls.Cast<Control>().SelectMany(child => All(child).Prepend(child));

    [Fact]
    public void TheWindowShowsItsPanesFollowsTheHostAndChecksAProfile() => StandIn.OnWindowThread(() =>
    {
        using var host = StandIn.StartHost(out _);
        using var form = new SettingsForm(host, new AgentCommand(host.Command));
        form.Show();
        Assert.Equal(["Status", "Clients", "Connect"], All(form).OfType<TabPage>().Select(page => page.Text));
        Assert.Contains(All(form), control => control.Text == L10n.F(Msg.ClientsDetailLine, L10n.T(Msg.StatusPipe), host.PipeName));
        // Pausing the host must change some control's text to the resume label, and Until pumps
        // window messages so the form's refresh can run on this thread.
        host.TogglePauseAsync().Wait();
        StandIn.Until(() => All(form).Any(control => control.Text == L10n.T(Msg.TrayResume)));
        // Index 2 is the Connect page, the third title checked above.
        All(form).OfType<TabControl>().Single().SelectedIndex = 2;
        var profile = All(form).OfType<ComboBox>().Single();
        // Each pair is a typed profile name and the status text expected after a refresh.
        foreach (var (name, state) in new[] { ("spare", Msg.ConnectProfileInvalidCredential), ("a b", Msg.ConnectProfileInvalid) })
        {
            profile.Text = name;
            All(form).OfType<Button>().Single(button => button.Text == L10n.T(Msg.ConnectRefreshProfiles)).PerformClick();
            StandIn.Until(() => All(form).Any(control => control.Text == L10n.T(state)));
        }
        // The list ends as spare then work, without the typed name a b.
        Assert.Equal(["spare", "work"], profile.Items.Cast<string>());
    });
}
