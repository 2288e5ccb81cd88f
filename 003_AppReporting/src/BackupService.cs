/*
 * Copies a file into an archive folder under a new timestamped name, first deleting the oldest
 * archives there so that a configured maximum is kept. SaveToFile checks a configuration flag,
 * clears the text transformer, prunes the folder and then copies the file. Every failure inside
 * that sequence is logged rather than thrown. Initialize must run first to obtain the transformer,
 * or SaveToFile ends in its catch block. BackupTarget separately holds two path strings, an
 * untyped tag and a list of ISessionInfo items.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using log4net;

namespace App.Reporting
{
    public class BackupService : IFileExporter
    {

        private ITextTransformer _textTransformer;
        private static readonly ILog _log = LogManager.GetLogger(typeof(BackupService)); 

        public BackupService()
        {
        }

        /// <summary>
        /// Resolves the transformer that SaveToFile clears before each archive.
        /// </summary>
        public void Initialize()
        {
            _textTransformer = ServiceLocator.Create2<ITextTransformer>();
        }

        public void SaveToFile(FileInfo archiveThisFile, string archiveToThisLocation, string maxArchivesRegexParse, string archiveExtension)
        {

            // Read from configuration on every call, so a setting change applies without
            // reinitializing.
            if (!ShouldPerformArchival())
            {
                _log.Debug("AppConfig disabled VitalViewer Archival");

                return;
            }

            try
            {
                _textTransformer.Clear();

                // Pruning runs before the copy so that the new file fills the slot freed here.
                DepopulateArchiveFolder(new DirectoryInfo(archiveToThisLocation), maxArchivesRegexParse);

                string archiveFileFullName = BuildArchiveFileName(archiveThisFile.FullName, archiveToThisLocation, archiveExtension);

                // Without an overwrite argument this throws if the target name exists; the catch
                // below logs it.
                File.Copy(archiveThisFile.FullName, archiveFileFullName);
                
                _log.Debug("ARCHIVED: " + archiveThisFile.FullName + "   TO   " + archiveFileFullName);
            }
            catch (Exception e)
            {
                _log.Error("Could not archive: " + archiveThisFile.FullName, e);
            }
        }

        private string BuildArchiveFileName(string archThisFileFullName, string archToThisLocation, string archExtension)
        {
            string originalName = Path.GetFileNameWithoutExtension(archThisFileFullName);
            // Ticks counts 100-nanosecond intervals of local time, so the name differs from call
            // to call, e.g. "report_ARCH_638...0.bak" for report.xml with extension "bak".
            string archiveFileFullName = archToThisLocation + Path.DirectorySeparatorChar + originalName + "_ARCH_" + DateTime.Now.Ticks + "." + archExtension;

            return archiveFileFullName;
        }

        private void  DepopulateArchiveFolder(DirectoryInfo archiveLocation, string regexExpr)
        {
            List<FileInfo> allFilesInDir = new List<FileInfo>();
            FileInfo[] filesInDir = archiveLocation.GetFiles();
            foreach (FileInfo fi in filesInDir)
            {
                // The pattern is unanchored, so it only has to match somewhere in the file name;
                // non-matching files are neither counted nor deleted.
                Match m = Regex.Match(fi.Name, regexExpr);
                if (!m.Success)
                {
                    continue;
                }

                allFilesInDir.Add(fi);                
            }

            int maxArchives = GetMaxArchives();
            // Example: with a maximum of 5 and 3 matching files, nothing is deleted.
            if (allFilesInDir.Count < maxArchives)
                return;


            // Ascending by last write time, so the oldest archives come first and are deleted
            // first.
            allFilesInDir = allFilesInDir.OrderBy(fi => fi.LastWriteTimeUtc).ToList();
            // The extra one leaves room for the copy: 5 matching files with a maximum of 5 gives 5
            // - 5 + 1 = 1 deletion, leaving 4 plus the new archive.
            int numFilesToDelete = allFilesInDir.Count - maxArchives + 1;

            _log.Debug("DEPOPULATE Deleting " + numFilesToDelete + " file(s) in: " + archiveLocation.FullName);

            for (int i = 0; i < numFilesToDelete; i += 1)
            {
                FileInfo file = allFilesInDir.ElementAt(i);
                file.Delete();

                _log.Debug("DEPOPULATE   " + file.FullName + " DELETED ");
            }

        }

        private bool ShouldPerformArchival()
        {
            IConfigStore config = ServiceLocator.Create2<IConfigStore>();
            bool shouldArchive = config.GetBool(DefaultSettings.ShowAxisKey);
            
            return shouldArchive;
        }

        private int GetMaxArchives()
        {
            IConfigStore config = ServiceLocator.Create2<IConfigStore>();
            int maxArchives = config.GetInt(DefaultSettings.ExportKey);

            return maxArchives;
        }
    }

    /// <summary>
    /// Stores two required paths exposed as Name and Pattern, plus a settable Tag.
    /// </summary>
    public class BackupTarget
    {
        private string _fileLocation;
        private string _archiveFileLocation;
        private object _dataToArchive;

        private List<ISessionInfo> _listArchiveRegexParams = new List<ISessionInfo>();

        public BackupTarget(string fileLocation, string archiveFileLocation)
        {
            if (fileLocation == null)
                throw new ArgumentNullException("fileLocation");
            if (archiveFileLocation == null)
                throw new ArgumentNullException("archiveFileLocation");

            _fileLocation = fileLocation;
            _archiveFileLocation = archiveFileLocation;
        }

        public string Name
        {
            get { return _fileLocation; }
        }

        public string Pattern
        {
            get { return _archiveFileLocation; }
        }

        public object Tag
        {
            get { return _dataToArchive; }
            set { _dataToArchive = value; }
        }

        public List<ISessionInfo> Items
        {
            get
            {
                // Returns a copy, so callers who change the returned list leave the stored items
                // unchanged.
                List<ISessionInfo> archiveRegexParams = new List<ISessionInfo>(_listArchiveRegexParams);
                return archiveRegexParams;
            }
        }

        public void AddItem(ISessionInfo regexParams)
        {
            // Null entries are refused, so every item in Items is non-null.
            if (regexParams == null)
            {
                throw new ArgumentNullException("cannot add null archive regex params");
            }

            _listArchiveRegexParams.Add(regexParams);
        }
   }
}
