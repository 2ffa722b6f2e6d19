/*
 * Signature for RegisterRequestHandler: returns a response command and sets the ref flag when it
 * handled the request.
 */
using System;
namespace LORRIVEX.Framework.CommunicationInterfaces
{
    public delegate IInterfaceCommand RequestHandlerDelegate(IInterfaceCommand request, Guid clientId, ref bool handled);
}
