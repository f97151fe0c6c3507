namespace UICore.Code.TreeViewResults
{
    /// <summary>
    /// Where a result item's online validation stands.
    /// </summary>
    public enum ValidationStateEnum
    {
        ValidationClear,
        ValidationInProgress
    }
}
