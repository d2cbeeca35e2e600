// Stand-in for the eBay .NET SDK (eBay.Service): the program imports these two namespaces of the
// SDK but calls nothing in them; each holds one empty type so that the namespace exists.
namespace eBay.Service.Util
{
    internal static class UtilNamespace { }
}

namespace eBay.Service.EPS
{
    internal static class EpsNamespace { }
}
