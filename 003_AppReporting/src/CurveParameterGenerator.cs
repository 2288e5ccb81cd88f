/*
 * Generates RSA-style key pairs: GenerateCurveParameters draws two primes p and q of about half
 * the requested modulus length each, so that their product n has exactly that length. It then
 * derives the private exponent and CRT values from them. UseRandomSource must be called first,
 * because it sets the shared parameters field that supplies the exponent, bit length, random
 * provider and primality certainty. RandomSource holds the provider and the target length, and
 * SeededRandomSource adds the exponent and certainty.
 */
namespace App.Reporting{
  class CurveParameterGenerator{
    const int Certainty=12;
    SeededRandomSource parameters;
    static readonly BigNumber PublicExponent=BigNumber.ValueOf(65537);
    internal void UseRandomSource(RandomSource source){
      // A plain RandomSource is wrapped with exponent 65537 and certainty 12, which become Modulus
      // and BitLength below.
      if(source is SeededRandomSource)parameters=(SeededRandomSource)source;else parameters=new SeededRandomSource(PublicExponent,source.Provider,source.Length,Certainty);}
    internal FlagPair GenerateCurveParameters(){
      BigNumber p,q,n,d,exponent,pSub1,qSub1,tmp;
      // The length is split so that p gets the extra bit when it is odd: for 1025, p is 513 bits
      // and q is 512.
      int pBitLength=(parameters.Length+1)/2;
      int qBitLength=parameters.Length-pBitLength;
      exponent=parameters.Modulus;
      for(;;){p=new BigNumber(pBitLength,1,parameters.Provider);
      // A remainder of 1 means the exponent divides p-1, which would leave no inverse for it, so
      // the candidate is redrawn.
      if(p.Mod(exponent).Equals(BigNumber.One))continue;
      if(!p.IsProbablePrime(parameters.BitLength))continue;
      if(exponent.Gcd(p.Subtract(BigNumber.One)).Equals(BigNumber.One))
      break;}
      for(;;){q=new BigNumber(qBitLength,1,parameters.Provider);
      if(q.Equals(p))continue;
      if(q.Mod(exponent).Equals(BigNumber.One))continue;
      if(!q.IsProbablePrime(parameters.BitLength))continue;
      if(exponent.Gcd(q.Subtract(BigNumber.One)).Equals(BigNumber.One)){
      n=p.Multiply(q);
      // If the product comes up one bit short, the larger prime is kept as p and the loop draws a
      // new q.
      if(n.BitLength==parameters.Length)break;
      p=p.Max(q);}}
      // p must be the larger prime so that qInv below is q's inverse modulo p.
      if(p.CompareTo(q)<0){tmp=p;p=q;q=tmp;}
      pSub1=p.Subtract(BigNumber.One);
      qSub1=q.Subtract(BigNumber.One);
      tmp=pSub1.Multiply(qSub1);
      // The private exponent d is the inverse of e modulo (p-1)(q-1).
      d=exponent.ModInverse(tmp);
      BigNumber dP=d.Remainder(pSub1);
      BigNumber dQ=d.Remainder(qSub1);
      BigNumber qInv=q.ModInverse(p);
      return new FlagPair(new KeyPair(false,n,exponent),new TokenPayload(n,exponent,d,p,q,dP,dQ,qInv));}}
  class RandomSource{
    System.Security.Cryptography.RNGCryptoServiceProvider provider;
    int length;
    internal RandomSource(System.Security.Cryptography.RNGCryptoServiceProvider provider,int length){
      if(provider==null)throw new System.ArgumentNullException(StringResources.ReadString(148711));
      if(length<1)throw new System.ArgumentException(StringResources.ReadString(148724),StringResources.ReadString(148791));
      this.provider=provider;
      this.length=length;}
    internal System.Security.Cryptography.RNGCryptoServiceProvider Provider{
      get{return provider;}}
    internal int Length{
      get{return length;}}}
  class SeededRandomSource:RandomSource{
    readonly BigNumber modulus;
    readonly int bitLength;
    internal SeededRandomSource(BigNumber modulus,System.Security.Cryptography.RNGCryptoServiceProvider provider,int length,int bitLength):base(provider,length){
      this.modulus=modulus;
      this.bitLength=bitLength;}
    internal BigNumber Modulus{
      get{return modulus;}}
    internal int BitLength{
      get{return bitLength;}}}
}
