/*
 * Signature for RegisterNotificationHandler; the ref flag lets a handler report that it dealt with
 * the notification.
 */
using System;
namespace LORRIVEX.Framework.CommunicationInterfaces
{
    public delegate void NotificationHandlerDelegate(IInterfaceCommand notification, Guid clientId, ref bool handled);
}
