/*
 * Opens the platform leaderboard screen through Unity's Social API when clicked.
 */
using UnityEngine;

public class GameCenterLeaerBoardButton : MonoBehaviour
{
    void OnClick()
    {
        UnityEngine.Social.ShowLeaderboardUI();
    }
}
