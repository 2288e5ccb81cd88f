/*
 * Small helpers of this part: joining and splitting lists for logs and stored settings, answer
 * letters and bullets (after 002's BulletStyleInfo), the chart value label format setting, and
 * the folder of an assembly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Analysis;
using SelnoNia.Application_Core;

namespace Presentation
{
    public static class StringUtils
    {
        public static string Join<T>(T[] items, Func<T, object> selector)
        {
            return items == null ? string.Empty : string.Join(", ", items.Select(item => Convert.ToString(selector(item))));
        }
    }

    /// <summary>
    /// A list of values as one comma-separated text and back.
    /// </summary>
    public static class SequenceFormatter
    {
        public static string Join<T>(IList<T> values)
        {
            return string.Join(",", values);
        }

        public static string[] Split(string text)
        {
            return text.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
        }
    }

    public static class Diagnostics
    {
        /// <summary>
        /// The letter of a 1-based position: 1 gives A, 10 gives J.
        /// </summary>
        public static char ToLetter(int position)
        {
            return BulletStyleInfo.UpperLetterFor(position);
        }
    }

    public static class AssemblyPaths
    {
        public static string PathForAssembly(Assembly assembly, bool includeFileName)
        {
            return includeFileName ? assembly.Location : Path.GetDirectoryName(assembly.Location);
        }
    }

    public class ParseResult<T>
    {
        public ParseResult(T value)
        {
            Value = value;
        }

        public T Value { get; private set; }
    }

    /// <summary>
    /// A bullet style setting read as one of 002's bullet styles. The style set last through
    /// SetBulletStyle numbers the answers of generated questions.
    /// </summary>
    public class AnswerParser : ParseResult<BulletStyle>
    {
        private static BulletStyleInfo current = BulletStyleInfo.FromStyle(BulletStyle.ppBulletArabicPeriod);
        private readonly BulletStyleInfo info;

        private AnswerParser(BulletStyleInfo info)
            : base(info == null ? default(BulletStyle) : info.Value2)
        {
            this.info = info;
        }

        public static AnswerParser Parse(string text)
        {
            return new AnswerParser(BulletStyleInfo.TryParseStyle(text));
        }

        public bool IsValid()
        {
            return info != null;
        }

        /// <summary>
        /// The bullet of a 1-based position, for example "B)".
        /// </summary>
        public string GetBullet(int position)
        {
            return info.FormatLabel(position);
        }

        public static string FormatNumber(int position)
        {
            return current.FormatNumber(position);
        }

        public static void SetBulletStyle(string text)
        {
            AnswerParser parser = Parse(text);
            if (parser.IsValid())
            {
                current = parser.info;
            }
        }
    }

    public static class LabelFormatParser
    {
        public static ParseResult<ChartValueLabelFormat> Parse(string text)
        {
            return new ParseResult<ChartValueLabelFormat>((ChartValueLabelFormat)Enum.Parse(typeof(ChartValueLabelFormat), text));
        }
    }

    /// <summary>
    /// The values of a chart's bars, one per answer.
    /// </summary>
    public class ChartSeries
    {
        public ChartSeries(int[] values)
        {
            Values = values;
        }

        public int[] Values { get; private set; }
    }
}

namespace SelnoNia.Util
{
    /// <summary>
    /// A new identity for a stored question's slide.
    /// </summary>
    public class SlideIdentity
    {
        private readonly Guid id = Guid.NewGuid();

        public override string ToString()
        {
            return id.ToString();
        }
    }
}
