/*
 * Tests the client cards and the Clients pane: badges, grant button and scope, the shared rules,
 * and the pane adding, expanding and dropping cards as the host reports.
 */
using System.Windows.Forms;
using Xunit;

namespace ComputerUse.WindowsHost.Tests;

public sealed class ClientsPaneTests
{
    /// <summary>
    /// An id over eight characters, a local profile and a percent-encoded file URI exercise
    /// ShortId, CanUpgrade and DisplayAppId.
    /// </summary>
    private static readonly ClientInfo RestrictedClient = new("7f3a9c21-5b8e", "Desk", ["work"], false, ["file:///opt/My%20App/app", "notes"], false, false);

    [Fact]
    public void UpdateShowsARestrictedClientAndAGrantedOne() => StandIn.OnWindowThread(() =>
    {
        var card = new ClientCard(RestrictedClient.Id);
        card.Update(RestrictedClient, ClientGrantState.Idle, true, false, false, false);
        // Two app ids give a badge of 2.
        Assert.Equal(L10n.F(Msg.ClientsBadgeRestricted, 2), card.BadgeLabel.Text);
        Assert.Equal("", card.StatusLabel.Text);
        Assert.True(card.GrantButton.Enabled);
        // App ids are listed one a line, the file URI as its decoded local path.
        Assert.Contains("/opt/My App/app\nnotes", card.ScopeLabel.Text);
        Assert.Equal("ID: 7f3a9c21", card.IdLabel.Text);
        // With all apps and the foreground the client can no longer be upgraded, so the grant
        // button turns off.
        card.Update(RestrictedClient with { AllApps = true, Foreground = true }, ClientGrantState.Succeeded, true, false, false, false);
        Assert.Equal(L10n.T(Msg.ClientsGranted), card.StatusLabel.Text);
        Assert.Equal(L10n.T(Msg.ClientsGrantSucceeded), card.FeedbackLabel.Text);
        Assert.False(card.GrantButton.Enabled);
        Assert.StartsWith(L10n.F(Msg.ClientsDetailLine, L10n.T(Msg.ClientsDesktopApps), L10n.T(Msg.ClientsAllApps)), card.ScopeLabel.Text);
    });

    [Fact]
    public void TheSharedRulesHoldTheirEdges()
    {
        // No profile blocks an upgrade, while all apps without the foreground still allows one.
        Assert.False(ClientsPane.CanUpgrade(RestrictedClient with { Profiles = [] }));
        Assert.True(ClientsPane.CanUpgrade(RestrictedClient with { AllApps = true }));
        Assert.Equal("", ClientsPane.Feedback(ClientGrantState.Idle));
        Assert.Equal(L10n.T(Msg.ClientsGrantUnconfirmed), ClientsPane.Feedback(ClientGrantState.Unconfirmed));
        Assert.Equal("com.example.app", SettingsForm.DisplayAppId("com.example.app"));
        Assert.Equal("short", HostApplication.ShortId("short"));
    }

    [Fact]
    public void ThePaneFollowsTheHostsClientsAndTogglesAdvancedDetails() => StandIn.OnWindowThread(() =>
    {
        using var host = StandIn.StartHost(out _);
        var pane = new ClientsPane(host);
        using var form = new Form();
        form.Controls.Add(pane);
        form.Show();
        pane.RefreshCards();
        var cards = pane.Controls.OfType<ClientCard>().ToList();
        // StandIn.StartHost seeds three clients.
        Assert.Equal(3, cards.Count);
        cards[0].AdvancedButton.PerformClick();
        // Each click flips the id in the pane's expanded set and refreshes.
        Assert.True(cards[0].Expanded);
        cards[0].AdvancedButton.PerformClick();
        Assert.False(cards[0].Expanded);
        host.RevokeAsync(StandIn.BrowserOnly).Wait();
        // Revoke only sends a command, so the test waits for the runtime's next state and
        // refreshes by hand; nothing here listens to Changed.
        StandIn.Until(() => host.Clients.Count == 2);
        pane.RefreshCards();
        Assert.DoesNotContain(pane.Controls.OfType<ClientCard>(), card => card.ClientId == StandIn.BrowserOnly);
        // Disposing the host stops the runtime, so the next refresh shows the not-running note.
        host.Dispose();
        pane.RefreshCards();
        Assert.Contains(pane.Controls.OfType<Label>(), label => label.Visible && label.Text == L10n.T(Msg.ClientsNotRunning));
    });
}
