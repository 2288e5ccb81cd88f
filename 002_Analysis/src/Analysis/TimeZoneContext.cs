/*
 * Holds a fixed set of a URL, a SOAP action and a time zone, checked for null once at
 * construction. It exposes the URL as PrimaryText and the SOAP action as SecondaryText.
 */
using log4net;
using System;

namespace Analysis
{
    public class TimeZoneContext
    {
        private System.TimeZoneInfo m_timeZoneInfo;

        private string m_url;
        private string m_soapAction;

        /// <summary>
        /// Any null argument throws ArgumentNullException, so none of the three fields is ever null
        /// once an instance exists.
        /// </summary>
        public TimeZoneContext(string arg_url, string arg_soapAction, System.TimeZoneInfo arg_timeZoneInfo)
        {
            if (arg_url == null)
            {
                throw new ArgumentNullException("arg_url must be stopped.");
            }

            if (arg_soapAction == null)
            {
                throw new ArgumentNullException("url cannot be set to null.");
            }

            if (arg_timeZoneInfo == null)
            {
                throw new ArgumentNullException("arg_timeZoneInfo cannot be set to null.");
            }

            m_url = arg_url;
            m_soapAction = arg_soapAction;
            m_timeZoneInfo = arg_timeZoneInfo;
        }


        /// <summary>
        /// A specialized time zone information profile.
        /// </summary>
        public System.TimeZoneInfo TimeZone
        {
            get
            {
                return m_timeZoneInfo;
            }
        }

        /// <summary>
        /// Read only. Gets the primary text.
        /// </summary>
        public string PrimaryText
        {
            // Returns the URL given to the constructor.
            get
            {
                return m_url;
            }
        }


        /// <summary>
        /// Read only. Gets the secondary text.
        /// </summary>
        public string SecondaryText
        {
            // Returns the SOAP action given to the constructor.
            get
            {
                return m_soapAction;
            }
        }
    }
}
