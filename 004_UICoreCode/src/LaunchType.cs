namespace UICore.Code
{
    /// <summary>
    /// Which group of tests a custom run launches.
    /// </summary>
    public enum LaunchType
    {
        NotSpecified,
        FL9,
        FL10,
        FL11,
        FrameOutput
    }
}
