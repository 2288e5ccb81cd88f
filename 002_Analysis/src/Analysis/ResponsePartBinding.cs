/*
 * Pairs a response part with the response whose part collection contains it, checking that
 * membership once when the pair is created and then exposing the response.
 */
using System;
using System.Linq;

namespace Analysis
{
    using SelnoNia.Application_Core.XML.Binding;

    /// <summary>
    /// Binds a ResponsePart to the ResponseType that holds it.
    /// </summary>
    public class ResponsePartBinding
    {
        private ResponsePartType _respPart;
        private ResponseType _resp;

        /// <summary>
        /// Constructor which saves the response type and part
        /// </summary>
        /// <param name="part">
        /// The response part.
        /// </param>
        /// <param name="response">
        /// The response type.
        /// </param>
        public ResponsePartBinding(ResponsePartType part, ResponseType response)
        {
            if (part == null)
            {
                throw new ArgumentNullException("part");
            }

            if (response == null)
            {
                throw new ArgumentNullException("response");
            }

            // Checked first because the membership test below would otherwise fail on a null
            // collection with a less specific exception.
            if (response.Part == null)
            {
                throw new ArgumentException("Respose.Part should not be null.");
            }

            if (response.Part.Contains(part) == false)
            {
                throw new ArgumentException("Part not in the Response's part collection.");
            }

            // Both fields are assigned only after every check passes; later changes to
            // response.Part are not checked again.
            _respPart = part;
            _resp = response;
        }
        /// <summary>
        /// Gets the response type.
        /// </summary>
        public ResponseType Response
        {
            get { return _resp; }
        }
    }
}
