/*
 * Holds a user name and password pair in mutable properties, set by the constructor and changeable
 * afterwards.
 */
namespace DraveMex.GlobalSettings
{
    public class WebCredentials : IWebCredentials
    {
        public WebCredentials(string userName, string password)
        {
            UserName = userName;
            Password = password;
        }
        public string UserName { get ; set ; }
        public string Password { get ; set ; }
    }
}
