using System;
using System.Collections.Generic;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;

namespace LivePolling.Tests.KeypadLink
{
    /// <summary>
    /// A test stand for a service interface that the program resolves and another part implements
    /// (ISecondWorker, ISurveyClient, IToggleable): every call is recorded by name and answered by the given function.
    /// </summary>
    internal class Stand<T> : RealProxy
    {
        private readonly Func<string, object[], object> answer;
        public readonly List<string> Calls = new List<string>();

        public Stand(Func<string, object[], object> answer) : base(typeof(T))
        {
            this.answer = answer;
        }

        public T Object
        {
            get { return (T)GetTransparentProxy(); }
        }

        public override IMessage Invoke(IMessage message)
        {
            IMethodCallMessage call = (IMethodCallMessage)message;
            lock (Calls) Calls.Add(call.MethodName);
            return new ReturnMessage(answer(call.MethodName, call.Args), null, 0, call.LogicalCallContext, call);
        }
    }
}
