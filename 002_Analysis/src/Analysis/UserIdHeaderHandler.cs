using System;
using SelnoNia.Application_Core.XML.Binding;

namespace Analysis
{
    public class UserIdHeaderHandler : IRespondentWriter
    {
        /// <summary>
        /// Create UserIDHeaderType
        /// </summary>
        /// <returns>New UserIDHeaderType</returns>
        public HeaderBase Create()
        {
            var header = new UserIDHeaderType();

            return header;
        }
        /// <summary>
        /// Set header
        /// </summary>
        public void Apply(HeaderBase header, RespondentHeadersType headers)
        {
            // A respondent carries at most one user ID header; applying a second one throws rather
            // than overwriting the first.
            if (headers.UserIDHeader != null)
                throw new ArgumentException("Already has a UserIDHeader");

            headers.UserIDHeader = (UserIDHeaderType)header;
        }
        /// <summary>
        /// Extract header
        /// </summary>
        public HeaderBase Parse(RespondentHeadersType headers)
        {
            return headers.UserIDHeader;
        }
        /// <summary>
        /// Get the header Type
        /// </summary>
        public Type TargetType
        {
            get
            {
                return typeof(UserIDHeaderType);
            }
        }
        /// <summary>
        /// Binding for User ID
        /// </summary>
        /// <param name="datum">Respondent the input belongs to.</param>
        /// <param name="headers">Headers.</param>
        /// <returns>Binding for User ID, or null if the respondent has no User ID</returns>
        public RespondentKey MapRespondent(RespondentType datum, RespondentHeadersType headers)
        {
            if (datum == null)
                throw new ArgumentNullException("datum");

            if (headers == null)
                throw new ArgumentNullException("headers");

            RespondentIdentity r = null;

            // An empty string still counts as having a user ID here; only null yields no binding.
            if (datum.UserID != null)
                r = new RespondentIdentity(datum, headers.UserIDHeader);

            return r;
        }
        /// <summary>
        /// Return the version of UserID
        /// </summary>
        public string GetName()
        {
            // Unlike the voting weight handler, this returns null rather than a version string.
            return null;
        }
        /// <summary>
        /// Checks if the User ID is valid.
        /// </summary>
        /// <param name="v">User ID</param>
        /// <returns>
        /// Always returns null.
        /// </returns>
        public string Format(string v)
        {
            // A null user ID is accepted without complaint, so SetValue may store null, which
            // later gives no binding.
            if (v == null)
                return null;

            // Reached only for non-null values, so this check rejects the empty string.
            ArgumentChecks.CheckNotNullOrEmpty(v);

            // Any non-empty text counts as a valid user ID; no format or length is enforced.
            return null;
        }

        /// <summary>
        /// Sets the User ID in the given respondent.
        /// </summary>
        /// <param name="datum">Respondent to set the User ID in.</param>
        /// <param name="v">User ID</param>
        public void SetValue(RespondentType datum, string v)
        {
            if (datum == null)
                throw new ArgumentNullException("datum");

            var errorMessage = Format(v);
            if (errorMessage != null)
                throw new ArgumentException(errorMessage);

            datum.UserID = v;
        }
        /// <summary>
        /// Used in record load to set the User ID from XML.
        /// 
        /// The DTD ensures that the User ID attribute is present and only
        /// appears once. We could rely on that.
        /// </summary>
        /// <param name="datum">Respondent to set the User ID for</param>
        /// <param name="s">A User ID</param>
        public void SetLabel(RespondentType datum, string s)
        {
            if (datum == null)
                throw new ArgumentNullException("datum");

            // Load rejects null or empty before SetValue, which on its own would let null through.
            if (String.IsNullOrEmpty(s))
                throw new ArgumentException("s is null or empty");

            SetValue(datum, s);
        }
    }
}
