/*
 * Keeps the player's statistics across scenes and syncs them with PlayFab through a chain of
 * calls. SetUserStatsData uploads thirteen statistics; on success it fetches the five leaderboard
 * entries around the player, which then fetches every statistic. That last step fills the fields,
 * puts five of the statistics into the menu labels and values, and, while in the menu, draws them
 * with fillStats. fillStats relies on the arrays and leaderboard set earlier in this chain.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using PlayFab;
using PlayFab.ClientModels;

public class Stats : MonoBehaviour {

    public string PlayFabId;

    public int rank, rankSave;
    public int point, pointSave;
    /// <summary>
    /// Set by calculLeaderScore before upload; it is the statistic the leaderboard is ranked by.
    /// </summary>
    public int leaderboardScore;
    public int nbrGamePlay;
    public int nbrGameWin;
    public int nbrKill;
    public int nbrDeath;
    public int nbrDamageSet;
    public int nbrDamageGet;
    public int nbrBombUse;
    public int nbrFlamethrowerUse;
    public int nbrBottleThrow;
    public int nbrTimeInGame;

    /// <summary>
    /// Both arrays are sized to the server's statistic count; their first slots hold the menu's
    /// five labelled statistics.
    /// </summary>
    public int[] statsBundleValue;
    public string[] statsBundleKey;


    /// <summary>
    /// Rebuilt by getUserAroundLeaderboard and holds at most five entries.
    /// </summary>
    public LeaderboardUser[] leaderboard;

    /// <summary>
    /// Position is the server's zero-based rank, so the menu shows it plus one.
    /// </summary>
    public class LeaderboardUser {
        public int statValue;
        public string displayName;
        public int position;
        public LeaderboardUser(int _statValue, string _displayName, int _position) {
            statValue = _statValue;
            displayName = _displayName;
            position = _position;
        }
    }

    /// <summary>
    /// statsBundleIndex is the next slot for the five statistics shown in the menu. Each fetch
    /// starts it again at 0.
    /// </summary>
    int statsBundleIndex = 0;
    void Awake() {
        statsBundleIndex = 0;
        // Keeps this object, and its statistics, alive when scenes change.
        DontDestroyOnLoad(gameObject);
    }

    void Start() {
        statsBundleIndex = 0;
    }


    /// <summary>
    /// Does nothing without a Menu object. It fills statsBundle children in child order from slot
    /// 0, so the arrays need at least as many entries as there are such children.
    /// </summary>
    public void fillStats() { // dans le menu
        if (GameObject.Find("Menu") == null) {
            return;
        }
        Transform stats = GameObject.Find("Menu").transform.Find("menuPlay").Find("stats");
        Transform leaderboardStats = stats.Find("leaderboard").Find("panelScore").Find("leaderboardPlayer");
        int i = 0;
        foreach (Transform child in stats) {
            if (child.gameObject.name == "statsBundle") {
                child.Find("value").GetComponent<Text>().text = statsBundleValue[i] + "";
                child.Find("key").GetComponent<Text>().text = statsBundleKey[i];
                i++;
            }
        }

        i = 0;
        // Fills one row per leaderboard entry, then hides the rest; the panel must have five rows.
        foreach (LeaderboardUser lbu in leaderboard) {
            leaderboardStats.GetChild(i).gameObject.SetActive(true);
            leaderboardStats.GetChild(i).Find("position").GetComponent<Text>().text = "" + (lbu.position + 1);
            leaderboardStats.GetChild(i).Find("playerName").GetComponent<Text>().text = lbu.displayName;
            leaderboardStats.GetChild(i).Find("score").GetComponent<Text>().text = "" + lbu.statValue;
            i++;
        }
        while (i < 5) {
            leaderboardStats.GetChild(i).gameObject.SetActive(false);
            i++;
        }

        GameObject.Find("Menu").transform.Find("menuPlay").Find("topBar").Find("panelLeft").Find("pseudo").GetComponent<Text>().text = GetComponent<PlayerInfo>().pseudo;
        GameObject.Find("Menu").transform.Find("menuPlay").Find("topBar").Find("rank").Find("value").GetComponent<Text>().text = "" + rank;
        GameObject.Find("Menu").transform.Find("menuPlay").Find("topBar").Find("panelLeft").Find("rank").Find("value").GetComponent<Text>().text = "" + rank;
        // Progress to the next rank is point out of 200; 150 points shows "75% to next rank" and a
        // fill of 0.75.
        GameObject.Find("Menu").transform.Find("menuPlay").Find("topBar").Find("panelLeft").Find("loadingBack").Find("value").GetComponent<Text>().text = (int)((point / 200f) * 100) + "% to next rank";
        GameObject.Find("Menu").transform.Find("menuPlay").Find("topBar").Find("panelLeft").Find("loadingBack").Find("loadingFront").GetComponent<Image>().fillAmount = point / 200f;


    }

    /// <summary>
    /// Score is rank times 1000, plus point, plus kills per death as a percent. With rank 2, 50
    /// points, 10 kills and 4 deaths that is 2000 + 50 + 250 = 2300.
    /// </summary>
    public int calculLeaderScore() {
        int percentKill = 0;
        // A zero on either side leaves the ratio term at 0, which also keeps nbrDeath out of the
        // divisor.
        if (nbrKill == 0 || nbrDeath == 0) {
            percentKill = 0;
        }
        else {
            // 5 kills and 3 deaths gives 166.
            percentKill = (nbrKill * 100) / nbrDeath;
        }
        return rank * 1000 + point + percentKill;
    }

    /// <summary>
    /// While PlayerInfo.gameStart is set, rank and point first reset to 1 and 0. Then it uploads
    /// thirteen statistics with no version, and success starts the leaderboard refresh.
    /// </summary>
    public void SetUserStatsData(uint version = 1) {
        if (GetComponent<PlayerInfo>().gameStart) {
            rank = 1;
            point = 0;
        }
        leaderboardScore = calculLeaderScore();
        List<StatisticUpdate> statistics = new List<StatisticUpdate>();
        statistics.Add(new StatisticUpdate { StatisticName = "nbrGamePlay", Version = null, Value = nbrGamePlay });
        statistics.Add(new StatisticUpdate { StatisticName = "nbrGameWin", Version = null, Value = nbrGameWin });
        statistics.Add(new StatisticUpdate { StatisticName = "nbrKill", Version = null, Value = nbrKill });
        statistics.Add(new StatisticUpdate { StatisticName = "nbrDeath", Version = null, Value = nbrDeath });
        statistics.Add(new StatisticUpdate { StatisticName = "nbrDamageSet", Version = null, Value = nbrDamageSet });
        statistics.Add(new StatisticUpdate { StatisticName = "nbrDamageGet", Version = null, Value = nbrDamageGet });
        statistics.Add(new StatisticUpdate { StatisticName = "nbrBombUse", Version = null, Value = nbrBombUse });
        statistics.Add(new StatisticUpdate { StatisticName = "nbrFlamethrowerUse", Version = null, Value = nbrFlamethrowerUse });
        statistics.Add(new StatisticUpdate { StatisticName = "nbrBottleThrow", Version = null, Value = nbrBottleThrow });
        statistics.Add(new StatisticUpdate { StatisticName = "nbrTimeInGame", Version = null, Value = nbrTimeInGame });
        statistics.Add(new StatisticUpdate { StatisticName = "rank", Version = null, Value = rank });
        statistics.Add(new StatisticUpdate { StatisticName = "point", Version = null, Value = point });
        statistics.Add(new StatisticUpdate { StatisticName = "leaderboardScore", Version = null, Value = leaderboardScore });
        UpdatePlayerStatisticsRequest request = new UpdatePlayerStatisticsRequest { Statistics = statistics };
        PlayFabClientAPI.UpdatePlayerStatistics(request,
            result => { Debug.Log("Successfully updated user data"); getUserAroundLeaderboard(); },
            (error) => {
                Debug.Log("Got error setting user statistique");
                Debug.Log(error.ErrorDetails);
            });
    }


    /// <summary>
    /// Asks for up to five leaderboardScore entries centred on this player, then continues to
    /// getUserStatsData.
    /// </summary>
    public void getUserAroundLeaderboard() { // get stats after setStats
        GetLeaderboardAroundPlayerRequest request = new GetLeaderboardAroundPlayerRequest {
            StatisticName = "leaderboardScore", MaxResultsCount = 5
        };
        PlayFabClientAPI.GetLeaderboardAroundPlayer(request, result => {

            // Sized to the returned count, which can be below five.
            leaderboard = new LeaderboardUser[result.Leaderboard.Count];
            for (int i = 0; i < result.Leaderboard.Count; i++) {
                leaderboard[i] = new LeaderboardUser(result.Leaderboard[i].StatValue, result.Leaderboard[i].DisplayName, result.Leaderboard[i].Position);
            }
            getUserStatsData();
        }, (error) => {
            Debug.Log("Got error retrieving user leaderboard:");
            Debug.Log(error.ErrorMessage);
        });
    }

    /// <summary>
    /// Fetches every statistic of this player, refreshes the fields and the menu arrays, then
    /// updates the menu if PlayerInfo says it is shown.
    /// </summary>
    public void getUserStatsData() {
        GetPlayerStatisticsRequest request = new GetPlayerStatisticsRequest();
        PlayFabClientAPI.GetPlayerStatistics(request, result => {
            statsBundleValue = new int[result.Statistics.Count];
            statsBundleKey = new string[result.Statistics.Count];
            int i = 0;
            statsBundleIndex = 0;

            // i counts every statistic, while statsBundleIndex counts only the five menu ones. For
            // example, if rank arrives and then nbrKill, rank first fills value slot 0; nbrKill
            // then labels slot 0 "kill" and writes its own value over slot 0.
            foreach (var stat in result.Statistics) {
                // Stats are only applied while statsBundleIndex is still within the count.
                if (statsBundleIndex < result.Statistics.Count) {
                    setVarFromDataBase(stat.StatisticName, stat.Value, i);
                }
                if (stat.StatisticName == "nbrGamePlay" || stat.StatisticName == "nbrGameWin" || stat.StatisticName == "nbrKill" || stat.StatisticName == "nbrDeath" || stat.StatisticName == "nbrDamageSet") {
                    if (statsBundleIndex < result.Statistics.Count) {
                        // setVarFromDataBase has already moved statsBundleIndex past this statistic's label.
                        statsBundleValue[statsBundleIndex - 1] = stat.Value;
                        i++;
                        continue;
                    }
                }
                // Statistics outside the five menu ones are stored at their arrival position i.
                statsBundleValue[i] = stat.Value;
                i++;
            }
            // In the menu, redraw the statistics and then run PlayerInfo.menuAction.
            if (GetComponent<PlayerInfo>().inMenu) {
                fillStats();
                GetComponent<PlayerInfo>().menuAction();
            }
            // Runs when PlayerInfo still marks the player as in game while the menu is shown.
            if (GetComponent<PlayerInfo>().playerInGame && GetComponent<PlayerInfo>().inMenu) {
                GetComponent<PlayerInfo>().deconnexionPlayerConcede();
            }
        }, (error) => {
            Debug.Log("Got error retrieving user stats:");
            Debug.Log(error.ErrorMessage);
        });
    }

    /// <summary>
    /// Copies a server value into its field and labels one of the five menu stats at slot statsBundleIndex. A
    /// rank of 0 is read as 1 and points are capped at 200.
    /// </summary>
    void setVarFromDataBase(string key, int val, int i) {
        // Unknown keys change nothing. nbrDamageGet writes a label at the current slot without
        // advancing it, so the next of the five menu statistics replaces that label.
        switch (key) {
            case "nbrGamePlay":
                nbrGamePlay = val;
                statsBundleKey[statsBundleIndex] = "game Play";
                break;
            case "nbrGameWin":
                nbrGameWin = val;
                statsBundleKey[statsBundleIndex] = "game Win";
                break;
            case "nbrKill":
                nbrKill = val;
                statsBundleKey[statsBundleIndex] = "kill";
                break;
            case "nbrDeath":
                nbrDeath = val;
                statsBundleKey[statsBundleIndex] = "death";
                break;
            case "nbrDamageSet":
                nbrDamageSet = val;
                statsBundleKey[statsBundleIndex] = "damage Set";
                break;
            case "nbrDamageGet":
                nbrDamageGet = val;
                statsBundleKey[statsBundleIndex] = "damage Get";
                break;
            case "nbrBombUse":
                nbrBombUse = val;
                break;
            case "nbrFlamethrowerUse":
                nbrFlamethrowerUse = val;
                break;
            case "nbrBottleThrow":
                nbrBottleThrow = val;
                break;
            case "nbrTimeInGame":
                nbrTimeInGame = val;
                break;
            case "rank":
                rank = val == 0 ? 1 : val;
                break;
            case "point":
                point = val > 200 ? 200 : val;
                break;
            case "leaderboardScore":
                leaderboardScore = val;
                break;
        }
        // Only these five keys advance the slot, matching the five-way check in getUserStatsData.
        if (key == "nbrGamePlay" || key == "nbrGameWin" || key == "nbrKill" || key == "nbrDeath" || key == "nbrDamageSet") {
            statsBundleIndex++;
        }
    }
}
