/*
 * Signature for RegisterServerLoginHandler: takes a login request, a handler and a password, and
 * returns the reply command.
 */
namespace LORRIVEX.Framework.CommunicationInterfaces
{
    public delegate IInterfaceCommand LoginServerHandlerDelegate(IInterfaceCommand request, ICommunicationHandler communicationHandler, string password);
}
