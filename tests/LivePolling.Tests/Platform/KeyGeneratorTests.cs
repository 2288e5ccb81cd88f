using System.Security.Cryptography;
using App.Reporting;
using Xunit;

namespace LivePolling.Tests.Platform
{
    /// <summary>
    /// The RSA key-pair generator (CurveParameterGenerator) and the public key read from bytes
    /// (KeyPair). Nothing in the program calls them; no licence key is made from them.
    /// </summary>
    public class KeyGeneratorTests
    {
        [Fact]
        public void KeyPairOfAnOddLengthHoldsTwoPrimesWhoseExponentsInvertEachOther()
        {
            CurveParameterGenerator generator = new CurveParameterGenerator();
            generator.UseRandomSource(new RandomSource(new RNGCryptoServiceProvider(), 513));

            FlagPair pair = generator.GenerateCurveParameters();

            KeyPair publicKey = (KeyPair)pair.First;
            TokenPayload privateKey = (TokenPayload)pair.Second;
            Assert.Equal(513, publicKey.FirstPart.BitLength);
            Assert.Equal(BigNumber.ValueOf(65537), publicKey.SecondPart);
            Assert.Equal(publicKey.FirstPart, privateKey.p.Multiply(privateKey.q));
            Assert.True(privateKey.p.CompareTo(privateKey.q) > 0);
            BigNumber phi = privateKey.p.Subtract(BigNumber.One).Multiply(privateKey.q.Subtract(BigNumber.One));
            Assert.Equal(BigNumber.One, privateKey.publicExponent.Multiply(privateKey.privateExponent).Mod(phi));
            Assert.Equal(BigNumber.One, privateKey.qInv.Multiply(privateKey.q).Mod(privateKey.p));
        }

        [Fact]
        public void PublicKeyIsReadFromItsTwoLengthPrefixedPartsAfterThreeBytes()
        {
            byte[] bytes = new byte[3 + 2 + 2 + 2 + 1];
            int offset = KeyPair.WriteLengthPrefixed(new byte[] { 0x01, 0x00 }, bytes, 3);
            KeyPair.WriteLengthPrefixed(new byte[] { 0x03 }, bytes, offset);

            KeyPair key = KeyPair.Deserialize(bytes);

            Assert.Equal(BigNumber.ValueOf(256), key.FirstPart);
            Assert.Equal(BigNumber.ValueOf(3), key.SecondPart);
        }
    }
}
