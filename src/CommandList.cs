/// <summary>
/// Holds numeric manager IDs and, for each manager, string command codes. Codes restart at "0"
/// inside every nested class, so the same code means different commands under different managers:
/// "1" is Login under LoginManagerCommand but Join under StageManagerCommand. A command is
/// therefore identified only together with its manager ID. The GET and POST comments group the
/// codes. SeasonManagerCommand and LeagueManagerCommand both define JoinBattle, SubmitResult and
/// ClaimReward, but with different codes. Every field is static and neither const nor readonly, so
/// any code can reassign it at runtime.
/// </summary>
public class CommandList
{
    public static int LoginManager = 0;
    public static int UserManager = 1;
    public static int CharacterManager = 2;
    public static int StageManager = 3;
    public static int TeamManager = 4;
    public static int FriendManager = 5;
    public static int SeasonManager = 6;
    public static int LeagueManager = 7;

    public class LoginManagerCommand
    {
        public static string CreateAccount = "0";
        public static string Login = "1";
    }

    public class UserManagerCommand
    {
        // GET
        public static string RestoreEnergy = "0";

        // POST
        public static string AddStorageSize = "1";
        public static string AddFriendSize = "2";
    }

    public class CharacterManagerCommand
    {
        // POST
        public static string Sell = "0";
        public static string Feed = "1";
        public static string Upgrade = "2";
        public static string NormalGacha = "3";
        public static string RareGacha = "4";
    }

    public class StageManagerCommand
    {
        // GET
        public static string GetList = "0";

        // POST
        public static string Join = "1";
        public static string Win = "2";
    }

    public class TeamManagerCommand
    {
        // POST
        public static string UpdateTeam = "0";
        public static string SwitchTeam = "1";
    }

    public class FriendManagerCommand
    {
        // GET
        public static string GetRandomMember = "0";
        
        // POST
        public static string AddFriendRequest = "1";
        public static string RemoveFriendRequest = "2";
        public static string AddFriend = "3";
        public static string RemoveFriend = "4";
        public static string GetFriendRequests = "5";
        public static string GetFriends = "6";
        public static string SearchFriend = "7";        
    }

    public class SeasonManagerCommand
    {
        // GET
        public static string Enroll = "0";        
        public static string GetCurrentSeason = "1";
        public static string GetLastSeason = "2";
        
        // POST
        public static string JoinBattle = "3";
        public static string SubmitResult = "4";
        public static string ClaimReward = "5";
    }

    public class LeagueManagerCommand
    {
        // GET
        public static string GetCurrentLeague = "0";

        // POST
        public static string JoinBattle = "1";
        public static string SubmitResult = "2";
        public static string ClaimReward = "3";
    }
}
