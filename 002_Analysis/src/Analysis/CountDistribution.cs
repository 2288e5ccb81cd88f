using System;
using System.Linq;

namespace Analysis
{
    /// <summary>
    /// A collection of counts, optionally labelled, with the ratio of each count to the total
    /// and a weight for each count.
    /// 
    /// Allowed:
    /// mobile:10,30,46
    /// 3,4,5
    /// 
    /// </summary>
    public class CountDistribution
    {
        /// <summary>
        /// Separators are applied from outermost to innermost: items by ';', label from counts by
        /// ':', counts by ','.
        /// </summary>
        public const char ItemSeparator = ';';
        public const char ValueSeparator = ',';
        public const char LabelSeparator = ':';

        /// <summary>
        /// Replacements for the separators inside the label.
        /// The separators are escaped in SerializeWithLabel and unescaped (back to real separators) in Parse.
        /// </summary>
        private const string NODE_SEP1_ALT = "${semicolon}";
        private const string NODE_SEP2_ALT = "${comma}";
        private const string NODE_VALUES_SEP_ALT = "${colon}";

        private string servicePath;
        private int[] nodeIds;
        private double[] nodeWeightPercentages;
        private double[] nodeWeights;


        /// <summary>
        /// Create a distribution with the given counts.
        /// </summary>
        /// <param name="nodeIds"></param>
        public CountDistribution(int[] nodeIds)
        {
            if (nodeIds == null || nodeIds.Length == 0)
                throw new ArgumentException("Invalid node ids.");

            // The array is cloned so later changes to the caller's array cannot alter counts or
            // make the ratios stale.
            this.nodeIds = (int[])nodeIds.Clone();

            // check for valid node ids
            foreach (var nodeId in this.nodeIds)
            {
                // non valid node id
                if (nodeId < 0)
                    throw new ArgumentException("Invalid node id '" + nodeId + "'.");
            }

            // Ratios are worked out once, here; counts cannot change after construction, so they
            // never need recomputing.
            nodeWeightPercentages = InitValuesPathWeightPercentages(Counts);

            // With no weights given, every weight starts at 0.0, one per count.
            nodeWeights = new double[nodeIds.Length];
        }

        /// <summary>
        /// Initialize the distribution with counts and weights. 
        /// </summary>
        /// <param name="nodeIds"></param>
        /// <param name="nodeWeights"></param>
        public CountDistribution(int[] nodeIds, double[] nodeWeights)
        {
            if (nodeIds == null || nodeIds.Length == 0)
                throw new ArgumentException("Invalid node ids.");

            this.nodeIds = (int[])nodeIds.Clone();

            if (nodeWeights == null || nodeWeights.Length == 0)
                throw new ArgumentException("Invalid node weights.");

            // Weights must line up one to one with counts, so both arrays must have the same
            // length.
            if (nodeWeights.Length != nodeIds.Length)
                throw new ArgumentException("Amount of node weights: " + nodeWeights.Length + " do not match the amount of nodes: " + nodeIds.Length + ".");

            this.nodeWeights = (double[])nodeWeights.Clone();

            // check for valid node ids
            foreach (var nodeId in this.nodeIds)
            {
                // non valid node id
                if (nodeId < 0)
                    throw new ArgumentException("Invalid node id '" + nodeId + "'.");
            }

            // Weights do not affect the ratios; ratios come from the counts alone.
            nodeWeightPercentages = InitValuesPathWeightPercentages(Counts);
        }

        /// <summary>
        /// Initialize the distribution with a label and counts.
        /// </summary>
        /// <param name="servicePath"></param>
        /// <param name="nodeIds"></param>
        public CountDistribution(string servicePath, int[] nodeIds)
            : this(nodeIds)
        {
            // An empty label is refused here, but the Label setter below accepts null or empty
            // without a check.
            if (servicePath == null || String.Empty.Equals(servicePath)) 
                throw new ArgumentException("Invalid service path.");

            this.servicePath = servicePath;
        }

        /// <summary>
        /// Initialize the distribution with a label, counts and weights. 
        /// </summary>
        /// <param name="servicePath"></param>
        /// <param name="nodeIds"></param>
        /// <param name="nodeWeights"></param>
        public CountDistribution(string servicePath, int[] nodeIds, double[] nodeWeights)
            : this(nodeIds, nodeWeights)
        {
            if (servicePath == null || String.Empty.Equals(servicePath)) 
                throw new ArgumentException("Invalid service path.");

            this.servicePath = servicePath;
        }

        /// <summary>
        /// The label of the distribution.
        /// </summary>
        public string Label
        {
            get
            {
                return servicePath;
            }
            set
            {
                servicePath = value;
            }
        }

        /// <summary>
        /// Number of counts; always at least 1 because the constructors refuse an empty array.
        /// </summary>
        public int BinCount
        {
            get { return nodeIds.Length; }
        }

        /// <summary>
        /// The counts of the distribution.
        /// </summary>
        public int[] Counts
        {
            get
            {
                // A copy is returned, so callers cannot change the stored counts through it.
                return (int[])nodeIds.Clone();
            }
        }

        /// <summary>
        /// The ratio of each count to the total of all counts.
        /// </summary>
        public double[] Ratios
        {
            get
            {
                return (double[])nodeWeightPercentages.Clone();
            }
        }

        /// <summary>
        /// The weight of each count.
        /// </summary>
        public double[] Weights
        {
            get
            {
                return (double[])nodeWeights.Clone();
            }
            set
            {
                // The same length rule as the constructor applies; ratios are left unchanged.
                if (value == null || value.Length == 0)
                    throw new ArgumentException("Invalid node weights.");

                if (value.Length != nodeIds.Length)
                    throw new ArgumentException("Amount of node weights: " + value.Length + " do not match the amount of nodes: " + nodeIds.Length + ".");

                this.nodeWeights = (double[])value.Clone();
            }
        }

