/*
 * Makes the assigned player shoot along its mesh's facing direction; SpawnPlayer.respawn sets
 * player.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UiPlayer : MonoBehaviour
{
    public Transform player;
    public void shoot() {
        player.GetComponent<PlayerAction>().dir = player.Find("mesh").right;
        player.GetComponent<PlayerAction>().shoot();
    }

}
