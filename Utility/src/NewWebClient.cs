/*
 * Applies one timeout, in milliseconds, to every request this WebClient makes: to getting the
 * response and, for HTTP, to each read or write of the stream.
 */
using System;
using System.Net;

namespace Utility
{
    /// <summary>
    /// WebClient with a timeout (ms)
    /// </summary>
    public class NewWebClient : WebClient
    {
        private readonly int _timeout;

        public NewWebClient(int timeout)
        {
            _timeout = timeout;
        }

        protected override WebRequest GetWebRequest(Uri address)
        {
            WebRequest request = base.GetWebRequest(address);
            request.Timeout = _timeout;
            if (request is HttpWebRequest http)
            {
                http.ReadWriteTimeout = _timeout;
            }
            return request;
        }
    }
}
