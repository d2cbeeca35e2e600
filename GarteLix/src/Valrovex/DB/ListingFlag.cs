/*
 * FIXED equals none (0), so only AUCTION sets a bit, and HasFlag(FIXED) is always true.
 */
using System;

namespace Valrovex.DB
{
    [Flags]
    public enum ListingFlag
    {
        none = 0x0,
        FIXED = none,
        AUCTION = 0x1
    }
}
