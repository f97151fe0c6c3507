namespace UICore.Code
{
    /// <summary>
    /// The edition a licence key gives; no key gives Basic.
    /// </summary>
    public enum EditionEnum
    {
        Invalid = -1,
        Basic = 0,
        Advanced = 1,
        Professional = 2,
        Developer = 3
    }
}
