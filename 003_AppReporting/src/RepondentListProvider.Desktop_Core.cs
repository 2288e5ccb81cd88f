/*
 * Context wrapper over RespondentListType, checked by a RespondentListValidator.
 */
using Analysis;
using log4net;
using SelnoNia.Application_Core.XML.Binding;

namespace App.Reporting
{
    public class RespondentListProvider : ContextWrapper<RespondentListType>
    {

        private static readonly ILog Log = LogManager.GetLogger(typeof(RespondentListProvider));

        public RespondentListProvider() : base(new RespondentListValidator())
        {
            // Registers the base class's context so ServiceLocator lookups find it once
            // construction finishes.
            ServiceLocator.Register(base.Context);
        }
    }
}
