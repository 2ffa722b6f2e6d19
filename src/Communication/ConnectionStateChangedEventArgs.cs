/*
 * Holds a ConnectionStateEnum value; the parameterless constructor leaves it at its default.
 */
namespace LORRIVEX.Framework.Communication
{
    public class ConnectionStateChangedEventArgs
    {
        public ConnectionStateEnum ConnectionState { get; set; }

        #region Constructors
        public ConnectionStateChangedEventArgs()
        {
        }
        #endregion
    }
}
