using System;
using System.IO;
using System.Xml.Serialization;

/// <summary>
/// A change made to a wrapped document.
/// </summary>
public delegate void Callback<T>(T value);

/// <summary>
/// The wrapped document as 003's session callers see it.
/// </summary>
public interface ISessionHolder<T>
{
    T Content { get; }
    void Update(Action<T> change);
}

/// <summary>
/// The wrapped document as 004's editors see it.
/// </summary>
public interface IDocument<T>
{
    void Modify(Callback<T> change);
}

/// <summary>
/// The one wrapper of an XML document (session, respondent list, question list, settings). The
/// parts read the document as Document, Value, Context, Session or Content and change it through
/// Modify, ApplyChange or Update; every change marks the document modified. It lives in the global
/// namespace because 002, 003 and 004 use it without a using.
/// </summary>
public class ContextWrapper<T> : ISessionHolder<T>, IDocument<T> where T : new()
{
    private readonly object sync = new object();
    private readonly Analysis.IMessageHandler<T> validator;
    private T document = new T();
    private bool modified;

    public ContextWrapper()
    {
    }

    /// <summary>
    /// A wrapper whose validator checks every document handed in (Document, Value, Session or
    /// LoadFromFile) before it replaces the current one; an invalid document leaves the current
    /// one in place.
    /// </summary>
    public ContextWrapper(Analysis.IMessageHandler<T> validator)
    {
        this.validator = validator;
    }

    public T Document
    {
        get { return document; }
        set
        {
            Validate(value);
            document = value;
            modified = true;
        }
    }

    public T Value
    {
        get { return Document; }
        set { Document = value; }
    }

    public T Context
    {
        get { return Document; }
    }

    public T Session
    {
        get { return Document; }
        set { Document = value; }
    }

    public T Content
    {
        get { return Document; }
    }

    public bool IsModified
    {
        get { return modified; }
        set { modified = value; }
    }

    public void MarkModified()
    {
        modified = true;
    }

    public void Modify(Callback<T> change)
    {
        lock (sync)
        {
            change(document);
            modified = true;
        }
    }

    public void ApplyChange(Action<T> change)
    {
        Modify(new Callback<T>(change));
    }

    public void Update(Action<T> change)
    {
        Modify(new Callback<T>(change));
    }

    /// <summary>
    /// Replaces the document with an empty one.
    /// </summary>
    public void CreateNew()
    {
        document = new T();
        modified = false;
    }

    public void LoadFromFile(string path)
    {
        T loaded;
        using (FileStream stream = File.OpenRead(path))
        {
            loaded = (T)new XmlSerializer(typeof(T)).Deserialize(stream);
        }
        Validate(loaded);
        document = loaded;
        modified = false;
    }

    private void Validate(T candidate)
    {
        if (validator != null)
        {
            validator.Handle(candidate);
        }
    }

    public void SaveToFile(string path)
    {
        using (FileStream stream = File.Create(path))
        {
            new XmlSerializer(typeof(T)).Serialize(stream, document);
        }
        modified = false;
    }
}
