/*
 * Shows one ClientCard per client the host reports, adding and removing cards as the list changes,
 * and handles their grant, advanced and revoke buttons. Also holds the small control builders and
 * rules the cards share.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ComputerUse.WindowsHost;

/// <summary>
/// Deriving from VerticalStack keeps the note first and appends each new card below the existing
/// ones, so cards keep the order in which their clients first appeared.
/// </summary>
internal sealed class ClientsPane : VerticalStack
{
    private readonly ISettingsHost _host;
    private readonly Label _note = Note("");
    /// <summary>
    /// One card per client id; RefreshCards disposes a card once its id leaves the host's list.
    /// </summary>
    private readonly Dictionary<string, ClientCard> _cards = [];
    /// <summary>
    /// Ids whose advanced details are open; kept apart from the cards and only read when each card
    /// is updated.
    /// </summary>
    private readonly HashSet<string> _expanded = [];

    internal ClientsPane(ISettingsHost host)
    {
        _host = host;
        Add(_note);
    }

    internal static Label Note(string text) => new()
    {
        Text = text,
        AutoSize = true,
        MaximumSize = new Size(560, 0),
        ForeColor = UiStyle.Text,
    };

    /// <summary>
    /// Normal uses the system button colour with Text; Primary and Danger fill with Accent or
    /// Danger and draw Surface text; any tone other than Normal or Primary gets the Danger fill.
    /// </summary>
    internal static Button Button(Msg text, ButtonTone tone) => new()
    {
        Text = L10n.T(text),
        AutoSize = true,
        BackColor = tone == ButtonTone.Normal ? SystemColors.Control : tone == ButtonTone.Primary ? UiStyle.Accent : UiStyle.Danger,
        ForeColor = tone == ButtonTone.Normal ? UiStyle.Text : UiStyle.Surface,
    };

    internal static Control Actions(params Control[] buttons)
    {
        var row = new FlowLayoutPanel { AutoSize = true, WrapContents = false };
        row.Controls.AddRange(buttons);
        return row;
    }

    /// <summary>A client can be raised to all apps while it lacks them or foreground and has a local profile.</summary>
    internal static bool CanUpgrade(ClientInfo client)
        => !(client.AllApps && client.Foreground) && client.Profiles is { Count: > 0 };

    /// <summary>
    /// A non-idle state picks the Msg key that many places past ClientsGrantBody, so grant states
    /// and the grant feedback keys must stay in the same order; Idle shows nothing and looks
    /// nothing up.
    /// </summary>
    internal static string Feedback(ClientGrantState state)
        => state == ClientGrantState.Idle ? "" : L10n.T(Msg.ClientsGrantBody + (int)state);

    internal void RefreshCards()
    {
        var clients = _host.Clients;
        _note.Text = L10n.T(_host.IsRunning ? Msg.ClientsEmpty : Msg.ClientsNotRunning);
        _note.Visible = !_host.IsRunning || clients.Count == 0;
        // ToList copies the stale ids first, since the dictionary cannot change while its keys are
        // enumerated; disposing a card also takes it off the pane.
        foreach (var gone in _cards.Keys.Where(id => clients.All(client => client.Id != id)).ToList())
        {
            _cards[gone].Dispose();
            _cards.Remove(gone);
        }
        // Worked out once and handed to every card, so one pending grant reaches all of them.
        var anyPending = clients.Any(client => _host.GrantState(client.Id) == ClientGrantState.Pending);
        foreach (var client in clients)
        {
            if (!_cards.TryGetValue(client.Id, out var card))
                Add(_cards[client.Id] = card = NewCard(client.Id));
            card.Update(client, _host.GrantState(client.Id), _host.IsRunning, _host.IsBusy, anyPending, _expanded.Contains(client.Id));
        }
    }

    private ClientCard NewCard(string id)
    {
        var card = new ClientCard(id);
        card.GrantButton.Click += async (_, _) =>
        {
            // The revision is read before the dialog opens: if the clients change while it is up,
            // the host records Unconfirmed and sends nothing.
            var revision = _host.GrantRevision;
            if (Confirm(Msg.ClientsGrantTitle, Msg.ClientsGrantBody))
                await _host.GrantAllAppsAsync(id, revision);
        };
        card.AdvancedButton.Click += (_, _) =>
        {
            // Remove returns false when the id was closed, so one click opens the details and the
            // next closes them.
            if (!_expanded.Remove(id)) _expanded.Add(id);
            RefreshCards();
        };
        card.RevokeButton.Click += async (_, _) =>
        {
            if (Confirm(Msg.ClientsRevokeTitle, Msg.ClientsRevokeBody))
                await _host.RevokeAsync(id);
        };
        return card;
    }

    private bool Confirm(Msg title, Msg body)
        => MessageBox.Show(FindForm(), L10n.T(body), L10n.T(title), MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes;
}
