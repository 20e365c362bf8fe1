/*
 * Publishes messages to whoever listens: plain text, text with a type and parameters, an existing
 * message, an update of one, or a countdown message that is published again at each step.
 */
using System.Threading.Tasks;

namespace CyreMex.Services.Interfaces
{
    public interface IMessageService
    {
        void PublishMessage(string message);
        IMessage PublishMessage(string text, MessageType type, object[] pars);
        IMessage PublishMessage(string text, MessageType type);
        void PublishMessage(IMessage message);
        IMessage UpdateMessage(IMessage message);
        Task<IMessage> PublishMessageAsync(string text, MessageType type, object[] pars);
    }
}
