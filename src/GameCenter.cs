using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

public delegate void GameCenterDataRefreshed();

/// <summary>
/// Caches the Game Center rank, best score and player count in PlayerPrefs, so the last known
/// values survive when the native side returns nothing.
/// </summary>
public class GameCenter : MonoBehaviour
{
	public event GameCenterDataRefreshed refreshHandler;

	public static GameCenter instance;
    public string playerName;
	public int bestScore;
	public int rank;
	public int totalPlayers;

    public string defaultLeaderboardId;

    public bool autoRefresh;

    private bool waitingRefresh;

#if UNITY_IPHONE
	[DllImport ("__Internal")]
	public static extern void SetGameCenterCallbackHandler (string target);

	[DllImport ("__Internal")]
	public static extern int GetRank ();

	[DllImport ("__Internal")]
	public static extern int GetBestScore();

	[DllImport ("__Internal")]
	public static extern int GetTotalPlayers();

	[DllImport ("__Internal")]
	public static extern void RefreshGameCenter ();
#else
	// No native Game Center here: 0 means no native data, so SyncData answers from its cache.
	public static void SetGameCenterCallbackHandler (string target) {}
	public static int GetRank () { return 0; }
	public static int GetBestScore() { return 0; }
	public static int GetTotalPlayers() { return 0; }
	public static void RefreshGameCenter () {}
#endif

	void Awake ()
	{
		instance = this;
		// Native refresh callbacks are sent by GameObject name to OnGameCenterRrefreshed.
		SetGameCenterCallbackHandler (name);

		UnityEngine.Social.localUser.Authenticate (success => {
			if (success)
			{
				Debug.Log ("Authentication successful");
				PlayerPrefs.SetString("gc_player_name", UnityEngine.Social.localUser.userName);
				PlayerPrefs.Save();
                
                playerName = GetPlayerName();
                if (autoRefresh)
                    Refresh(0);

                if (refreshHandler != null)
                {
                    refreshHandler.Invoke();
                }
			}
			else
				Debug.Log ("Authentication failed");
		});

		// Runs at once, before authentication finishes, so cached values fill the fields at start.
		SyncData ();
	}

    /// <summary>
    /// A time of 0 refreshes now. Any other time waits first, and further calls are ignored while
    /// that wait is pending.
    /// </summary>
    public void Refresh(float time = 0)
    {
        if (waitingRefresh)
            return;

        if (time == 0)
        {
            RefreshGameCenter();
        }
        else
        {
            StartCoroutine(DoRefresh(time));
        }
    }

    IEnumerator DoRefresh(float time)
    {
        waitingRefresh = true;
        yield return new WaitForSeconds(time);

        RefreshGameCenter();
        waitingRefresh = false;
    }

	public void SyncData()
	{
		rank = GetRank ();
		totalPlayers = GetTotalPlayers ();
		bestScore = GetBestScore ();
        playerName = GetPlayerName();

        // A player count of 0 means no native data, so the cached values are used, and fresh data
        // overwrites the cache.
        if (totalPlayers == 0) {
			totalPlayers = PlayerPrefs.GetInt("gc_total_players");
			bestScore = PlayerPrefs.GetInt("gc_best_score");
			rank = PlayerPrefs.GetInt("gc_rank");
		} else {
			PlayerPrefs.SetInt("gc_total_players", totalPlayers);
			PlayerPrefs.SetInt("gc_best_score", bestScore);
			PlayerPrefs.SetInt("gc_rank", rank);
			PlayerPrefs.Save();
		}
	}

	void OnGameCenterRrefreshed()
	{
		SyncData ();
        if (refreshHandler != null)
            refreshHandler.Invoke();
	}

    public static string GetPlayerName()
    {
        return PlayerPrefs.GetString("gc_player_name");
    }

    public void ReportScore(string leaderboardId, long score)
    {
        if (leaderboardId!=null 
            && leaderboardId != string.Empty 
            && UnityEngine.Social.Active != null
            && UnityEngine.Social.localUser.authenticated)
        {
            Debug.Log("Reporting score " + score + " on leaderboard " + leaderboardId);
            
            UnityEngine.Social.ReportScore(score, leaderboardId, success => {
                
                Debug.Log(success ? "Reported score successfully" : "Failed to report score");
                
                // The 2-second wait gives the reported score time to appear before the refresh.
                if (autoRefresh)
                    Refresh(2);

            });
        }
    }

    public void ReportScore(long score)
    {
        ReportScore(defaultLeaderboardId, score);
    }

    /// <summary>
    /// Rank 1 of 100 gives 1.0, and rank 100 of 100 gives 0.01. With totalPlayers at 0 the float
    /// division gives infinity or NaN.
    /// </summary>
    public float GetRankPercent()
    {
        return 1 - (rank - 1f) / totalPlayers;
    }
}
