/*
 * Serializes a session and a question list to XML bytes, then writes them as two entries of a zip
 * archive at the given path. All arguments are checked before any serialization, so a bad argument
 * leaves no file behind.
 */
namespace Presentation
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using SelnoNia.Application_Core.XML.Binding;

    public sealed class QuestionPackageWriter
    {
        public static void WritePackage(ORSession session, ORQuestionList questionList,
        string archiveAbsFilePath)
        {
            if(session == null){
                throw new ArgumentNullException("session");
            }
            if(questionList == null){
                throw new ArgumentNullException("questionList");
            }
            if(archiveAbsFilePath == null){
                throw new ArgumentNullException("archiveAbsFilePath");
            }
            // The string.EndsWith(string) overload used here compares case-sensitively under the
            // current culture. A path whose extension differs from SessionFileExtension only in
            // letter case is therefore rejected.
            if(!archiveAbsFilePath.EndsWith(AppEnvironment.SessionFileExtension)){
                throw new ArgumentException("The archive absolute file path \"" + archiveAbsFilePath +
                    "\" did not end with: " + AppEnvironment.SessionFileExtension);
            }
            byte[] sessionBytes = System.Text.Encoding.Unicode.GetBytes(ArrayHelper.Serialize((Object)session));
            MemoryStream sessionStream = new MemoryStream(sessionBytes);
            byte[] questionListBytes = System.Text.Encoding.Unicode.GetBytes(ArrayHelper.Serialize((Object)questionList));
            MemoryStream questionListStream = new MemoryStream(questionListBytes);
            // streams and entryNames are parallel lists matched by index. Index 0 pairs the
            // session bytes with SessionEntryName and index 1 pairs the question list with
            // QuestionsEntryName, so the two lists must be added to in the same order.
            List<Stream> streams = new List<Stream>();
            streams.Add(sessionStream);
            streams.Add(questionListStream);
            List<String> entryNames = new List<String>();
            entryNames.Add(AppEnvironment.SessionEntryName);
            entryNames.Add(AppEnvironment.QuestionsEntryName);
            ZipArchiveWriter.WriteArchive(streams, entryNames, archiveAbsFilePath, null);
        }
    }
}
