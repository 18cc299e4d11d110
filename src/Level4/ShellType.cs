namespace Level4
{
    /// <summary>
    /// What a shell in the pearl game hides: the pearl, or another item.
    /// </summary>
    public enum ShellType
    {
        Pearl,
        Other
    }
}
