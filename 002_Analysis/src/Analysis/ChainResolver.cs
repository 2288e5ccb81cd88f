using System;
using System.Xml.Schema;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using System.Globalization;
using System.Collections.Generic;
using System.Linq;
using SelnoNia.Application_Core.XML.Binding;
using log4net;
using System.Xml.XPath;

namespace Analysis
{
  public class ChainResolver
  {
    private const string BindingNamespace = "SelnoNia.Application_Core.XML.Binding";
    #region instance fields
    private IList<IDataBridge> parts;
    private SchemaVersion inboundRoot;
    private SchemaVersion outboundRoot;
    private Regex partNumberPattern;
    #endregion
    #region ctor

    public ChainResolver(IList<IDataBridge> parts, SchemaVersion inboundRoot, SchemaVersion outboundRoot, Regex partNumberPattern)
    {
      if (parts == null){
        throw new ArgumentNullException("stuffList");
      }
      if (inboundRoot == null){
        throw new ArgumentNullException("rootNamespace");
      }
      if (outboundRoot == null){
        throw new ArgumentNullException("partsRootRootNamespace");
      }
      // Only outbound root binding types from the binding namespace are accepted.
      if (outboundRoot.BindingType.Namespace != BindingNamespace)
        throw new ArgumentException
          ("unexpected namespace [" + outboundRoot.BindingType.Namespace + "] " +
           "for part root type [" + outboundRoot + "] has been detected");
      if (partNumberPattern == null){
        throw new ArgumentNullException("partIndexPattern");
      }

      // The list is copied, so later changes to the caller's list do not change the chain that was
      // validated here.
      this.parts = new List<IDataBridge>(parts);
      this.inboundRoot = inboundRoot;
      this.outboundRoot = outboundRoot;
      this.partNumberPattern = partNumberPattern;

      // An empty part list passes the first, last and id checks, leaving only documents already at
      // the outbound root readable.
      var first = parts.FirstOrDefault();
      if (first != null)
        if (!first.InputSource.Equals(inboundRoot))
          throw new ArgumentException
            ("[" + first.InputSource + "] on first part stuff " +
             "differ from given [" + inboundRoot);

      var last = parts.LastOrDefault();
      if (last != null)
        if (!last.OutputSource.Equals(outboundRoot))
          throw new ArgumentException
            ("[" + last.OutputSource + "] on last part stuff " +
             "differ from given [" + outboundRoot);

      // With more than one part, exactly one may end at the outbound root; a second would let the
      // upgrade reach the final format early and then run past it.
      if (parts.Count > 1)
      {
        var outboundCount = parts.Where(part => part.OutputSource.Equals(outboundRoot)).Count();
        if (outboundCount != 1)
        {
          throw new ArgumentException
            ("[" + outboundCount + "] parts detected with the given " +
             "[" + outboundRoot + "] outbound root part");
        }
      }

      // --> validates the part ids
      var expectedInputId = 1;
      // Part i must convert format i+1 into format i+2, so the chain is contiguous from format 1;
      // e.g. a three-part chain maps 1→2, 2→3, 3→4.
      var expectedOutputId = 2;
      foreach (var part in this.parts)
      {
        if (part.InputSource.Id != expectedInputId)
          throw new ArgumentException
            ("the assumed id [" + part.InputSource.Id + "] at part stuff does not " +
             "match the expected one [" + expectedInputId);
        if (part.OutputSource.Id != expectedOutputId)
          throw new ArgumentException
            ("the assumed id [" + part.OutputSource.Id + "] at part stuff does not " +
             "match the expected one [" + expectedOutputId);

        expectedInputId++;
        expectedOutputId++;
      }
    }
    #endregion
    #region instance data
    private static readonly ILog Log = LogManager.GetLogger(typeof(ChainResolver));

