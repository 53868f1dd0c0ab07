/*
 * cWebClient adds a Timeout, in milliseconds, to WebClient and applies it to every request the
 * client creates. The parameterless constructor sets 120000 ms, which is two minutes.
 */
using System;
using System.Net;

namespace BelbeRio.Utility
{
    public class cWebClient : WebClient
    {
        private int nTimeout;

        public cWebClient() : this(120000)
        {
        }

        public int Timeout
        {
            get
            {
                return this.nTimeout;
            }
            set
            {
                this.nTimeout = value;
            }
        }

        public cWebClient(int timeout)
        {
            this.Timeout = timeout;
        }

        /// <summary>
        /// Because the value is read when each request is built, changing Timeout after
        /// construction still affects later calls.
        /// </summary>
        protected override WebRequest GetWebRequest(Uri address)
        {
            WebRequest webRequest = base.GetWebRequest(address);
            if (webRequest != null)
                webRequest.Timeout = this.Timeout;
            return webRequest;
        }
    }
}
