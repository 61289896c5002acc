using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// What the game scripts share on the "script" object: the game mode, the player count and the
/// players in the game, kept in step on every client through RPCs.
/// </summary>
public class ScriptShare : Photon.MonoBehaviour {

    // 0 is battle mode, 1 is arena mode.
    public int typeGame;
    public int nbrPlayer;
    public Transform playerTr;
    public List<KeyValuePair<string, int>> playerInGame = new List<KeyValuePair<string, int>>();

    /// <summary>
    /// Whether a 1x1 box at pos touches a collider.
    /// </summary>
    public bool isInCollider(Vector2 pos) {
        return Physics2D.OverlapBox(pos, new Vector2(1, 1), 0) != null;
    }

    [PunRPC]
    public void majPlayer(int nbr, bool leave, bool join) {
        nbrPlayer = nbr;
    }

    [PunRPC]
    public void majPlayerInfoMenu(string playerName, int nbrLife, bool leave, bool join) {
        playerInGame.Add(new KeyValuePair<string, int>(playerName, nbrLife));
    }

    /// <summary>
    /// Uses the item held in slot slotNumber (1 to 3) of the player: the slot is emptied and, for
    /// the owner, its HUD button hidden. An empty slot does nothing.
    /// </summary>
    public void buttonItem(string item, int slotNumber, Transform player) {
        if (item == null) {
            return;
        }
        player.GetComponent<PlayerAction>().item[slotNumber - 1] = null;
        if (player.GetComponent<PlayerAction>().isOwner) {
            GameObject.Find("Canvas").transform.Find("itemAndroid").Find("item" + slotNumber).Find("Button").GetComponent<Image>().enabled = false;
        }
    }
}
