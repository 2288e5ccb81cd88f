/*
 * Turns a results set into a CountDistribution from each result's weighted or plain count, and
 * hands back the answer texts index for index through the out parameter.
 */
using System;
using SelnoNia.Application_Core.XML.Binding;

namespace Analysis
{
    public class ResultsCounter
	{
        public ResultsCounter()
		{
		}


		/// <summary>
		/// Reads any ResultsType into a CountDistribution object.
		/// <exception cref="ArgumentNullException">Thrown if resultType is null</exception>
		/// </summary>
		public static CountDistribution CountResults(ResultsType results_type
		    , bool weighted, out String[] answerTexts)
		{
		    if (results_type == null) 
			{
				throw new ArgumentNullException("results_type");
			}

            // A non-null container that has no Results array fails with ArgumentException instead.
            if (results_type.Results == null)
			{
                throw new ArgumentException("no results");
			}

			ResultType[] riResults = results_type.Results;
			int[] analysis = new int[riResults.Length];
		    answerTexts = new String[riResults.Length];

            for (int i = 0; i < riResults.Length; i++)
			{
				ResultType l = riResults[i];
				// Positions match answerTexts, so two results with weighted counts 3 and 5 give
				// counts {3, 5} when weighted is true.
				analysis[i] = weighted ? l.WeightedCount : l.Count;
			    answerTexts[i] = l.Text;
			}

			return new CountDistribution(analysis);
		}
	}
}
