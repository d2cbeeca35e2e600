// Stand-in for the eBay .NET SDK (eBay.Service): the exceptions an ApiCall throws.
using System;
using eBay.Service.Core.Soap;

namespace eBay.Service.Core.Sdk
{
    /// <summary>A call that could not be made (no context, no server address, bad answer).</summary>
    public class SdkException : Exception
    {
        public SdkException(string message, Exception inner = null) : base(message, inner) { }
    }

    /// <summary>The server could not be reached or answered with an HTTP error.</summary>
    public class HttpException : SdkException
    {
        public HttpException(string message, Exception inner = null) : base(message, inner) { }
    }

    /// <summary>eBay answered with errors of severity Error.</summary>
    public class ApiException : SdkException
    {
        public ErrorTypeCollection Errors { get; }

        public ApiException(ErrorTypeCollection errors)
            : base(errors.Count > 0 ? errors[0].LongMessage ?? errors[0].ShortMessage : "eBay API error")
        {
            Errors = errors;
        }
    }
}
