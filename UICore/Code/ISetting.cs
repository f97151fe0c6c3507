namespace UICore.Code
{
    /// <summary>
    /// A definition setting written as its name and its text value.
    /// </summary>
    public interface ISetting
    {
        string Name();
        string TextValue();
    }
}
