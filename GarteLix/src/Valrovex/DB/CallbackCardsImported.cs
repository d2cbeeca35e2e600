/*
 * Callback shape: takes one int, named as a card count, and returns nothing.
 */
namespace Valrovex.DB
{
    public delegate void CallbackCardsImported(int CntCards);
}
