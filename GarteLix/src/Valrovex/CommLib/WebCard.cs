/*
 * Flat, serializable form of a Card. The constructor copies a Card into it and normalizes the
 * category spelling, which changes the caller's Card. It stores shipping both as a code and as
 * English text, and packs the extra details into JSON in Other. UpdateCard writes the editable
 * fields back into a Card. Id, Other, iCnt, Suggested and ShpCode are only read from the Card and
 * never written back.
 */
using System;
using Valrovex.PelritixLib;

namespace Valrovex.CommLib
{
    public class WebCard
    {
        public Guid Id { get; set; }
        public string Status { get; set; }
        public string Category { get; set; }
        public int Year { get; set; }
        public string Description { get; set; }
        public string CardNumber { get; set; }
        public string Quality { get; set; }
        public string Product { get; set; }
        public string Serie { get; set; }
        public string Subtitle { get; set; }
        public bool HandSigned { get; set; }
        public string Memorabilia { get; set; }
        public bool Rookie { get; set; }
        public string SerialNumber { get; set; }
        public double Grade { get; set; }
        public string Grader { get; set; }
        public string Special { get; set; }
        public int RotRecto { get; set; }
        public int RotVerso { get; set; }
        public decimal BuyNow{ get; set; }
        public decimal Auction { get; set; }
        public string Dimensions { get; set; }
        public string CardType { get; set; }
        public string BuyUrl { get; set; }
        public string Team { get; set; }
        public int? ShpCode { get; set; }
        public int? iCnt { get; set; }
        public double? Suggested { get; set; }

        public string Other { get; set; }
        public WebCard()
        {
        }

        public WebCard (Card c, Categories Categ)
        {
            Id = c.guid;
            Status = c.SaleStatus;
            // Rewrites the caller's Card: "Mma" becomes "MMA" and "MultiSport" becomes
            // "Multisport", so the lookup below and the card itself both keep the corrected
            // spelling.
            if (c.category == "Mma")
            {
                c.category = "MMA";
            }
            else if(c.category == "MultiSport")
            {
                c.category = "Multisport";
            }
            Category = Categ.GetValrovexCategory(c.category);
            Year = c.year;
            Description = c.description;
            CardNumber = c.cardNumber;
            Quality = c.quality;
            Product = c.product;
            Serie = c.serie;
            Subtitle = c.subTitle;
            HandSigned = c.handSigned;
            Memorabilia = c.memorabilia;
            Rookie = c.rookie;
            SerialNumber = c.serialNumbered;
            Team = c.Team;
            Grade = c.Grade;
            Grader = c.Grader;
            Special = c.special;
            // Rotations are cast to int here, and UpdateCard assigns those ints back to the faces.
            RotRecto = (int)c.recto.rotation;
            RotVerso = (int)c.verso.rotation;
            // The explicit double-to-decimal cast throws OverflowException for NaN, infinity or
            // values outside the decimal range.
            BuyNow = (decimal)c.PriceBuyNow;
            Auction = (decimal)c.PriceAuction;
            Dimensions = c.Dimensions;
            // CardType holds the English text for the shipping code; UpdateCard turns it back into
            // a code with CodeFromEnText, so the two lookups must agree for the round trip to
            // work.
            CardType = CardShipping.TextFromCode(c.Shipping, "EN");
            iCnt = c.CardsInPhoto;
            Suggested = c.PriceSuggested;
            ShpCode = c.Shipping;

            object j;

            // Compares the card's own category with the mapped one: when GetValrovexCategory
            // returns the same string, AutresInfos is used, and otherwise AutresInfosVc is used.
            if (c.category == Category)
            {
                j = c.AutresInfos();
            }
            else
            {
                j = c.AutresInfosVc();
            }
            Other = Util.JSonOjbect(j);
        }

        public void UpdateCard (Card c)
        {
            c.SaleStatus = Status;

            if (string.IsNullOrEmpty(c.category)) // On va attendre avec l'édition pour remettre la categorie car on ne peut éditer 2 catégories à la fois
            {
                c.category = Category;
            }
            c.year = Year;
            c.description = Description;
            c.cardNumber = CardNumber;
            c.quality = Quality;
            c.product = Product;
            c.serie = Serie;
            c.subTitle = Subtitle;
            c.handSigned = HandSigned;
            c.memorabilia = Memorabilia;
            c.rookie = Rookie;
            c.serialNumbered = SerialNumber;
            c.Team = Team;
            c.special = Special;
            // A rotation is written only when that face object exists.
            if (c.recto != null)
            {
                c.recto.rotation = RotRecto;
            }
            if (c.verso != null)
            {
                c.verso.rotation = RotVerso;
            }
            c.Grade = Grade;
            c.Grader = Grader;
            // The decimal-to-double conversion can drop digits beyond double precision.
            c.PriceBuyNow = (double)BuyNow;
            c.PriceAuction = (double)Auction;
            c.Dimensions = Dimensions;
            // ShpCode is ignored here; the code comes only from the CardType text.
            c.Shipping = CardShipping.CodeFromEnText(CardType);
        }

        /// <summary>
        /// Example: Year 2020, Product "X", Serie "Y", CardNumber "12" and Description "Z" give
        /// "2020 X Y 12 Z". When Year is 0 the result starts with a space, and null parts leave
        /// doubled spaces.
        /// </summary>
        public override string ToString()
        {
            string r;

            r = (Year > 0) ? Year.ToString() : "";
            r = r + " " + Product + " " + Serie + " " + CardNumber + " " + Description;

            return r;
        }

    }
}
