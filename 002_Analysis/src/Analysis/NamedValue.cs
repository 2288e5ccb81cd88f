#region Using Directives
using System;
#endregion Using Directives
namespace Analysis
{
    /// <summary>
    /// Pairs a value with an optional display text.
    /// </summary>
    public class NamedValue
    {
        private object value;
        private string text;

        /// <summary>
        /// Initializes a new instance whose text is taken from the value.
        /// </summary>
        public NamedValue(object value)
        {
            // Value is required in both constructors because Text falls back to value.ToString().
            if (value == null)
            {
                throw new ArgumentNullException(ResourceStrings.GetString(30352), ResourceStrings.GetString(6981));
            }
            this.value = value;
        }

        /// <summary>
        /// Initializes a new instance with the supplied value and display text.
        /// </summary>
        public NamedValue(object value, string text)
        {
            if (value == null)
            {
                throw new ArgumentNullException(ResourceStrings.GetString(30352), ResourceStrings.GetString(6981));
            }
            if (text == null)
            {
                throw new ArgumentNullException(ResourceStrings.GetString(30363), ResourceStrings.GetString(6981));
            }
            this.value = value;
            this.text = text;
        }

        /// <summary>
        /// Gets the wrapped value.
        /// </summary>
        public object Value
        {
            get
            {
                return value;
            }
        }

        /// <summary>
        /// Gets the display text, or the value's text when none was supplied.
        /// </summary>
        public string Text
        {
            get
            {
                // An empty string counts as supplied text; only null falls back to the value.
                if (text != null)
                {
                    return text;
                }
                return value.ToString();
            }
        }

        /// <summary>
        /// Returns Text so the instance displays its text, for example in bound lists.
        /// </summary>
        public override string ToString()
        {
            return Text;
        }
    }
}
