using CALVADOR.Library.Utility;
using Xunit;

namespace CALVADOR.Library.Tests
{
    public class CryptoTests
    {
        [Fact]
        public void AesEncodesAndDecodesWithTheKey()
        {
            string cipher = AES.Encode("明文 text", "key");
            Assert.NotEqual("明文 text", cipher);
            Assert.Equal("明文 text", AES.Decode(cipher, "key"));
            // A key longer than 32 characters is cut to its first 32.
            string longKey = new string('k', 32);
            Assert.Equal("abc", AES.Decode(AES.Encode("abc", longKey), longKey + "tail"));
        }

        [Fact]
        public void AesGivesEmptyForBadInput()
        {
            Assert.Equal("", AES.Decode("not base64!", "key"));
            Assert.Equal("", AES.Decode(AES.Encode("secret text", "key"), "other"));
        }

        [Fact]
        public void DesEncodesAndDecodesWithTheKey()
        {
            string cipher = DES.Encode("明文 text", "12345678");
            Assert.NotEqual("明文 text", cipher);
            Assert.Equal("明文 text", DES.Decode(cipher, "12345678"));
            // Only the first 8 characters of the key count.
            Assert.Equal("abc", DES.Decode(DES.Encode("abc", "12345678"), "12345678xyz"));
        }

        [Fact]
        public void DesGivesEmptyForBadInput()
        {
            Assert.Equal("", DES.Decode("not base64!", "12345678"));
            Assert.Equal("", DES.Decode(DES.Encode("secret text", "12345678"), "87654321"));
        }

        [Fact]
        public void XorCryptChangesTheChosenRangeAndReverses()
        {
            byte[] all = { 1, 2, 3, 4 };
            UtilityTool.XORCrypt(all, 0xFF);
            Assert.Equal(new byte[] { 0xFE, 0xFD, 0xFC, 0xFB }, all);
            UtilityTool.XORCrypt(all, 0xFF);
            Assert.Equal(new byte[] { 1, 2, 3, 4 }, all);

            byte[] tail = { 1, 2, 3, 4 };
            UtilityTool.XORCrypt(tail, 0xFF, 2);
            Assert.Equal(new byte[] { 1, 2, 0xFC, 0xFB }, tail);

            byte[] middle = { 1, 2, 3, 4 };
            UtilityTool.XORCrypt(middle, 0xFF, 1, 2);
            Assert.Equal(new byte[] { 1, 0xFD, 0xFC, 4 }, middle);
        }

        [Fact]
        public void CompareBytesEqualNeedsSameNonEmptyContent()
        {
            Assert.True(UtilityTool.CompareBytesEqual(new byte[] { 1, 2 }, new byte[] { 1, 2 }));
            Assert.False(UtilityTool.CompareBytesEqual(new byte[] { 1, 2 }, new byte[] { 1, 3 }));
            Assert.False(UtilityTool.CompareBytesEqual(new byte[] { 1, 2 }, new byte[] { 1, 2, 3 }));
            Assert.False(UtilityTool.CompareBytesEqual(new byte[0], new byte[0]));
            Assert.False(UtilityTool.CompareBytesEqual(null, new byte[] { 1 }));
        }
    }
}
