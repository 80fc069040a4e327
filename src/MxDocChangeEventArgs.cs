using System;

namespace ObdeNo.MxAppToolbox
{
    /// <summary>
    /// Class supports event notification when a document state changes.
    /// </summary>
    public class MxDocChangeEventArgs : EventArgs
    {
        /// <summary>
        /// Both fields are readonly, so handlers see the values exactly as the event was raised.
        /// </summary>
        private readonly string changedItemLabel;
        private readonly object changedValue;

        /// Constructor.
        public MxDocChangeEventArgs(string changedDataItemLabel, object newValue)
        {
            changedItemLabel = changedDataItemLabel;
            changedValue = newValue;
        }

        /// Returns the item that changed.
        public string ChangedItemLabel
        {
            get { return changedItemLabel; }
        }

        /// Returns the item's new value.
        public object ChangedValue
        {
            get { return changedValue; }
        }
    }
}
