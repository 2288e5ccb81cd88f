using System;
using System.Linq;
using SelnoNia.Application_Core.XML.Binding;
using log4net;

namespace Analysis
{
	public static class ClientLookup
	{
		private static readonly ILog log = LogManager.GetLogger(typeof(ClientLookup));

		/// <summary>
		/// Find the client corresponding to OAuth client name
		/// </summary>
		/// <param name="name">OAuth client name</param>
		/// <param name="cl">OAuth Client XML</param>
		/// <returns>client</returns>
		public static ClientType FindClientByName(String name, OAuthClientListType cl)
		{
			if (String.IsNullOrEmpty(name))
				throw new ArgumentException("name is null or empty");

			if (cl == null)
				throw new ArgumentNullException("cl");

			// SingleOrDefault returns null when no client matches and throws if two clients share
			// the name, so names must be unique in the list.
			return cl.cl.Where(n => n.pn == name).SingleOrDefault();
		}
		/// <summary>
		/// Find the client corresponding to client ID
		/// </summary>
		/// <param name="id">OAuth client ID</param>
		/// <param name="cl">OAuth Client XML</param>
		/// <returns>client</returns>
		public static ClientType FindClientById(String id, OAuthClientListType cl)
		{
			if (String.IsNullOrEmpty(id))
				throw new ArgumentException("id is null or empty");

			if (cl == null)
				throw new ArgumentNullException("cl");

			// IDs must be unique as well; a duplicate makes this throw instead of picking one.
			return cl.cl.Where(n => n.id == id).SingleOrDefault();
		}
	}
}
