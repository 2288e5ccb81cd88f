/*
 * Wraps a string that must have content. The constructor throws ArgumentNullException for null and
 * ArgumentException for an empty string. Whitespace-only text is accepted, and the private setter
 * keeps Text fixed after construction.
 */
using System;

namespace App.Reporting
{
    public class RequiredText
    {
        #region Variables
        private string textValue;
        #endregion Variables

        #region CONSTRUCTORS
        public RequiredText(string text)
        {
            if (text == null)
            {
                throw new ArgumentNullException(StringResources.ReadString(4042));
            }
            if (string.Empty.Equals(text))
            {
                throw new ArgumentException(StringResources.ReadString(4051));
            }
            Text = text;
        }
        #endregion CONSTRUCTORS

        #region Properties
        public string Text
        {
            get { return textValue; }
            private set { textValue = value; }
        }
        #endregion Properties
    }
}
