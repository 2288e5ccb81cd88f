/*
 * Event data carrying a DeviceId exposed as State. The constructor rejects a null id.
 */
using System;

namespace App.Reporting
{
    public class DeviceChangedEventArgs : EventArgs
    {
        private DeviceId _state;

        public DeviceChangedEventArgs(DeviceId state)
        {
            if (state == null) throw new ArgumentNullException("state");

            _state = state;
        }

        public DeviceId State
        {
            get { return _state; }
        }
    }
}
