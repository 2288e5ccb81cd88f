using SelnoNia.Application_Core.XML.Binding;

namespace App.Reporting
{
    /// <summary>
    /// Announces a session that was made (a merge) as SessionHandler announces a loaded one: an
    /// ImportRequest on the event bus.
    /// </summary>
    public class SessionPublisher
    {
        public void Publish(ORSession session)
        {
            IEventBus eventBus = ServiceLocator.Create2<IEventBus>();
            eventBus.Dispatch(StringResources.ReadString(4118), this, new ImportRequest(session));
        }
    }
}
