namespace App.Reporting
{
    public interface IChannelRange { void ApplyPair(ChannelPair channelPair); int MinChannel { get; } int MaxChannel { get; }  ChannelPair Pair { get; } }
}
