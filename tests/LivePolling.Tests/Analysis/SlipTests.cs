using System;
using Analysis;
using Xunit;

namespace LivePolling.Tests.XmlDocuments
{
    /// <summary>
    /// The slips of 002 that were mended, each where it gave a wrong result.
    /// </summary>
    public class SlipTests
    {
        [Fact]
        public void HexColorParsesDeviceIdsAfterTheirHash()
        {
            Assert.Equal(10, HexColor.ParseHex("#00A").Value);
            Assert.Equal("#000002", HexColor.ParseHex(new HexColor(2).Hex).Hex);
            Assert.True(HexColor.IsValidFormat("#FFFFFF"));
            Assert.False(HexColor.IsValidFormat("#0,A"));
            Assert.Equal(DisplayMode.Compact, Assert.Throws<DetailedException>(() => HexColor.ParseHex("00A")).Detail);
            Assert.Equal(DisplayMode.Expanded, Assert.Throws<DetailedException>(() => HexColor.ParseHex("#000001")).Detail);
        }

        [Fact]
        public void DeviceIdFormatErrorsGiveTheirMessages()
        {
            var handler = new RespondentHeaderHandler();

            Assert.Null(handler.Format("#00A;#00B"));
            Assert.Equal(global::Analysis.ResourceStrings.Error_Malformatted_Device_ID, handler.Format("#00A;00B"));
            Assert.Equal(global::Analysis.ResourceStrings.Error_Reserved_Device_ID, handler.Format("#001"));
            Assert.Equal(global::Analysis.ResourceStrings.Error_Duplicate_Device_ID, handler.Format("#00A;#00000A"));
        }

        [Fact]
        public void NextIdAndANewRespondentNeverShareAnId()
        {
            var document = new RespondentListDocument(new TimeZoneContext(string.Empty, string.Empty, TimeZoneInfo.Utc));
            bool created;

            int first = document.TryGetRespondent("#00A", out created).ID;
            int handedOut = document.GetTotal();
            int next = document.TryGetRespondent("#00B", out created).ID;

            Assert.Equal(new[] { 1, 2, 3 }, new[] { first, handedOut, next });
        }
    }
}
