/*
 * Declares a session that connects to an address and opens named channels. It attaches handlers
 * through a config and returns an ISyncVisitor, which a channel can attach.
 */
namespace App.Reporting
{
        public interface ISession
        {
            void Connect(string address);
            IChannel Channel { get; }
            IChannel OpenChannel(string name);
            void Close();
            /// <summary>
            /// Takes three ContextEventArgs handlers and three ResponseEventArgs handlers; Detach
            /// also returns an ISyncVisitor.
            /// </summary>
            ISyncVisitor Attach(SessionConfig config, System.EventHandler<ContextEventArgs> contextHandler1, System.EventHandler<ContextEventArgs> contextHandler2, System.EventHandler<ResponseEventArgs> responseHandler1, System.EventHandler<ResponseEventArgs> responseHandler2, System.EventHandler<ResponseEventArgs> responseHandler3, System.EventHandler<ContextEventArgs> contextHandler3);
            string Endpoint { get; }
            ISyncVisitor Detach();
        }

        public interface IChannel
        {
            void Attach(ISyncVisitor visitor);
            void Disconnect();
            void Close();
            void Flush();
            string Address {get;}
        }

}
