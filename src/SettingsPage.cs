/*
 * Names the panes the settings window can navigate between.
 */
namespace ComputerUse.WindowsHost;

internal enum SettingsPage
{
    General,
    Status,
    Clients,
    Connect,
    Updates,
    About
}
