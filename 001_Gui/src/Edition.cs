namespace Gui
{
    /// <summary>
    /// The result tab's editions, numbered as EditionEnum: Custom is the Developer edition.
    /// </summary>
    public enum Edition
    {
        Basic = 0,
        Advanced = 1,
        Pro = 2,
        Custom = 3
    }
}
