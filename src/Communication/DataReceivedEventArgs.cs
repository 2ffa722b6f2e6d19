/*
 * EventArgs carrying received bytes; ReceivedBytes stays null until the sender assigns it.
 */
using System;

namespace LORRIVEX.Framework.Communication
{
    public class DataReceivedEventArgs : EventArgs
    {
        public byte[] ReceivedBytes { get; set; }

        #region Initializers
        public DataReceivedEventArgs()
        {
        }
        #endregion
    }
}
