/*
 * Holds shipping-option records and maps a card's shipping profile to a discount slot.
 * KE_Ship.ExistsInList tests whether an equal option is already in a list. KE_ShpDiscount turns a
 * card and a domestic flag into an index from 0 to 7, and Count sizes an array that holds every
 * slot.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace Valrovex.CommLib
{
    public class KE_Ship
    {
        public bool International;
        public int Priority;
        public String ServiceCode, ServiceName;
        public double cost;
        public String[] Destinations;

        /// <summary>
        /// A null list gives false. Domestic options match on the five scalar fields; international
        /// ones must also list the same destinations in the same order, compared as "|"-joined
        /// strings.
        /// </summary>
        public bool ExistsInList(List<KE_Ship> list)
        {
            bool match = false;
            if (list != null)
            {
                foreach (var p in list)
                {
                    if (p.International == International &&
                        p.Priority == Priority &&
                        p.ServiceCode == ServiceCode &&
                        p.ServiceName == ServiceName &&
                        p.cost == cost)
                    {
                        if (!International)
                        {
                            match = true;
                            break;
                        }
                        else if (String.Join("|", p.Destinations) == String.Join("|", Destinations))
                        {
                            match = true;
                            break;
                        }
                    }
                }
            }
            return match;
        }


    }

    public static class KE_ShpDiscount
    {
        public static int DomStd = 0, DomMem = 1, DomOvr = 2, DomGrd = 3, IntStd = 4, IntMem = 5, IntOvr = 6, IntGrd = 7, Count = 8;

        public static int GetShpDiscountForCard(Valrovex.PelritixLib.Card c, bool domestic)
        {
            // Shipping values other than memorabilia, oversize and graded fall to the standard
            // slot.
            int dis = DomStd;
            if (c.Shipping == (int)Valrovex.PelritixLib.eShipProfile.MEMORABILIA)        // 1
                dis = DomMem;
            else if (c.Shipping == (int)Valrovex.PelritixLib.eShipProfile.OVERSIZE)      // 3
                dis = DomOvr;
            else if (c.Shipping == (int)Valrovex.PelritixLib.eShipProfile.GRADED)        // 2
                dis = DomGrd;

            // Each international slot sits four above its domestic one, so a graded card shipped
            // abroad goes from DomGrd 3 to 7, which is IntGrd.
            if (!domestic)
                dis += 4;

            return dis;
        }
    }
}
