/*
 * Pairs a card id with the text indexed for it.
 */
namespace Valrovex.FTS
{
    public class CardPhrase
    {
        public int CardId;
        public string Phrase;
        public CardPhrase(int id, string phrase)
        {
            CardId = id;
            Phrase = phrase;

        }
    }
}
