/*
 * Overrides the base respondent key with one derived from the respondent's device array.
 */
using SelnoNia.Application_Core.XML.Binding;

namespace Analysis
{
    public class DeviceValueList : RespondentKey
    {
        public DeviceValueList(RespondentType respondent, DeviceIDHeaderType header)
            : base(respondent, header)
        {
        }

        public override string Key
        {
            get
            {
                var j = this.respondent.Devices;
                // A null or empty device array gives a null key rather than an empty string.
                if (j == null || j.Length == 0) return null;
                var m = j;
                var n = ';'.ToString();
                // Each device contributes its Value.
                return ArgumentChecks.Join<DeviceType>(m, n, device => device.Value);
            }
        }
    }
}
