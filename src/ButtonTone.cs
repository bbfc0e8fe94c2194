namespace ComputerUse.WindowsHost;

/// <summary>Action hierarchy for custom settings controls.</summary>
internal enum ButtonTone
{
    /// <summary>Neutral secondary action.</summary>
    Normal,
    /// <summary>The page's natural primary action.</summary>
    Primary,
    /// <summary>Destructive or security-sensitive action.</summary>
    Danger
}
