using System;
using SelnoNia.Application_Core.XML.Binding;

namespace Analysis
{
    /// <summary>
    /// The last name header and value of a respondent, on the pattern of UserIdHeaderHandler.
    /// </summary>
    public class LastNameMapping : IRespondentWriter
    {
        public HeaderBase Create()
        {
            return new LastNameHeaderType();
        }

        public void Apply(HeaderBase header, RespondentHeadersType headers)
        {
            if (headers.LastNameHeader != null)
                throw new ArgumentException("Already has a LastNameHeader");

            headers.LastNameHeader = (LastNameHeaderType)header;
        }

        public HeaderBase Parse(RespondentHeadersType headers)
        {
            return headers.LastNameHeader;
        }

        public Type TargetType
        {
            get
            {
                return typeof(LastNameHeaderType);
            }
        }

        /// <returns>The last name as the respondent's key, or null if the respondent has none.</returns>
        public RespondentKey MapRespondent(RespondentType datum, RespondentHeadersType headers)
        {
            if (datum == null)
                throw new ArgumentNullException("datum");

            if (headers == null)
                throw new ArgumentNullException("headers");

            LastNameWrapper r = null;

            if (datum.LastName != null)
                r = new LastNameWrapper(datum, headers.LastNameHeader);

            return r;
        }

        public string GetName()
        {
            return null;
        }

        /// <summary>
        /// Any non-empty text is a valid last name; null means none.
        /// </summary>
        public string Format(string v)
        {
            if (v == null)
                return null;

            ArgumentChecks.CheckNotNullOrEmpty(v);

            return null;
        }

        public void SetValue(RespondentType datum, string v)
        {
            if (datum == null)
                throw new ArgumentNullException("datum");

            var errorMessage = Format(v);
            if (errorMessage != null)
                throw new ArgumentException(errorMessage);

            datum.LastName = v;
        }

        /// <summary>
        /// Used in record load to set the last name from XML.
        /// </summary>
        public void SetLabel(RespondentType datum, string s)
        {
            if (datum == null)
                throw new ArgumentNullException("datum");

            if (String.IsNullOrEmpty(s))
                throw new ArgumentException("s is null or empty");

            SetValue(datum, s);
        }
    }
}
