/*
 * Static helpers for an OAuth client list. One resets a list object in place and stamps it with
 * the latest list-schema version from SessionSchemaCache. The other validates its inputs and
 * builds a single client entry. The two share no state, and the entries CreateClient builds are
 * not added to any list here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using log4net;
using SelnoNia.Application_Core.XML.Binding;
namespace Analysis
{
    public static class OAuthClients
    {
        private static readonly log4net.ILog log = LogManager.GetLogger(typeof(OAuthClients));

        /// <summary>
        /// Mutates the given list instead of returning a new one. The version becomes
        /// SessionSchemaCache.OAuthClientListLatest.Version, and cl becomes a zero-length array
        /// rather than null, so code that iterates cl after a reset sees no entries.
        /// </summary>
        public static void ResetOAuthClientList(SelnoNia.Application_Core.XML.Binding.OAuthClientListType clientList)
        {
            if (clientList == null)
            {
                throw new ArgumentNullException(global::ResourceStrings.GetString(26020));
            }

            clientList.OAuthClientListVersion = (decimal)SessionSchemaCache.OAuthClientListLatest.Version;
            clientList.cl = new SelnoNia.Application_Core.XML.Binding.ClientType[0];
        }

        /// <summary>
        /// Each of the three strings must be non-null and non-empty, and scopes must be non-null,
        /// or an exception is thrown before anything is built. An empty scopes list is accepted and
        /// yields an empty sc array.
        /// </summary>
        public static SelnoNia.Application_Core.XML.Binding.ClientType CreateClient(String clientName,
                                                                                        String clientId,
                                                                                        String secretHash,
                                                                                        List<String> scopes)
        {
            if (String.IsNullOrEmpty(clientName))
            {
                throw new ArgumentException(global::ResourceStrings.GetString(26051));
            }

            if (String.IsNullOrEmpty(clientId))
            {
                throw new ArgumentException(global::ResourceStrings.GetString(26128));
            }

            if (String.IsNullOrEmpty(secretHash))
            {
                throw new ArgumentException(global::ResourceStrings.GetString(26199));
            }

            if (scopes == null)
            {
                throw new ArgumentNullException(global::ResourceStrings.GetString(26286));
            }

            // sc receives a new array from ToArray, so later changes to the caller's list do not
            // show up in the returned client.
            return new SelnoNia.Application_Core.XML.Binding.ClientType
            {
                pn = clientName,
                id = clientId,
                sh = secretHash,
                sc = scopes.ToArray(),
            };
        }
    }
}
