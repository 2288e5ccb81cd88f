/*
 * Pairs a HeaderSnapshot with either an anonymous flag or a non-empty option list, never both. The
 * private constructor is reached only through the two factories, which check their input before
 * it.
 */
using System;
using System.Collections.Generic;

namespace App.Reporting
{
	public class ColumnSelection
	{
		private HeaderSnapshot snapshot;
		private bool isAnonymous;
		private List<string> options;

		/// <summary>
		/// Rules: the snapshot is required, anonymous allows no list, and non-anonymous needs at
		/// least one option.
		/// </summary>
		private ColumnSelection(HeaderSnapshot snapshot, bool isAnonymous, List<string> options)
		{
			if (snapshot == null)
			{
				throw new ArgumentNullException("baseStrategy");
			}
			if (isAnonymous && options != null)
			{
				throw new ArgumentException("choiceOptions should be null and not be set to any value when isMultiChoice was set to true.");
			}
			if (!isAnonymous && (options == null || options.Count == 0))
			{
				throw new ArgumentException("choiceOptions should not be set to an empty list when isMultiChoice is set to false.");
			}
			this.snapshot = snapshot;
			this.isAnonymous = isAnonymous;
			if (options != null)
			{
				// Copying the list stops later changes to the caller's list from reaching this
				// object.
				this.options = new List<string>(options);
			}
		}
		public static ColumnSelection CreateAnonymous(HeaderSnapshot snapshot)
		{
			if (snapshot == null)
			{
				throw new ArgumentNullException("Parameter baseStrategy cannot be null.");
			}
			ColumnSelection selection = new ColumnSelection(snapshot, true, null);
			return selection;
		}
		public static ColumnSelection CreateWithOptions(HeaderSnapshot snapshot, List<string> options)
		{
			if (snapshot == null)
			{
				throw new ArgumentNullException("Parameter baseStrategy cannot be null.");
			}
			if (options == null || options.Count == 0)
			{
				throw new ArgumentException("Parameter choiceOptions cannot be null or empty.");
			}
			ColumnSelection selection = new ColumnSelection(snapshot, false, options);
			return selection;
		}
		public bool IsAnonymous
		{
			get
			{
				return isAnonymous;
			}
		}
		public List<string> Options
		{
			get
			{
				// An anonymous selection has no list, so this returns null.
				if (isAnonymous)
				{
					return null;
				}
				// Returns a new copy each call, so callers cannot change the stored options.
				return new List<string>(options);
			}
		}
	}
}
