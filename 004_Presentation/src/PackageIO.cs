/*
 * Reading and writing of this part's documents: the session and question list of a packaged
 * session (the entries of a zip archive) and question list files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Xml.Serialization;
using SelnoNia.Application_Core.XML.Binding;

namespace Presentation
{
    /// <summary>
    /// Reads current-version session and question list documents. A document that cannot be read
    /// is refused with ErrorCode.InvalidDocument, one of a newer version than this program knows
    /// with ErrorCode.NewerVersion.
    /// </summary>
    public class SessionSerializer
    {
        private readonly Analysis.TimeZoneContext context;

        public SessionSerializer(Analysis.TimeZoneContext context)
        {
            this.context = context;
        }

        public ORSession ReadSession(Stream stream)
        {
            ORSession session = Deserialize<ORSession>(stream);
            CheckVersion(session.SessionVersion, Analysis.SessionSchemaCache.SessionCurrent.Version);
            return session;
        }

        public ORQuestionList ReadQuestionList(Stream stream)
        {
            ORQuestionList list = Deserialize<ORQuestionList>(stream);
            CheckVersion(list.QuestionListVersion, Analysis.SessionSchemaCache.QuestionListCurrent.Version);
            return list;
        }

        public ORQuestionList Read(string path)
        {
            using (FileStream stream = File.OpenRead(path))
            {
                return ReadQuestionList(stream);
            }
        }

        private static T Deserialize<T>(Stream stream)
        {
            try
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
            }
            catch (InvalidOperationException e)
            {
                throw new XmlReadException(ErrorCode.InvalidDocument, e.Message, e);
            }
        }

        private static void CheckVersion(decimal version, int current)
        {
            if (version > current)
            {
                throw new XmlReadException(ErrorCode.NewerVersion, "Document version " + version + " is newer than " + current);
            }
        }
    }

    public enum ErrorCode
    {
        NonValidUri,
        NewerVersion,
        InvalidDocument
    }

    public class XmlReadException : Exception
    {
        public XmlReadException(ErrorCode code, string message, Exception innerException = null) : base(message, innerException)
        {
            Code = code;
        }

        public ErrorCode Code { get; private set; }
    }

    /// <summary>
    /// Writes streams as the named entries of a zip archive, and reads one entry back.
    /// </summary>
    public static class ZipArchiveWriter
    {
        public static void WriteArchive(List<Stream> streams, List<string> entryNames, string path, string password)
        {
            using (ZipArchive archive = new ZipArchive(File.Create(path), ZipArchiveMode.Create))
            {
                for (int i = 0; i < streams.Count; i++)
                {
                    using (Stream entry = archive.CreateEntry(entryNames[i]).Open())
                    {
                        streams[i].CopyTo(entry);
                    }
                }
            }
        }

        /// <summary>
        /// Copies the named entry into target; a missing entry is a NonValidUri read error.
        /// </summary>
        public static void Load(string path, string entryName, Stream target, string password, bool keepOpen)
        {
            using (ZipArchive archive = new ZipArchive(File.OpenRead(path), ZipArchiveMode.Read))
            {
                ZipArchiveEntry entry = archive.GetEntry(entryName);
                if (entry == null)
                {
                    throw new XmlReadException(ErrorCode.NonValidUri, path + " holds no " + entryName);
                }
                using (Stream source = entry.Open())
                {
                    source.CopyTo(target);
                }
            }
        }
    }

    public static class QuestionListInitializer
    {
        /// <summary>
        /// An empty list of the current version.
        /// </summary>
        public static void Initialize(ORQuestionList list)
        {
            list.QuestionListVersion = Analysis.SessionSchemaCache.QuestionListCurrent.Version;
            list.Questions = new QuestionDefType[0];
        }
    }
}

namespace SelnoNia.Application_Core.Exception
{
    public enum PreviewError
    {
        CurrentUriIsNonValidUri,
        UnableToGetORFromBackend
    }

    public class PreviewException : System.Exception
    {
        public PreviewException(PreviewError error, string message, System.Exception innerException)
            : base(message, innerException)
        {
            Error = error;
        }

        public PreviewError Error { get; private set; }
    }
}
