using System;
using System.Net;

namespace App.Reporting
{
    /// <summary>
    /// Whether the licence server can be reached: a request to its address answers in time.
    /// </summary>
    public class RetryPolicy
    {
        private readonly string address;

        /// <summary>
        /// The product key is not needed to see whether the server answers.
        /// </summary>
        public RetryPolicy(string address, string productKey)
        {
            this.address = address;
        }

        public bool connectionAvailable()
        {
            try
            {
                WebRequest request = WebRequest.Create(address);
                request.Timeout = 5000;
                using (request.GetResponse())
                {
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