        /// <summary>
        /// The sum of the counts.
        /// eg 4, 5, 2 -> 4 + 5 + 2 = 11
        /// </summary>
        public int Total
        {
            get
            {
                // Summed in int, so very large counts can overflow.
                return nodeIds.Sum();
            }
        }


        /// <summary>
        /// Example: counts 1,3 give total 4 and ratios 0.25,0.75.
        /// </summary>
        private double[] InitValuesPathWeightPercentages(int[] nodeIds)
        {
            if (nodeIds == null) throw new ArgumentNullException("nodeIds");

            double[] percs = new double[nodeIds.Length];

            // calculate percentages
            int total = 0;
            foreach (int nodeId in nodeIds)
            {
                total += nodeId;
            }

            for (int i = 0; i < nodeIds.Length; i++)
            {
                int nodeId = nodeIds[i];

                double perc = 0.0d;
                // When every count is zero the total is 0, and all ratios stay 0.0 to avoid
                // dividing by zero.
                if (total > 0)
                    perc = (double)nodeId / (double)total;

                percs[i] = perc;
            }

            return percs;
        }

        /// <summary>
        /// Get the string representation of the distribution.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return 
                "Counts: " + InputValidator.ToSeparatedString(nodeIds) +
                ", Ratios: " + InputValidator.ToSeparatedString(nodeWeightPercentages) +
                ", Weights: " + InputValidator.ToSeparatedString(Weights) +
                ", Label: " + servicePath + ".";
        }


        /// <summary>
        /// Parse a string representing a distribution.
        /// 
        /// Valid representations:
        /// label:counts
        ///     The label is optional. If given, it should be the first part.
        /// 
        /// counts
        ///
        /// The label and the counts should be separated by the ':' sign.
        /// Eg: mobile:10,30
        /// 
        /// </summary>
        /// <param name="representation"></param>
        /// <returns>a valid CountDistribution object</returns>
        public static CountDistribution Parse(string representation)
        {
            if (representation == null) 
                throw new ArgumentNullException("representation");

            // split on ':' seperators
            string[] nodeValuesPair = representation.Split(new char[] { LabelSeparator });

            string servicePath = null;
            string nodes;
            
            // One part means no label. Two parts means label:counts. A third part is refused, so a
            // label must have its ':' escaped.
            if (nodeValuesPair.Length == 1)
            {
                nodes = nodeValuesPair[0]; // No leading label given
            }
            else if (nodeValuesPair.Length == 2)
            {
                servicePath = nodeValuesPair[0];
                // Reverses the escaping done by SerializeWithLabel, so the label round-trips
                // exactly.
                servicePath = UnEscapeString(servicePath);
       
                nodes = nodeValuesPair[1];
            }
            else
            {
                throw new ArgumentException("Could not parse value ids: '" + representation + "', invalid representation.");
            }

            string[] lenList = InputValidator.SplitValues(nodes);
            int[] nodeIds = new int[lenList.Length];
            for (int i = 0; i < lenList.Length; i++)
            {
                try
                {
                    nodeIds[i] = int.Parse(lenList[i]);
                }
                catch (Exception ex)
                {
                    // Any parse failure (bad text or overflow) is wrapped so callers only see an
                    // ArgumentException.
                    throw new ArgumentException("Could not parse value ids: '" + representation + "', invalid representation.", ex);
                }
            }

            CountDistribution ret;
            // A label of "" (from text such as ":1,2") is not null, so the labelled constructor
            // refuses it.
            if (servicePath != null)
                ret = new CountDistribution(servicePath, nodeIds);
            else
                ret = new CountDistribution(nodeIds);
            
            return ret;
        }

        /// <summary>
        /// Produces text that Parse accepts, for example "mobile:10,30", or "10,30" when there is
        /// no label. Weights are not included, so they are lost on a round trip.
        /// </summary>
        public string SerializeWithLabel()
        {
            string ids = InputValidator.ToSeparatedString(nodeIds);

            string path = String.Empty;
            if (servicePath != null)
            {
                string escapedString = EscapeString(servicePath);
                // Only a non-null label is written, with ':' after it; a null label leaves plain
                // counts.
                path = path + escapedString + LabelSeparator;
            }

            path += ids;
            return path;
        }

        private static string UnEscapeString(string escapedServicePath)
        {
            // The reverse order of EscapeString; the placeholders do not overlap, so the order
            // does not change the result.
            string path = escapedServicePath;
            path = path.Replace(CountDistribution.NODE_SEP1_ALT, CountDistribution.ItemSeparator.ToString());
            path = path.Replace(CountDistribution.NODE_SEP2_ALT, CountDistribution.ValueSeparator.ToString());
            path = path.Replace(CountDistribution.NODE_VALUES_SEP_ALT, CountDistribution.LabelSeparator.ToString());
            return path;
        }

        private static string EscapeString(string servicePath)
        {
            string path = servicePath;
            path = path.Replace(CountDistribution.ItemSeparator.ToString(), CountDistribution.NODE_SEP1_ALT);
            path = path.Replace(CountDistribution.ValueSeparator.ToString(), CountDistribution.NODE_SEP2_ALT);
            path = path.Replace(CountDistribution.LabelSeparator.ToString(), CountDistribution.NODE_VALUES_SEP_ALT);
            return path;
        }
    }
}
