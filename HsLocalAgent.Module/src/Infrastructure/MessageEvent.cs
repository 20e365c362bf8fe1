/*
 * The event that MessageService publishes agent messages on and the main view model listens to.
 */
using CyreMex.Services.Interfaces;
using Prism.Events;

namespace HsLocalAgent.Module.Infrastructure
{
    public class MessageEvent : PubSubEvent<IMessage>
    {
    }
}
