/*
 * Holds two FlagValue instances as an immutable pair that is accepted only when the first flag is
 * false and the second is true; any other combination throws ArgumentException before either field
 * is set.
 */
using System;
namespace App.Reporting {
	internal class FlagPair
	{
		private readonly FlagValue first;
		private readonly FlagValue second;
		internal FlagPair (FlagValue first, FlagValue second)
		{
			if(!first.Value)
			{

			}
			else
			{
				throw new ArgumentException(StringResources.ReadString(148559),StringResources.ReadString(148602));
			}
			if(second.Value)
			{

			}
			else
			{
				throw new ArgumentException(StringResources.ReadString(148633),StringResources.ReadString(148678));
			}
			this.first = first;
			this.second = second;
		}
		internal FlagValue First
		{
			get
			{
				return first;
			}
		}
		internal FlagValue Second
		{
			get
			{
				return second;
			}
		}
			}
}
