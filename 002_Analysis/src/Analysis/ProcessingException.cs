/*
 * Declares an internal exception type whose two constructors pass their arguments straight to
 * Exception.
 */
using System;

namespace Analysis
{
    class ProcessingException : Exception
    {
        public ProcessingException(String message) : base( message )
        {
        }

        public ProcessingException(String message, Exception inner)
            : base(message, inner)
        { }
    }
}
