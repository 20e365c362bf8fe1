/*
 * A message of the agent. Each new message gets its own Id; one made without a type is Info and
 * one made without parameters has none. Update takes over another message's content, keeping the Id.
 */
using System;
using CyreMex.Services.Interfaces;

namespace HsLocalAgent.Module.Model
{
    public class AgentMessage : IMessage
    {
        public AgentMessage(string text) : this(text, MessageType.Info)
        {
        }

        public AgentMessage(string text, MessageType type) : this(text, type, new object[0])
        {
        }

        public AgentMessage(string text, MessageType type, object[] pars)
        {
            Id = Guid.NewGuid();
            Text = text;
            MessageType = type;
            Pars = pars;
        }

        public Guid Id { get; }

        public string Text { get; set; }

        public MessageType MessageType { get; private set; }

        public object[] Pars { get; private set; }

        public void Update(IMessage message)
        {
            Text = message.Text;
            MessageType = message.MessageType;
            Pars = message.Pars;
        }
    }
}
