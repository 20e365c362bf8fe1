/*
 * Kind of a published message.
 */
namespace CyreMex.Services.Interfaces
{
    public enum MessageType
    {
        Info,
        Warning,
        Error
    }
}
