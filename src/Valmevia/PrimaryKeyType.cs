namespace Valmevia
{
    /// <summary>
    /// Valued by the count of key columns.
    /// </summary>
    public enum PrimaryKeyType
    {
        NoPrimaryKey = 0,
        SinglePrimaryKey = 1,
        DoublePrimaryKey = 2
    }
}
