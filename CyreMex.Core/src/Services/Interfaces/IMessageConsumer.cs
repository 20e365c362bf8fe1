/*
 * Takes published messages; Init hands it what it keeps them in.
 */
namespace CyreMex.Services.Interfaces
{
    public interface IMessageConsumer
    {
        void ConsumeMessage(IMessage message);
        void Init(params object[] pars);
    }
}
