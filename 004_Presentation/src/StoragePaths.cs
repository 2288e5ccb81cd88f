/*
 * Builds the data folder paths from AppEnvironment.AppDataPath in declaration order. FilePath and
 * ConfigPath give the same folder, with LogPath and ArchivePath as subfolders of it.
 */
namespace Presentation
{
    public sealed class StoragePaths
    {
        public StoragePaths() { }
        public static string FileName = @"selnonia";
        public static string FilePath = AppEnvironment.AppDataPath + System.IO.Path.DirectorySeparatorChar + FileName;
        public static string ConfigPath = AppEnvironment.AppDataPath + System.IO.Path.DirectorySeparatorChar + FileName;
        public static string LogPath = FilePath + System.IO.Path.DirectorySeparatorChar + @"resources";
        public static string ArchivePath = ConfigPath + System.IO.Path.DirectorySeparatorChar + @"app_files";
    }
}
