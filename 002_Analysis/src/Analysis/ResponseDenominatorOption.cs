/*
 * Keeps one shared option object per response-denominator value, pairing the value with a
 * localized label. The static constructor builds the table once, All copies it, FromEnum looks a
 * value up, and Parse turns an enum name into a value and then defers to FromEnum.
 */
namespace Analysis {
    using System;
    using System.Collections.Generic;
    using SelnoNia.Application_Core;

    /// <summary>
    /// Selectable denominator for response percentages
    /// </summary>
    public class ResponseDenominatorOption : OptionBase<ResponseDenominator> {

        /// <summary>
        /// Filled only by the static constructor, with entries for Responses and Fixed; any other
        /// value finds no entry and gets null from FromEnum.
        /// </summary>
        public static readonly Dictionary<ResponseDenominator, ResponseDenominatorOption> Instances;

        static ResponseDenominatorOption() {
            Instances = new Dictionary<ResponseDenominator, ResponseDenominatorOption>();
            // Labels are read once, with whatever ResourceStrings.Culture holds at type
            // initialization, so later culture changes do not relabel these options.
            Instances[ResponseDenominator.Responses] = new ResponseDenominatorOption(ResponseDenominator.Responses, ResourceStrings.Responses);
            Instances[ResponseDenominator.Fixed] = new ResponseDenominatorOption(ResponseDenominator.Fixed, ResourceStrings.Fixed);
        }

        private ResponseDenominatorOption(ResponseDenominator value, string label) : base(value, label) {
        }

        /// <summary>
        /// All available options
        /// </summary>
        public static IList<ResponseDenominatorOption> All {
            get {
                // A fresh copy each call, so callers that edit the list leave Instances unchanged.
                return new List<ResponseDenominatorOption>(Instances.Values);
            }
        }

        /// <summary>
        /// Returns the option for the given value or null
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static ResponseDenominatorOption FromEnum(ResponseDenominator value) {
            ResponseDenominatorOption option = null;
            if (Instances.ContainsKey(value)) {
                option = Instances[value];
            }
            return option;
        }

        /// <summary>
        /// Returns the option for the given enum name
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public static ResponseDenominatorOption Parse(string text) {
            if (text == null) {
                throw new ArgumentNullException("text", "Value can not be null");
            }

            // Enum.Parse is case-sensitive and throws ArgumentException on empty or unknown names;
            // a numeric string such as "7" parses to a value that may have no entry, making the
            // result null.
            ResponseDenominator value = (ResponseDenominator)Enum.Parse(typeof(ResponseDenominator), text);
            ResponseDenominatorOption option = FromEnum(value);
            return option;
        }
    }
}
