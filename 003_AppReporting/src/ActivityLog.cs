using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace App.Reporting
{
    /// <summary>
    /// Helpers for the XML documents: writing a document to a file or to the log, and adding to
    /// their arrays.
    /// </summary>
    public static class ActivityLog
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(ActivityLog));

        /// <summary>
        /// Writes the document as XML to the file, replacing it.
        /// </summary>
        public static void Save(object document, string path, WriteMode mode, ActivityCategories.Indentation indentation)
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = indentation == ActivityCategories.Indentation.Indented;
            using (FileStream stream = File.Create(path))
            using (XmlWriter writer = XmlWriter.Create(stream, settings))
            {
                new XmlSerializer(document.GetType()).Serialize(writer, document);
            }
        }

        /// <summary>
        /// Writes a respondent list document to the file, indented.
        /// </summary>
        public static void WriteXml(object document, string path, WriteMode mode, ActivityCategories.RespondentStorage storage)
        {
            Save(document, path, mode, ActivityCategories.Indentation.Indented);
        }

        /// <summary>
        /// The document as XML text, also written to the debug log.
        /// </summary>
        public static string Dump(object document, ActivityCategories.Indentation indentation)
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = indentation == ActivityCategories.Indentation.Indented;
            StringBuilder text = new StringBuilder();
            using (XmlWriter writer = XmlWriter.Create(text, settings))
            {
                new XmlSerializer(document.GetType()).Serialize(writer, document);
            }
            log.Debug(text.ToString());
            return text.ToString();
        }

        /// <summary>
        /// A copy of the array with the item added at the end; a null array counts as empty.
        /// </summary>
        public static T[] Append<T>(T item, T[] array)
        {
            int length = array == null ? 0 : array.Length;
            T[] result = new T[length + 1];
            if (array != null)
            {
                Array.Copy(array, result, length);
            }
            result[length] = item;
            return result;
        }
    }

    /// <summary>
    /// How a document file is written: it replaces the file.
    /// </summary>
    public enum WriteMode
    {
        Overwrite,
    }

    /// <summary>
    /// The layout of written XML, and the kind of document stored.
    /// </summary>
    public static class ActivityCategories
    {
        public enum Indentation
        {
            Default,
            Indented,
        }

        public enum RespondentStorage
        {
            RespondentList,
        }
    }
}
