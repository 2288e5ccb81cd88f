/*
 * Reads scores, ids and other values out of an XML document built from an ORSession and wrapped in
 * XmlNodeWrapper. LoadFromSession produces the root wrapper that the other static methods query,
 * and every query and attribute key comes from ResourceStrings, with an id, name, key or range
 * spliced between a prefix and a suffix. Scoring flows from SumScores through ComputeNodeScore,
 * which reads a count and a flag from each node to decide how many of its values to total.
 * ReadIntValues, ToIntList and FindIndexByScore all identify nodes by the integer that GetId
 * reads. The class holds no state besides a logger.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using SelnoNia.Application_Core.XML.Binding;
using log4net;

namespace Analysis
{
	/// <summary>
	/// All members are static, so callers pass the wrapper from LoadFromSession, or nodes selected
	/// from it, into each call.
	/// </summary>
	public sealed class ScoreCalculator
	{
		private static readonly ILog Log = LogManager.GetLogger(typeof(ScoreCalculator));

		/// <summary>
		/// Fails fast on a null session, then converts it with ArrayHelper and registers two
		/// namespace mappings on a new wrapper before returning it.
		/// </summary>
		public static XmlNodeWrapper LoadFromSession(ORSession session)
		{
			if (session == null)
		    {
		        throw new ArgumentNullException(ResourceStrings.GetString(6713));
		    }

		    var document = ArrayHelper.ToXmlDocument(session);

		    var wrapper = new XmlNodeWrapper(document);
		    wrapper.AddNamespace(ResourceStrings.GetString(6766), ResourceStrings.GetString(6775));
		    wrapper.AddNamespace(ResourceStrings.GetString(6850), ResourceStrings.GetString(6855));
		    return wrapper;
		}

		public static XmlNodeWrapper SelectNode(XmlNodeWrapper root)
		{

			if (root == null)
            {
                throw new ArgumentNullException(ResourceStrings.GetString(6944), ResourceStrings.GetString(6981));

            }			
		
		    // The result is returned unchecked; SelectNodes is the caller that handles it being
		    // null.
		    var node = root.SelectSingleNode(ResourceStrings.GetString(7024));

		    return node;
    	}

		/// <summary>
		/// Queries beneath the single node that SelectNode finds, not beneath root; when that node
		/// is absent it returns an empty list instead of throwing, so callers can iterate the
		/// result either way.
		/// </summary>
		public static List<XmlNodeWrapper> SelectNodes(XmlNodeWrapper root)
		{

			if (root == null)
            {
                throw new ArgumentNullException(ResourceStrings.GetString(6944), ResourceStrings.GetString(6981));

            }			
		
		    var node = SelectNode(root);
	    	if (node == null)
	    	{
	    	    return new List<XmlNodeWrapper>();
	    	}
	
		    var nodes = node.SelectNodes(ResourceStrings.GetString(7067));
		
		    return nodes;
    	}

		public static List<XmlNodeWrapper> SelectItemNodes(XmlNodeWrapper root, int id)
		{

			if (root == null)
            {
                throw new ArgumentNullException(ResourceStrings.GetString(7090));

            }			
		
		    // ReadIntValues builds the same prefix, id and suffix query, so a change to this shape
		    // must be made in both places.
		    var nodes = root.SelectNodes(ResourceStrings.GetString(7161) + id + ResourceStrings.GetString(7240));

		    return nodes;
    	}

		/// <summary>
		/// Resolves a name to the ids of its items: it finds the node whose query embeds name,
		/// throws ArgumentException if there is none, reads that node's id with GetId and returns
		/// ToIntList over the same selection SelectItemNodes(document, id) would make.
		/// </summary>
		public static List<int> ReadIntValues(XmlNodeWrapper document, string name)
		{

			if (document == null)
            {
                throw new ArgumentNullException(ResourceStrings.GetString(7245), ResourceStrings.GetString(6981));

            }			
		
			if (name == null)
            {
                throw new ArgumentNullException(ResourceStrings.GetString(7282), ResourceStrings.GetString(6981));

            }			
		
		    var node = document.SelectSingleNode(ResourceStrings.GetString(7301) + name + ResourceStrings.GetString(7240));
		    if (node == null)
		    {
		        throw new ArgumentException(ResourceStrings.GetString(7342) + name + ResourceStrings.GetString(7373));
		    }

		    var id = GetId(node);
		    var nodes = document.SelectNodes(ResourceStrings.GetString(7161) + id + ResourceStrings.GetString(7240));

		    var ids = ToIntList(nodes);

		    return ids;
    	}

		public static List<XmlNodeWrapper> GetAllItems(XmlNodeWrapper root)
		{

			if (root == null)
            {
                throw new ArgumentNullException(ResourceStrings.GetString(7090));

            }			
		
		    var items = root.SelectNodes(ResourceStrings.GetString(7456));

		    return items;
    	}

		public static double GetWeight(int index, XmlNodeWrapper node)
		{

		    // Only positive indexes are accepted; zero and negatives throw before node is checked,
		    // and the index is then spliced into the value key.
		    if (index <= 0)
			{
				throw new ArgumentException(ResourceStrings.GetString(7529) + index + ResourceStrings.GetString(6618));
			}			
			
			if (node == null)
            {
                throw new ArgumentNullException(ResourceStrings.GetString(7564), ResourceStrings.GetString(6981));

            }			
		
		    return node.GetDouble(ResourceStrings.GetString(7589) + index + ResourceStrings.GetString(7630)).Value;
    	}

		/// <summary>
		/// Adds ComputeNodeScore for each node in list order; an empty list gives 0, and an
		/// exception from any node aborts the whole sum.
		/// </summary>
		public static double SumScores(List<XmlNodeWrapper> nodes)
		{

			if (nodes == null)
            {
                throw new ArgumentNullException(ResourceStrings.GetString(7651), ResourceStrings.GetString(6981));

            }			
		
		    double total = 0;
		    foreach (var node in nodes)
		    {
		        total += ComputeNodeScore(node);
		    }
		    return total;
    	}

		public static double ComputeNodeScore(XmlNodeWrapper node)
		{

			if (node == null)
            {
                throw new ArgumentNullException(ResourceStrings.GetString(7678), ResourceStrings.GetString(6981));

            }			
		
		    // These values are the pool the count and flag below pick from.
		    var values = node.GetDoubles(ResourceStrings.GetString(7725));

		    double score = 0;

		    int count = GetIntAttribute(node);
		    // The count chooses the rule: 1 takes the largest value, above 1 either scales the
		    // largest or totals the largest count values, and zero or a negative count falls to
		    // the default and throws.
		    switch (count)
		    {
		        case 1:
		            score = values.Max();
		            break;
		        case var _ when count > 1:
		        {
		            // Example with values 3, 7, 5 and count 2: with the flag set the score is 7 *
		            // 2 = 14; without it the list is sorted to 3, 5, 7, reversed to 7, 5, 3 and
		            // the first two give 12.
		            var sameWeight = GetBoolAttribute(node);
		            if (sameWeight)
		            {
		                var max = values.Max();
		                score = max * count;
		            }
		            else
		            {
		                // Sort and Reverse work in place, so the list from GetDoubles is left in
		                // descending order; if count exceeds the number of values, Take returns
		                // them all.
		                values.Sort();
		                values.Reverse();
		                var top = values.Take(count);
		                score = top.Sum();
		            }
		            break;
		        }
		        default:
		            throw new Exception(ResourceStrings.GetString(7770) + count + ResourceStrings.GetString(7867));
		    }
		    return score;
    	}

		public static int GetIntAttribute(XmlNodeWrapper node)
		{

			if (node == null)
            {
                throw new ArgumentNullException(ResourceStrings.GetString(7564));

            }			
		
		    var value = node.GetInt(ResourceStrings.GetString(7896)).Value;

		    return value;
		}
		
		public static bool GetBoolAttribute(XmlNodeWrapper node)
		{

			if (node == null)
            {
                throw new ArgumentNullException(ResourceStrings.GetString(7564));

            }			
		
		    var value = node.GetBool(ResourceStrings.GetString(7937)).Value;

		    return value;
		}

		public static DateTime GetDateAttribute(XmlNodeWrapper node)
		{

			if (node == null)
            {
                throw new ArgumentNullException(ResourceStrings.GetString(7564), ResourceStrings.GetString(6981));

            }			
		
		    string text = node.GetString(ResourceStrings.GetString(7978));

		    // DateTime.Parse follows the current culture and throws if the text is null or is not
		    // a recognised date.
		    var date = DateTime.Parse(text);

		    return date;
    	}

		public static List<XmlNodeWrapper> GetChildren(XmlNodeWrapper node)
		{
		    // Unlike its neighbours this method does not check node first, so a null node fails at
		    // this call.
		    var children = node.SelectNodes(ResourceStrings.GetString(8005));

		    return children;
    	}

		public static string GetTextAttribute(XmlNodeWrapper node)
		{

			if (node == null)
            {
                throw new ArgumentNullException(ResourceStrings.GetString(7564), ResourceStrings.GetString(6981));

            }			
		
		    string text = node.GetString(ResourceStrings.GetString(8034));

		    return text;
    	}

		public static List<string> GetStringValues(XmlNodeWrapper node)
		{

			if (node == null)
            {
                throw new ArgumentNullException(ResourceStrings.GetString(7564), ResourceStrings.GetString(6981));

            }			
		
		    var values = node.GetStrings(ResourceStrings.GetString(8053));

		    return values;
    	}

		public static List<XmlNodeWrapper> GetSections(XmlNodeWrapper root)
		{

			if (root == null)
            {
                throw new ArgumentNullException(ResourceStrings.GetString(8102));

            }			
		
		    var sections = root.SelectNodes(ResourceStrings.GetString(8173));

		    return sections;
		}
		
		public static List<XmlNodeWrapper> GetEntries(XmlNodeWrapper root)
		{

			if (root == null)
            {
                throw new ArgumentNullException(ResourceStrings.GetString(7090));

            }			
		
		    var entries = root.SelectNodes(ResourceStrings.GetString(8242));

		    return entries;
    	}

		public static List<int> ToIntList(List<XmlNodeWrapper> nodes)
		{

			if (nodes == null)
            {
                throw new ArgumentNullException(ResourceStrings.GetString(8273), ResourceStrings.GetString(6981));

            }			
		
		    // ConvertAll keeps order and count, so the id at each position belongs to the node at
		    // the same position.
		    var ids = nodes.ConvertAll(e => GetId(e));

		    return ids;
    	}

		/// <summary>
		/// Returns an index into the filtered list, not into nodes: only nodes AreEquivalent to
		/// node are kept, and the first of those with the same id wins. Example: for node with id 5
		/// and nodes X (not equivalent), Y (equivalent, id 3), Z (equivalent, id 5), the candidates
		/// are Y and Z and the result is 1, though Z sits at 2 in nodes. No match throws
		/// ArgumentException.
		/// </summary>
		public static int FindIndexByScore(XmlNodeWrapper node, List<XmlNodeWrapper> nodes)
		{
    	    if (node == null)
    	    {
    	        throw new ArgumentNullException(ResourceStrings.GetString(7564), ResourceStrings.GetString(6981));
    	    }
    	
			if (nodes == null)
            {
                throw new ArgumentNullException(ResourceStrings.GetString(7651), ResourceStrings.GetString(6981));

            }			
		

		    var id = GetId(node);

		    // Filtering a copy leaves the caller's list untouched by RemoveAll.
		    var candidates = new List<XmlNodeWrapper>(nodes);
		    candidates.RemoveAll(e => !AreEquivalent(node, e));

		    for (var index = 0; index < candidates.Count; index++)
		    {
		        var candidate = candidates[index];
		        var candidateId = GetId(candidate);
		        if (candidateId != id)
		        {
		            continue;
                }
		        return index;
		    }

		    throw new ArgumentException(ResourceStrings.GetString(8304));
		}

		public static XmlNodeWrapper FindLastMatch(GuidKey key, XmlNodeWrapper root)
		{

		    // key.ToString() is spliced into the query; the last match in returned order wins, and
		    // no match gives null rather than an exception.
		    var matches = root.SelectNodes(ResourceStrings.GetString(8486) + key.ToString() + ResourceStrings.GetString(7240));

		    XmlNodeWrapper last = null;
		    if (matches.Count > 0)
		    {
		        last = matches.Last();
		    }

		    return last;
    	}

		public static bool AreEquivalent(XmlNodeWrapper first, XmlNodeWrapper second)
		{

			if (first == null)
            {
                throw new ArgumentNullException(ResourceStrings.GetString(8543), ResourceStrings.GetString(6981));

            }			
		
			if (second == null)
            {
                throw new ArgumentNullException(ResourceStrings.GetString(8570), ResourceStrings.GetString(6981));

            }			
		
		    // Every comparison runs even after one fails, and any difference sets the result to
		    // false. The three string fields use ordinal Equals, and the value lists must match
		    // element by element in the same order.
		    bool result = true;

		    var firstValue1 = first.GetString(ResourceStrings.GetString(8597));
		    var secondValue1 = second.GetString(ResourceStrings.GetString(8597));
		    if (!firstValue1.Equals(secondValue1))
		    {
		        result = false;
		    }

		    var firstValue2 = first.GetString(ResourceStrings.GetString(8618));
		    var secondValue2 = second.GetString(ResourceStrings.GetString(8618));
		    if (!firstValue2.Equals(secondValue2))
		    {
		        result = false;
		    }

		    var firstValue3 = first.GetString(ResourceStrings.GetString(8639));
		    var secondValue3 = second.GetString(ResourceStrings.GetString(8639));
		    if (!firstValue3.Equals(secondValue3))
		    {
		        result = false;
		    }

		    var firstValues = GetStringValues(first);
		    var secondValues = GetStringValues(second);

		    if (firstValues.Count != secondValues.Count)
		    {
		        result = false;
		    }

		    if (!firstValues.SequenceEqual(secondValues))
		    {
		        result = false;
		    }

		    return result;
    	}

		public static int GetId(XmlNodeWrapper node)
		{

			if (node == null)
            {
                throw new ArgumentNullException(ResourceStrings.GetString(8662), ResourceStrings.GetString(6981));

            }

		    // This integer is the key that ReadIntValues, ToIntList and FindIndexByScore compare
		    // and return.
		    var id = node.GetInt(ResourceStrings.GetString(8673)).Value;

		    return id;
    }

		public static List<XmlNodeWrapper> GetItemsInRange(int from, int to, XmlNodeWrapper document)
		{

			if (document == null)
            {
                throw new ArgumentNullException(ResourceStrings.GetString(8680), ResourceStrings.GetString(6981));

            }			
		
		    // Both bounds are spliced into the query as given; nothing checks that from is at most
		    // to.
		    var items = document.SelectNodes(ResourceStrings.GetString(8717) + from + ResourceStrings.GetString(8764) + to + ResourceStrings.GetString(7240));

		    return items;
    	}
    }
}
