/*
 * Lists the stages that an update check and its download move through.
 */
using System.Net.Http;
using System.Windows.Forms;

namespace ComputerUse.WindowsHost;

internal enum UpdatePhase
{
    Idle,
    Checking,
    UpToDate,
    Available,
    Downloading,
    Downloaded,
    Failed
}
