namespace Valrovex.Pelritix
{
    /// <summary>
    /// What CardsPrint prints for each order: the invoice with its amounts, or the packing slip
    /// with its plate number and a box to check per card.
    /// </summary>
    public enum CardsPrintType
    {
        Invoice,
        PackingSlip
    }
}
