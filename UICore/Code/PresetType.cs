namespace UICore.Code
{
    /// <summary>
    /// The preset a custom run starts from.
    /// </summary>
    public enum PresetType
    {
        Custom,
        FL9Performance,
        FL9Extreme,
        FL9Unlimited,
        FL10,
        FL11Performance,
        FL11Extreme
    }
}
