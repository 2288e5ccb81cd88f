namespace App.Reporting
{
    /// <summary>
    /// The private half of a key pair made by the key generator (CurveParameterGenerator): the
    /// modulus n, the public and private exponents e and d, the primes p and q, and the CRT values
    /// dP, dQ and qInv. Its flag is true, as FlagPair asks of the second value.
    /// </summary>
    class TokenPayload : FlagValue
    {
        internal readonly BigNumber modulus, publicExponent, privateExponent, p, q, dP, dQ, qInv;

        internal TokenPayload(BigNumber modulus, BigNumber publicExponent, BigNumber privateExponent, BigNumber p, BigNumber q, BigNumber dP, BigNumber dQ, BigNumber qInv) : base(true)
        {
            this.modulus = modulus;
            this.publicExponent = publicExponent;
            this.privateExponent = privateExponent;
            this.p = p;
            this.q = q;
            this.dP = dP;
            this.dQ = dQ;
            this.qInv = qInv;
        }
    }
}
