using System;

namespace Analysis
{
    /// <summary>
    /// Converts a binding of one schema version into the binding of the next schema version.
    /// </summary>
    /// <typeparam name="TSource">The binding type that is read.</typeparam>
    /// <typeparam name="TTarget">The binding type that is produced.</typeparam>
    public abstract class VersionConverter<TSource, TTarget> : IDataBridge
    {
        /// <summary>
        /// Set only by the constructor after every check passes, so a constructed converter always
        /// holds a matching pair of versions.
        /// </summary>
        private SchemaVersion inputSource;
        private SchemaVersion outputSource;

        /// <summary>
        /// Produces the target class.
        /// </summary>
        /// <param name="source">The source to transform.</param>
        /// <param name="xmlPath">The document that is being converted.</param>
        /// <param name="context">The time zone context.</param>
        /// <param name="usageLog">The usage log.</param>
        /// <returns>Returns the transformed target.</returns>
        protected abstract TTarget Deserialize(TSource source, string xmlPath, TimeZoneContext context, UsageLog usageLog);

        /// <summary>
        /// Initializes a new instance of the <see cref="VersionConverter{TSource, TTarget}"/> class.
        /// </summary>
        /// <param name="inputSource">The schema version that is read.</param>
        /// <param name="outputSource">The schema version that is produced.</param>
        protected VersionConverter(SchemaVersion inputSource, SchemaVersion outputSource)
        {
            // Null versions are rejected before their BindingType or Version is read below.
            if (inputSource == null)
                throw new ArgumentNullException(ResourceStrings2.GetString(23687));
            if (outputSource == null)
                throw new ArgumentNullException(ResourceStrings2.GetString(23728));

            // The binding type of each version must be exactly the generic argument; a subclass or
            // a base type is rejected here, so Execute's casts cannot fail on a misconfigured
            // pair.
            if (inputSource.BindingType != typeof(TSource))
                throw new ArgumentException(string.Concat(
                    ResourceStrings2.GetString(23769), inputSource.BindingType.FullName,
                    ResourceStrings2.GetString(23806), inputSource,
                    ResourceStrings2.GetString(23885), typeof(TSource).FullName,
                    ResourceStrings2.GetString(23966)));

            if (outputSource.BindingType != typeof(TTarget))
                throw new ArgumentException(string.Concat(
                    ResourceStrings2.GetString(23769), outputSource.BindingType.FullName,
                    ResourceStrings2.GetString(24025), outputSource,
                    ResourceStrings2.GetString(24104), typeof(TTarget).FullName,
                    ResourceStrings2.GetString(23966)));

            // Converters only step one version at a time: reading version 1 requires producing
            // version 2, and any gap or backward step throws.
            int expectedVersion = inputSource.Version + 1;
            if (outputSource.Version != expectedVersion)
                throw new ArgumentException(ResourceStrings2.GetString(24185) + outputSource.Version + ResourceStrings2.GetString(24238) + expectedVersion);

            this.inputSource = inputSource;
            this.outputSource = outputSource;
        }

        // The static default logger:
        private static readonly log4net.ILog logger = log4net.LogManager.GetLogger(typeof(VersionConverter<TSource, TTarget>));

        /// <summary>
        /// Converts the given source into the target binding.
        /// </summary>
        /// <param name="source">The source to transform.</param>
        /// <param name="xmlPath">The document that is being converted.</param>
        /// <param name="context">The time zone context.</param>
        /// <param name="usageLog">The usage log.</param>
        /// <returns>Returns the transformed target.</returns>
        public object Execute(object source, string xmlPath, TimeZoneContext context, UsageLog usageLog)
        {
            // The xmlPath is not checked here; each subclass decides whether it needs it.
            if (source == null)
                throw new ArgumentNullException(ResourceStrings2.GetString(23232));
            if (context == null)
                throw new ArgumentNullException(ResourceStrings2.GetString(6453));
            if (usageLog == null)
                throw new ArgumentNullException(ResourceStrings2.GetString(23257));

            // Exact type equality is required, so a subclass instance of TSource is refused even
            // though the cast below would accept it.
            if (!source.GetType().Equals(typeof(TSource)))
                throw new ArgumentException(ResourceStrings2.GetString(23284) + source.GetType().FullName + ResourceStrings2.GetString(23317) + typeof(TSource).FullName);

            TSource typedSource = (TSource)source;
            TTarget result = Deserialize(typedSource, xmlPath, context, usageLog);
            // A converter that yields null is treated as a failure, so callers of Execute never
            // receive null.
            if (result == null)
                throw new Exception(string.Concat(
                    ResourceStrings2.GetString(23400), typeof(TSource).FullName,
                    ResourceStrings2.GetString(23570), typeof(TTarget).FullName,
                    ResourceStrings2.GetString(23597), inputSource,
                    ResourceStrings2.GetString(23642), outputSource));

            return result;
        }

        /// <summary>
        /// Gets the schema version that is read.
        /// </summary>
        public SchemaVersion InputSource
        {
            get { return inputSource; }
        }

        /// <summary>
        /// Gets the schema version that is produced.
        /// </summary>
        public SchemaVersion OutputSource
        {
            get { return outputSource; }
        }
    }
}
