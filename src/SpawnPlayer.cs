/*
 * Spawns and respawns networked players and computer opponents on a square map, then runs a shared
 * start countdown. Start creates the local player through respawn and, on the master client, fills
 * the room with opponents: once in battle mode (typeGame 0), or every six seconds in arena mode
 * (typeGame 1). Spawn points are random squares retried until a 1x1 box hits no 2D collider.
 * Respawns of existing objects go through RPCs, so every client moves and reactivates its copy. In
 * battle mode each client's first spawn sends a buffered startGameNetwork RPC, and StartGame uses
 * the copyPlayer that respawn stored.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityStandardAssets.CrossPlatformInput;
using UnityStandardAssets._2D;
using UnityEngine.UI;

public class SpawnPlayer : Photon.MonoBehaviour {

    /// <summary>
    /// Spawn coordinates are drawn in [-mapSize/2, mapSize/2] on both axes; a mapSize of 80 gives
    /// -40 to 40.
    /// </summary>
    public float mapSize;
    /// <summary>
    /// Prefab whose name is passed to Photon instantiation; its rotation is used for every new
    /// spawn.
    /// </summary>
    public Transform playerTransform;
    private ScriptShare _s;
    /// <summary>
    /// Counts the startGameNetwork calls this client has received.
    /// </summary>
    int nbrPlayer;
    /// <summary>
    /// Set once the countdown has begun, so later calls cannot start a second one.
    /// </summary>
    bool gameStarted;
    /// <summary>
    /// The local player chosen in respawn; StartGame blocks and then restores its input.
    /// </summary>
    private Transform copyPlayer;
    public GameObject maleName, femaleName;
    private Text txt;
    private Lexic.NameGenerator namegen;


    // Use this for initialization
    void Start() {
        // Must be looked up before respawn, which reads and calls _s.
        _s = GameObject.Find("script").GetComponent<ScriptShare>();
        // Creates this client's player with three lives and asks for the game start.
        respawn(nbrLife: 3, startGame: true, createPlayer: true);
        if (_s.typeGame == 1) {
            // Arena mode rechecks the opponent count every six seconds, starting at once.
            InvokeRepeating("checkIaArenaMode", 0, 6);
        }
        if (_s.typeGame == 0) {
            // Battle mode fills the room with opponents only once, at start.
            checkIaBattleMode();
        }

    }

    public void checkIaBattleMode() {
        // Only the master client creates opponents; other clients return here.
        if (!PhotonNetwork.isMasterClient) {
            return;
        }
        // Opponents are scene objects, not room players, so with maxPlayers 4 and 1 human this
        // creates 3.
        int iaMust = PhotonNetwork.room.maxPlayers - PhotonNetwork.room.playerCount;
        for (int i = 0; i < iaMust; i++) {
            createOneIa();
        }
    }

    public void checkIaArenaMode() {
        if (!PhotonNetwork.isMasterClient) {
            return;
        }
        // Target opponent count leaves ten slots for humans; with maxPlayers 20 and 3 humans the
        // target is 7.
        int iaMust = PhotonNetwork.room.maxPlayers - PhotonNetwork.room.playerCount - 10;
        Transform spawnParent = GameObject.Find("spawnPlayer").transform;
        int iaCount = 0;
        // Each child of spawnPlayer must carry a PlayerAction for this count.
        foreach (Transform child in spawnParent) {
            if (child.GetComponent<PlayerAction>().isIa) {
                iaCount++;
            }
        }
        // Positive counts create the gap and negative counts remove the surplus; a target of 7
        // with 9 present destroys 2.
        int count = iaMust - iaCount;

        if (count > 0) {
            for (int i = 0; i < count; i++) {
                createOneIa();
            }
        }
        else if (count < 0) {
            for (int i = 0; i < -count; i++) {
                destroyOneIa();
            }
        }
    }

    public void destroyOneIa() {
        Transform spawnParent = GameObject.Find("spawnPlayer").transform;
        // Destroys the first opponent found under spawnPlayer; with none, nothing happens.
        foreach (Transform child in spawnParent) {
            if (child.GetComponent<PlayerAction>().isIa) {
                PhotonNetwork.Destroy(child.gameObject);
                break;
            }

        }
    }

    /// <summary>
    /// Spawns a brand new opponent by calling respawnIa with no name.
    /// </summary>
    public void createOneIa() {
        respawnIa();
    }

    /// <summary>
    /// With no name, builds and instantiates a new opponent; with a name, moves and reactivates
    /// that existing opponent through reactiveIa.
    /// </summary>
    public void respawnIa(string iaName = null) {
        if (!PhotonNetwork.isMasterClient) {
            return;
        }
        // Instantiation data, in the same layout as respawn uses: name, skin, lives, and an
        // opponent flag.
        object[] parameter = new object[4];

        float halfSizeMap = mapSize / 2;
        if (iaName == null) {
            // The integer range excludes 2, so this is a coin flip between the female and male
            // name generators.
            if (Random.Range(0, 2) == 1) {
                namegen = femaleName.GetComponent<Lexic.NameGenerator>();
            }
            else {
                namegen = maleName.GetComponent<Lexic.NameGenerator>();
            }
            string name = namegen.GetNextRandomName().Trim();

            // Opponent spawns send _s.nbrPlayer unchanged, where a human spawn in respawn sends
            // one more.
            _s.photonView.RPC("majPlayer", PhotonTargets.AllViaServer, _s.nbrPlayer, false, true);
            _s.photonView.RPC("majPlayerInfoMenu", PhotonTargets.AllViaServer, name, 3, false, true);

            // Appends a random number from 10000 to 999999, giving names such as "Ana - 48213".
            parameter[0] = name + " - " + Random.Range(10000, 1000000);

            // The opponent takes the skin this client's own player chose.
            parameter[1] = GameObject.Find("persistantGameObject").GetComponent<PlayerInfo>().skinChoose;
            parameter[2] = 3;
            parameter[3] = true;
        }



        // Retries up to 500 times; after that the last drawn point is used even if something
        // overlaps it.
        int loop = 0;
        Vector2 positionSpawnTest = new Vector2(Random.Range(-halfSizeMap, halfSizeMap), Random.Range(-halfSizeMap, halfSizeMap));
        while (Physics2D.OverlapBox(positionSpawnTest, new Vector2(1, 1), 0) != null && loop < 500) {
            positionSpawnTest = new Vector2(Random.Range(-halfSizeMap, halfSizeMap), Random.Range(-halfSizeMap, halfSizeMap));
            loop++;
        }

        if (iaName == null) {
            // Created as a scene object, so it is owned by the room rather than by this player.
            PhotonNetwork.InstantiateSceneObject(playerTransform.name, positionSpawnTest, playerTransform.rotation, 0, parameter);
        }
        else {
            reactiveIa(iaName, positionSpawnTest);
        }

    }

    [PunRPC]
    public void reactiveIa(string iaName, Vector2 position, bool rpcSend = false) {
        GameObject iaGo = GameObject.Find("spawnPlayer").transform.Find(iaName).gameObject;
        // The first call forwards itself to all clients with rpcSend set, and only that forwarded
        // call touches the object. The object is looked up by name under spawnPlayer, even while
        // it is hidden, so names must be unique there.
        if (!rpcSend) {
            photonView.RPC("reactiveIa", PhotonTargets.All, iaName, position, true);
        }
        else {
            print("respawn ia rpc + " + iaGo + " name: " + iaName);
            iaGo.SetActive(true);
            iaGo.transform.position = position;
            iaGo.GetComponent<MovePlayer>().realPosition = iaGo.transform.position;
            iaGo.GetComponent<MovePlayer>().positionAtLastPacket = iaGo.transform.position;
            iaGo.GetComponent<PlayerAction>().haveLanceflamme = false;
            iaGo.transform.Find("mesh").Find("lanceflamme").gameObject.SetActive(false);
            iaGo.GetComponent<PlayerAction>().restartRespawn();
        }
    }



    /// <summary>
    /// Returns the first human player under spawnPlayer owned by this client, or null if there is
    /// none. The master client also owns the scene's computer opponents, which are skipped.
    /// </summary>
    Transform findMyPlayer() {
        Transform spawnParent = GameObject.Find("spawnPlayer").transform;
        foreach (Transform child in spawnParent) {
            if (child.GetComponent<PhotonView>().isMine && !child.GetComponent<PlayerAction>().isIa) {
                return child;
            }
        }
        return null;
    }

    /// <summary>
    /// Runs on every client: finds the player by view ID, puts it at the new spot with zero
    /// rotation, and resets its lives, flamethrower and MovePlayer's stored positions.
    /// </summary>
    [PunRPC]
    public void restartRespawn(int idPlayer, Vector2 position, int nbrLife) {
        PhotonView pv = PhotonView.Find(idPlayer);
        if (pv != null) {
            pv.transform.position = position;
            pv.transform.rotation = Quaternion.identity;
            pv.gameObject.SetActive(true);
            // Moving the transform alone would leave MovePlayer's stored positions at the old
            // spot.
            pv.GetComponent<MovePlayer>().realPosition = pv.transform.position;
            pv.GetComponent<MovePlayer>().positionAtLastPacket = pv.transform.position;
            pv.GetComponent<PlayerAction>().nbrLife = nbrLife;
            pv.GetComponent<PlayerAction>().haveLanceflamme = false;
            pv.transform.Find("mesh").Find("lanceflamme").gameObject.SetActive(false);
            pv.GetComponent<PlayerAction>().restartRespawn();

        }
        else {
            print("PLAYER RESPAWN IS NULL");
        }
    }

    /// <summary>
    /// With createPlayer, instantiates a new player owned by this client; otherwise restarts the
    /// existing one on all clients by RPC. Then it hooks the camera, shoot button and mobile
    /// controls to the player.
    /// </summary>
    public void respawn(int nbrLife = 3, bool startGame = false, bool createPlayer = false) {
        float halfSizeMap = mapSize / 2;
        object[] parameter = new object[4];
        parameter[0] = PhotonNetwork.playerName;
        parameter[1] = GameObject.Find("persistantGameObject").GetComponent<PlayerInfo>().skinChoose;
        parameter[2] = nbrLife;
        parameter[3] = false;
        int loop = 0;
        // Only the part before the first '-' is shown in the menu; "Sam-123" gives "Sam", and a
        // name with no dash stays whole.
        string[] splitPlayerName = PhotonNetwork.playerName.Split('-');
        Vector2 positionSpawnTest = new Vector2(Random.Range(-halfSizeMap, halfSizeMap), Random.Range(-halfSizeMap, halfSizeMap));
        while (Physics2D.OverlapBox(positionSpawnTest, new Vector2(1, 1), 0) != null && loop < 500) {
            positionSpawnTest = new Vector2(Random.Range(-halfSizeMap, halfSizeMap), Random.Range(-halfSizeMap, halfSizeMap));
            loop++;
        }


        Transform my = null;
        if (createPlayer) {
            _s.photonView.RPC("majPlayer", PhotonTargets.AllViaServer, _s.nbrPlayer + 1, false, true);
            _s.photonView.RPC("majPlayerInfoMenu", PhotonTargets.AllViaServer, splitPlayerName[0], nbrLife, false, true);
            my = PhotonNetwork.Instantiate(playerTransform.name, positionSpawnTest, playerTransform.rotation, 0, parameter).transform;

        }
        else {
            // The non-creating path needs this client's human player to already be under
            // spawnPlayer.
            my = findMyPlayer();
            // AllViaServer also sends the call back to this client, so its own copy is moved along
            // with everyone else's.
            photonView.RPC("restartRespawn", PhotonTargets.AllViaServer, my.GetComponent<PlayerAction>().photonView.viewID, positionSpawnTest, nbrLife);

        }
        if (my.GetComponent<PhotonView>().isMine) {
            my.GetComponent<MovePlayer>().haveInput = true;
            my.Find("mesh").Find("triangle").gameObject.SetActive(true);
            my.GetComponent<PlayerAction>().isOwner = true;
            Camera.main.GetComponent<Camera2DFollow>().target = my;
            Camera.main.GetComponent<Camera2DFollow>().enabled = true;
            _s.playerTr = my;
            GameObject.Find("script").GetComponent<UiPlayer>().player = my;
            my.GetComponent<PlayerAction>().buttonShoot = GameObject.Find("Canvas").transform.Find("Button Shoot back android").Find("Button Shoot").GetComponent<Button>();
            GameObject.Find("Canvas").transform.Find("itemNav").gameObject.SetActive(false);
            GameObject.Find("Canvas").transform.Find("itemAndroid").gameObject.SetActive(true);
            // The three item slot images start hidden on each spawn.
            GameObject.Find("itemAndroid").transform.Find("item1").Find("Button").GetComponent<Image>().enabled = false;
            GameObject.Find("itemAndroid").transform.Find("item2").Find("Button").GetComponent<Image>().enabled = false;
            GameObject.Find("itemAndroid").transform.Find("item3").Find("Button").GetComponent<Image>().enabled = false;
            GameObject.Find("Canvas").transform.Find("Joystick").gameObject.SetActive(true);
            GameObject.Find("Canvas").transform.Find("Button Shoot back android").gameObject.SetActive(true);
            // The shoot button is found here and then left non-interactable.
            my.GetComponent<PlayerAction>().buttonShoot.interactable = false;
            if (startGame && _s.typeGame == 0) {
                copyPlayer = my;
                // Buffered, so clients that join later also receive it and count this player in
                // startGameNetwork.
                photonView.RPC("startGameNetwork", PhotonTargets.AllBufferedViaServer);
            }
        }
    }

    /// <summary>
    /// Shows the death screen, counts down, then respawns the existing player with the given lives.
    /// </summary>
    public void respawninTime(float timeRestart, int nbrLife) {
        StartCoroutine(RestartIn(timeRestart, nbrLife));
    }

    IEnumerator RestartIn(float timeRestart, int nbrLife) {
        GameObject.Find("Canvas").transform.Find("itemAndroid").gameObject.SetActive(false);
        GameObject.Find("Canvas").transform.Find("Button Shoot back android").gameObject.SetActive(false);
        Transform dieCanvas = GameObject.Find("Canvas").transform.Find("dead");
        dieCanvas.gameObject.SetActive(true);
        float time = 0;
        dieCanvas.Find("startinTime").GetComponent<Text>().text = "" + timeRestart;
        // The display drops by one each second: 3 shows 3, 2, 1, 0, while 2.5 shows 2.5, 1.5, 0.5,
        // -0.5 before ending.
        while (time < timeRestart) {
            yield return new WaitForSeconds(1);
            time++;
            dieCanvas.Find("startinTime").GetComponent<Text>().text = "" + (timeRestart - time);
        }
        dieCanvas.gameObject.SetActive(false);
        // Called without createPlayer, so the existing player is restarted through the
        // restartRespawn RPC.
        respawn(nbrLife);
    }

    /// <summary>
    /// Freezes copyPlayer's input for startTime seconds behind the start screen, then restores
    /// input and its triangle marker; copyPlayer must already be set by respawn.
    /// </summary>
    IEnumerator StartGame(float startTime) {
        copyPlayer.GetComponent<MovePlayer>().haveInput = false;
        Transform startCanvas = GameObject.Find("Canvas").transform.Find("start");
        startCanvas.gameObject.SetActive(true);
        startCanvas.Find("tipsNav").gameObject.SetActive(false);
        float time = 0;
        startCanvas.Find("startinTime").GetComponent<Text>().text = "" + startTime;
        while (time < startTime) {
            yield return new WaitForSeconds(1);
            time++;
            startCanvas.Find("startinTime").GetComponent<Text>().text = "" + (startTime - time);
        }
        startCanvas.gameObject.SetActive(false);
        copyPlayer.Find("mesh").Find("triangle").gameObject.SetActive(true);
        copyPlayer.GetComponent<MovePlayer>().haveInput = true;
    }

    [PunRPC]
    public void startGameNetwork() {
        // Each buffered call counts one player that has started. The countdown begins when that
        // count first reaches the room's player count; players who join later do not restart it.
        nbrPlayer++;
        if (nbrPlayer >= PhotonNetwork.room.playerCount && !gameStarted) {
            gameStarted = true;
            // The countdown lasts three seconds.
            StartCoroutine(StartGame(3));
        }
    }
}
