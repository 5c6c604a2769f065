// Stand-in for the game server's data: users, tokens, referral codes, the progress sent to it and the leaderboard built from it.
using System;
using System.Collections.Generic;
using System.Linq;
using Baklava.Web.Helpers;
using Baklava.Web.Models.Input;
using Baklava.Web.Models.Redis;
using Baklava.Web.Models.Result;
using BaseClassLibrary.Models.Common;

public class Store
{
    public class User
    {
        public string UserName, Password, UserToken, ReferralCode;
        public DateTime RegistrationDate;
        public int LastCoin, Cookie, StoryEpisodeNumber;
        public bool InitialDataFetched;
        public string LastStages = string.Empty;
        public List<RedisReferralCoins> ReferralCoins = new List<RedisReferralCoins>();
    }

    /// <summary>Coins a referral code's owner earns for each new player who enters it.</summary>
    public const int ReferralPrize = 100;
    const int TopCount = 10;

    public readonly List<User> Users = new List<User>();
    /// <summary>Devices that have already used a referral code.</summary>
    public readonly HashSet<string> ReferredDevices = new HashSet<string>();
    readonly Random random = new Random();

    static BaseResult Error(object message)
    {
        return new BaseResult { HasError = true, Message = message.ToString() };
    }

    User ByToken(string token)
    {
        return Users.FirstOrDefault(u => u.UserToken == token);
    }

    string NewReferralCode()
    {
        const string chars = "ABCDEFGHJKLMNPQRSTUVWXYZ23456789";
        string code;
        do
        {
            code = new string(Enumerable.Range(0, 6).Select(i => chars[random.Next(chars.Length)]).ToArray());
        } while (Users.Any(u => u.ReferralCode == code));
        return code;
    }

    public object Register(RegisterInput input)
    {
        if (string.IsNullOrEmpty(input.UserName) || string.IsNullOrEmpty(input.Password))
            return Error("InvalidUserNameOrPassword");
        if (Users.Any(u => u.UserName == input.UserName))
            return Error(BaklavaEnums.MessageType.DuplicateUserName);
        var user = new User
        {
            UserName = input.UserName,
            Password = input.Password,
            UserToken = Guid.NewGuid().ToString("N"),
            ReferralCode = NewReferralCode(),
            RegistrationDate = DateTime.Now
        };
        Users.Add(user);
        return new RegisterResult { UserToken = user.UserToken, ReferralCode = user.ReferralCode };
    }

    public object Login(LoginInput input)
    {
        var user = Users.FirstOrDefault(u => u.UserName == input.UserName && u.Password == input.Password);
        if (user == null)
            return Error(BaklavaEnums.MessageType.UserNotFound);
        return new LoginResult
        {
            UserToken = user.UserToken,
            ReferralCode = user.ReferralCode,
            LastCoin = user.LastCoin,
            Cookie = user.Cookie,
            RegistrationDate = user.RegistrationDate,
            LastStages = user.LastStages,
            StoryEpisodeNumber = user.StoryEpisodeNumber
        };
    }

    /// <summary>
    /// Renames the token's account and sets its password. A referral code must belong to another
    /// user; the first use on a device earns the owner ReferralPrize, a later one only says
    /// DuplicateDeviceId. On any error nothing changes.
    /// </summary>
    public object UpdateUser(UpdateUserInput input)
    {
        var user = ByToken(input.UserToken);
        if (user == null)
            return Error(BaklavaEnums.MessageType.UserNotFound);
        if (string.IsNullOrEmpty(input.UserName) || string.IsNullOrEmpty(input.Password))
            return Error("InvalidUserNameOrPassword");
        if (Users.Any(u => u != user && u.UserName == input.UserName))
            return Error(BaklavaEnums.MessageType.DuplicateUserName);

        var result = new UpdateUserResult();
        if (!string.IsNullOrEmpty(input.ReferralCode))
        {
            var owner = Users.FirstOrDefault(u => u != user && u.ReferralCode == input.ReferralCode);
            if (owner == null)
                return Error(BaklavaEnums.MessageType.InvalidReferralCode);
            if (ReferredDevices.Add(input.DeviceId ?? string.Empty))
            {
                owner.ReferralCoins.Add(new RedisReferralCoins { Coins = ReferralPrize });
                result.IsReferralCodeValid = true;
            }
            else
            {
                result.Message = BaklavaEnums.MessageType.DuplicateDeviceId.ToString();
            }
        }
        user.UserName = input.UserName;
        user.Password = input.Password;
        return result;
    }

    /// <summary>Hands over the referral coins owed to the user, then clears them; IsNewUser only the first time.</summary>
    public object GetInitialData(BaseInput input)
    {
        var user = ByToken(input.UserToken);
        if (user == null)
            return Error(BaklavaEnums.MessageType.UserNotFound);
        var result = new InitialDataResult { ReferralCoins = user.ReferralCoins, IsNewUser = !user.InitialDataFetched };
        user.ReferralCoins = new List<RedisReferralCoins>();
        user.InitialDataFetched = true;
        return result;
    }

    /// <summary>Stores the progress sent and answers the leaderboard, scored by cookie count.</summary>
    public object SendData(SendDataInput input)
    {
        var user = ByToken(input.UserToken);
        if (user == null)
            return Error(BaklavaEnums.MessageType.UserNotFound);
        user.LastStages = input.LastStages ?? string.Empty;
        user.LastCoin = input.LastCoin;
        user.Cookie = input.Cookie;
        user.StoryEpisodeNumber = input.StoryEpisodeNumber;

        // OrderByDescending is stable: equal scores keep sign-up order.
        var rows = Users.OrderByDescending(u => u.Cookie).Select((u, i) => new LeaderboardUser
        {
            Rank = i + 1,
            DisplayName = u.UserName,
            Score = u.Cookie,
            IsUser = u == user
        }).ToList();
        var rank = rows.First(r => r.IsUser).Rank;
        // Relative rows: two above and two below the user, leaving out rows already in the top list.
        var start = Math.Max(TopCount, rank - 3);
        return new SendDataResult
        {
            Leaderboard = new LeaderboardResult
            {
                UserRank = rank,
                TopUsersLeaderboard = rows.Take(TopCount).ToList(),
                RelativeLeaderboard = rows.Skip(start).Take(rank + 2 - start).ToList()
            }
        };
    }
}
