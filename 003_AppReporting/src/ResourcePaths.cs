/*
 * Holds the application's folder and file names and a sound file filter as static fields, each
 * read from a packed string table embedded in the assembly. The first access to ResourcePaths runs
 * these field initializers, which call StringResources.ReadString. That call triggers the
 * StringResources static constructor, which loads the manifest resource and passes it through
 * ResourceUnpacker.Unpack before any string is read. Each ReadString argument is a byte offset
 * into the unpacked table, not a string ordinal.
 */
using System;
using System.IO;
using System.Text;

namespace App.Reporting
{
    /// <summary>
    /// Folder and file locations used by the application
    /// </summary>
    public static class ResourcePaths
    {

        #region Fields

        // Global variables
        public static string RootFolder = StringResources.ReadString(1) + Path.DirectorySeparatorChar + StringResources.ReadString(20) + Path.DirectorySeparatorChar + StringResources.ReadString(35);
        public static string DataFileName = StringResources.ReadString(54);
        /// <summary>
        /// Unlike the other fields, this one comes from the operating system's per-user documents
        /// folder rather than from the string table.
        /// </summary>
        public static string PersonalFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
        public static string LogFolder = StringResources.ReadString(65);
        public static string CacheFolder = StringResources.ReadString(92);
        public static string BackupFolder = StringResources.ReadString(129);
        public static string ExportFolder = StringResources.ReadString(162);
        public static string TempFolder = StringResources.ReadString(169);
        public static string ConfigFolder = StringResources.ReadString(178);
        public static string ImageFolder = StringResources.ReadString(187);
        public static string FontFolder = StringResources.ReadString(196);
        public static string TextFolder = StringResources.ReadString(203);
        public static string HelpFolder = StringResources.ReadString(210);
        public static string ThemeFolder = StringResources.ReadString(217);
        public static string LocaleFolder = StringResources.ReadString(226);
        public static string UpdateFolder = StringResources.ReadString(233);
        public static string PluginFolder = StringResources.ReadString(242);

        /// <summary>
        /// The filter's label is UiStrings.Sounds followed by a table string, and its seven
        /// patterns are further table strings.
        /// </summary>
        public static FileFilter Sounds = new FileFilter(UiStrings.Sounds + StringResources.ReadString(249),

        new string[] { StringResources.ReadString(352), StringResources.ReadString(361), StringResources.ReadString(366), StringResources.ReadString(373), StringResources.ReadString(382), StringResources.ReadString(389), StringResources.ReadString(396) }

   );

        #endregion

    }

    /// <summary>
    /// Summary description for Strings.
    /// </summary>
    internal class StringResources
    {
        public StringResources()
        {
        }

        static StringResources()
        {
            if (stringData == null)
            {
                System.Reflection.Assembly assem = System.Reflection.Assembly.GetExecutingAssembly();
                // The resource is looked up under the assembly's simple name plus a fixed suffix,
                // so renaming the assembly changes the name that is searched for.
                System.IO.Stream stream = assem.GetManifestResourceStream(assem.GetName().Name + ".Resources.78563445.bin");
                stringData = ResourceUnpacker.Unpack(stream);
            }
        }

        internal readonly static byte[] stringData;
        /// <summary>
        /// Each entry is a length prefix followed by that many bytes of UTF-16 little-endian text.
        /// If the first byte has its top bit clear, that byte is the whole length: 0x0A gives 10
        /// bytes, which is 5 characters. If the top bits are 10, the length is the low six bits
        /// plus one more byte: 0x81 0x00 gives 256. If the top bits are 11, the length is the low
        /// six bits plus three more bytes.
        /// </summary>
        internal static string ReadString(int index)
        {
            int num = 0;
            if ((stringData[index] & 0x80) == 0)
            {
                num = stringData[index++];
            }
            else if ((stringData[index] & 0x40) == 0)
            {
                num = ((stringData[index++] & ~0x80) << 8);
                num |= stringData[index++];
            }
            else
            {
                num = ((stringData[index++] & ~0xc0) << 24);
                num |= stringData[index++] << 16;
                num |= stringData[index++] << 8;
                num |= stringData[index++];
            }

            // A zero length returns the empty string without decoding anything.
            if (num < 1)
            {
                return string.Empty;
            }
            string val = System.Text.Encoding.Unicode.GetString(stringData, index, num);
            // Interning makes repeated reads of the same offset return one shared string instance.
            return string.Intern(val);
        }
    }
}
