/*
 * Builds seven shared ChainResolver instances, each pairing a list of IDataBridge objects with a
 * first and a latest schema from SessionSchemaCache and a Regex whose pattern is read from
 * ResourceStrings by numeric id.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Text;

namespace Analysis
{
  /// <summary>
  /// The fields are static readonly, so each is created once when the class is first used, and a
  /// pattern that fails to compile surfaces then as a TypeInitializationException.
  /// </summary>
  public static class PatternCatalog
  {
    /// <summary>
    /// The converters are passed in the order listed, with class names running from the first
    /// version to the current one.
    /// </summary>
    public static readonly ChainResolver PrimaryMatcher = new ChainResolver(
      new List<IDataBridge> { new OrSessionV1ToV2Converter(), new OrSessionV2ToV3Converter(), new OrSessionV3ToCurrentConverter() },
      SessionSchemaCache.SessionV1, SessionSchemaCache.SessionLatest,
      new Regex(ResourceStrings.GetString(49574))
    );

    public static readonly ChainResolver SecondaryMatcher = new ChainResolver(
      new List<IDataBridge> { new RespondentListV2Loader(), new RespondentListV3Loader() },
      SessionSchemaCache.RespondentListV1, SessionSchemaCache.RespondentListLatest,
      new Regex(ResourceStrings.GetString(49623))
    );

    public static readonly ChainResolver TertiaryMatcher = new ChainResolver(
      new List<IDataBridge> { new ORQuestionListLoader() },
      SessionSchemaCache.QuestionListV1, SessionSchemaCache.QuestionListLatest,
      new Regex(ResourceStrings.GetString(49686))
    );

    /// <summary>
    /// This resolver and the three after it get an empty converter list, so they carry only their
    /// schemas and a pattern.
    /// </summary>
    public static readonly ChainResolver QuaternaryMatcher = new ChainResolver(
      new List<IDataBridge> { },
      SessionSchemaCache.ResultsSchema, SessionSchemaCache.ResultsSchemaLatest,
      new Regex(ResourceStrings.GetString(49745))
    );

    public static readonly ChainResolver QuinaryMatcher = new ChainResolver(
      new List<IDataBridge> { },
      SessionSchemaCache.ConnectUserListSchema, SessionSchemaCache.ConnectUserListLatest,
      new Regex(ResourceStrings.GetString(49794))
    );

    public static readonly ChainResolver SenaryMatcher = new ChainResolver(
      new List<IDataBridge> { },
      SessionSchemaCache.RankingDataSchema, SessionSchemaCache.RankingDataLatest,
      new Regex(ResourceStrings.GetString(49859))
    );

    public static readonly ChainResolver SeptenaryMatcher = new ChainResolver(
      new List<IDataBridge> { },
      SessionSchemaCache.OAuthClientListSchema, SessionSchemaCache.OAuthClientListLatest,
      new Regex(ResourceStrings.GetString(49916))
    );
  }
}