    /// <summary>
    ///   parses the given documents xml data according to the given root part stuff
    /// </summary>
    /// <param name = "document"><see cref = "String" /> instance holding xml document within</param>
    /// <param name = "context">context passed on to each part stuff</param>
    /// <returns>parsed document as an xml binding type instance</returns>
    public object Resolve(string document, TimeZoneContext context)
    {
      if (document == null)
        throw new ArgumentNullException("document");
      if (context == null)
        throw new ArgumentNullException("claimSchemaSet");

      var partNumber = DeterminePartNumber(document, this.partNumberPattern);

      // --> check whether the given document already is at the outbound root part
      object result = null;
      // A document already at the newest format is deserialized directly against the outbound root
      // and no part runs.
      if (partNumber == this.outboundRoot.Id)
      {
        Log.Debug("given document's root part is named [" + partNumber + "], " +
                                                                          "match the assumed one");
        result = Deserialize(document, this.outboundRoot.BindingType, this.outboundRoot.SchemaSet, this.outboundRoot.ProcessSchemaSet);
        return result;
      }

      // --> document has a part number beyond the outbound root part
      if (partNumber > this.outboundRoot.Id)
      {
        throw new ErrorCodeException(default(ResponseStatus), "given document with [" + partNumber + "] parts is not supported " +
                                        "by this parser [" + this.outboundRoot.Id);
      }

      // --> document is at an earlier part, perform the complete parse
      Log.Debug("given document's root part is named [" + partNumber + "] parts " +
                                              "invoking complete part stuff parse function" + this.outboundRoot.Id);
      result = ParseComplete(document, partNumber, context);
      return result;
    }

    /// <summary>
    ///   parses complete given document
    /// </summary>
    /// <param name = "document">the document to be parsed</param>
    /// <param name = "partNumber">number of part to look up in the document, avoids dupe determination</param>
    /// <param name = "context">context passed on to each part stuff</param>
    private object ParseComplete(string document, int partNumber, TimeZoneContext context)
    {
      Log.Debug("deserializing complete document");
      object result = null;

      // --> start with the passed document
      var currentDocument = document;

      #region --> step through the expected parts, until specified numbers reached
      var usageLog = new UsageLog();
      // A document at format n starts at part index n-1, the part whose input is format n; format
      // 1 runs every part, and formats past the chain's end run none.
      for (var index = partNumber - 1; index < this.parts.Count; index++)
      {
        var part = this.parts[index];
        var input = part.InputSource;
        var output = part.OutputSource;

        // --> at initial run deserialize the first part
        if (result == null)
        {
          result = Deserialize(currentDocument,
                                                                               input.BindingType,
                                                                               input.SchemaSet,
                                                                               input.ProcessSchemaSet);
        }

        Log.Debug("entering part stuff " +
                "[" + input.Id + "] --> [" + output.Id);

        // The part is recorded in the usage log before it runs, so the log passed to it already
        // includes itself.
        usageLog.Record(part);
        result = part.Execute(result, currentDocument, context, usageLog);
        // A part that returns null aborts the whole upgrade instead of feeding null to the next
        // part.
        if (result == null)
          throw new Exception("could not perform part stuff [" + part.GetType().FullName + "]");
        Log.Debug("part stuff parse function done");


        // Each part's result is serialized back to XML so the next part receives both the object
        // and its matching text, and so the format number can be read again from the output.
        var serialized = ArrayHelper.Serialize(result);
        currentDocument = serialized;

        // --> validate the recently determined part number
        var currentPartNumber = DeterminePartNumber(currentDocument, partNumberPattern);
        // A part whose output carries a different format number than its declared output id stops
        // the chain here, before a later part receives a document of the wrong generation.
        if (currentPartNumber != output.Id)
        {
          throw new Exception("encountered part number [" + currentPartNumber + "] at unparsed document part, " +
                              "while expecting pattern of part stuff [" + part.GetType().FullName + "] matches " +
                              "recently parsed number [" + output.Id);
        }

      }
      #endregion

      Log.Debug("document part stepping loop completed, returning matching xsi-type object");
      return result;
    }

