/*
 * Holds an immutable pair of double bounds, rejecting a lower bound above the upper one, and adds
 * two pairs by summing their matching bounds.
 */
using System;
using System.Text;

namespace Analysis
{
	public class Interval
	{
	   	private double mLower;
		private double mUpper;
		
		public Interval(double lowerbound, double upperbound)
		{
		    if (lowerbound > upperbound)
		        throw new ArgumentException(global::ResourceStrings.GetString(16100) + lowerbound + global::ResourceStrings.GetString(16119) + upperbound);
		        
		        
		    mLower = lowerbound;
		    mUpper = upperbound;
		}
		
		public double Min
		{
		    get { return mLower; }
		}
		
		public double Max
		{
		    get { return mUpper; }
		}
		
		/// <summary>
		/// Sums bounds pairwise, e.g. [1, 2] plus [3, 5] gives [4, 7]; the result goes through the
		/// constructor, so its bound check runs again.
		/// </summary>
		public Interval Add(Interval other)
		{
		    if (other == null)
		        throw new ArgumentNullException(global::ResourceStrings.GetString(16079));
		        
		    double newLower = this.mLower + other.Min;
		    double newUpper = this.mUpper + other.Max;
		    
		    Interval newRange = new Interval(newLower, newUpper);
		    
		    return newRange;
		}
	}
}
