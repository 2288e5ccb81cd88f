/*
 * Defines an internal Message subtype whose constructor only passes its text to the base.
 */
namespace CommLink
{
    internal class UnimplementedMessage : Message
    {
        public UnimplementedMessage(string text) : base(text) { }
    }
}
