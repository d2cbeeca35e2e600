/*
 * Pairs a product code with the date it expires.
 */
using System;

namespace Valrovex.PelritixLib
{
    public class PurchasedProducts
    {
        public string code;
        public DateTime expiry;
    }


}
