/*
 * Enumerates the text keys for the tray menu, status line, approval dialogs and settings panes,
 * grouped by prefix. Values are implicit and count up from zero, so inserting or reordering
 * members renumbers every later key.
 */
namespace ComputerUse.WindowsHost;

/// <summary>Tray and settings UI vocabulary.</summary>
internal enum Msg
{
    /// <summary>
    /// Tray menu entries, with separate keys for pausing and for resuming.
    /// </summary>
    TraySettings,
    TrayPause,
    TrayResume,
    TrayEmergencyStop,
    TrayRestart,
    TrayCheckUpdates,
    TrayUpdateAvailable,
    TrayQuit,
    /// <summary>
    /// Status-line texts covering the host lifecycle, then fault and failure reports.
    /// </summary>
    StatusStarting,
    StatusStartingRuntime,
    StatusReady,
    StatusPaused,
    StatusEmergencyStopped,
    StatusRestarting,
    StatusQuitting,
    StatusStartFailed,
    StatusRuntimeFault,
    StatusApproved,
    StatusRequestInvalid,
    StatusDecisionSent,
    StatusUnknownEvent,
    StatusMissingIdentifier,
    StatusSendDecisionFailed,
    StatusSendControlFailed,
    StatusHttpFailed,
    StatusRevoked,
    StatusStopped,
    FailureLaunchTitle,
    AlreadyRunning,
    /// <summary>
    /// Approval dialog texts for pairing and foreground requests; more Approval keys follow the
    /// About group below.
    /// </summary>
    ApprovalPairTitle,
    ApprovalForegroundTitle,
    ApprovalPairBody,
    ApprovalPathCount,
    ApprovalAllApps,
    ApprovalAllAppsDetail,
    ApprovalForegroundBody,
    ApprovalNone,
    ApprovalAllowed,
    ApprovalNotAllowed,
    ApprovalForegroundAllowed,
    ApprovalAllow,
    ApprovalDeny,
    ApprovalGrantTitle,
    ApprovalGrantCurrent,
    ApprovalGrantOrigin,
    /// <summary>
    /// The settings window title, then one navigation label per SettingsPage member, in the same
    /// order.
    /// </summary>
    SettingsTitle,
    PaneGeneral,
    PaneStatus,
    PaneClients,
    PaneConnect,
    PaneUpdates,
    PaneAbout,
    /// <summary>
    /// General pane texts; GeneralLaunchOther and GeneralLaunchDisabled echo LaunchState's
    /// OtherLocation and DisabledBySystem names.
    /// </summary>
    GeneralStartup,
    GeneralLaunchAtLogin,
    GeneralLaunchOther,
    GeneralLaunchDisabled,
    GeneralLaunchFailed,
    GeneralCli,
    GeneralCliHint,
    GeneralCopy,
    GeneralLanguage,
    GeneralLanguageValue,
    StatusService,
    StatusPipe,
    StatusPipeNotReady,
    StatusControl,
    StatusHint,
    /// <summary>
    /// Clients pane texts: table columns, yes/no cell values, revoke confirmation, search, grouping
    /// headings, badges and hints.
    /// </summary>
    ClientsName,
    ClientsId,
    ClientsApps,
    ClientsAllApps,
    ClientsBrowser,
    ClientsForeground,
    ClientsYes,
    ClientsNo,
    ClientsRevoke,
    ClientsEmpty,
    ClientsNotRunning,
    ClientsHint,
    ClientsRevokeTitle,
    ClientsRevokeBody,
    ClientsSearchPlaceholder,
    ClientsNoMatches,
    ClientsAdvanced,
    ClientsDesktopApps,
    ClientsLocalProfiles,
    ClientsOtherConnections,
    ClientsBadgeRestricted,
    ClientsBadgeBrowserOnly,
    ClientsRestrictedApp,
    ClientsDetailLine,
    ClientsRestrictedNote,
    ClientsBrowserOnlyHint,
    ClientsUnavailableHint,
    ClientsFallbackFeedback,
    /// <summary>
    /// Grant texts; the six after ClientsGrantBody match the ClientGrantState members other than
    /// Idle, in the same order.
    /// </summary>
    ClientsGrantAllApps,
    ClientsGranted,
    ClientsGrantTitle,
    ClientsGrantBody,
    ClientsGrantPending,
    ClientsGrantSucceeded,
    ClientsGrantFailed,
    ClientsGrantMissing,
    ClientsGrantSaveFailed,
    ClientsGrantUnconfirmed,
    /// <summary>
    /// Connect pane texts for HTTP, stdio, pairing, profile validation results and the setup prompt
    /// copy flow.
    /// </summary>
    ConnectHttp,
    ConnectHttpToggle,
    ConnectHttpHint,
    ConnectHttpAddress,
    ConnectCopyAddress,
    ConnectStdio,
    ConnectCopy,
    ConnectCopied,
    ConnectPairing,
    ConnectPairingHint,
    ConnectProfileAgentChoiceStatus,
    ConnectProfileChooseToShow,
    ConnectProfile,
    ConnectProfileHint,
    ConnectRefreshProfiles,
    ConnectProfileInvalid,
    ConnectProfileLoadFailed,
    ConnectProfileMissing,
    ConnectProfileInvalidCredential,
    ConnectProfileUnauthorized,
    ConnectProfileValid,
    ConnectProfileUnverified,
    ConnectSetupPrompt,
    ConnectSetupPromptHint,
    ConnectCopySetupPrompt,
    ConnectSetupPromptBusy,
    ConnectSetupPromptCopied,
    ConnectSetupPromptCancelled,
    ConnectSetupPromptFailed,
    /// <summary>
    /// Updates pane texts, covering the automatic toggle, the last check, and each download and
    /// skip stage.
    /// </summary>
    UpdatesVersion,
    UpdatesAutomatic,
    UpdatesAutomaticToggle,
    UpdatesAutomaticHint,
    UpdatesLastCheck,
    UpdatesNever,
    UpdatesCheckNow,
    UpdatesChecking,
    UpdatesUpToDate,
    UpdatesAvailable,
    UpdatesDownload,
    UpdatesViewRelease,
    UpdatesSkip,
    UpdatesSkipped,
    UpdatesDownloading,
    UpdatesDownloaded,
    UpdatesReveal,
    UpdatesFailed,
    UpdatesRetry,
    UpdatesNoPackage,
    UpdatesCancel,
    UpdatesNotes,
    UpdatesManualHint,
    UpdatesRunInstaller,
    UpdatesInstallerHint,
    UpdatesUnknownVersion,
    /// <summary>
    /// Update error texts, kept apart from the pane texts above.
    /// </summary>
    UpdateErrorNetwork,
    UpdateErrorTimeout,
    UpdateErrorRateLimit,
    UpdateErrorChanged,
    UpdateErrorNoPackage,
    UpdateErrorUpToDate,
    UpdateErrorGeneric,
    UpdateErrorLaunch,
    UpdateErrorOutput,
    AboutDescription,
    AboutVersion,
    AboutWebsite,
    AboutReleases,
    AboutLicenses,
    /// <summary>
    /// A second block of approval dialog field labels, placed after About rather than with the
    /// earlier Approval keys.
    /// </summary>
    ApprovalClient,
    ApprovalClientId,
    ApprovalDesktopScope,
    ApprovalBrowser,
    ApprovalForeground,
    ApprovalLifetime,
    ApprovalPairLifetime,
    ApprovalBehavior,
    ApprovalPairBehavior,
    ApprovalTarget,
    ApprovalSessionId,
    ApprovalSessionScope,
    /// <summary>
    /// One description line per pane from General to Updates; About has none here, only
    /// AboutDescription above.
    /// </summary>
    GeneralDescription,
    StatusDescription,
    ClientsDescription,
    ConnectDescription,
    UpdatesDescription,
    NavigationSelected,
    EmergencyHint,
    DetailsCollapsed,
    DetailsExpanded,
    DetailsHide,
    /// <summary>
    /// Further General, Status and Connect pane texts, including short state labels for running,
    /// paused, offline and busy.
    /// </summary>
    GeneralBackgroundHint,
    StatusBackground,
    StatusPairing,
    StatusDiagnostics,
    StatusRunningLabel,
    StatusPausedLabel,
    StatusOfflineLabel,
    StatusBusyLabel,
    StatusClientCount,
    StatusLatestEvent,
    ConnectAddClient,
    ConnectCopyPair,
    ConnectStepPair,
    ConnectStepConfig,
    ConnectConfigHint,
    ConnectAdvanced,
    /// <summary>
    /// Common texts reused across panes and dialogs.
    /// </summary>
    CommonCopied,
    CommonCopyFailed,
    AboutLocal,
    CommonOk,
    CommonCancel,
    ClientsLimitedBrowser,
    ClientsLimitedNormal,
    ClientsAdvancedHelp,
    ClientsAdvancedHideHelp
}
