namespace Valrovex.DB
{
    /// <summary>
    /// The special updates MCMain tests eBayDB.SpecialUpdate against (an int: MCMain casts it).
    /// Nothing sets SpecialUpdate, so it stays eNone; the value of eConfigCanada is not in the code.
    /// </summary>
    public enum SpecialUpdateType
    {
        eNone = 0,
        eConfigCanada = 1
    }
}
