namespace CoreLib.UI.TaskbarNotification
{
    /// <summary>
    /// The icon of a balloon tip, in the order of System.Windows.Forms.ToolTipIcon.
    /// </summary>
    public enum BalloonIcon
    {
        None,
        Info,
        Warning,
        Error
    }
}
