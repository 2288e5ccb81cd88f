/*
 * Fans each channel operation out to a fixed list of channels, so callers can treat several
 * channels as one. The constructor rejects a null or empty list and keeps its own copy, so later
 * changes to the caller's list don't reach it. Each method visits the channels in list order, and
 * an exception from one channel stops the loop before the remaining channels.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace App.Reporting
{
	/// <summary>
	/// Forwards every channel operation to each channel of a fixed list.
	/// </summary>
	public class CompositeSyncNode : IChannel
	{
		public const string Separator = "|";

		private List<IChannel> channels;

		public CompositeSyncNode(List<IChannel> channels)
		{
			if (channels == null)
				throw new ArgumentNullException(StringResources.ReadString(105519));

			if (channels.Count == 0)
				throw new ArgumentException(StringResources.ReadString(105588));

			this.channels = new List<IChannel>(channels);
		}

		public void Attach(ISyncVisitor visitor)
		{
			foreach (IChannel channel in channels)
			{
				channel.Attach(visitor);
			}
		}

		public void Disconnect()
		{
			foreach (IChannel channel in channels)
			{
				channel.Disconnect();
			}
		}

		public void Close()
		{
			foreach (IChannel channel in channels)
			{
				channel.Close();
			}
		}

		public void Flush()
		{
			foreach (IChannel channel in channels)
			{
				channel.Flush();
			}
		}

		public string Address
		{
			get
			{
				StringBuilder builder = new StringBuilder();
				// The separator starts empty and is set only after the first address, so it
				// appears between addresses; two channels give A, separator, B.
				string separator = string.Empty;
				foreach (IChannel channel in channels)
				{
					builder.Append(separator);
					builder.Append(channel.Address);
					separator = StringResources.ReadString(105516);
				}
				return builder.ToString();
			}
		}
	}
}
