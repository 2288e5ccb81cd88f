/*
 * Event data carrying one IEditableItem as Data. The constructor rejects null.
 */
using System;

namespace App.Reporting
{
    public class DataEventArgs : EventArgs
    {
        private IEditableItem _data;

        public DataEventArgs(IEditableItem data)
        {
            if (data == null) throw new ArgumentNullException("data");

            _data = data;
        }

        public IEditableItem Data
        {
            get { return _data; }
        }
    }
}
