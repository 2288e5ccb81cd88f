using Org.BouncyCastle.Crypto.Prng;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Security;

namespace App.Reporting
{
    /// <summary>
    /// The arbitrary-precision integer of the key generator (CurveParameterGenerator) and KeyPair:
    /// each member hands on to BouncyCastle's BigInteger (NuGet BouncyCastle.Cryptography), whose
    /// shape it has. Random primes draw from the RNGCryptoServiceProvider the generator holds.
    /// </summary>
    internal class BigNumber
    {
        internal static readonly BigNumber One = new BigNumber(BigInteger.One);

        private readonly BigInteger value;

        private BigNumber(BigInteger value)
        {
            this.value = value;
        }

        /// <summary>
        /// A random number of bitLength bits that is prime with the given certainty.
        /// </summary>
        internal BigNumber(int bitLength, int certainty, System.Security.Cryptography.RNGCryptoServiceProvider provider)
            : this(new BigInteger(bitLength, certainty, new SecureRandom(new CryptoApiRandomGenerator(provider))))
        {
        }

        /// <summary>
        /// The number of the given sign whose magnitude is the big-endian bytes.
        /// </summary>
        internal BigNumber(int sign, byte[] magnitude)
            : this(new BigInteger(sign, magnitude))
        {
        }

        internal static BigNumber ValueOf(long number)
        {
            return new BigNumber(BigInteger.ValueOf(number));
        }

        internal int BitLength
        {
            get { return value.BitLength; }
        }

        internal BigNumber Mod(BigNumber modulus)
        {
            return new BigNumber(value.Mod(modulus.value));
        }

        internal BigNumber Remainder(BigNumber divisor)
        {
            return new BigNumber(value.Remainder(divisor.value));
        }

        internal BigNumber Gcd(BigNumber other)
        {
            return new BigNumber(value.Gcd(other.value));
        }

        internal BigNumber ModInverse(BigNumber modulus)
        {
            return new BigNumber(value.ModInverse(modulus.value));
        }

        internal BigNumber Subtract(BigNumber other)
        {
            return new BigNumber(value.Subtract(other.value));
        }

        internal BigNumber Multiply(BigNumber other)
        {
            return new BigNumber(value.Multiply(other.value));
        }

        internal BigNumber Max(BigNumber other)
        {
            return CompareTo(other) >= 0 ? this : other;
        }

        internal int CompareTo(BigNumber other)
        {
            return value.CompareTo(other.value);
        }

        internal bool IsProbablePrime(int certainty)
        {
            return value.IsProbablePrime(certainty);
        }

        public override bool Equals(object other)
        {
            BigNumber number = other as BigNumber;
            return number != null && value.Equals(number.value);
        }

        public override int GetHashCode()
        {
            return value.GetHashCode();
        }
    }
}
