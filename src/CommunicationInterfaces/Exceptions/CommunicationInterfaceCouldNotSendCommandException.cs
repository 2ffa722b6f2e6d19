/*
 * A serializable FrameworkException subtype with no state of its own; its constructors pass an
 * error code and message, or serialized data, straight to the base class.
 */
using System;
using System.Runtime.Serialization;
using LORRIVEX.Framework.Exceptions;

namespace LORRIVEX.Framework.CommunicationInterfaces.Exceptions
{
	[Serializable]
	public class CommunicationInterfaceCouldNotSendCommandException : FrameworkException
	{
		#region Public Constructors

		/// <summary>
		/// Both arguments go to the base unchanged, and nothing is checked here.
		/// </summary>
		public CommunicationInterfaceCouldNotSendCommandException( int errorCode, string message )
			: base( errorCode, message )
		{
		}

		#endregion Public Constructors

		/// <summary>
		/// Restores a serialized exception.
		/// </summary>
		protected CommunicationInterfaceCouldNotSendCommandException( SerializationInfo info, StreamingContext context )
			: base( info, context )
		{
		}
	}
}
