using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Analysis;

/// <summary>
/// Array and XML helpers for the binding classes: arrays grow and shrink by copy, and objects
/// travel through XmlSerializer text. It lives in the global namespace because the parts call it
/// without a using, once as global::ArrayHelper.
/// </summary>
public static class ArrayHelper
{
    /// <summary>
    /// Returns a new array holding the items of array (null counts as empty) and then item.
    /// </summary>
    public static T[] Append<T>(T item, T[] array)
    {
        List<T> items = array == null ? new List<T>() : new List<T>(array);
        items.Add(item);
        return items.ToArray();
    }

    /// <summary>
    /// Returns a new array without any of the items that equal item.
    /// </summary>
    public static T[] Remove<T>(T item, T[] array)
    {
        if (array == null)
            return null;
        return array.Where(element => !Equals(element, item)).ToArray();
    }

    /// <summary>
    /// Returns a new array without the first item that equals item.
    /// </summary>
    public static T[] RemoveItem<T>(T item, T[] array)
    {
        if (array == null)
            return null;
        List<T> items = new List<T>(array);
        items.Remove(item);
        return items.ToArray();
    }

    public static string Serialize(object value)
    {
        XmlSerializer serializer = new XmlSerializer(value.GetType());
        using (StringWriter writer = new StringWriter())
        {
            serializer.Serialize(writer, value);
            return writer.ToString();
        }
    }

    /// <summary>
    /// Writes the object as an XML file.
    /// </summary>
    public static void Save(object value, string path)
    {
        using (FileStream stream = File.Create(path))
        {
            new XmlSerializer(value.GetType()).Serialize(stream, value);
        }
    }

    public static object Deserialize(string xml, Type type)
    {
        XmlSerializer serializer = new XmlSerializer(type);
        using (StringReader reader = new StringReader(xml))
        {
            return serializer.Deserialize(reader);
        }
    }

    /// <summary>
    /// Reads xml as type; when validate is set, the document is checked against schemaSet on the
    /// way and every problem found is thrown together as a SchemaValidationException.
    /// </summary>
    public static object Deserialize(string xml, Type type, XmlSchemaSet schemaSet, bool validate)
    {
        if (!validate)
            return Deserialize(xml, type);

        SchemaValidationCollector collector = new SchemaValidationCollector();
        XmlReaderSettings settings = new XmlReaderSettings();
        settings.ValidationType = ValidationType.Schema;
        settings.Schemas = schemaSet;
        settings.ValidationEventHandler += collector.OnValidation;

        object result;
        using (XmlReader reader = XmlReader.Create(new StringReader(xml), settings))
        {
            result = new XmlSerializer(type).Deserialize(reader);
        }
        if (collector.HasError)
            throw new SchemaValidationException(collector.ErrorMessage);
        return result;
    }

    /// <summary>
    /// A deep copy made by writing the object as XML and reading it back.
    /// </summary>
    public static object DeepClone(object value)
    {
        return Deserialize(Serialize(value), value.GetType());
    }

    public static object CreateCopy(object value)
    {
        return DeepClone(value);
    }

    public static object Clone(object value)
    {
        return DeepClone(value);
    }

    public static XmlDocument ToXmlDocument(object value)
    {
        XmlDocument document = new XmlDocument();
        document.LoadXml(Serialize(value));
        return document;
    }

    /// <summary>
    /// Trims the text and drops the characters an XML document cannot hold.
    /// </summary>
    public static string Sanitize(string text)
    {
        if (text == null)
            return null;
        StringBuilder kept = new StringBuilder(text.Length);
        foreach (char c in text)
        {
            if (XmlConvert.IsXmlChar(c) || char.IsSurrogate(c))
                kept.Append(c);
        }
        return kept.ToString().Trim();
    }
}
