/*
 * Reports progress, the number of levels crossed, to a leaderboard and opens the leaderboard
 * screen, signing the local user in first when needed. loginSuccessful is set after the first
 * successful sign-in, so later calls report straight away.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class GooglePlayServicesManager : MonoBehaviour
{
	public static GooglePlayServicesManager _instance;
	private bool loginSuccessful = false;
	public string leaderboard = "YOUR_LEADERBOARD_ID";
	// Use this for initialization
	void Start()
	{
		_instance = this;
	}
	public void PostScoreOnLeaderBoard(int levelCompleted)
	{
		if (loginSuccessful)
		{
			UnityEngine.Social.ReportScore(levelCompleted, leaderboard, (bool success) =>
			{
				if (success)
				{
					Debug.Log("Successfully uploaded");
				}
			});
		}
		else
		{
			UnityEngine.Social.localUser.Authenticate((bool success) =>
			{
				// handle success or failure
				if (success)
				{
					loginSuccessful = true;
					// The score is reported from inside the sign-in callback, only after sign-in
					// succeeds.
					UnityEngine.Social.ReportScore(levelCompleted, leaderboard, (bool successful) =>
					{
					});
				}
				else
				{
					Debug.Log("unsuccessful");
				}
			});
		}
	}
	public void ShowLeaderBoard()
	{
		// Sets Play Games as the Social backend each time, before any sign-in or leaderboard call
		// here.
		GooglePlayGames.PlayGamesPlatform.Activate();
		if (loginSuccessful)
		{
			// Posts the current progress before opening the board, so it shows the latest count.
			PostScoreOnLeaderBoard(LevelLockManager.instance.getNumberOfLevelsCrossed());
			UnityEngine.Social.ShowLeaderboardUI();
		}
		else
		{
			UnityEngine.Social.localUser.Authenticate((bool success) =>
			{
				// handle success or failure
				if (success)
				{
					loginSuccessful = true;
					PostScoreOnLeaderBoard(LevelLockManager.instance.getNumberOfLevelsCrossed());
					UnityEngine.Social.ShowLeaderboardUI();
				}
				else
				{
					Debug.Log("unsuccessful");
				}
			});
		}

	}
	void Update()
	{
	}
}
