namespace Clock_Programmer
{
    public enum enumViews
    {
        NONE,
        CLASSIC,
        MODERN,
        SIMPLE
    }

    /// <summary>
    /// Flags behind the status bar's indicators, read through IDocument.GetStatus.
    /// </summary>
    public enum enumStatusBar
    {
        CONNECTED,
        POWERED,
        POWER_DISABLED,
        PASS,
        BUSY,
        FAIL
    }
}
