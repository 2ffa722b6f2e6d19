/*
 * A serializable FrameworkException subtype with no extra fields; it only forwards an error code
 * and message, or serialized data, to its base class.
 */
using System;
using System.Runtime.Serialization;
using LORRIVEX.Framework.Exceptions;

namespace LORRIVEX.Framework.CommunicationInterfaces.Exceptions
{
	/// <summary>
	/// The attribute works with the protected SerializationInfo constructor below so the exception
	/// can be rebuilt after serialization.
	/// </summary>
	[Serializable]
	public class CommunicationInterfaceNotConnectedException : FrameworkException
	{
		#region Public Constructors

		public CommunicationInterfaceNotConnectedException( int errorCode, string message )
			: base( errorCode, message )
		{
		}

		#endregion Public Constructors

		/// <summary>
		/// Restores a serialized exception.
		/// </summary>
		protected CommunicationInterfaceNotConnectedException( SerializationInfo info, StreamingContext context )
			: base( info, context )
		{
		}
	}
}
