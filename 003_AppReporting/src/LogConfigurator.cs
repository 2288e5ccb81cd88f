/*
 * Prepares folders and logging for the desktop context and builds paths under the label set's
 * folders. RegisterLoader publishes the single settings store, and Initialize then fills that same
 * store: it resolves the label set and context, creates the extra folders, loads settings with a
 * description entry added, and finally creates the argument folders. Clear repeats both folder
 * passes and needs Initialize first, because those passes read the context field. Write configures
 * log4net from XML text, and Encode and Decode join a file name to the label set's Title or
 * Subtitle.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Reflection;
using System.Xml;
using SelnoNia.Desktop_Core.Module.DesktopApplication;
using log4net;
using log4net.Config;

namespace App.Reporting
{
    /// <summary>
    ///     ログ設定と作業ディレクトリの準備を行う
    /// </summary>
    public class LogConfigurator : ITextTransformer
    {
        /// <summary>
        /// Set only by Initialize. Clear and the private folder helpers dereference it, so calling
        /// them earlier throws NullReferenceException.
        /// </summary>
        private IDesktopContext context;
        private ILabelSet labelSet;
        /// <summary>
        /// The same instance is registered in RegisterLoader and loaded in LoadSettings, so whoever
        /// resolves IConfigStore sees the loaded values.
        /// </summary>
        private PersistentSettings persistentSettings = new PersistentSettings();

        private static readonly ILog logger = LogManager.GetLogger(typeof(LogConfigurator));

        /// <summary>
        ///     設定ストアを登録する
        /// </summary>
        public void RegisterLoader()
        {
            ServiceLocator.Register<IConfigStore>(persistentSettings);
        }

        /// <summary>
        ///     初期化処理
        /// </summary>
        public void Initialize()
        {
            labelSet = ServiceLocator.Create2<ILabelSet>();
            context = ServiceLocator.Create2<IDesktopContext>();
            // Extra folders are not wrapped in try/catch, so a failure here aborts Initialize
            // before settings are loaded. Argument folder failures, by contrast, are only logged.
            CreateExtraDirectories();
            LoadSettings();
            CreateArgumentDirectories();
        }

        /// <summary>
        ///     実行中アセンブリから解決したパス
        /// </summary>
        public string Text
        {
            get
            {
                // Resolves the context on every read instead of using the field, so this property
                // does not depend on Initialize having run.
                var desktopContext = ServiceLocator.Create2<IDesktopContext>();
                var isLinux = desktopContext.Platform == DesktopApplicationPlatform.Linux;
                var resolved = ConfigPathResolver.Resolve(Assembly.GetExecutingAssembly(), isLinux);
                return resolved;
            }
        }

        /// <summary>
        ///     ディレクトリを作り直す
        /// </summary>
        public void Clear()
        {
            CreateExtraDirectories();
            CreateArgumentDirectories();
        }

        private void CreateExtraDirectories()
        {
            string[] directories = context.ExtraArguments;
            logger.Debug(StringResources.ReadString(403) + context.DisplayName + StringResources.ReadString(579));
            foreach (string directory in directories)
            {
                EnsureDirectory(directory);
            }

            logger.Debug(StringResources.ReadString(594) + context.DisplayName + StringResources.ReadString(750));
        }

        private void CreateArgumentDirectories()
        {
            string[] directories = context.Arguments;
            logger.Debug(StringResources.ReadString(795) + context.DisplayName);
            foreach (string directory in directories)
            {
                // Each folder gets its own try, so one failing path is logged and the remaining
                // folders are still created.
                try
                {
                    EnsureDirectory(directory);
                }
                catch (Exception ex)
                {
                    logger.Error(StringResources.ReadString(983) + directory, ex);
                }
            }

            logger.Debug(StringResources.ReadString(1060) + context.DisplayName);
        }

        private void EnsureDirectory(string directoryPath)
        {
            // Directory.CreateDirectory also creates any missing parent folders, so nested paths
            // need no extra steps.
            if (!Directory.Exists(directoryPath))
            {
                logger.Debug(StringResources.ReadString(1248) + directoryPath + StringResources.ReadString(1263));
                Directory.CreateDirectory(directoryPath);
                logger.Debug(StringResources.ReadString(1248) + directoryPath + StringResources.ReadString(1328));
            }
        }

        /// <summary>
        /// 個別に作成したものを渡したいという場合に
        /// </summary>
        /// <param name="xml">xml形式文字列</param>
        [SuppressMessage("Microsoft.Usage",
            "CA2201:DoNotRaiseReservedExceptionTypes",
            Justification = "Reviewed. Suppression is OK here.")]
        public void Write(string xml)
        {
            if (xml == null)
            {
                throw new ArgumentNullException(StringResources.ReadString(1373));
            }

            if (string.Empty.Equals(xml))
            {
                throw new ArgumentException(StringResources.ReadString(1412));
            }

            var doc = new XmlDocument();
            // A null resolver keeps LoadXml from fetching external DTDs or entities referenced by
            // the XML text.
            doc.XmlResolver = null;
            doc.LoadXml(xml);

            var desktopContext = ServiceLocator.Create2<IDesktopContext>();
            var path = desktopContext.Path;
            // A bare file name such as "app.log" gives an empty directory name, and
            // CreateDirectory then throws ArgumentException.
            var dir = Path.GetDirectoryName(path);
            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }

            // The property is set before Configure so that appenders referencing this global
            // property can resolve it while they are being configured.
            GlobalContext.Properties[StringResources.ReadString(1489)] = path;
            XmlConfigurator.Configure(doc.DocumentElement);
            logger.Debug(StringResources.ReadString(1504) + desktopContext.DisplayName);
        }

        /// <summary>
        /// リソースのディレクトリパスを取得。
        /// </summary>
        /// <param name="fileName">ファイル名</param>
        /// <returns>ディレクトリパス</returns>
        [SuppressMessage("Microsoft.Usage",
            "CA2201:DoNotRaiseReservedExceptionTypes",
            Justification = "Reviewed. Suppression is OK here.")]
        public string Encode(string fileName)
        {
            if (fileName == null)
            {
                throw new ArgumentNullException(StringResources.ReadString(1577));
            }

            if (string.Empty.Equals(fileName))
            {
                throw new ArgumentException(StringResources.ReadString(1630));
            }

            var labels = ServiceLocator.Create2<ILabelSet>();
            // Path.Combine returns fileName unchanged when it is rooted. For example, Title "data"
            // with "a.txt" gives "data\a.txt" on Windows, but "C:\x.txt" stays "C:\x.txt".
            var path = Path.Combine(labels.Title, fileName);
            return path;
        }

        /// <summary>
        /// リリースのディレクトリパスを取得
        /// </summary>
        /// <param name="fileName">ファイル名</param>
        /// <returns>ディレクトリパスを付した文字列</returns>
        [SuppressMessage("Microsoft.Usage",
            "CA2201:DoNotRaiseReservedExceptionTypes",
            Justification = "Reviewed. Suppression is OK here.")]
        public string Decode(string fileName)
        {
            if (fileName == null)
            {
                throw new ArgumentNullException(StringResources.ReadString(1719));
            }

            if (string.Empty.Equals(fileName))
            {
                throw new ArgumentException(StringResources.ReadString(1764));
            }

            var labels = ServiceLocator.Create2<ILabelSet>();
            var path = Path.Combine(labels.Subtitle, fileName);
            return path;
        }

        private void LoadSettings()
        {
            var descriptionPath = context.Description;
            var directoryPath = Path.GetDirectoryName(descriptionPath);
            if (!Directory.Exists(directoryPath))
            {
                EnsureDirectory(directoryPath);
            }

            // The dictionary is copied so the Add below never changes context.Settings. Add throws
            // ArgumentException if the settings already contain DescriptionKey.
            IDictionary<string, string> values = new Dictionary<string, string>(context.Settings);
            // Joins with the separator character directly rather than Path.Combine. Title "cfg"
            // gives "cfg\" followed by the resource text, with no rooted-path check.
            var descriptionValue = labelSet.Title + Path.DirectorySeparatorChar + StringResources.ReadString(54);
            values.Add(DefaultSettings.DescriptionKey, descriptionValue);
            persistentSettings.Load(descriptionPath, values);
        }
    }
}
