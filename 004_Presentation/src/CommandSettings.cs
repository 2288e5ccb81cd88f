/*
 * Holds the evaluation server's request addresses and the default display and behaviour settings
 * as static strings, then gathers them into one lookup table. Each address is BasePrefix plus a
 * method path with percent-delimited placeholders. The table maps every address to an empty value,
 * each setting string to its default, and each remote pad command key to its command name.
 */
using System.Collections.Generic;
using System.Globalization;
using SelnoNia.Application_Core;
using SelnoNia.Desktop_Core;
using SelnoNia.OR360_Core;

namespace Presentation
{
    public class CommandSettings
    {
        /// <summary>
        /// This is read only during type initialization. The address fields below are concatenated
        /// once, so reassigning BasePrefix later leaves them and CommandMap unchanged.
        /// </summary>
        public static string BasePrefix = "http://server.example/mmfserver/";

        public static string ConfigFolderKey = BasePrefix + "GetEvalCriterias?1=1%ExecCode%";

        public static string ConfigFileKey = BasePrefix + "GetEvalResult?EvalID=%evalID%";

        public static string ConfigNameKey = BasePrefix + "SetEvalResult?EvalID=%evalID%&AreaID=%areaID%&CriteriaCode=%criteriaCode%&Result=%result%";

        public static string ConfigTimeoutKey = BasePrefix + "GetResultMark?Code=%Code%&Mark=%Mark%";

        public static string ConfigRetryKey = BasePrefix + "GetAreaList?ExecCode=%ExecCode%";

        public static string ConfigEndpointKey = BasePrefix + "GetAreaStudentList?AreaID=%AreaID%";

        public static string ConfigUserKey = BasePrefix + "GetAreaStudent?SNo=%SNo%";

        public static string ConfigPasswordKey = BasePrefix + "Execserver.ashx?ExecCode=%ExecCode%&method=GetAreaStudentCMS&AreaID=%AreaID%";

        public static string ConfigPortKey = BasePrefix + "SetEvalStdAns?AreaID=%AreaID%&StdID=%StdID%&EvalID=%evalID%&CriteriaCode=%criteriaCode%&Result=%result%";

        public static string ConfigTokenKey = BasePrefix + "Execserver.ashx?method=SetEvalStdAnsCMS&AreaID=%AreaID%&StdID=%StdID%&EvalID=%evalID%&CriteriaCode=%criteriaCode%&Result=%result%";

        /// <summary>
        /// Each setting has a key of its own; the defaults are in CommandMap.
        /// </summary>
        public static string EnableLoggingKey = "EnableLogging";

        public static string EnableCachingKey = "EnableCaching";

        public static string TimeoutValueKey = "TimeoutValue";

        public static string FontSizeKey = "FontSize";

        public static string BulletStyleKey = "BulletStyle";

        public static string ScaleKey = "Scale";

        /// <summary>
        /// This is declared last because static initializers run in textual order. Placed above the
        /// key fields, it would index with null keys and the type initializer would throw.
        /// </summary>
        public static readonly Dictionary<string, string> CommandMap = new Dictionary<string, string>()
        {
            [ConfigFolderKey] = "",
            [ConfigFileKey] = "",
            [ConfigNameKey] = "",
            [ConfigTimeoutKey] = "",
            [ConfigRetryKey] = "",
            [ConfigEndpointKey] = "",
            [ConfigUserKey] = "",
            [ConfigPasswordKey] = "",
            [ConfigPortKey] = "",
            [ConfigTokenKey] = "",
            [EnableLoggingKey] = bool.TrueString,
            [EnableCachingKey] = bool.TrueString,
            [TimeoutValueKey] = 18.ToString(),
            [FontSizeKey] = 24.ToString(),
            [BulletStyleKey] = BulletStyle.ppBulletAlphaUCParenRight.ToString(),
            // Invariant culture keeps the text as "0.1" on machines whose culture writes a decimal
            // comma.
            [ScaleKey] = 0.1f.ToString(CultureInfo.InvariantCulture),
            [RemotePadCommandKeys.TogglePresentationWindow] = RemotePadCustomCommand360.TogglePresentationWindow.ToString(),
            [RemotePadCommandKeys.ToggleResultWindow] = RemotePadCustomCommand360.ToggleResultWindow.ToString(),
            [RemotePadCommandKeys.ToggleChartValueFormat] = RemotePadCustomCommand360.ToggleChartValueFormat.ToString(),
            [RemotePadCommandKeys.NoCommand] = RemotePadCustomCommand360.None.ToString()
        };
    }
}
