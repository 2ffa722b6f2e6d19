/*
 * Declares a communication handler: sending a command through a given serializer, plus its
 * encryption password, login key, logged-in state and Guid identity.
 */
#region Using Directives

using System;

#endregion

namespace LORRIVEX.Framework.CommunicationInterfaces
{
    /// <summary>
    /// Description of ICommunicationListenerHandler.
    /// </summary>
    public interface ICommunicationHandler
    {
        void Send(IInterfaceCommand command, IInterfaceSerializer serializer);

        string EncryptionPassword {get;set;}
        
        string LoginKey{get;set;}

        bool IsLoggedIn{get;set;}

        Guid Id{get;set;}
    }
}
