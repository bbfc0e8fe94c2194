/*
 * Lists the stages that an update check and its download move through.
 */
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
