/*
 * Looks up the English text of a Msg key; a key without text throws. F formats the text with the
 * current culture.
 */
using System.Globalization;

namespace ComputerUse.WindowsHost;

/// <summary>
/// All lookups only read the table, which is filled once when the type is first used.
/// </summary>
internal static class L10n
{
    /// <summary>
    /// Keys reached by arithmetic need entries here: Feedback adds a grant state to
    /// ClientsGrantBody and Page adds a page value to PaneGeneral, and T throws when the result has
    /// no text. ClientsLocalProfiles, ClientsBadgeRestricted and ClientsRestrictedApp each take one
    /// value and ClientsDetailLine takes two, so they are meant for F; through T their braces show
    /// as written.
    /// </summary>
    private static readonly Dictionary<Msg, string> English = new()
    {
        [Msg.TrayPause] = "Pause",
        [Msg.TrayResume] = "Resume",
        [Msg.TrayEmergencyStop] = "Emergency stop",
        [Msg.TrayRestart] = "Restart",
        [Msg.StatusStarting] = "Starting…",
        [Msg.StatusReady] = "Ready",
        [Msg.StatusPaused] = "Paused",
        [Msg.StatusEmergencyStopped] = "Emergency stopped",
        [Msg.StatusRestarting] = "Restarting…",
        [Msg.StatusStartFailed] = "The runtime could not be started.",
        [Msg.StatusRuntimeFault] = "The runtime stopped unexpectedly.",
        [Msg.SettingsTitle] = "Computer use settings",
        [Msg.PaneStatus] = "Status",
        [Msg.PaneClients] = "Clients",
        [Msg.PaneConnect] = "Connect",
        [Msg.StatusService] = "Service",
        [Msg.StatusPipe] = "Pipe",
        [Msg.StatusPipeNotReady] = "Not ready",
        [Msg.ClientsId] = "ID",
        [Msg.ClientsAllApps] = "All apps",
        [Msg.ClientsBrowser] = "Browser",
        [Msg.ClientsForeground] = "Foreground",
        [Msg.ClientsYes] = "Yes",
        [Msg.ClientsNo] = "No",
        [Msg.ClientsRevoke] = "Revoke",
        [Msg.ClientsEmpty] = "No clients are connected.",
        [Msg.ClientsNotRunning] = "The runtime is not running.",
        [Msg.ClientsRevokeTitle] = "Revoke client",
        [Msg.ClientsRevokeBody] = "Revoke this client's access? It will have to pair again.",
        [Msg.ClientsAdvanced] = "Advanced",
        [Msg.ClientsDesktopApps] = "Desktop apps",
        [Msg.ClientsLocalProfiles] = "Local profiles: {0}",
        [Msg.ClientsBadgeRestricted] = "Restricted to {0} apps",
        [Msg.ClientsBadgeBrowserOnly] = "Browser only",
        [Msg.ClientsRestrictedApp] = "Restricted to {0}",
        [Msg.ClientsDetailLine] = "{0}: {1}",
        [Msg.ClientsRestrictedNote] = "Apps outside this scope stay out of reach of this client.",
        [Msg.ClientsGrantAllApps] = "Grant all apps",
        [Msg.ClientsGranted] = "All apps and foreground granted",
        [Msg.ClientsGrantTitle] = "Grant all apps",
        [Msg.ClientsGrantBody] = "Let this client use all apps and the foreground?",
        [Msg.ClientsGrantPending] = "Granting…",
        [Msg.ClientsGrantSucceeded] = "Granted.",
        [Msg.ClientsGrantFailed] = "The grant failed.",
        [Msg.ClientsGrantMissing] = "This client is gone.",
        [Msg.ClientsGrantSaveFailed] = "The grant could not be saved.",
        [Msg.ClientsGrantUnconfirmed] = "The clients changed; check and try again.",
        [Msg.ClientsLimitedBrowser] = "Limited to the browser; no local profile to grant from.",
        [Msg.ClientsLimitedNormal] = "Limited access; no local profile to grant from.",
        [Msg.ClientsAdvancedHelp] = "Show the client's id and scope",
        [Msg.ClientsAdvancedHideHelp] = "Hide the client's id and scope",
        [Msg.ConnectHttpToggle] = "Listen for HTTP connections",
        [Msg.ConnectProfile] = "Agent profile",
        [Msg.ConnectRefreshProfiles] = "Check",
        [Msg.ConnectProfileInvalid] = "Use 1 to 64 letters, digits, underscores or hyphens.",
        [Msg.ConnectProfileLoadFailed] = "The profile could not be checked.",
        [Msg.ConnectProfileMissing] = "This profile does not exist.",
        [Msg.ConnectProfileInvalidCredential] = "This profile's credential is invalid.",
        [Msg.ConnectProfileUnauthorized] = "This profile is not authorized.",
        [Msg.ConnectProfileValid] = "This profile is valid.",
        [Msg.ConnectProfileUnverified] = "This profile is not verified yet.",
        [Msg.ConnectCopySetupPrompt] = "Copy setup prompt",
        [Msg.ConnectSetupPromptBusy] = "Preparing the setup prompt…",
        [Msg.ConnectSetupPromptCopied] = "Setup prompt copied.",
        [Msg.ConnectSetupPromptFailed] = "The setup prompt could not be made.",
    };

    /// <summary>
    /// Throws KeyNotFoundException naming the key, so a missing entry fails on first use instead of
    /// showing an empty label.
    /// </summary>
    internal static string T(Msg key)
        => English.TryGetValue(key, out var text) ? text : throw new KeyNotFoundException("No text for " + key + ".");

    /// <summary>
    /// Example: F(Msg.ClientsDetailLine, "Service", "Ready") gives "Service: Ready", and
    /// F(Msg.ClientsBadgeRestricted, 2) gives "Restricted to 2 apps". Fewer values than
    /// placeholders makes string.Format throw FormatException; the current culture decides how
    /// numeric values are written.
    /// </summary>
    internal static string F(Msg key, params object[] values) => string.Format(CultureInfo.CurrentCulture, T(key), values);
}
