using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test builds the example's scene and runs the game's own scripts in it.</summary>
public class GameTests : IDisposable {

    public GameTests() {
        // A fixed seed makes every Random.Range the scripts draw come out the same on each run, so
        // the scene repeats from run to run.
        UnityEngine.Random.InitState(7);
        PlayFabClientAPI.dataPath = Path.GetTempFileName();
        PlayerPrefs.path = Path.GetTempFileName();
        CnControls.CnInputManager.axes.Clear();
    }

    public void Dispose() {
        File.Delete(PlayFabClientAPI.dataPath);
        File.Delete(PlayerPrefs.path);
    }

    /// <summary>
    /// Rounds the time to whole frames of 1/60 s: run(0.05f) gives 3 frames and run(3.1f) gives
    /// 186, and Time.time moves by about the same amount.
    /// </summary>
    static void run(float seconds) {
        for (int i = 0; i < Math.Round(seconds * 60); i++) Engine.Frame(1f / 60);
    }

    /// <summary>
    /// Throws if no active object is named spawnPlayer, since Find then gives null; enumerating a
    /// Transform walks a copy of its children, so the array keeps the children as they were when
    /// read.
    /// </summary>
    static Transform[] players => GameObject.Find("spawnPlayer").transform.Cast<Transform>().ToArray();
    static Transform[] opponents => players.Where(p => p.GetComponent<PlayerAction>().isIa).ToArray();
    static Transform me => GameObject.Find("script").GetComponent<ScriptShare>().playerTr;
    /// <summary>
    /// The first segment is found among all active objects, and each later one only as a direct
    /// child: "Canvas/start/startinTime" is Find("Canvas"), then its child start, then that one's
    /// child startinTime. A missing step throws.
    /// </summary>
    static string text(string path) => path.Split('/').Skip(1).Aggregate(GameObject.Find(path.Split('/')[0]).transform, (t, n) => t.Find(n)).GetComponent<Text>().text;

    /// <summary>Arena mode with that many humans in the room (5 leave no opponent, 4 leave one), walls cleared.</summary>
    static void arena(int humans) {
        Scenes.game("Alice", 1);
        PhotonNetwork.room.playerCount = humans;
        run(0.1f);
        // Destroying inside the loop works because the Transform's enumerator walks a copy of the
        // children, while Destroy takes each wall out of the real list.
        foreach (Transform wall in GameObject.Find("walls").transform) UnityEngine.Object.Destroy(wall.gameObject);
    }

    static void hit(Transform player) {
        // Instantiate of a Transform returns the clone's Transform; the clone starts on the
        // target, so a trigger check in the next frames finds the overlap.
        Transform eat = UnityEngine.Object.Instantiate(me.GetComponent<PlayerAction>().eatTransform, player.position, Quaternion.identity);
        eat.GetComponent<Eat>().isProjectile = true;
        run(0.05f);
    }

    [Fact]
    public void BattleFillsTheRoomWithNamedOpponentsThenCountsDown() {
        Scenes.game("Alice", 0);
        run(0.05f);
        Assert.Equal(4, opponents.Length);
        // Each name is a capital, lower-case letters, " - " and five or six digits, as in "Bob -
        // 12345".
        Assert.All(opponents, o => Assert.Matches(new Regex(@"^[A-Z][a-z]+ - \d{5,6}$"), o.name));
        Assert.Equal(1, GameObject.Find("script").GetComponent<ScriptShare>().nbrPlayer);
        Assert.Equal(new KeyValuePair<string, int>("Alice", 3), GameObject.Find("script").GetComponent<ScriptShare>().playerInGame[0]);
        Assert.Equal("3", text("Canvas/start/startinTime"));
        Assert.False(me.GetComponent<MovePlayer>().haveInput);
        // Find sees only active objects, so this holds whether the start panel was destroyed or
        // only hidden.
        run(3.1f);
        Assert.Null(GameObject.Find("start"));
        Assert.True(me.GetComponent<MovePlayer>().haveInput);
    }

    [Fact]
    public void JoystickMovesThePlayerAndTheCameraFollows() {
        arena(5);
        Vector2 start = me.position;
        CnControls.CnInputManager.axes["Horizontal"] = 1;
        run(1);
        Assert.InRange(me.position.x - start.x, 4.5f, 5.5f);
        Assert.Equal(me.position.x, Camera.main.transform.position.x, 0.1f);
    }

