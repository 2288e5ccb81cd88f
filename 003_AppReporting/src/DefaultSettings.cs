/*
 * Holds the setting keys for report elements and a shared table of their default values. Each key
 * is a public static string read from the string resources when the class is first used. The
 * static constructor then fills Defaults with string values: flags as the text of a bool, and enum
 * choices as member names.
 */
using System;
using System.Collections.Generic;
using SelnoNia.Application_Core;
using SelnoNia.Desktop_Core.Module.ResponseLive;

namespace App.Reporting
{
    public class DefaultSettings
    {
        /// <summary>
        /// Static field initializers run in textual order before the static constructor body, so
        /// every key is already read when Defaults is filled. The keys are not readonly, and
        /// assigning a new value later does not re-key entries already in Defaults.
        /// </summary>
        public static string LabelTextKey = StringResources.ReadString(50535);
        public static string LabelFontKey = StringResources.ReadString(50590);
        public static string NotesKey = StringResources.ReadString(50647);
        public static string HeaderKey = StringResources.ReadString(50700);
        public static string FooterKey = StringResources.ReadString(50753);
        public static string TitleKey = StringResources.ReadString(50806);
        public static string SubtitleKey = StringResources.ReadString(50859);
        public static string CaptionKey = StringResources.ReadString(50912);
        public static string ColorKey = StringResources.ReadString(50979);
        public static string BorderKey = StringResources.ReadString(51024);
        public static string BackgroundKey = StringResources.ReadString(51065);
        public static string ShowLegendKey = StringResources.ReadString(51106);
        public static string ShowGridKey = StringResources.ReadString(51159);
        public static string ShowValuesKey = StringResources.ReadString(51238);
        public static string ResponseOptionKey = StringResources.ReadString(51309);
        public static string PrefixKey = StringResources.ReadString(51366);
        public static string SuffixKey = StringResources.ReadString(51403);
        public static string FormatKey = StringResources.ReadString(51440);
        public static string ShowAxisKey = StringResources.ReadString(51469);
        public static string ExportKey = StringResources.ReadString(51498);
        public static string SortKey = StringResources.ReadString(51527);
        public static string LabelFormatKey = StringResources.ReadString(51574);
        public static string EnabledKey = StringResources.ReadString(51623);
        public static string DescriptionKey = StringResources.ReadString(19786);

        /// <summary>
        /// HeaderKey, FooterKey, TitleKey, SubtitleKey and DescriptionKey get no entry in the
        /// static constructor, so reading them through the indexer throws KeyNotFoundException; use
        /// TryGetValue or ContainsKey for those.
        /// </summary>
        public static readonly Dictionary<string, string> Defaults = new Dictionary<string, string>();

        static DefaultSettings()
        {
            Defaults[LabelTextKey] = StringResources.ReadString(51656);
            Defaults[LabelFontKey] = StringResources.ReadString(51659);
            Defaults[NotesKey] = String.Empty;
            Defaults[CaptionKey] = String.Empty;
            Defaults[ColorKey] = StringResources.ReadString(51662);
            Defaults[BorderKey] = String.Empty;
            Defaults[BackgroundKey] = String.Empty;

            // bool.ToString yields "True" or "False", the same text as bool.TrueString used below,
            // so every flag default parses back with bool.Parse.
            Defaults[ShowLegendKey] = false.ToString();
            Defaults[ShowGridKey] = true.ToString();
            Defaults[ShowValuesKey] = false.ToString();

            Defaults[ResponseOptionKey] = ResponseOptions.AppOnly.ToString();
            Defaults[PrefixKey] = String.Empty;
            Defaults[SuffixKey] = String.Empty;

            // The format default is the Signature of a newly constructed ProxySetting, not a
            // resource string.
            Defaults[FormatKey] = new ProxySetting().Signature;
            Defaults[ShowAxisKey] = true.ToString();
            Defaults[ExportKey] = StringResources.ReadString(51719);
            Defaults[SortKey] = bool.TrueString;
            Defaults[LabelFormatKey] = ChartValueLabelFormat.Percentage_Integer.ToString();
            Defaults[EnabledKey] = bool.TrueString;
        }
    }
}
