using System;

namespace App.Reporting
{
    /// <summary>
    /// A new unique key; its text is a new GUID.
    /// </summary>
    public class UniqueKeyFactory
    {
        private readonly Guid key = Guid.NewGuid();

        public override string ToString()
        {
            return key.ToString();
        }
    }
}
