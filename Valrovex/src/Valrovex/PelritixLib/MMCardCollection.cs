/*
 * Holds cards in a list whose indexer returns null out of range and appends on out-of-range
 * writes. It refuses to overwrite a slot that holds a different card, and SearchById finds a card
 * by guid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Valrovex.PelritixLib
{
    public class MMCardCollection : List<Card>
    {
        /// <summary>
        /// Hides List's indexer only when the variable is typed MMCardCollection. A write at Count
        /// or beyond appends, ignoring the index.
        /// </summary>
        public new Card this[int index]  // Indexer declaration  
        {
            get
            {
                if (index < 0 || index >= Count)
                {
                    return null;
                }
                else
                {
                    return (this.ElementAt(index));
                }
            }
            set
            {
                if (index < 0 || index >= Count)
                {
                    try
                    {
                        Add(value);
                    }
                    catch (Exception x)
                    {
                        MessageBox.Show("New Card..." + x.Message);
                    }
                }
                else
                {
                    // Only an empty slot or the same card reference may be assigned; any other
                    // card throws.
                    if (this[index] == null || this[index] == value)
                    {
                        base[index] = value;
                    }
                    else
                    {
                        throw new Exception("Error: wrong 'index' in MMCard collection to assign");
                    }
                }
            }
        }
        /// <summary>
        /// Linear scan that returns the first card with the guid, or null.
        /// </summary>
        public Card SearchById(Guid g)
        {
            foreach (Card card in this)
            {
                if (card.guid.Equals(g))
                {
                    return card;
                }
            }
            return null;
        }
    }
}
