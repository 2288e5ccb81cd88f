using System;
using SelnoNia.Application_Core.XML.Binding;

namespace Analysis
{
    /// <summary>
    /// The first name header and value of a respondent, on the pattern of UserIdHeaderHandler.
    /// </summary>
    public class FirstNameMapping : IRespondentWriter
    {
        public HeaderBase Create()
        {
            return new FirstNameHeaderType();
        }

        public void Apply(HeaderBase header, RespondentHeadersType headers)
        {
            if (headers.FirstNameHeader != null)
                throw new ArgumentException("Already has a FirstNameHeader");

            headers.FirstNameHeader = (FirstNameHeaderType)header;
        }

        public HeaderBase Parse(RespondentHeadersType headers)
        {
            return headers.FirstNameHeader;
        }

        public Type TargetType
        {
            get
            {
                return typeof(FirstNameHeaderType);
            }
        }

        /// <returns>The first name as the respondent's key, or null if the respondent has none.</returns>
        public RespondentKey MapRespondent(RespondentType datum, RespondentHeadersType headers)
        {
            if (datum == null)
                throw new ArgumentNullException("datum");

            if (headers == null)
                throw new ArgumentNullException("headers");

            FirstNameWrapper r = null;

            if (datum.FirstName != null)
                r = new FirstNameWrapper(datum, headers.FirstNameHeader);

            return r;
        }

        public string GetName()
        {
            return null;
        }

        /// <summary>
        /// Any non-empty text is a valid first name; null means none.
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

            datum.FirstName = v;
        }

        /// <summary>
        /// Used in record load to set the first name from XML.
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
