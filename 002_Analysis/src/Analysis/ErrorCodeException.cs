/*
 * An exception that carries a ResponseStatus code along with its message and optional inner
 * exception, so a handler can branch on the code instead of the text.
 */
using System;

namespace Analysis
{
    public class ErrorCodeException : Exception
    {
        private ResponseStatus exceptionCode;

        public ErrorCodeException(ResponseStatus exceptionCode, string message, Exception innerException)
            : base(message, innerException)
        {
            this.exceptionCode = exceptionCode;
        }

        public ErrorCodeException(ResponseStatus exceptionCode, string message)
            : base(message)
        {
            this.exceptionCode = exceptionCode;
        }

        /// <summary>
        /// Read-only; set once by either constructor.
        /// </summary>
        public ResponseStatus Code
        {
            get
            {
                return exceptionCode;
            }
        }
    }
}
