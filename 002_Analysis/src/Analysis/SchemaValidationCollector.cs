using System.Text;
using System.Xml.Schema;

namespace Analysis
{
    /// <summary>
    /// Gathers the problems a schema read or a validating reader reports, instead of stopping at
    /// the first one.
    /// </summary>
    public class SchemaValidationCollector
    {
        private readonly StringBuilder messages = new StringBuilder();
        private bool hasError;

        public void OnValidation(object sender, ValidationEventArgs e)
        {
            if (e.Severity == XmlSeverityType.Error)
                hasError = true;

            if (messages.Length > 0)
                messages.AppendLine();
            messages.Append(e.Severity).Append(": ").Append(e.Message);
        }

        public bool HasError
        {
            get { return hasError; }
        }

        public string ErrorMessage
        {
            get { return messages.ToString(); }
        }
    }
}
