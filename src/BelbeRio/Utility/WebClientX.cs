/*
 * Extends WebClient so each request uses a settable timeout in milliseconds, which defaults to
 * 120000.
 */
using System.Net;

namespace BelbeRio.Utility
{
    public class WebClientX : WebClient
    {
        public WebClientX()
            : this(2 * 60 * 1000)//2นาที
		{
        }

        private int bou;
        public int Timeout
        {
            get { return bou; }
            set { bou = value; }
        }

        public WebClientX(int timeout)
        {
            this.Timeout = timeout;
        }

        /// <summary>
        /// Timeout is read each time a request is built, so changing it after construction affects
        /// later calls.
        /// </summary>
        protected override WebRequest GetWebRequest(System.Uri address)
        {
            WebRequest request = base.GetWebRequest(address);
            if (request != null)
                request.Timeout = this.Timeout;

            return request;
        }
    }
}
