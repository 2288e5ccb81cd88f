/*
 * Holds one validated web proxy configuration: a mode, an optional proxy address and an optional
 * bypass list. The validating constructor enforces the cross-field rules: Manual needs an absolute
 * http or https address, any other mode needs a null address and a null bypass list, and an empty
 * bypass list is never allowed. TryParse reads a semicolon-separated three-field string, converts
 * each field and leaves the final rule check to that constructor. Signature writes the same
 * three-field form back, so a setting can be stored as a string and parsed again.
 */
using System;
using SelnoNia.Desktop_Core.Module.SystemBase;
using log4net;

namespace App.Reporting
{
	public class ProxySetting
	{
        private WebProxyMode mode;
        private Uri address;
        private string bypassList;

        private static readonly ILog Log = LogManager.GetLogger(typeof(ProxySetting));

          /// <summary>
          /// The default is Automatic with no address and no bypass list, a combination the
          /// validating constructor also accepts.
          /// </summary>
          public ProxySetting()
          {
              mode = WebProxyMode.Automatic;
              address = null;
              bypassList = null;
          }
		public ProxySetting( WebProxyMode mode, Uri address, string bypassList )
		{
			// This null check runs first so that the later Manual checks can read
			// address.IsAbsoluteUri and address.Scheme without their own null test.
			if(mode == WebProxyMode.Manual)
			{
				if(address == null)
				{
					throw new ArgumentException( "The address cannot not be empty if mode is set to " + WebProxyMode.Manual );
				}
			}
			if(mode == WebProxyMode.Manual && address.IsAbsoluteUri == false)
			{
				throw new ArgumentException("The Uri needs to be an absolute uri " + address.ToString() );
			}
			if(mode == WebProxyMode.Manual && 
				!IsSupportedScheme(address))
			{
				throw new ArgumentException( "Unsupported scheme " + address.Scheme + ". Only http and https are supported. Uri: " + 
					address.ToString() );
			}
			// In Automatic or any other non-Manual mode an address is refused rather than silently
			// ignored.
			if(mode != WebProxyMode.Manual && address != null)
			{
				throw new ArgumentException( "The Uri needs to be null if the mode is set to " +
				mode.ToString() + ". Uri was: " + address.AbsoluteUri );
			}
			// An empty bypass list is rejected in every mode; callers pass null for none, which is
			// why TryParse turns an empty third field into null.
			if(bypassList == String.Empty)
			{
				throw new ArgumentException( "Please use 'null' if no bypassList is needed" );
			}
			if(mode != WebProxyMode.Manual && bypassList != null)
			{
				throw new ArgumentException( "No bypass list needed if mode is " + 
					mode.ToString() + ". Uri was: " + address );
			}
			this.mode = mode;
			this.address = address;
			this.bypassList = bypassList;

		}
        public WebProxyMode Mode
        {
            get
            {
                return mode;
            }
        }
        public Uri Address
        {
			get
			{
                return address;
			}
		}
        public string BypassList
        {
            get
            {
                return bypassList;
            }
        }
        /// <summary>
        /// Returns false and logs the reason for any bad field instead of throwing, except for a
        /// null string; e.g. "Automatic;;" gives Automatic with null address and bypass, while a
        /// Manual string with an empty second field fails in the constructor and returns false.
        /// </summary>
        public static bool TryParse(string configString, out ProxySetting result)
        {
            if (configString == null)
                throw new ArgumentNullException("Parameter configString cannot be null");
            // Set before any early return so that a false result always leaves result null.
            result = null;
            var parts = configString.Split(';');
            
            int expectedCount = 3;
            // Exactly three fields are required, so an empty address or bypass list still needs
            // its semicolon.
            if (parts.Length != expectedCount)
            {
                Log.Error("Unable to parse config setting string " +
                    "into webproxyconfig due to incorrect number of elements, obtained: " +
                    parts.Length + ", source: " + configString + ", expected: " + expectedCount);
                return false;
            }
            var modeText = parts[0];
            
            WebProxyMode parsedMode;
            // Enum.TryParse with this overload matches names case-sensitively, so "manual" does
            // not parse.
            if(!Enum.TryParse(modeText, out parsedMode))
            {
                Log.Error("Unable to parse webproxymode '" + modeText + 
                    "', source: " + configString);
                return false;
            }
            var addressText = parts[1];
            Uri parsedAddress = null;
            // An empty address field stays null; a present one must be absolute and http or https,
            // checked here so the log names the exact problem.
            if (!string.IsNullOrEmpty(addressText))
            {
                if(!Uri.TryCreate(addressText, UriKind.Absolute, out parsedAddress))
                {
                    Log.Error(string.Concat("invalid proxy uri, '", addressText,
                        "', source:", configString));
                    return false;
                }
                if(!IsSupportedScheme(parsedAddress))
                {
                    Log.Error(string.Concat("invalid proxy scheme, '", parsedAddress.Scheme,
                        "', uri: '", addressText, "', source:", configString));
                    return false;
                }
            }

            var bypass = parts[2];
            if(string.Empty == bypass)
            {
                bypass = null;
            }
                
            // The constructor applies the mode-dependent rules; its ArgumentException becomes a
            // logged false instead of propagating.
            try
            {
                result = new ProxySetting(parsedMode, parsedAddress, bypass);
            }
            catch (ArgumentException e)
            {
                Log.Error("Unable to parse config setting string into webproxyconfig: " +
                    e.Message + ", source: " + configString);
                return false;
            }

            return true;
        }
        /// <summary>
        /// Uri normalises the scheme to lower case, so an upper-case "HTTP" address also passes
        /// this comparison.
        /// </summary>
        private static bool IsSupportedScheme(Uri address)
        {
            return address.Scheme == Uri.UriSchemeHttp || 
                    address.Scheme == Uri.UriSchemeHttps;            
        }
        /// <summary>
        /// For non-Manual modes only the mode is written, e.g. "Automatic;;"; for Manual a null
        /// bypass list gives an empty third field, which TryParse reads back as null.
        /// </summary>
        public string Signature
        {
            get
            {
                var modeText = mode.ToString();
                var addressText = string.Empty;
                var bypassText = string.Empty;
                if (mode == WebProxyMode.Manual)
                {
                    addressText = address.AbsoluteUri; //The setter should make sure not to save an invalid combined value.
                    if (bypassList != null)
                    {
                        bypassText = bypassList;
                    }
                }
                var signature = string.Join(";", modeText, addressText, bypassText);
                return signature;
            }
        }
		/// <summary>
		/// Reports only whether a bypass list exists, not its entries.
		/// </summary>
		public override string ToString()
		{
			string s = "ProxyConfig: Mode: " + mode.ToString() + ", uri: " + 
				address + ", bypasslist True/False: " + (bypassList != null);
			return s;
		}
    }
}
