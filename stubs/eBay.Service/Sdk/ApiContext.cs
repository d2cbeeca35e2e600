// Stand-in for the eBay .NET SDK (eBay.Service), which can't be had: the call context of the
// Trading API calls. SoapApiServerUrl is the address every call posts its XML request to.
using eBay.Service.Core.Soap;

namespace eBay.Service.Core.Sdk
{
    public class ApiContext
    {
        public ApiCredential ApiCredential { get; set; } = new ApiCredential();

        /// <summary>Trading API endpoint the calls post to.</summary>
        public string SoapApiServerUrl { get; set; }

        /// <summary>Site a call goes to unless the call sets its own.</summary>
        public SiteCodeType Site { get; set; }
    }

    public class ApiCredential
    {
        /// <summary>User token sent in RequesterCredentials.</summary>
        public string eBayToken { get; set; }
    }
}
