/*
 * Routes named events to handler lists kept in one dictionary keyed by name, each value a
 * List<EventHandler<TEventArgs>> stored as object so different argument types can share it.
 * Subscribe and Unsubscribe edit those lists in place. Publish and Dispatch validate their
 * arguments, look up the list and hand a loop over a snapshot of it to the IInvoker, through
 * Schedule and Execute respectively. Initialize must run before any publish or dispatch that finds
 * handlers, because the invoker is null until then.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using log4net;
using System.Reflection;

namespace App.Reporting
{
    public class InProcessEventBus : IEventBus
    {
        private IInvoker invoker;
        /// <summary>
        /// A name must always be used with the same TEventArgs, because GetHandlers casts the
        /// stored object and a mismatched type throws InvalidCastException.
        /// </summary>
        private IDictionary<string,Object> eventHandlers = new Dictionary<string,Object>();
        public InProcessEventBus()
        {
        }
        /// <summary>
        /// Good 'ol logger
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        public void Initialize()
        {
			invoker = ServiceLocator.Create2<IInvoker>();
		}
        public void Publish<TEventArgs>(string eventName, Object sender, TEventArgs eventArgs) where TEventArgs : EventArgs
        {
            if (eventName == null || string.Empty == eventName)
				throw new ArgumentException("eventName");

			if (sender == null)
				throw new ArgumentNullException("sender");

			if (eventArgs == null)
				throw new ArgumentNullException("args");

			// The live list is captured, so handlers subscribed to this name before the delegate
			// runs are also called. A name with no list is only logged, not treated as an error.
			List<EventHandler<TEventArgs>> list = GetHandlers<TEventArgs>(eventName);
			if (list == null)
			{
				log.Debug(("Attempting to call non-existent EventName: " + eventName) );
				return;
			}

			// Publish queues the handlers through Schedule, while Dispatch uses Execute; the list
			// is copied when the delegate runs, so subscribing or unsubscribing to the same
			// name from a handler does not disturb the loop.
			invoker.Schedule(delegate()
				{
					log.Debug(("Calling EventHandler " + eventName +" Count="));
					foreach(EventHandler<TEventArgs> handler in list.ToArray())
					{
						handler(sender,eventArgs);
					}
				});
		}
        public void Dispatch<TEventArgs>(string eventName, Object sender, TEventArgs eventArgs) where TEventArgs : EventArgs
        {			
			if (eventName == null || string.Empty == eventName)
				throw new ArgumentException("eventName");

			if (sender == null)
				throw new ArgumentNullException("sender");

			if (eventArgs == null)
				throw new ArgumentNullException("args");

			List<EventHandler<TEventArgs>> list = GetHandlers<TEventArgs>(eventName);
			if (list == null)
			{
				log.Debug(("Attempting to BeginInvoke non-existent EventName: " + eventName));
				return;
			}

			invoker.Execute(delegate()
				{					
					log.Debug(("BeginInvoking EventHandler " + eventName + " Count="));
					foreach(EventHandler<TEventArgs> handler in list.ToArray())
					{
						handler(sender,eventArgs);
					}
				});
		}
        public void Subscribe<TEventArgs>(string eventName, EventHandler<TEventArgs> handler) where TEventArgs : EventArgs
        {
			if (eventName == null || string.Empty == eventName)
				throw new ArgumentException("eventName");

			if (handler == null)
				throw new ArgumentNullException("handler");
			
			List<EventHandler<TEventArgs>> list;
			
			// The first subscription for a name creates its list. The same handler may be added
			// twice and is then called twice per event.
			if(eventHandlers.ContainsKey(eventName))
			{
				list = (List<EventHandler<TEventArgs>>)eventHandlers[eventName];
			}
			else
			{
				list = new List<EventHandler<TEventArgs>>();
				eventHandlers[eventName] = list;
			}			
			
			list.Add(handler);

			log.Debug(("Registered EventName: " + eventName));
		}
        public void Unsubscribe<TEventArgs>(string eventName, EventHandler<TEventArgs> handler) where TEventArgs : EventArgs
        {
			if (eventName == null || string.Empty == eventName)
				throw new ArgumentException("eventName");

			if (handler == null)
				throw new ArgumentNullException("handler");
			
			List<EventHandler<TEventArgs>> list = GetHandlers<TEventArgs>(eventName);
			
			if (list == null)
			{
				throw new ArgumentException("Event doesn't exist: " + eventName);
			}
			
			// List.Remove drops only the first matching occurrence. The list stays in the
			// dictionary even when emptied, so later publishes find an empty list rather than
			// null.
			if (!list.Remove(handler))
			{
				throw new ArgumentException("EventHandler does not exit: " + eventName);
			}

			log.Debug(("UnRegistered EventName: " + eventName));
		}
        
		private List<EventHandler<TEventArgs>> GetHandlers<TEventArgs>(string eventName) where TEventArgs : EventArgs
        {
			Object genericBox;
			bool success = eventHandlers.TryGetValue(eventName, out genericBox);
			// TryGetValue leaves genericBox null for an unknown name, which callers treat as
			// having no subscribers.
			if (genericBox == null)
				return null;
			
			List<EventHandler<TEventArgs>> list = (List<EventHandler<TEventArgs>>)genericBox;		
			
			return list;
		}
    }
}
