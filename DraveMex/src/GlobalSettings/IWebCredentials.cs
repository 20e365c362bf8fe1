/*
 * Contract for a mutable user name and password pair, created per AppType in
 * GlobalSettingsManager.
 */
namespace DraveMex.GlobalSettings
{
    public interface IWebCredentials
    {
        string UserName { get; set; }

        string Password { get; set; }

    }
}
