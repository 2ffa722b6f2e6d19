/*
 * Holds the ICommunication object for a client-connected event; ConnectedClient is assigned after
 * construction.
 */
namespace LORRIVEX.Framework.Communication
{
    public class ClientConnectedEventArgs
    {
        public ICommunication ConnectedClient { get; set; }

        #region Initializers
        public ClientConnectedEventArgs()
        {
        }
        #endregion
    }
}