    [Fact]
    public void ShotReloadsAndAWallStopsIt() {
        arena(5);
        Assert.True(GameObject.Find("Button Shoot").GetComponent<Button>().interactable);
        GameObject.Find("script").GetComponent<UiPlayer>().shoot();
        // The second call comes before any frame has run, yet only one eat appears, so a shot is
        // refused until the reload is done.
        GameObject.Find("script").GetComponent<UiPlayer>().shoot();
        run(0.1f);
        Assert.Single(Engine.sceneObjects.Where(g => g.tag == "eat"));
        Assert.False(GameObject.Find("Button Shoot").GetComponent<Button>().interactable);
        Assert.True(GameObject.Find("eat").transform.position.x > me.position.x + 2);
        // arena removed the existing walls, so one is made from SpawnWall's prefab, 6 units ahead
        // of the player in the eat's path.
        Transform wall = GameObject.Find("walls").GetComponent<SpawnWall>().wallSpawnTransform;
        UnityEngine.Object.Instantiate(wall, me.position + new Vector3(6, 0, 0), Quaternion.identity);
        run(0.5f);
        Assert.Null(GameObject.Find("eat"));
        run(0.5f);
        Assert.True(GameObject.Find("Button Shoot").GetComponent<Button>().interactable);
    }

    [Fact]
    public void HitHumanIsHiddenAndRespawnsUntilItsLastLife() {
        Scenes.game("Alice", 1);
        PhotonNetwork.room.playerCount = 4;
        // The room's opponent, which the master client also owns, reaches this client before its own player.
        PhotonNetwork.ReceiveInstantiate(0, "player", new Vector3(35, 35, 0), Quaternion.identity, new object[] { "Bob - 12345", "blue", 3, true }).GetComponent<Ia>().enabled = false;
        run(0.1f);
        Transform player = me;
        hit(player);
        Assert.False(player.gameObject.activeSelf);
        Assert.Null(GameObject.Find("eat"));
        Assert.Equal("3", text("Canvas/dead/startinTime"));
        run(3.1f);
        Assert.True(player.gameObject.activeSelf);
        Assert.Equal(2, player.GetComponent<PlayerAction>().nbrLife);
        // On the last life the next hit is final: four seconds later the player is still hidden
        // and no dead panel is found.
        player.GetComponent<PlayerAction>().nbrLife = 1;
        hit(player);
        run(4);
        Assert.False(player.gameObject.activeSelf);
        Assert.Null(GameObject.Find("dead"));
    }

    [Fact]
    public void HitOpponentIsSentBackThenDestroyedOnItsLastLife() {
        Scenes.game("Alice", 0);
        run(0.05f);
        Transform opponent = opponents[0];
        Vector2 before = opponent.position;
        hit(opponent);
        Assert.True(opponent.gameObject.activeSelf);
        Assert.Equal(2, opponent.GetComponent<PlayerAction>().nbrLife);
        Assert.NotEqual(before, (Vector2)opponent.position);
        opponent.gameObject.SetActive(false);
        opponent.parent.GetComponent<SpawnPlayer>().respawnIa(opponent.name);
        Assert.True(opponent.gameObject.activeSelf);
        opponent.GetComponent<PlayerAction>().nbrLife = 1;
        hit(opponent);
        // Object's == counts a destroyed object as null; Assert.Null would fail, because the
        // reference itself is still set.
        Assert.True(opponent == null);
        Assert.Equal(3, opponents.Length);
    }

    [Fact]
    public void OpponentChasesAndShootsTheNearestPlayer() {
        arena(4);
        Transform opponent = opponents.Single();
        opponent.position = me.position + new Vector3(12, 0, 0);
        // With pathIa cleared, the checks below expect the opponent to take the local player as
        // its target within 1 s, come nearer than 8 units, and cost that player one life by 3 s.
        opponent.GetComponent<MovePlayer>().pathIa = null;
        run(1);
        Assert.Equal(me, opponent.GetComponent<Ia>().ennemytarget);
        Assert.True(Vector2.Distance(opponent.position, me.position) < 8);
        run(2);
        Assert.Equal(2, me.GetComponent<PlayerAction>().nbrLife);
    }

    [Fact]
    public void ArenaTrimsAndTopsUpOpponentsAsHumansJoinAndLeave() {
        Scenes.game("Alice", 1);
        run(0.05f);
        Assert.Equal(4, opponents.Length);
        PhotonNetwork.room.playerCount = 3;
        // The counts follow five minus the humans, as at 5 and 4 in arena: 3 humans leave 2
        // opponents and 1 leaves 4. Six seconds gives the game time to adjust.
        run(6);
        Assert.Equal(2, opponents.Length);
        PhotonNetwork.room.playerCount = 1;
        run(6);
        Assert.Equal(4, opponents.Length);
    }

