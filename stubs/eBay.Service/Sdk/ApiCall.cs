// Stand-in for the eBay .NET SDK (eBay.Service): the base of every Trading API call. A call posts
// its XML request (<CallNameRequest xmlns="urn:ebay:apis:eBLBaseComponents">, the user token in
// RequesterCredentials) to ApiContext.SoapApiServerUrl with the X-EBAY-API-* headers, reads the
// answer, and throws ApiException when it holds errors of severity Error.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using eBay.Service.Core.Soap;

namespace eBay.Service.Core.Sdk
{
    public class ApiCall
    {
        protected static readonly XNamespace X = Ebl.Ns;
        const string CompatibilityLevel = "1271";

        // Numeric site ids of the X-EBAY-API-SITEID header; sites not listed go as 0 (US).
        static readonly Dictionary<SiteCodeType, int> SiteIds = new Dictionary<SiteCodeType, int>
        {
            { SiteCodeType.Canada, 2 }, { SiteCodeType.UK, 3 }, { SiteCodeType.Australia, 15 }, { SiteCodeType.Austria, 16 },
            { SiteCodeType.Belgium_French, 23 }, { SiteCodeType.France, 71 }, { SiteCodeType.Germany, 77 },
            { SiteCodeType.eBayMotors, 100 }, { SiteCodeType.Italy, 101 }, { SiteCodeType.Belgium_Dutch, 123 },
            { SiteCodeType.Netherlands, 146 }, { SiteCodeType.Spain, 186 }, { SiteCodeType.Switzerland, 193 },
            { SiteCodeType.HongKong, 201 }, { SiteCodeType.India, 203 }, { SiteCodeType.Ireland, 205 },
            { SiteCodeType.Malaysia, 207 }, { SiteCodeType.CanadaFrench, 210 }, { SiteCodeType.Philippines, 211 },
            { SiteCodeType.Poland, 212 }, { SiteCodeType.Singapore, 216 },
        };

        static readonly Dictionary<string, XmlSerializer> Serializers = new Dictionary<string, XmlSerializer>();

        public ApiContext ApiContext { get; set; }
        public SiteCodeType Site { get; set; }
        public DetailLevelCodeTypeCollection DetailLevelList { get; set; }

        public bool HasError { get; private set; }
        public bool HasWarning { get; private set; }
        public ApiException ApiException { get; private set; }
        /// <summary>Raw text of the last answer.</summary>
        public string SoapResponse { get; private set; }

        protected ApiCall(ApiContext context)
        {
            ApiContext = context;
            if (context != null)
                Site = context.Site;
        }

        /// <summary>The request element of a call: credentials, detail levels, then the call's fields.</summary>
        protected XElement BuildRequest(string callName, params object[] fields)
        {
            return new XElement(X + (callName + "Request"),
                new XElement(X + "RequesterCredentials", new XElement(X + "eBayAuthToken", ApiContext?.ApiCredential?.eBayToken)),
                DetailLevelList?.Select(d => new XElement(X + "DetailLevel", d.ToString())),
                new XElement(X + "Version", CompatibilityLevel),
                fields);
        }

        protected XElement Send(string callName, params object[] fields)
        {
            return Send(BuildRequest(callName, fields));
        }

        /// <summary>Posts the request and gives the answer's root element.</summary>
        protected XElement Send(XElement request)
        {
            HasError = HasWarning = false;
            ApiException = null;
            SoapResponse = null;
            string callName = request.Name.LocalName.Substring(0, request.Name.LocalName.Length - "Request".Length);
            if (ApiContext == null || string.IsNullOrEmpty(ApiContext.SoapApiServerUrl))
                throw new SdkException("ApiContext has no SoapApiServerUrl for " + callName);

            string text;
            try
            {
                var http = (HttpWebRequest)WebRequest.Create(ApiContext.SoapApiServerUrl);
                http.Method = "POST";
                http.ContentType = "text/xml; charset=utf-8";
                http.Headers["X-EBAY-API-CALL-NAME"] = callName;
                http.Headers["X-EBAY-API-SITEID"] = (SiteIds.TryGetValue(Site, out int id) ? id : 0).ToString();
                http.Headers["X-EBAY-API-COMPATIBILITY-LEVEL"] = CompatibilityLevel;
                // This posts the Trading API's bare XML request, where the SDK's own calls wrap
                // the request in a SOAP envelope.
                byte[] body = Encoding.UTF8.GetBytes(new XDocument(new XDeclaration("1.0", "utf-8", null), request).ToString());
                using (Stream s = http.GetRequestStream())
                    s.Write(body, 0, body.Length);
                using (var response = http.GetResponse())
                using (var reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                    text = reader.ReadToEnd();
            }
            catch (WebException e)
            {
                throw new HttpException(callName + ": " + e.Message, e);
            }
            SoapResponse = text;

            XElement root;
            try
            {
                root = XElement.Parse(text);
            }
            catch (XmlException e)
            {
                throw new SdkException(callName + ": the answer is not XML: " + e.Message, e);
            }
            var errors = new ErrorTypeCollection();
            errors.AddRange(ReadAll<ErrorType>(root, "Errors"));
            HasError = errors.Any(e => e.SeverityCode == SeverityCodeType.Error);
            HasWarning = errors.Any(e => e.SeverityCode == SeverityCodeType.Warning);
            if (HasError)
                throw ApiException = new ApiException(errors);
            return root;
        }

        /// <summary>The element named name holding value, as eBay's schema writes it.</summary>
        protected static XElement Write(string name, object value)
        {
            if (value == null)
                return null;
            var doc = new XDocument();
            var ns = new XmlSerializerNamespaces();
            ns.Add("", Ebl.Ns);
            using (XmlWriter w = doc.CreateWriter())
                Serializer(value.GetType(), name).Serialize(w, value, ns);
            return doc.Root;
        }

        protected static T Read<T>(XElement element)
        {
            if (element == null)
                return default(T);
            using (XmlReader r = element.CreateReader())
                return (T)Serializer(typeof(T), element.Name.LocalName).Deserialize(r);
        }

        protected static IEnumerable<T> ReadAll<T>(XElement parent, string name)
        {
            return parent == null ? Enumerable.Empty<T>() : parent.Elements(X + name).Select(Read<T>).ToList();
        }

        static XmlSerializer Serializer(Type type, string name)
        {
            lock (Serializers)
            {
                string key = type.FullName + "|" + name;
                if (!Serializers.TryGetValue(key, out XmlSerializer s))
                    Serializers[key] = s = new XmlSerializer(type, new XmlRootAttribute(name) { Namespace = Ebl.Ns });
                return s;
            }
        }
    }
}
