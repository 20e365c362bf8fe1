/*
 * A message whose text counts down; MessageService publishes it again at each step.
 */
using CyreMex.Services.Interfaces;

namespace HsLocalAgent.Module.Model
{
    public class CountDownMessage : AgentMessage
    {
        public CountDownMessage(string text, MessageType type, object[] pars) : base(text, type, pars)
        {
        }
    }
}
