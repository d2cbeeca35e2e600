/*
 * Holds a package name and whether that package needs dimensions. Both are matched by property
 * name.
 */
namespace Valrovex.CommLib.eBay.Models
{
    public class ShippingServicePackageDetails
    {
        public bool DimensionsRequired { get; set; }
        public string Name { get; set; }
    }
}
