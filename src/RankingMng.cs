/*
 * Static wrapper around Google Play Games for sign-in and one leaderboard. Auth activates the
 * platform as the Social backend and clears connect, which becomes true only when authentication
 * succeeds. ReportScore submits a score and only logs whether the report worked.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;

public class RankingMng : MonoBehaviour {
	public static bool connect =  false;

	public static void Auth()
	{
		connect =  false;
		Debug.Log("Start GameCenter Auth");
		PlayGamesPlatform.Activate();
		// Authentication reports back through this callback; until it reports success, connect
		// stays false, and it stays false on failure as well.
		Social.localUser.Authenticate((bool success) =>
        {
			Debug.Log("login: " + success);
            if(success)
        	{
            	Debug.Log("Authenticated, checking achievements");
            	connect = true;
        	}
        	else
        	{
            	Debug.Log("Failed to authenticate");
        	}
        });
	}

	private static void ProcessAuthentication(bool success)
	{
        if(success)
        {
            Debug.Log("Authenticated, checking achievements");
            connect = true;
        }
        else
        {
            Debug.Log("Failed to authenticate");
        }
	}

	public static void ShowLeaderboardUI()
	{
		PlayGamesPlatform.Instance.ShowLeaderboardUI("YOUR_LEADERBOARD_ID");
	}

	public static void ReportScore(long score)
	{

		string leaderboardId = "YOUR_LEADERBOARD_ID";
		Debug.Log("スコア " + score + " を次の Leaderboard に報告します。" + leaderboardId);
		Social.ReportScore(score, leaderboardId, (bool success) =>
		{
			Debug.Log(success ? "スコア報告は成功しました" : "スコア報告は失敗しました");
		});
	}

}
