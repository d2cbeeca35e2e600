namespace Valrovex.PelritixLib
{
    /// <summary>
    /// Shipping profile of a card (Card.Shipping holds its number).
    /// </summary>
    public enum eShipProfile
    {
        STANDARD = 0,
        MEMORABILIA = 1,
        GRADED = 2,
        OVERSIZE = 3
    }
}
