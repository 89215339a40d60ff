using solnetro.snomtastic.systray.UserService;

namespace solnetro.snomtastic.systray
{
    /// <summary>
    /// The user web service at the address the registry gives (RegSettings.userServiceUrl).
    /// </summary>
    public class ClientUserService : user
    {
        public ClientUserService()
        {
            this.Url = new RegSettings().userServiceUrl();
        }
    }
}
