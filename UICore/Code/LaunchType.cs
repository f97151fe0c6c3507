namespace UICore.Code
{
    /// <summary>
    /// Which group of tests a custom run launches: FL9 is Ice Storm, FL10 Cloud Gate, FL11 Fire
    /// Strike. A frame-output run (Professional tab) creates images instead of results.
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
