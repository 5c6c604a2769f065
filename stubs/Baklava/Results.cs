// Stand-in for the game server's reply models (Baklava.Web.Models.Result); every reply carries HasError and Message.
using System;
using System.Collections.Generic;
using Baklava.Web.Models.Redis;
using BaseClassLibrary.Models.Common;

namespace Baklava.Web.Models.Result
{
    public class BaseResult
    {
        public bool HasError { get; set; }
        public string Message { get; set; }
    }

    public class RegisterResult : BaseResult
    {
        public string UserToken { get; set; }
        public string ReferralCode { get; set; }
    }

    public class LoginResult : BaseResult
    {
        public string UserToken { get; set; }
        public string ReferralCode { get; set; }
        public int LastCoin { get; set; }
        public int Cookie { get; set; }
        public DateTime RegistrationDate { get; set; }
        public string LastStages { get; set; }
        public int StoryEpisodeNumber { get; set; }
    }

    public class UpdateUserResult : BaseResult
    {
        public bool IsReferralCodeValid { get; set; }
    }

    public class InitialDataResult : BaseResult
    {
        public List<RedisReferralCoins> ReferralCoins { get; set; }
        /// <summary>True on the account's first initial data: the game then offers the referral code entry.</summary>
        public bool IsNewUser { get; set; }
    }

    public class LeaderboardResult
    {
        public int UserRank { get; set; }
        public List<LeaderboardUser> TopUsersLeaderboard { get; set; }
        public List<LeaderboardUser> RelativeLeaderboard { get; set; }
    }

    /// <summary>
    /// SendData's reply: the leaderboard built from everyone's progress.
    /// </summary>
    public class SendDataResult : BaseResult
    {
        public LeaderboardResult Leaderboard { get; set; }
    }
}

namespace Baklava.Web.Models.Redis
{
    public class RedisReferralCoins
    {
        public int Coins { get; set; }
    }
}

namespace Baklava.Web.Helpers
{
    public static class BaklavaEnums
    {
        public enum MessageType
        {
            DuplicateDeviceId,
            DuplicateUserName,
            InvalidReferralCode,
            UserNotFound
        }
    }
}

namespace BaseClassLibrary.Models.Common
{
    public class LeaderboardUser
    {
        public int Rank { get; set; }
        public string DisplayName { get; set; }
        public int Score { get; set; }
        public bool IsUser { get; set; }
    }
}
