/*
 * Pins down the byte, enum, version and JSON helpers with worked values: byte order, what an empty
 * array gives, enum names mapped to fixed numbers, version parsing, typed JSON reads with
 * defaults, and the bare Exception for missing keys or bad text. No test touches files or shared
 * state.
 */
using System;
using MailChatHelper;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Tools.Tests
{
    public class HelperTests
    {
        [Fact]
        public void BytesAreReadBigEndianAndIntsWrittenLittleEndian()
        {
            // Read big-endian, 0x01,0x02 is 1*256+2 = 258. IntToArByte writes 258 low byte first
            // as 02 01 00 00. LongToArByte(1) puts the 1 last, so the two writers use opposite
            // orders.
            Assert.Equal(258L, ByteHandle.ArByteToLong(new byte[] { 0x01, 0x02 }));
            Assert.Equal(258L, ByteHandle.BytesToLong(new byte[] { 0x01, 0x02 }));
            Assert.Equal(new byte[] { 0x02, 0x01, 0x00, 0x00 }, ByteHandle.IntToArByte(258));
            Assert.Equal(new byte[] { 0, 0, 0, 0, 0, 0, 0, 0x01 }, ByteHandle.LongToArByte(1));
            Assert.Equal(new byte[] { 0x02, 0x03 }, new byte[] { 0x01, 0x02, 0x03 }.SubArByte(1, 2));
        }

        [Fact]
        public void EmptyByteArrayGivesZeroOrThrows()
        {
            // The two readers part on empty input: BytesToLong gives 0, while ArByteToLong throws.
            Assert.Equal(0L, ByteHandle.BytesToLong(new byte[0]));
            Assert.ThrowsAny<Exception>(() => ByteHandle.ArByteToLong(new byte[0]));
        }

        [Fact]
        public void EnumNamesGiveTheirWireNumbers()
        {
            MCLANUdpMessageType eMessage;
            // The asserted numbers pin the members' values, so renumbering CanDownloadFile or
            // DownloadFile fails here.
            Assert.True(EnumHandle.TryParse("CanDownloadFile", out eMessage));
            Assert.Equal(11002, (int)eMessage);

            MCLANTcpConnectType eConnect;
            Assert.True(EnumHandle.TryParse("DownloadFile", out eConnect));
            Assert.Equal(2101, (int)eConnect);
        }

        [Fact]
        public void UnknownOrNullEnumNameGivesFalse()
        {
            BriPhoneHookHangState eState;
            // A failed parse still sets the out value to the enum's None member. Null gives false
            // rather than throwing.
            Assert.False(EnumHandle.TryParse("hook", out eState));
            Assert.Equal(BriPhoneHookHangState.None, eState);
            Assert.False(EnumHandle.TryParse(null, out eState));
        }

        [Fact]
        public void VersionsParseAndAreFoundInArrays()
        {
            Assert.Equal(new Version(1, 2, 3), VersionHandle.Parse("1.2.3"));
            // Text that is not a version gives null, not an exception.
            Assert.Null(VersionHandle.Parse("one"));

            JArray jaVersions = JArray.Parse("[\"1.0\", \"2.1.3\"]");
            Assert.True(jaVersions.ExistVersion(new Version(2, 1, 3)));
            // The array holds version strings, and the match is on the whole version: 2.1 does not
            // match 2.1.3.
            Assert.False(jaVersions.ExistVersion(new Version(2, 1)));
        }

        [Fact]
        public void JsonReadersGiveTypedValuesAndDefaults()
        {
            string strJson = "{\"name\":\"mail\",\"count\":12,\"rate\":1.5,\"on\":true,\"sub\":{\"a\":1},\"list\":[1,2]}";
            Assert.Equal("mail", JsonHandle.GetString(strJson, "name"));
            Assert.Equal(12, JsonHandle.GetInt(strJson, "count"));
            Assert.Equal(12L, JsonHandle.GetLong(strJson, "count"));
            Assert.Equal(1.5, JsonHandle.GetDouble(strJson, "rate"));
            Assert.True(JsonHandle.GetBool(strJson, "on"));
            Assert.Equal(1, JsonHandle.GetJObject(strJson, "sub").GetInt("a"));
            Assert.Equal(2, JsonHandle.GetJArray(strJson, "list").Count);
            // GetString turns the number 12 into "12". GetInt on the string "mail" falls back to
            // the given default 7.
            Assert.Equal("12", JsonHandle.GetString(strJson, "count"));
            Assert.Equal(7, JsonHandle.GetInt(strJson, "name", 7));
            Assert.Equal("none", JsonHandle.GetString(strJson, "missing", "none"));
        }

        [Fact]
        public void JsonTextWithoutBracesIsWrapped()
        {
            // Text without outer braces is wrapped in them, and surrounding spaces are allowed.
            Assert.Equal(1, JsonHandle.GetInt("\"a\":1", "a"));
            Assert.Equal(1, " \"a\":1 ".ToJObject().GetInt("a"));
        }

        [Fact]
        public void JsonNullCountsAsMissing()
        {
            string strValue;
            // A JSON null counts as missing: TryGetString gives false and an empty string, and
            // GetInt gives the default.
            Assert.False(JsonHandle.TryGetString("{\"a\":null}", "a", out strValue));
            Assert.Equal(string.Empty, strValue);
            Assert.Equal(5, JsonHandle.GetInt("{\"a\":null}", "a", 5));
        }

        [Fact]
        public void GetOnMissingKeyOrBadTextThrowsBareException()
        {
            // Without a default, a missing key, a value of the wrong kind (an array read as an
            // object) or broken text throws exactly System.Exception, since Assert.Throws checks
            // the exact type.
            Assert.Throws<Exception>(() => JsonHandle.GetString("{}", "a"));
            Assert.Throws<Exception>(() => JObject.Parse("{}").GetInt("a"));
            Assert.Throws<Exception>(() => JsonHandle.GetJObject("{\"a\":[1]}", "a"));
            Assert.Throws<Exception>(() => "[1,".ToJObject());
        }
    }
}
