// Stand-in for Google Play Games' PlayGamesClientConfiguration with its Builder, and the multiplayer types it names (no invitation or match ever arrives).
namespace GooglePlayGames.BasicApi
{
    using GooglePlayGames.BasicApi.Multiplayer;

    public delegate void InvitationReceivedDelegate(Invitation invitation, bool shouldAutoAccept);

    public struct PlayGamesClientConfiguration
    {
        public class Builder
        {
            public Builder EnableSavedGames() { return this; }

            public Builder WithInvitationDelegate(InvitationReceivedDelegate invitationDelegate) { return this; }

            public Builder WithMatchDelegate(MatchDelegate matchDelegate) { return this; }

            public Builder RequireGooglePlus() { return this; }

            public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
        }
    }
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
    public delegate void MatchDelegate(TurnBasedMatch match, bool shouldAutoLaunch);

    public class Invitation { }

    public class TurnBasedMatch { }
}
