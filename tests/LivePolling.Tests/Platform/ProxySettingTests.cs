using System;
using App.Reporting;
using SelnoNia.Desktop_Core.Module.SystemBase;
using Xunit;

namespace LivePolling.Tests.Platform
{
    public class ProxySettingTests
    {
        [Fact]
        public void AManualSettingReadsBackFromItsSignature()
        {
            ProxySetting setting;
            Assert.True(ProxySetting.TryParse("Manual;http://127.0.0.1:3128/;account", out setting));
            Assert.Equal(WebProxyMode.Manual, setting.Mode);
            Assert.Equal(3128, setting.Address.Port);
            Assert.Equal("account", setting.BypassList);
            Assert.Equal("Manual;http://127.0.0.1:3128/;account", setting.Signature);

            Assert.True(ProxySetting.TryParse(new ProxySetting().Signature, out setting));
            Assert.Equal(WebProxyMode.Automatic, setting.Mode);
            Assert.Null(setting.Address);
        }

        [Theory]
        [InlineData("Manual;http://127.0.0.1/")]
        [InlineData("Sometimes;;")]
        [InlineData("Manual;not an address;")]
        [InlineData("Manual;ftp://127.0.0.1/;")]
        [InlineData("Manual;;")]
        [InlineData("NoProxy;http://127.0.0.1/;")]
        [InlineData("Automatic;;account")]
        public void TextThatIsNotASettingIsRefused(string text)
        {
            ProxySetting setting;
            Assert.False(ProxySetting.TryParse(text, out setting));
            Assert.Null(setting);
        }

        [Fact]
        public void AManualSettingNeedsAnAddress()
        {
            Assert.Throws<ArgumentException>(() => new ProxySetting(WebProxyMode.Manual, null, null));
        }
    }
}
