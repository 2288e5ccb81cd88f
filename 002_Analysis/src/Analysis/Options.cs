/*
 * Holds fixed option labels as static strings set in the static constructor, plus two lists built
 * from them: BaseOptions holds options one to four in that order, and AllOptions adds the fifth at
 * the end.
 */
using System.Collections.Generic;

namespace Analysis
{
    public sealed class Options
    {
        public static string FifthOption;
        public static string FirstOption;
        public static string SecondOption;
        public static string ThirdOption;
        public static string FourthOption;

        public static readonly List<string> BaseOptions;
        public static readonly List<string> AllOptions;

        static Options()
        {
            FifthOption = "Option 5";
            FirstOption = "Option 1";
            SecondOption = "Option 2";
            ThirdOption = "Option 3";
            FourthOption = "Option 4";

            BaseOptions = new List<string> { FirstOption, SecondOption, ThirdOption, FourthOption };

            // Copying BaseOptions keeps the fifth option out of it; adding straight to BaseOptions
            // would make both fields share one list.
            List<string> allOptions = new List<string>(BaseOptions);
            allOptions.Add(FifthOption);
            AllOptions = allOptions;
        }
    }
}
