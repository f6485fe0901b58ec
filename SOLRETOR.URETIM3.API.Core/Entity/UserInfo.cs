namespace SOLRETOR.URETIM3.API.Core.Entity
{
    /// <summary>
    /// Sign-in request body.
    /// </summary>
    public class UserInfo
    {
        public string Username { get; set; }
        public string Password { get; set; }
    }
}
