/*
 * Holds the colours and fonts the settings window draws with.
 */
using System.Drawing;

namespace ComputerUse.WindowsHost;

internal static class UiStyle
{
    /// <summary>
    /// Surface also serves as the text colour on Primary and Danger buttons.
    /// </summary>
    internal static readonly Color Surface = Color.White;
    internal static readonly Color Text = Color.FromArgb(32, 32, 32);
    internal static readonly Color Accent = Color.FromArgb(0, 103, 192);
    internal static readonly Color Muted = Color.FromArgb(96, 96, 96);
    internal static readonly Color Danger = Color.FromArgb(196, 43, 28);
    /// <summary>
    /// Uses the system message-box font family so headings match dialogs, at 11 points bold.
    /// </summary>
    internal static readonly Font SectionFont = new(SystemFonts.MessageBoxFont.FontFamily, 11f, FontStyle.Bold);
}
