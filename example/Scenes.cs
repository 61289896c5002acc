/*
 * Builds the menu and game scenes in code. Each builder resets Engine, connects the service it
 * needs (a PlayFab login or a Photon room), then creates the named objects, hierarchy and field
 * values that the scripts look up with GameObject.Find, Transform.Find or FindObjectOfType. node
 * and texts create children under a parent, active or not. persistant builds the player object
 * that both scenes use. names builds the syllable-based name generators.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets._2D;
using PlayFab;

/// <summary>
/// Builds the scenes that Unity would load: the objects that the scripts look up, with the values
/// that a scene would hold. The sprites are blank: the art is not in the repository.
/// </summary>
public static class Scenes {

    /// <summary>
    /// Logs name in to the statistics service; the menu opens once its statistics are filled.
    /// </summary>
    public static void menu(string name) {
        Engine.Reset();
        // The login comes before the scene's first frame, because PlayerInfo.Start then sends
        // statistics, and the service refuses calls until a display name is logged in.
        PlayFabClientAPI.LoginWithDisplayName(name);
        // inMenu makes PlayerInfo.Start send the statistics.
        persistant(name).GetComponent<PlayerInfo>().inMenu = true;
        // menuPlay starts inactive. PlayerInfo.menuAction reaches it through "Menu" and
        // Transform.Find, which also works on inactive children.
        GameObject menuPlay = node(new GameObject("Menu"), "menuPlay", false);
        GameObject banner = node(menuPlay, "playBanner");
        node(banner, "playButton");
        GameObject settings = node(banner, "settings", false);
        node(settings, "sounds").AddComponent<Scrollbar>();
        node(settings, "valueSound").AddComponent<Text>();
        GameObject stats = node(menuPlay, "stats");
        GameObject rows = node(node(node(stats, "leaderboard"), "panelScore"), "leaderboardPlayer");
        // Each pass adds one "statsBundle" under stats with "value" and "key" texts, and one
        // leaderboard row "row0" to "row4" with "position", "playerName" and "score" texts.
        for (int i = 0; i < 5; i++) {
            texts(node(stats, "statsBundle"), "value", "key");
            texts(node(rows, "row" + i), "position", "playerName", "score");
        }
        GameObject topBar = node(menuPlay, "topBar");
        GameObject panelLeft = node(topBar, "panelLeft");
        GameObject loading = node(panelLeft, "loadingBack");
        texts(node(topBar, "rank"), "value");
        texts(panelLeft, "pseudo");
        texts(node(panelLeft, "rank"), "value");
        texts(loading, "value");
        node(loading, "loadingFront").AddComponent<Image>();
        // SettingsInGame sits on its own root object, which Program finds by type.
        new GameObject("settingsInGame").AddComponent<SettingsInGame>();
    }

    /// <summary>
    /// Joins a room as name and builds the game: typeGame 0 is battle (5 seats), 1 is arena (15).
    /// </summary>
    public static void game(string name, int typeGame) {
        Engine.Reset();
        // JoinRoom clears PhotonNetwork's views and prefabs, so it must come before every
        // PhotonView and every prefab registration below. Otherwise they would be wiped.
        PhotonNetwork.JoinRoom(typeGame == 0 ? 5 : 15);
        PhotonNetwork.playerName = name;
        GameObject script = new GameObject("script");
        script.AddComponent<ScriptShare>().typeGame = typeGame;
        script.AddComponent<UiPlayer>();
        script.AddComponent<TitleTest>();
        script.AddComponent<PhotonView>();
        persistant(name);
        // The MainCamera tag is what Camera.main looks up, and PlayerAction.Update uses it for the
        // on-screen test.
        GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>();
        camera.AddComponent<Camera2DFollow>().enabled = false;
        new GameObject("HUDText").AddComponent<bl_HUDText>();

        GameObject canvas = new GameObject("Canvas");
        // The shoot button is inside a parent that starts inactive.
        node(node(canvas, "Button Shoot back android", false), "Button Shoot").AddComponent<Button>();
        node(canvas, "itemNav");
        GameObject items = node(canvas, "itemAndroid", false);
        // This creates itemAndroid/item1 to item3, each with a child "Button" holding an Image.
        // ScriptShare.buttonItem follows that path to hide a used slot.
        for (int i = 1; i <= 3; i++) {
            node(node(items, "item" + i), "Button").AddComponent<Image>();
        }
        node(canvas, "Joystick", false);
        texts(node(canvas, "dead", false), "startinTime");
        GameObject start = node(canvas, "start", false);
        node(start, "tipsNav");
        texts(start, "startinTime");

        // The "eat" tag and the trigger collider are what PlayerAction.OnTriggerEnter2D checks
        // before it counts a hit.
        GameObject eat = Engine.Prefab("eat");
        eat.tag = "eat";
        eat.AddComponent<Eat>().speed = 12;
        eat.AddComponent<BoxCollider2D>().isTrigger = true;
        GameObject player = Engine.Prefab("player");
        player.tag = "Player";
        GameObject mesh = node(player, "mesh");
        node(mesh, "triangle", false);
        node(mesh, "lanceflamme", false);
        mesh.AddComponent<SpriteRenderer>();
        MovePlayer move = player.AddComponent<MovePlayer>();
        move.stepSound = new AudioClip { name = "step" };
        move.frameAnimMax = 10;
        move.speedMax = 5;
        // shoot clones eatTransform, and reloadTime is the delay in seconds between shots.
        player.GetComponent<PlayerAction>().eatTransform = eat.transform;
        player.GetComponent<PlayerAction>().reloadTime = 1;
        player.AddComponent<Ia>();
        player.AddComponent<PhotonView>();
        player.AddComponent<BoxCollider2D>();
        // The prefab is registered under its name, "player", so that
        // PhotonNetwork.Instantiate("player", …) can clone it.
        PhotonNetwork.prefabs[player.name] = player;
        GameObject wall = Engine.Prefab("wall");
        wall.AddComponent<Wall>();
        wall.AddComponent<BoxCollider2D>().size = new Vector2(1, 3);

        SpawnWall walls = new GameObject("walls").AddComponent<SpawnWall>();
        walls.wallSpawnTransform = wall.transform;
        walls.nbr = 40;
        // The name "spawnPlayer" matters: PlayerAction.Awake parents each player under it, and Ia
        // walks its children to find targets.
        SpawnPlayer spawn = new GameObject("spawnPlayer").AddComponent<SpawnPlayer>();
        spawn.gameObject.AddComponent<PhotonView>();
        // A map size of 80 keeps Ia's random targets within ±40 on each axis.
        spawn.mapSize = 80;
        spawn.playerTransform = player.transform;
        spawn.maleName = names("maleName", "ar", "tho", "mir", "gan", "dor", "ek");
        spawn.femaleName = names("femaleName", "a", "li", "sa", "mei", "ra", "nel");
    }

    /// <summary>
    /// Creates the object that PlayerInfo and the stats live on, with the skin "blue" and five
    /// blank sprites, "blue_0" to "blue_4". ContainSprites.spriteByName("blue") returns all five of
    /// them.
    /// </summary>
    static GameObject persistant(string name) {
        GameObject persistant = new GameObject("persistantGameObject");
        PlayerInfo info = persistant.AddComponent<PlayerInfo>();
        info.pseudo = name;
        info.skinChoose = "blue";
        persistant.AddComponent<Stats>();
        Sprite[] sprites = new Sprite[5];
        for (int i = 0; i < 5; i++) {
            sprites[i] = new Sprite { name = "blue_" + i };
        }
        persistant.AddComponent<ContainSprites>().sprites = sprites;
        return persistant;
    }

    static GameObject names(string name, params string[] syllables) {
        GameObject generator = new GameObject(name);
        generator.AddComponent<Lexic.NameGenerator>().syllables = syllables;
        return generator;
    }

    /// <summary>
    /// The parent is set before activeness, so a child made with active false is inactive from the
    /// start, under whatever parent.
    /// </summary>
    static GameObject node(GameObject parent, string name, bool active = true) {
        GameObject child = new GameObject(name);
        child.transform.parent = parent.transform;
        child.SetActive(active);
        return child;
    }

    /// <summary>
    /// Each name becomes a child that holds a Text, with the name the scripts search for.
    /// </summary>
    static void texts(GameObject parent, params string[] names) {
        foreach (string name in names) {
            node(parent, name).AddComponent<Text>();
        }
    }
}
