// Stand-in for the game server's request models (Baklava.Web.Models.Input), as the game and the server stand-in send and read them.
namespace Baklava.Web.Models.Input
{
    public class BaseInput
    {
        public string UserToken { get; set; }
        public float Version { get; set; }
    }

    public class RegisterInput
    {
        public string UserName { get; set; }
        public string Password { get; set; }
        public float Version { get; set; }
        public string ClientCode { get; set; }
    }

    public class LoginInput
    {
        public string UserName { get; set; }
        public string Password { get; set; }
        public float Version { get; set; }
        public string ClientCode { get; set; }
    }

    public class UpdateUserInput : BaseInput
    {
        public string UserName { get; set; }
        public string Password { get; set; }
        public string ReferralCode { get; set; }
        public string DeviceId { get; set; }
    }

    /// <summary>
    /// The progress SendData carries; Login hands the same fields back.
    /// </summary>
    public class SendDataInput : BaseInput
    {
        public string LastStages { get; set; }
        public int LastCoin { get; set; }
        public int Cookie { get; set; }
        public int StoryEpisodeNumber { get; set; }
    }
}
