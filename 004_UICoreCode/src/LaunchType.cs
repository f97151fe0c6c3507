namespace UICore.Code
{
    /// <summary>
    /// Which group of tests a custom run launches. The tabs name the groups by their tests, and a
    /// frame-output run (Professional tab) creates images instead of results.
    /// </summary>
    public enum LaunchType
    {
        NotSpecified,
        FL9,
        FL10,
        FL11,
        FrameOutput,
        Icestorm = FL9,
        CloudGate = FL10,
        Firestrike = FL11,
        Professional = FrameOutput,
        CreateImages = FrameOutput
    }
}
