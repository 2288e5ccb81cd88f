namespace App.Reporting{
  class KeyPair:FlagValue{
    internal readonly BigNumber firstPart,secondPart;
    internal KeyPair(bool isPrivate,BigNumber firstPart,BigNumber secondPart):base(isPrivate){
      this.firstPart=firstPart;
      this.secondPart=secondPart;}
    internal BigNumber FirstPart{
      get{return firstPart;}}
    internal BigNumber SecondPart{
      get{return secondPart;}}
    /// <summary>
    /// Writes data's length as a 2-byte short in BitConverter's byte order, then the data itself,
    /// and returns the offset just past it. Lengths above 32767 do not fit the prefix.
    /// </summary>
    internal static int WriteLengthPrefixed(byte[] data,byte[] buffer,int offset){
      byte[] prefix=new byte[2];prefix=System.BitConverter.GetBytes((short)data.Length);
      prefix.CopyTo(buffer,offset);
      offset+=2;
      data.CopyTo(buffer,offset);
      offset+=data.Length;
      return offset;}
    /// <summary>
    /// Mirrors WriteLengthPrefixed: it reads the 2-byte length, copies that many bytes, and
    /// advances offset past both.
    /// </summary>
    internal static byte[] ReadLengthPrefixed(byte[] data,ref int offset){
      int length=System.BitConverter.ToInt16(data,offset);
      offset=offset+2;
      byte[] result=new byte[length];
      System.Array.Copy(data,offset,result,0,length);
      offset=offset+length;
      return result;}
    internal static KeyPair Deserialize(byte[] bytes){
      // Reading starts after the first three bytes. The two fields that follow become unsigned
      // BigNumbers for FirstPart and SecondPart.
      int offset=3;
      byte[] first=ReadLengthPrefixed(bytes,ref offset);
      byte[] second=ReadLengthPrefixed(bytes,ref offset);
      return new KeyPair(false,new BigNumber(1,first),new BigNumber(1,second));}}
}
