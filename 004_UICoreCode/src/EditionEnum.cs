namespace UICore.Code
{
    /// <summary>
    /// The edition a licence key gives; no key gives Basic. The GUI's spellings are aliases:
    /// EE_* name the same editions, and FREE, BASIC, ADVANCED, PROFESSIONAL the four steps of the
    /// edition list in the same order.
    /// </summary>
    public enum EditionEnum
    {
        Invalid = -1,
        Basic = 0,
        Advanced = 1,
        Professional = 2,
        Developer = 3,
        EE_BASIC = Basic,
        EE_ADVANCED = Advanced,
        EE_PROFESSIONAL = Professional,
        EE_DEVELOPER = Developer,
        FREE = Basic,
        BASIC = Advanced,
        ADVANCED = Professional,
        PROFESSIONAL = Developer
    }
}
