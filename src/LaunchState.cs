/*
 * Names the launch-at-login states, including a registration elsewhere and one disabled by the
 * system.
 */
namespace ComputerUse.WindowsHost;

internal enum LaunchState
{
    Off,
    On,
    OtherLocation,
    DisabledBySystem
}
