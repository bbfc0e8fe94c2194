/*
 * Names the panes the settings window can navigate between.
 */
using System.Windows.Forms.Design;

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