    [Fact]
    public void RemotePlayerMovesBetweenTheTwoPositionsItReceived() {
        arena(5);
        GameObject remote = PhotonNetwork.ReceiveInstantiate(2, "player", Vector3.forward, Quaternion.identity, new object[] { "Bob", "blue", 3, false });
        remote.GetComponent<PhotonView>().ReceiveSerialize(10, new Vector2(0, 0), new Vector2(1, 0), 0f);
        run(0.1f);
        remote.GetComponent<PhotonView>().ReceiveSerialize(11, new Vector2(10, 0), new Vector2(1, 0), 0f);
        // Half a second after the second update the player is near x 5, halfway from 0 to 10, and
        // one second later it is at 10 within Vector2's 1e-5.
        run(0.5f);
        Assert.InRange(remote.transform.position.x, 4.5f, 5.5f);
        run(1);
        Assert.Equal(new Vector2(10, 0), (Vector2)remote.transform.position);
        Assert.Same(remote.transform.parent, GameObject.Find("spawnPlayer").transform);
    }

    [Fact]
    public void MenuShowsStatisticsAndLeaderboardRoundAfterRound() {
        File.WriteAllLines(PlayFabClientAPI.dataPath, new[] { "A\tleaderboardScore=9000", "B\tleaderboardScore=5000", "C\tleaderboardScore=4000", "D\tleaderboardScore=3000", "E\tleaderboardScore=2000", "F\tleaderboardScore=1000" });
        Scenes.menu("Bob");
        Stats stats = GameObject.Find("persistantGameObject").GetComponent<Stats>();
        (stats.nbrGamePlay, stats.nbrGameWin, stats.nbrKill, stats.nbrDeath, stats.nbrDamageSet, stats.rank, stats.point) = (7, 2, 5, 3, 40, 3, 150);
        GameObject.Find("persistantGameObject").GetComponent<PlayerInfo>().playerInGame = true;
        // A room is set so the checks at the end can show that the menu left it.
        PhotonNetwork.room = new Room();
        run(0.05f);
        for (int round = 1; round <= 3; round++) {
            string bundles = string.Join(", ", GameObject.Find("stats").transform.Cast<Transform>().Where(t => t.name == "statsBundle")
                .Select(t => t.Find("key").GetComponent<Text>().text + " " + t.Find("value").GetComponent<Text>().text));
            Assert.Equal("game Play 7, game Win 2, kill 5, death 3, damage Set 40", bundles);
            // The bundles are read again after each push, so repeated rounds must neither
            // duplicate them nor change their values.
            stats.SetUserStatsData();
        }
        Assert.Equal("2 B 5000, 3 C 4000, 4 Bob 3316, 5 D 3000, 6 E 2000", string.Join(", ", GameObject.Find("leaderboardPlayer").transform.Cast<Transform>()
            .Select(r => text("leaderboardPlayer/" + r.name + "/position") + " " + text("leaderboardPlayer/" + r.name + "/playerName") + " " + text("leaderboardPlayer/" + r.name + "/score"))));
        Assert.Equal("75% to next rank", text("loadingBack/value"));
        Assert.Null(PhotonNetwork.room);
        // Writes the point statistic straight through PlayFab, then getUserStatsData must read 120
        // back into stats.
        PlayFabClientAPI.UpdatePlayerStatistics(new UpdatePlayerStatisticsRequest { Statistics = new() { new StatisticUpdate { StatisticName = "point", Value = 120 } } }, r => { }, e => { });
        stats.getUserStatsData();
        Assert.Equal(120, stats.point);
    }

    [Fact]
    public void ExampleCommandsRunInTheirScenes() {
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        Program.run(new[] { "menu", "Bob" }, new StringReader("volume 0.4\nsettings\nshow\nvolume 0.4\nhello\nquit\nshow\n"));
        Program.run(new[] { "arena", "Alice" }, new StringReader("hello\nfoo\nshow\n"));
        Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
        string log = output.ToString();
        Assert.Contains("open the settings first", log);
        Assert.Contains("valueSound active (0.00, 0.00) text \"sound : 100%\"", log);
        Assert.Equal(0.4f, PlayerPrefs.GetFloat("volume"));
        // show is given twice, the second time after quit, yet Menu/menuPlay must appear only
        // once.
        Assert.Equal(1, Regex.Matches(log, "Menu/menuPlay ").Count);
        Assert.Contains("there is no hello button in this scene", log);
        Assert.Matches("HUD text \"hello\" size 1[012] over script", log);
        Assert.Contains("unknown command: foo", log);
        Assert.Matches(@"spawnPlayer/Alice active \(.+\) lives 3", log);
    }
}
