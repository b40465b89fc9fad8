using UnityEngine;
using UnityEngine.SocialPlatforms;

public class GameCenter : MonoBehaviour
{
    public bool GameCenterState;
    public string userInfo;
    public static GameCenter instance;

    void Awake()
    {
        instance = this;
    }
    // Start is called before the first frame update
    void Start()
    {
        // Authentication is asynchronous: GameCenterState stays false and userInfo stays unset
        // until HandleAuthenticated runs.
        Social.localUser.Authenticate(HandleAuthenticated);
    }

    private void HandleAuthenticated(bool success)
    {
        GameCenterState = success;
        Debug.Log("*** HandleAuthenticated: success = " + success);

        if (success)
        {
            userInfo = "Username: " + Social.localUser.userName +
                "\nUser ID: " + Social.localUser.id +
                "\nIsUnderage: " + Social.localUser.underage;
            Debug.Log(userInfo);
        }
    }
    public void OpenRank()
    {
        // Calls made before authentication completes are dropped, not queued.
        if (Social.localUser.authenticated)
        {
            Social.ShowLeaderboardUI();
        }
    }
    public void SetScore(long score,string id)
    {
        if (Social.localUser.authenticated)
        {
            // id is the leaderboard id. The outcome is only logged, so a failed report is not
            // retried.
            Social.ReportScore(score, id, HandleScoreReported);
        }
    }

    // This method gets called when the score has been reported.
    public void HandleScoreReported(bool success)
    {
        Debug.Log("*** HandleScoreReported: success = " + success);
    }

    // This method gets called when the progress has been reported.
    private void HandleProgressReported(bool success)
    {
        Debug.Log("*** HandleProgressReported: success = " + success);
    }

    // This method is called when the friends have loaded.
    void HandleFriendsLoaded(bool success)
    {
        Debug.Log("*** HandleFriendsLoaded: success = " + success);

        foreach (IUserProfile friend in Social.localUser.friends)
        {
            Debug.Log("* friend = " + friend);
        }
    }


    // This method is called when the achievements have loaded.
    private void HandleAchievementsLoaded(IAchievement[] achievements)
    {
        Debug.Log("* HandleAchievementsLoaded");
        foreach (IAchievement achievement in achievements)
        {
            Debug.Log("* achievement = " + achievement);
        }
    }


    // This method is called when the achievement descriptions have loaded.
    private void HandleAchievementDescriptionsLoaded(IAchievementDescription[] achievementDescriptions)
    {
        Debug.Log("*** HandleAchievementDescriptionsLoaded");
        foreach (IAchievementDescription achievementDescription in achievementDescriptions)
        {
            Debug.Log("* achievementDescription = " + achievementDescription);
        }
    }
    // Update is called once per frame
    void Update()
    {

    }
}
