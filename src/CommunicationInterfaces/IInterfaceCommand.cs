/*
 * Defines the members each command sent over a communication interface exposes: identity, request
 * and response pairing, notification and login flags, timeout and compression settings, and a
 * post-deserialization hook.
 */
using System;
namespace LORRIVEX.Framework.CommunicationInterfaces
{
    public interface IInterfaceCommand
    {
        Guid Id { get; set; }
        bool IsLoginCommand { get; }
        bool IsNotification { get; set; }
        bool IsResponse { get; set; }
        Guid RequestId { get; set; }
        string Caption { get; }
        CustomTimeoutStrategy CustomTimeoutStrategy { get; set; }
        int CustomTimeout { get; set; }
        bool CompressContent { get; set; }
        string SourceAddress { get; set; }
        bool IsAuditCommand { get; set; }
        void PerformPostDeserializationOperations();
    }
}
