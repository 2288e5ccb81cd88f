/*
 * Declares a message service contract and an option group enum. The contract covers start and
 * stop, listing the inbox, outbox and history, filtering and searching messages by a string option
 * map, and finding a device for a message.
 */
using System.Collections.Generic;
using log4net;

namespace CommLink
{
    public interface IMessageService
    {
        void Start();

        void Stop();

        List<Message> GetInbox();

        List<Message> GetOutbox();

        /// <summary>
        /// Filter and Search each have two forms: one works on a list the caller passes in, the
        /// other takes only the option map.
        /// </summary>
        List<Message> Filter(List<Message> messages, Dictionary<string, string> options);

        List<Message> Filter(Dictionary<string, string> options);

        List<Message> GetHistory();

        List<Message> Search(List<Message> messages, Dictionary<string, string> options);

        List<Message> Search(Dictionary<string, string> options);

        IDevice FindDevice(Message message, Dictionary<string, string> options);
    }

    /// <summary>
    /// Named only by number, from 0 to 3; None is no group.
    /// </summary>
    public enum OptionGroup
    {
        None = -1,
        Group0 = 0,
        Group1 = 1,
        Group2 = 2,
        Group3 = 3,
    }
}
