using System.Text;

namespace App.Reporting
{
    /// <summary>
    /// Writes the text PropertyStore.Split reads: each item ends in '`', a '`' inside an item is
    /// escaped with '~', null is an empty item, and the two reserved strings keep an empty item
    /// apart from a null one.
    /// </summary>
    internal class PropertyWriter
    {
        private readonly StringBuilder text = new StringBuilder();

        public void Append(string item)
        {
            if (item != null)
            {
                if (item.Length == 0)
                    item = StringResources.ReadString(148246);
                else if (item == StringResources.ReadString(148246))
                    item = StringResources.ReadString(148249);
                text.Append(item.Replace("`", "~`"));
            }
            text.Append('`');
        }

        public byte[] ToBytes()
        {
            return Encoding.UTF8.GetBytes(text.ToString());
        }
    }
}
