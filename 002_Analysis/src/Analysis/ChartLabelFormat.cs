/*
 * Wraps each chart value label format in an option object that pairs the enum value with its
 * display text, and turns fractional values into rounded percentage labels. A static constructor
 * builds one shared instance per registered format into ByFormat. Because the constructor is
 * private, FromFormat and Parse can only look instances up there. HasDecimals gates RoundValue,
 * which FormatValue calls, so only the percentage formats can format a value.
 */
using System;
using System.Collections.Generic;

namespace Analysis
{
	/// <summary>
	/// Contains a enumerated value suitable for list.
	/// </summary>
	public class ChartLabelFormat : OptionBase<SelnoNia.Application_Core.ChartValueLabelFormat>
	{
        // Static constructors

        public static readonly Dictionary<SelnoNia.Application_Core.ChartValueLabelFormat, ChartLabelFormat> ByFormat;

        /// <summary>
        /// Runs once before any static member is used, so ByFormat is filled before All, FromFormat
        /// or Parse read it. Five formats are registered, and an enum value not listed here has no
        /// instance.
        /// </summary>
        static ChartLabelFormat()
		{
            ByFormat = new Dictionary<SelnoNia.Application_Core.ChartValueLabelFormat, ChartLabelFormat>();

            ByFormat[SelnoNia.Application_Core.ChartValueLabelFormat.Response_Count] = new ChartLabelFormat(
                SelnoNia.Application_Core.ChartValueLabelFormat.Response_Count, ResourceStrings.Response_Count);

            ByFormat[SelnoNia.Application_Core.ChartValueLabelFormat.Percentage_Integer] = new ChartLabelFormat(SelnoNia.Application_Core.ChartValueLabelFormat.Percentage_Integer,
                ResourceStrings.Percentage_Integer);

            ByFormat[SelnoNia.Application_Core.ChartValueLabelFormat.Percentage_One_Decimal] = new ChartLabelFormat(SelnoNia.Application_Core.ChartValueLabelFormat.Percentage_One_Decimal,
                ResourceStrings.Percentage_One_Decimal);

            ByFormat[SelnoNia.Application_Core.ChartValueLabelFormat.Percentage_Two_Decimal] = new ChartLabelFormat(SelnoNia.Application_Core.ChartValueLabelFormat.Percentage_Two_Decimal,
                ResourceStrings.Percentage_Two_Decimal);

            ByFormat[SelnoNia.Application_Core.ChartValueLabelFormat.Percentage_Three_Decimal] = new ChartLabelFormat(SelnoNia.Application_Core.ChartValueLabelFormat.Percentage_Three_Decimal,
                ResourceStrings.Percentage_Three_Decimal);
        }

        // Constructor

        private ChartLabelFormat(SelnoNia.Application_Core.ChartValueLabelFormat format, string text) :
             base(format, text)
		{
		}

        // All

        public static System.Collections.Generic.IList<ChartLabelFormat> All =>
            new System.Collections.Generic.List<ChartLabelFormat>(ByFormat.Values);

        // FromFormat

        public static ChartLabelFormat FromFormat(SelnoNia.Application_Core.ChartValueLabelFormat format)
        {
            // Returns null rather than throwing when the format has no registered instance.
            ChartLabelFormat r = null;

            if (ByFormat.ContainsKey(format))
                r = ByFormat[format];

            return r;
        }




		// Parse

		public static ChartLabelFormat Parse(string text)
		{
            // After the null check, Enum.Parse throws an ArgumentException for a name that matches
            // no enum member. A known name whose format is unregistered yields null from
            // FromFormat.
            if (text == null)
                throw new ArgumentNullException(
                    global::ResourceStrings.GetString(30409),
                    global::ResourceStrings.GetString(6981));

            var format = (SelnoNia.Application_Core.ChartValueLabelFormat) Enum.Parse(typeof(SelnoNia.Application_Core.ChartValueLabelFormat), text);
            ChartLabelFormat re = FromFormat(format);
		    
			return re;
		}

        // HasDecimals

        public bool HasDecimals
        {
            get
            {
                bool r;

                // True for the four percentage formats; Response_Count and any other value give
                // false.
                if (Value2 == SelnoNia.Application_Core.ChartValueLabelFormat.Percentage_Integer ||
                    Value2 == SelnoNia.Application_Core.ChartValueLabelFormat.Percentage_One_Decimal ||
                    Value2 == SelnoNia.Application_Core.ChartValueLabelFormat.Percentage_Two_Decimal ||
                    Value2 == SelnoNia.Application_Core.ChartValueLabelFormat.Percentage_Three_Decimal)
                    r = true;
                else
                    r = false;

                return r;
            }
        }

        public double RoundValue(double value)
        {
            // Rejects Response_Count and other non-percentage formats before any arithmetic, so
            // the final else branch below is reached only if HasDecimals and this chain disagree.
            if (!HasDecimals)
                throw new ArgumentException(global::ResourceStrings.GetString(63577) + Value2 +
                    global::ResourceStrings.GetString(63638));

            // The input is a fraction: 0.4567 becomes 45.67, which Percentage_One_Decimal then
            // rounds to 45.7.
            double percentage = value * 100;

            int decimals;

            if (Value2 == SelnoNia.Application_Core.ChartValueLabelFormat.Percentage_Integer)
                decimals = 0;
            else if (Value2 == SelnoNia.Application_Core.ChartValueLabelFormat.Percentage_One_Decimal)
                decimals = 1;
            else if (Value2 == SelnoNia.Application_Core.ChartValueLabelFormat.Percentage_Two_Decimal)
                decimals = 2;
            else if (Value2 == SelnoNia.Application_Core.ChartValueLabelFormat.Percentage_Three_Decimal)
                decimals = 3;
            else
                throw new Exception(global::ResourceStrings.GetString(63908) + Value2);

            // AwayFromZero sends exact halves outward. With Percentage_Integer, 0.125 gives 12.5
            // and rounds to 13, where the default banker's rounding of Math.Round would give 12.
            double r = Math.Round(percentage, decimals, MidpointRounding.AwayFromZero);

            return r;
        }

        public string FormatValue(double value)
        {
            double rounded = RoundValue(value);

            // Appends a resource suffix to the rounded number. The number is turned into text with
            // the current culture, so the decimal separator follows that culture.
            string r = rounded + global::ResourceStrings.GetString(64019);

            return r;
        }
    }
}
