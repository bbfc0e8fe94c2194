/*
 * Builds one settings card per connected client and refreshes its labels and buttons from a client
 * record and its grant request state. The constructor creates the controls and names each one from
 * the client id. It places the id, scope, restricted note and revoke button in a separate advanced
 * panel below the main rows. Update recomputes every text, visibility, colour and enabled flag in
 * one layout-suspended pass. The card keeps nothing between calls except the last expanded flag.
 * The buttons and labels are exposed as properties for the code that owns the card.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace ComputerUse.WindowsHost;

internal sealed class ClientCard : VerticalStack
{
    private readonly Label _name = ClientsPane.Note("");
    private readonly Label _restrictedNote = ClientsPane.Note("");
    private readonly VerticalStack _advanced = new();

    /// <summary>
    /// The client id is appended to every control name, so controls on different cards get distinct
    /// names. The order of the Add calls sets the display order, with the advanced panel last.
    /// </summary>
    internal ClientCard(string clientId)
    {
        ClientId = clientId;
        Name = "clients-card-" + clientId;
        Padding = new Padding(16);
        Margin = new Padding(0, 0, 0, 16);
        BackColor = UiStyle.Surface;
        _name.Name = "clients-name-" + clientId;
        _name.Font = UiStyle.SectionFont;
        _name.ForeColor = UiStyle.Text;
        IdLabel.Name = "clients-id-" + clientId;
        ProfilesLabel.Name = "clients-profiles-" + clientId;
        BadgeLabel.Name = "clients-badge-" + clientId;
        BadgeLabel.ForeColor = UiStyle.Accent;
        GrantButton.Name = "clients-grant-" + clientId;
        StatusLabel.Name = "clients-status-" + clientId;
        AdvancedButton.Name = "clients-advanced-toggle-" + clientId;
        FeedbackLabel.Name = "clients-feedback-" + clientId;
        ScopeLabel.Name = "clients-scope-" + clientId;
        _advanced.Name = "clients-advanced-" + clientId;
        RevokeButton.Name = "clients-revoke-" + clientId;
        _restrictedNote.Text = L10n.T(Msg.ClientsRestrictedNote);
        _advanced.Add(IdLabel);
        _advanced.Add(ScopeLabel);
        _advanced.Add(_restrictedNote);
        _advanced.Add(ClientsPane.Actions(RevokeButton));
        Add(_name);
        Add(ProfilesLabel);
        Add(BadgeLabel);
        Add(StatusLabel);
        // _additionalAccess is declared further down, but its field initializer runs before the
        // constructor body, so it is already created here.
        Add(_additionalAccess);
        Add(ClientsPane.Actions(GrantButton, AdvancedButton));
        Add(FeedbackLabel);
        Add(_advanced);
    }

    internal string ClientId { get; }
    internal Button GrantButton { get; } = ClientsPane.Button(Msg.ClientsGrantAllApps, ButtonTone.Primary);
    internal Label StatusLabel { get; } = ClientsPane.Note("");
    internal Label ProfilesLabel { get; } = ClientsPane.Note("");
    private readonly Label _additionalAccess = ClientsPane.Note("");
    internal Label IdLabel { get; } = ClientsPane.Note("");
    internal Label ScopeLabel { get; } = ClientsPane.Note("");
    internal Label FeedbackLabel { get; } = ClientsPane.Note("");
    internal Label BadgeLabel { get; } = ClientsPane.Note("");
    internal Button AdvancedButton { get; } = ClientsPane.Button(Msg.ClientsAdvanced, ButtonTone.Normal);
    internal Button RevokeButton { get; } = ClientsPane.Button(Msg.ClientsRevoke, ButtonTone.Danger);
    internal Control AdvancedPanel => _advanced;
    /// <summary>
    /// Only mirrors the expanded argument last passed to Update; it does not change when the panel
    /// is shown or hidden any other way.
    /// </summary>
    internal bool Expanded { get; private set; }

    internal void Update(ClientInfo client, ClientGrantState state, bool running, bool busy, bool anyPending, bool expanded)
    {
        // The finally block resumes layout even if a text lookup throws, so the card never stays
        // with layout suspended.
        SuspendLayout();
        try
        {
            _name.Text = client.Name;
            // The pattern is false for both a null list and an empty list, so either case hides
            // the label and leaves its text empty.
            ProfilesLabel.Visible = client.Profiles is { Count: > 0 };
            ProfilesLabel.Text = client.Profiles is { Count: > 0 } profiles
                ? L10n.F(Msg.ClientsLocalProfiles, string.Join(", ", profiles))
                : "";
            IdLabel.Text = L10n.F(Msg.ClientsDetailLine, L10n.T(Msg.ClientsId), HostApplication.ShortId(client.Id));
            // The first match wins: all apps, then a single app shown by the file name of its
            // display id, then a count, then browser-only, otherwise No. For example, AllApps
            // false with three AppIds gives the restricted badge with 3.
            BadgeLabel.Text = client.AllApps
                ? L10n.T(Msg.ClientsAllApps)
                : client.AppIds.Count == 1
                    ? L10n.F(Msg.ClientsRestrictedApp, Path.GetFileName(SettingsForm.DisplayAppId(client.AppIds[0])))
                : client.AppIds.Count > 1
                    ? L10n.F(Msg.ClientsBadgeRestricted, client.AppIds.Count)
                : client.Browser ? L10n.T(Msg.ClientsBadgeBrowserOnly) : L10n.T(Msg.ClientsNo);
            // Hidden only when the client has both all apps and foreground access; in that case
            // StatusLabel shows the granted text instead.
            BadgeLabel.Visible = !client.AllApps || !client.Foreground;
            var browserText = L10n.T(client.Browser ? Msg.ClientsYes : Msg.ClientsNo);
            var foregroundText = L10n.T(client.Foreground ? Msg.ClientsYes : Msg.ClientsNo);
            var canUpgrade = ClientsPane.CanUpgrade(client);
            GrantButton.Visible = canUpgrade;
            GrantButton.Text = L10n.T(state == ClientGrantState.Pending ? Msg.ClientsGrantPending : Msg.ClientsGrantAllApps);
            GrantButton.AccessibleName = GrantButton.Text;
            // Disabled while any client has a pending request, not only this one, so only one
            // request can be started at a time.
            GrantButton.Enabled = running && !busy && !anyPending && canUpgrade;
            StatusLabel.Text = client.AllApps && client.Foreground
                ? L10n.T(Msg.ClientsGranted)
                : canUpgrade
                    ? ""
                    : L10n.T(client.Browser ? Msg.ClientsLimitedBrowser : Msg.ClientsLimitedNormal);
            StatusLabel.Visible = StatusLabel.Text.Length > 0;
            StatusLabel.ForeColor = client.AllApps && client.Foreground ? UiStyle.Accent : UiStyle.Muted;
            var additionalAccess = new List<string>();
            // Browser is listed only alongside some app access, because a browser-only client
            // already shows that in the badge.
            if (client.Browser && (client.AllApps || client.AppIds.Count > 0))
                additionalAccess.Add(L10n.T(Msg.ClientsBrowser));
            if (client.Foreground)
                additionalAccess.Add(L10n.T(Msg.ClientsForeground));
            _additionalAccess.Text = string.Join(" · ", additionalAccess);
            _additionalAccess.Visible = additionalAccess.Count > 0;
            FeedbackLabel.Text = ClientsPane.Feedback(state);
            FeedbackLabel.Visible = FeedbackLabel.Text.Length > 0;
            // Failure states are shown in the danger colour, success in the accent colour, and all
            // other states muted.
            FeedbackLabel.ForeColor = state is ClientGrantState.Failed or ClientGrantState.Missing or ClientGrantState.SaveFailed
                ? UiStyle.Danger
                : state == ClientGrantState.Succeeded ? UiStyle.Accent : UiStyle.Muted;
            var scope = client.AllApps ? L10n.T(Msg.ClientsAllApps)
                : client.AppIds.Count == 0 ? L10n.T(Msg.ClientsNo)
                : string.Join("\n", client.AppIds.Select(SettingsForm.DisplayAppId));
            ScopeLabel.Text = string.Join("\n",
                L10n.F(Msg.ClientsDetailLine, L10n.T(Msg.ClientsDesktopApps), scope),
                L10n.F(Msg.ClientsDetailLine, L10n.T(Msg.ClientsBrowser), browserText),
                L10n.F(Msg.ClientsDetailLine, L10n.T(Msg.ClientsForeground), foregroundText),
                L10n.F(Msg.ClientsDetailLine, L10n.T(Msg.ClientsId), client.Id));
            Expanded = expanded;
            _advanced.Visible = expanded;
            AdvancedButton.Text = L10n.T(Msg.ClientsAdvanced) + (expanded ? " ▴" : " ▾");
            AdvancedButton.AccessibleDescription = L10n.T(expanded ? Msg.ClientsAdvancedHideHelp : Msg.ClientsAdvancedHelp);
            // Revoke depends only on the host running, so it stays enabled while busy or while a
            // request is pending.
            RevokeButton.Enabled = running;
        }
        finally { ResumeLayout(performLayout: true); }
    }
}
