namespace UwpToolUpgrader.Model.ToolVersion
{
    public enum ToolVersionType
    {
        UWP3TOOL
    }
}
