namespace UwpToolUpgrader.Model.ToolVersion
{
    /// <summary>
    /// The version's target number; it is read and written as its int value.
    /// </summary>
    public enum TargetValues : int
    {
    }
}
