namespace Analysis
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	
	
	public class ResponseTable
	{
		/// <summary>
		/// Every row must have exactly columnCount bins; the constructors, AddRow and InsertRow
		/// enforce this.
		/// </summary>
		private List<CountDistribution> rows;
		private int columnCount;
		
		public ResponseTable(CountDistribution answerQuestionSet)
		{
			if (answerQuestionSet == null)
			{
				throw new System.ArgumentNullException("Answer Question Set Is Null");
			}
			
			this.rows = new List<CountDistribution>();
			this.rows.Add(answerQuestionSet);
			// A single-row table takes its width from that row.
			this.columnCount = answerQuestionSet.BinCount;
			this.UpdateAverages();
		}
		
		public ResponseTable(List<CountDistribution> rows)
		{
			if (rows == null)
			{
				throw new System.ArgumentNullException("Answer Question Set Is Null");
			}
			
			// All Sets must have the same number of answers
			this.rows = new List<CountDistribution>(rows);
			// Minus one marks that no row has been seen yet; with an empty list it stays minus
			// one, and ColumnTotals would then fail when it allocates its array.
			var answerCount = -1;
			foreach (var answerQuestionSet in rows)
			{
				if (answerCount == -1)
				{
					answerCount = answerQuestionSet.BinCount;
				}
				else if (answerCount != answerQuestionSet.BinCount)
				{
					throw new System.ArgumentException("currentAnswerCount must be the same for every element");
				}
			}
			
			this.columnCount = answerCount;
			// Weights are computed only after the width check, so no row gets weights from a table
			// of mixed widths.
			this.UpdateAverages();
		}
		
		/// <summary>
		/// Gets the question answer sets.
		/// </summary>
		/// <value>The question answer sets.</value>
		public List<CountDistribution> Rows
		{
			get
			{
				// A copy of the list is returned, but the rows inside are the same objects, so
				// changing one still changes the table.
				return new List<CountDistribution>(this.rows);
			}
		}

		/// <summary>
		/// Reverses the order of the list.
		/// </summary>
		public void ReverseRows()
		{
			// Only the order changes; weights are per column and stay valid.
			this.rows.Reverse();
		}

		/// <summary>
		/// Calling this method ensures that the individual answer sets match the correctOrder list.
		/// </summary>
		/// <param name="correctOrder">The correct order.</param>
		/// <exception cref="ArgumentNullException">correctOrder collection is null.</exception>
		/// <exception cref="ArgumentException">correctOrder is not corresponding to the
		/// expecation, i.e. containes incorrect elements.</exception>
		public void ReLabel(IList<string> correctOrder)
		{
			if (correctOrder == null)
			{
				throw new ArgumentNullException("correctOrder is null.");
			}
			
			if (correctOrder.Count != this.columnCount)
			{
				throw new ArgumentException("Wrong number of elements in correctOrder: " + correctOrder.Count +
				                            " (, currentAnswerCount: " + this.columnCount);
			}
			
			// Transform the sets so that they correspond to correctOrder
			int rowCount = this.rows.Count; // Number of question answer sets
			
			List<CountDistribution> newRows = new List<CountDistribution>();
			
			// This transposes the table: each old column becomes a new row labelled from
			// correctOrder, and each old row becomes a column. For example, 3 rows of 4 bins
			// become 4 rows of 3 bins.
			for (int columnIndex = 0; columnIndex < this.columnCount; columnIndex++)
			{
				// Create a new unified set with one element from each of the sets
				string label = correctOrder[columnIndex];
				int[] counts = new int[rowCount];
				
				for (int rowIndex = 0; rowIndex < rowCount; rowIndex++)
				{
					CountDistribution row = this.rows[rowIndex]; // question answers
					var selections = row.Counts; // selections
					
					counts[rowIndex] = selections[columnIndex];
				}
				
				var newRow = new CountDistribution(label, counts);
				newRows.Add(newRow);
			}
			
			this.rows = newRows;
			// The new width is the old row count, so columnCount must be set before UpdateAverages
			// runs.
			this.columnCount = rowCount;
			this.UpdateAverages();
		}

		/// <summary>
		/// Adds the specified answer question set.
		/// </summary>
		/// <param name="answerQuestionSet">The answer question set.</param>
		/// <param name="updateAverages">if set to <c>true</c> [update averages].</param>
		/// <exception cref="ArgumentNullException"><paramref name="answerQuestionSet"/> is null.</exception>
		/// <exception cref="ArgumentException"><paramref name="answerQuestionSet"/> does not
		/// have the specified number of associated answers.</exception>
		public void AddRow(CountDistribution answerQuestionSet, bool updateAverages)
		{
			if (answerQuestionSet == null)
			{
				throw new System.ArgumentNullException("answerQuestionSet is null.");
			}
			
			if (answerQuestionSet.BinCount != this.columnCount)
			{
				throw new System.ArgumentException("answerQuestionSet.CurrentAnswerCount: " + answerQuestionSet.BinCount + " does not equal currentAnswerCount: " + this.columnCount);
			}
			
			this.rows.Add(answerQuestionSet);
			// Callers adding many rows can pass false and refresh weights once at the end; until
			// then the weights of existing rows are stale.
			if (updateAverages)
			{
				this.UpdateAverages();
			}
		}

		/// <summary>
		/// Adds the specified answer question set at the specified index.
		/// </summary>
		/// <param name="index">The index.</param>
		/// <param name="answerQuestionSet">The answer question set.</param>
		/// <exception cref="ArgumentNullException"><paramref name="answerQuestionSet"/> is null.</exception>
		/// <exception cref="ArgumentException"><paramref name="answerQuestionSet"/> does not
		/// have the specified number of associated answers.</exception>
		/// <exception cref="ArgumentException"><paramref name="index"/> is lower than 0.</exception>
		public void InsertRow(int index, CountDistribution answerQuestionSet)
		{
			if (answerQuestionSet == null)
			{
				throw new System.ArgumentNullException("answerQuestionSet is null.");
			}
			
			if (answerQuestionSet.BinCount != this.columnCount)
			{
				throw new System.ArgumentException("answerQuestionSet.CurrentAnswerCount: " + answerQuestionSet.BinCount + " does not equal currentAnswerCount: " + this.columnCount);
			}
			
			if (index < 0)
			{
				throw new System.ArgumentException("index: " + index + " is lower than zero");
			}
			
			// No weights are recomputed here, so they stay stale until another call does it; an
			// index beyond RowCount makes List.Insert throw.
			this.rows.Insert(index, answerQuestionSet);
		}

		/// <summary>
		/// Gets the selection sums.
		/// </summary>
		/// <value>The selection sums.</value>
		public int[] ColumnTotals
		{
			get
			{
				var sums = new int[this.columnCount];
				foreach (CountDistribution row in this.rows)
				{
					var selections = row.Counts;
					for (int i = 0; i < this.columnCount; i++)
					{
						sums[i] += selections[i];
					}
				}
				return sums;
			}
		}

		/// <summary>
		/// Gets the average selection rates. This tells what percentage of the overall selections every given number
		/// <para></para>
		/// received, i.e. (number of selectins the answer received) / (selection sum)
		/// </summary>
		/// <value>The average selection rates.</value>
		public double[] ColumnPercentages
		{
			get
			{
				int[] sums = this.ColumnTotals;
				double[] rates = new double[sums.Length];
				int total = 0;
				
				foreach (int value in sums)
				{
					total += value;
				}
				
				for (int i = 0; i < sums.Length; i++)
				{
					int value = sums[i];
					// For an empty or all-zero table every share is 0 instead of a division by
					// zero.
					double rate = total > 0 ? (double)value / (double)total : 0;
					rates[i] = rate;
				}
				
				return rates;
			}
		}

		/// <summary>
		/// Gets the total number of recorded answers.
		/// </summary>
		/// <value>The total number of recorded answers.</value>
		public int RowCount
		{
			get
			{
				return this.rows.Count;
			}
		}

		/// <summary>
		/// Gets the current answer count.
		/// </summary>
		public int ColumnCount
		{
			get
			{
				return this.columnCount;
			}
		}

		/// <summary>
		/// Reverses the creation of the specified string by calling the Serialize method.
		/// </summary>
		/// <param name="text">The string to convert from.</param>
		/// <returns>The ResponseTable.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="text"/> is null.</exception>
		public static ResponseTable Parse(string text)
		{
			if (text == null)
			{
				throw new ArgumentNullException("String to convert from is null.");
			}
			
			string source = text;
			// Rows are split on ';', which must not occur inside a serialized row; an empty string
			// still yields one part for CountDistribution.Parse.
			string[] parts = source.Split(';');
			
			List<CountDistribution> rows = new List<CountDistribution>();
			foreach (var part in parts)
			{
				CountDistribution answerQuestionSet = CountDistribution.Parse(part);
				rows.Add(answerQuestionSet);
			}
			
			ResponseTable result = new ResponseTable(rows);
			return result;
		}

		public string Serialize()
		{
			string result = string.Empty;
			foreach (CountDistribution answerQuestionSet in this.rows)
			{
				// A separator goes only between rows, so Parse gets one part per row back.
				if (result != string.Empty)
				{
					result += ';';
				}
				result += answerQuestionSet.SerializeWithLabel();
			}
			
			return result;
		}
		
		/// <summary>
		/// Updates the question answer average for every answer.
		/// </summary>
		private void UpdateAverages()
		{
			int[] sums = this.ColumnTotals;
			
			foreach (CountDistribution answerQuestionSet in this.rows)
			{
				int[] selections = answerQuestionSet.Counts;
				double[] averages = new double[this.columnCount];
				
				for (int i = 0; i < this.columnCount; i++)
				{
					int sum = sums[i];
					
					int selection = selections[i];
				
					// Each weight is this row's share of the column total; for example 3 votes in
					// a column summing to 12 gives 0.25. A zero column gives 0.
					averages[i] = sum > 0 ? (double)selection / (double)sum : 0;
				}
				
				answerQuestionSet.Weights = averages;
			}
		}
	}
}
