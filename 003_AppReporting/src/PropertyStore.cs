/*
 * Keeps a Hashtable of named properties that is persisted as one byte blob through a
 * ComStateStore. Loading reads the blob once, guarded by the loaded flag, decodes it as UTF-8 and
 * splits it on backquote separators into alternating names and values. Saving writes every entry
 * as a name piece and a value piece through PropertyWriter and hands the bytes back to the store.
 * Save, Commit and Persist all go through WriteData.
 */
using System;
using System.Collections;
using System.Text;

namespace App.Reporting
{
    internal class PropertyStore
    {
        internal ComStateStore store;
        /// <summary>
        /// After a load, every value is a string or null, whatever type it had when it was set.
        /// </summary>
        internal Hashtable properties = new Hashtable();
        /// <summary>
        /// ReadData sets this flag itself, so a direct ReadData call also stops a later Load from
        /// reading again.
        /// </summary>
        private bool loaded = false;

        public PropertyStore(ComStateStore store)
        {
            this.store = store;
        }
        private void EnsureLoaded()
        {
            if (this.loaded)
                return;
            this.ReadData();
            this.loaded = true;
        }

        public void Save()
        {
            bool result = WriteData();
        }
        /// <summary>
        /// A null result from ToBytes becomes an empty array, so the store is written even when no
        /// properties exist.
        /// </summary>
        internal virtual bool WriteData()
        {
            byte[] data = ToBytes();
            if (data == null)
                data = new byte[0];

            if (data != null)
                this.store.WriteData(data);
            return false;
        }
        internal virtual void ReadData()
        {
            this.loaded = true;
            // A null or empty blob leaves the current properties in place, because FromBytes,
            // which clears them, is skipped.
            byte[] data = this.store.ReadData();
            if (data != null && data.Length > 0)
                this.FromBytes(data);
        }
        internal void Commit()
        {
            this.WriteData();
        }
        internal void Load()
        {
            this.EnsureLoaded();
        }
        internal void Persist()
        {
            bool result = this.WriteData();
        }
        /// <summary>
        /// Writes a name piece and then a value piece for each entry, passing a null value as null.
        /// Hashtable enumeration order is unspecified, so entries may come out in a different order
        /// between saves.
        /// </summary>
        private byte[] ToBytes()
        {
            PropertyWriter sb = new PropertyWriter();
            foreach (string name in this.properties.Keys)
            {
                sb.Append(name.ToString());
                object value = this.properties[name];
                sb.Append(value != null ? value.ToString() : null);
            }
            return sb.ToBytes();
        }
        private void FromBytes(byte[] data)
        {
            this.properties.Clear();
            if (data != null)
            {
                string text = System.Text.Encoding.UTF8.GetString(data, 0, data.Length);
                ArrayList arrayList = PropertyStore.Split(text);
                // Elements are taken in pairs, i as the name and i + 1 as its value: the pieces
                // n1, v1, n2, null restore n1 = v1 and n2 = null.
                for (int i = 0; i < arrayList.Count; i += 2)
                    this.properties[arrayList[i]] = arrayList[i + 1];
            }
        }
        /// <summary>
        /// Walks from separator to separator, with num as the search position and num2 as the start
        /// of the current piece. For example, a`b`c yields a, b and c, and a``b yields a, null and
        /// b, because an empty piece becomes null.
        /// </summary>
        internal static ArrayList Split(string source)
        {
            ArrayList arrayList = new ArrayList();
            if (source == null || source.Length == 0)
                return arrayList;
            int num = 0;
            int num2 = num;
            while (num < source.Length)
            {
                int num3 = source.IndexOf('`', num);
                if (num3 == -1)
                {
                    // The piece after the last separator is unescaped but skips the null and
                    // resource-string mapping below. Text that ends in a separator adds no
                    // trailing piece, because the loop stops once num reaches the end.
                    string last = source.Substring(num2, source.Length - num2);
                    last = ByteHelper.Unescape(last);
                    arrayList.Add(last);
                    break;
                }

                // A '~' in front of the separator escapes it, so it stays part of the value.
                if (num3 > 0 && source[num3 - 1] == '~')
                {
                    // Only num moves while num2 stays put, so the escaped separator and the text
                    // after it join the same piece.
                    num = num3 + 1;
                    continue;
                }

                string text;
                if (num3 == num2)
                {
                    text = null;
                }
                else
                {
                    string text2 = source.Substring(num2, num3 - num2);
                    text = ByteHelper.Unescape(text2);
                    // A piece equal to the first resource string decodes to an empty string, and a
                    // piece equal to the second decodes to the literal first string.
                    if (text == StringResources.ReadString((int)148246))
                        text = string.Empty;
                    else if (text == StringResources.ReadString((int)148249))
                        text = StringResources.ReadString((int)148246);
                }
                arrayList.Add(text);
                num = num3 + 1;
                num2 = num;
            }
            return arrayList;
        }
    }
}
