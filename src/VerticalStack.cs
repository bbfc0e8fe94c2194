/*
 * Lays its controls out top-down in the order they are added, sized to fit them.
 */
using System.Windows.Forms;

namespace ComputerUse.WindowsHost;

internal class VerticalStack : FlowLayoutPanel
{
    internal VerticalStack()
    {
        FlowDirection = FlowDirection.TopDown;
        WrapContents = false;
        AutoSize = true;
        AutoSizeMode = AutoSizeMode.GrowAndShrink;
    }

    internal void Add(Control control) => Controls.Add(control);
}
