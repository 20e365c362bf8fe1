/*
 * Connection state of a client, published in a message's parameters.
 */
namespace CyreMex.Services.Interfaces
{
    public enum ClientState
    {
        Connecting,
        Connected,
        Disconnecting,
        Disconnected,
        Broken
    }
}
