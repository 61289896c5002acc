// Stands in for the PlayFab client SDK and its statistics service: the players' statistics are kept
// in a file on this machine, one player a line, and the callbacks run at once. The host logs a
// player in by display name (the game's login is not in the scripts).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PlayFab.ClientModels;

namespace PlayFab {
    public class PlayFabError {
        public string ErrorMessage, ErrorDetails;
    }

    public static class PlayFabClientAPI {
        public static string dataPath = Path.Combine(Path.GetTempPath(), "arena-playfab.txt");
        public static string displayName;

        public static void LoginWithDisplayName(string name) {
            displayName = name;
            Dictionary<string, List<StatisticValue>> players = load();
            if (!players.ContainsKey(name)) {
                players[name] = new List<StatisticValue>();
                save(players);
            }
        }

        public static void UpdatePlayerStatistics(UpdatePlayerStatisticsRequest request, Action<UpdatePlayerStatisticsResult> resultCallback, Action<PlayFabError> errorCallback) {
            Dictionary<string, List<StatisticValue>> players = load();
            List<StatisticValue> mine = loggedIn(players, errorCallback);
            if (mine == null) return;
            // The Version field is ignored here, so every update overwrites the stored value.
            // PlayFab uses Version to reject updates made against an older version of a statistic.
            foreach (StatisticUpdate update in request.Statistics) {
                StatisticValue stat = mine.Find(s => s.StatisticName == update.StatisticName);
                if (stat == null) mine.Add(new StatisticValue { StatisticName = update.StatisticName, Value = update.Value });
                else stat.Value = update.Value;
            }
            save(players);
            resultCallback(new UpdatePlayerStatisticsResult());
        }

        public static void GetPlayerStatistics(GetPlayerStatisticsRequest request, Action<GetPlayerStatisticsResult> resultCallback, Action<PlayFabError> errorCallback) {
            List<StatisticValue> mine = loggedIn(load(), errorCallback);
            if (mine != null) resultCallback(new GetPlayerStatisticsResult { Statistics = mine });
        }

        /// <summary>Every player who has the statistic, highest first; at most MaxResultsCount of them around the logged-in player.</summary>
        public static void GetLeaderboardAroundPlayer(GetLeaderboardAroundPlayerRequest request, Action<GetLeaderboardAroundPlayerResult> resultCallback, Action<PlayFabError> errorCallback) {
            Dictionary<string, List<StatisticValue>> players = load();
            if (loggedIn(players, errorCallback) == null) return;
            var ranked = players.Select(p => (name: p.Key, stat: p.Value.Find(s => s.StatisticName == request.StatisticName)))
                .Where(p => p.stat != null).OrderByDescending(p => p.stat.Value).ToList();
            if (ranked.Count == 0) {
                errorCallback(new PlayFabError { ErrorMessage = "No player has the statistic " + request.StatisticName });
                return;
            }
            int count = request.MaxResultsCount ?? ranked.Count;
            int first = Math.Max(0, Math.Min(ranked.FindIndex(p => p.name == displayName) - count / 2, ranked.Count - count));
            resultCallback(new GetLeaderboardAroundPlayerResult {
                Leaderboard = ranked.Skip(first).Take(count)
                    .Select((p, i) => new PlayerLeaderboardEntry { Position = first + i, DisplayName = p.name, StatValue = p.stat.Value }).ToList()
            });
        }

        static List<StatisticValue> loggedIn(Dictionary<string, List<StatisticValue>> players, Action<PlayFabError> errorCallback) {
            if (displayName != null && players.TryGetValue(displayName, out List<StatisticValue> mine)) return mine;
            errorCallback(new PlayFabError { ErrorMessage = "Not logged in", ErrorDetails = "Log a player in first" });
            return null;
        }

        // A line is the display name, then "name=value" for each statistic, separated by tabs.
        static Dictionary<string, List<StatisticValue>> load() {
            var players = new Dictionary<string, List<StatisticValue>>();
            foreach (string line in File.Exists(dataPath) ? File.ReadAllLines(dataPath) : new string[0]) {
                string[] fields = line.Split('\t');
                players[fields[0]] = fields.Skip(1).Select(f => f.Split('='))
                    .Select(f => new StatisticValue { StatisticName = f[0], Value = int.Parse(f[1]) }).ToList();
            }
            return players;
        }

        static void save(Dictionary<string, List<StatisticValue>> players) =>
            File.WriteAllLines(dataPath, players.Select(p => string.Join("\t", p.Value.Select(s => s.StatisticName + "=" + s.Value).Prepend(p.Key))));
    }
}

namespace PlayFab.ClientModels {
    public class StatisticUpdate {
        public string StatisticName;
        public uint? Version;
        public int Value;
    }

    public class StatisticValue {
        public string StatisticName;
        public int Value;
    }

    public class PlayerLeaderboardEntry {
        public string DisplayName;
        public int Position, StatValue;
    }

    public class UpdatePlayerStatisticsRequest {
        public List<StatisticUpdate> Statistics;
    }

    public class UpdatePlayerStatisticsResult { }

    public class GetLeaderboardAroundPlayerRequest {
        public string StatisticName;
        public int? MaxResultsCount;
    }

    public class GetLeaderboardAroundPlayerResult {
        public List<PlayerLeaderboardEntry> Leaderboard;
    }

    public class GetPlayerStatisticsRequest { }

    public class GetPlayerStatisticsResult {
        public List<StatisticValue> Statistics;
    }
}
