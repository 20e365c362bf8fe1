/*
 * Keeps a bound collection in step with published messages: a new Id is appended and a known Id is
 * replaced in place.
 */
using CyreMex.Services.Interfaces;
using System.Collections.ObjectModel;
using System.Linq;

namespace HsLocalAgent.Module.Services
{
    public class ObservableCollectionMessageConsumer : IMessageConsumer
    {
        public ObservableCollection<IMessage> Collection { get; set; }

        public void ConsumeMessage(IMessage message)
        {
            var mess = Collection.FirstOrDefault(m => m.Id == message.Id);

            if (mess != null)
            {
                UpdateMessage(mess, message);
            }
            else
            {
                Collection.Add(message);
            }
        }

        public void Init(params object[] pars)
        {
            if (pars.Length > 0)
            {
                // A first argument of another type leaves Collection null; no arguments leave it
                // unchanged.
                Collection = pars[0] as ObservableCollection<IMessage>;
            }
        }

        private void UpdateMessage(IMessage oldMessage, IMessage newMessage)
        {
            // Removing and then inserting at the old index keeps the message's position.
            var index = Collection.IndexOf(oldMessage);
            Collection.Remove(oldMessage);
            Collection.Insert(index, newMessage);
        }
    }
}
