using UnityEngine;
using System.Collections.Generic;
using NesScripts.Controls.PathFind;

/// <summary>
/// Steers a computer opponent on the master client: it targets the nearest other player and lays
/// a straight path of whole-unit points to it, or to a random spot when nobody is left.
/// </summary>
public class Ia : MonoBehaviour {

    public Transform ennemytarget;
    public Transform eatTarget;
    PlayerAction pa;
    MovePlayer move;

    void Start() {
        pa = GetComponent<PlayerAction>();
        move = GetComponent<MovePlayer>();
    }

    void Update() {
        if (!pa.isIa || !PhotonNetwork.isMasterClient) {
            return;
        }
        ennemytarget = null;
        foreach (Transform child in transform.parent) {
            if (child != transform && child.gameObject.activeSelf && (ennemytarget == null
                || Vector2.Distance(transform.position, child.position) < Vector2.Distance(transform.position, ennemytarget.position))) {
                ennemytarget = child;
            }
        }
        if (move.pathIa == null) {
            float halfSizeMap = transform.parent.GetComponent<SpawnPlayer>().mapSize / 2;
            move.targetIa = ennemytarget ? (Vector2)ennemytarget.position : new Vector2(Random.Range(-halfSizeMap, halfSizeMap), Random.Range(-halfSizeMap, halfSizeMap));
            Vector2 from = transform.position;
            Vector2 step = (move.targetIa - from).normalized;
            move.pathIa = new List<Point>();
            for (int i = 1; i <= (int)Vector2.Distance(from, move.targetIa); i++) {
                Vector2 p = from + step * i;
                move.pathIa.Add(new Point(Mathf.RoundToInt(p.x), Mathf.RoundToInt(p.y)));
            }
        }
    }

    public bool canHitEnnemy() {
        return pa.reload <= 0;
    }

    /// <summary>
    /// Uses the first item the opponent holds, if any.
    /// </summary>
    public void useItem(bool onEnnemy) {
        for (int i = 0; i < pa.item.Length; i++) {
            if (pa.item[i] != null) {
                GameObject.Find("script").GetComponent<ScriptShare>().buttonItem(pa.item[i], i + 1, transform);
                return;
            }
        }
    }
}
