namespace App.Reporting
{
    public delegate void DeviceConnectionHandler(bool deviceConnected, ConnectionInfo2 responseLinkDeviceInfo);
    public delegate void ConfigurationHandler(bool configSuccess, ConnectionInfo2 responseLinkDeviceInfo, ChannelPair channelPair);
}
