// Stand-in for Game Center, whose leaderboard SDKBinding.ShowLeaderBoard opens: it is not
// available here, so nothing is shown.
using UnityEngine;

public class GameCenterManager
{
    public bool ShowLeaderBoard(GameCenterSDKType type)
    {
        Debug.Log("[GameCenter stand-in] " + type + " leaderboard not available");
        return false;
    }
}
