/*
 * A published message: an Id that stays the same across updates, its text, type and parameters.
 */
using System;

namespace CyreMex.Services.Interfaces
{
    public interface IMessage
    {
        Guid Id { get; }
        string Text { get; set; }
        MessageType MessageType { get; }
        object[] Pars { get; }
        void Update(IMessage message);
    }
}
