using UnityEngine;

/// <summary>
/// The local player's choices and whereabouts, kept across scenes on "persistantGameObject".
/// </summary>
public class PlayerInfo : MonoBehaviour {

    public string pseudo;
    public string skinChoose;
    public bool gameStart;
    public bool inMenu;
    public bool playerInGame;

    void Start() {
        // In the menu the statistics are sent, then the leaderboard and statistics fetched to fill it.
        if (inMenu) {
            GetComponent<Stats>().SetUserStatsData();
        }
    }

    public void menuAction() {
        GameObject.Find("Menu").transform.Find("menuPlay").gameObject.SetActive(true);
    }

    /// <summary>
    /// Back in the menu while still marked in a game: that game is left.
    /// </summary>
    public void deconnexionPlayerConcede() {
        PhotonNetwork.LeaveRoom();
        playerInGame = false;
    }
}