    /// <summary>
    ///   determines the part number
    /// </summary>
    /// <param name = "document">document to determine the part number of</param>
    /// <param name = "pattern">pattern whose first group holds the part number</param>
    /// <returns>number of part given within document parameter</returns>
    /// <exception cref = "PatternMismatchException">thrown if number of part could not be determined from given document</exception>
    private int DeterminePartNumber(string document, Regex pattern)
    {
      Log.Debug("trying to determine the current parts number");

      var match = pattern.Match(document);
      if (!match.Success)
        throw new PatternMismatchException("unable to determine the number of a certain part within given document");

      // Group 1 of the pattern must capture the format number; a pattern without a first group
      // yields an empty value that fails to parse.
      var group = match.Groups[1];
      var value = group.Value;

      var numberFormat = CreateNumberFormat();

      try
      {
        // The format with "." as decimal separator keeps parsing independent of the current
        // culture, so "2.0" parses the same on any machine.
        var number = Decimal.Parse(value, numberFormat);
        Log.Debug("determined a part number of [" + number);
        // The cast truncates toward zero, so "2.7" is treated as format 2.
        var result = (int)number;
        return result;
      }
      catch (Exception)
      {
        throw new PatternMismatchException("could not determine a number from given string [" + value);
      }
    }

    private static NumberFormatInfo CreateNumberFormat()
    {
      var numberFormat = new NumberFormatInfo();
      numberFormat.NumberDecimalSeparator = ".";
      return numberFormat;
    }

    /// <summary>
    ///   performes deserialization of an input part of the complex xml document instance
    /// </summary>
    /// <param name = "document">document instance contents to be deserialized</param>
    /// <param name = "bindingType">xsi-type to be used by serializer instance</param>
    /// <param name = "schemaSet">schema set for validation</param>
    /// <param name = "processSchemaSet">whether to process schema set at the pipleine</param>
    /// <exception cref = "ErrorCodeException">thrown if performed deserialization fails</exception>
    private object Deserialize(string document, Type bindingType, XmlSchemaSet schemaSet, bool processSchemaSet)
    {
      Log.Debug("performing deserialization");
      try
      {
        var result = ArrayHelper.Deserialize(document, bindingType, schemaSet, processSchemaSet);
        Log.Debug("performed deserialization succeeded");
        return result;
      }
      catch (SchemaValidationException validationException)
      {
        throw new ErrorCodeException(ResponseStatus.Status3, "performing deserialization failed within pipeline", validationException);
      }
      catch (Exception exception)
      {
        throw new ErrorCodeException(ResponseStatus.Status4, "performing deserialization failed within pipeline", exception);
      }
    }
    #endregion
  }

  /// <summary>
  /// Wraps a categorizing question together with one analysis per answer.
  /// </summary>
  public class QuestionView
  {

    /// <summary>
    ///   the underlying question type instance for construction
    /// </summary>
    private QuestionType question;

    /// <summary>
    ///   internal group of answer classifications
    /// </summary>
    private List<QuestionAnalysis> answers = new List<QuestionAnalysis>();

    public QuestionView(QuestionType question)
    {
      if (question == null)
        throw new ArgumentNullException("source");
      // Only categorizing questions are accepted; any other question type is rejected here.
      if (!question.Categorizing)
        throw new ArgumentException("type [" + question + "] is not the categorization " +
                                    "task type, as the implementation expects it");

      this.question = question;

      // Answer positions are 1-based and follow the order of the question's answers.
      var position = 0;
      foreach (var answer in question.Answers)
      {
        position++;
        var analysis = QuestionAnalysis.CreateForQuestion(question, answer, position);
        answers.Add(analysis);
      }
    }

    public QuestionType QuestionType { get { return question; } }

    public List<QuestionAnalysis> Answers
    {
      // A new list is returned on each call, so callers cannot add or remove the stored analyses,
      // though the analysis objects themselves are shared.
      get { return new List<QuestionAnalysis>(answers); }
    }
  }
}
