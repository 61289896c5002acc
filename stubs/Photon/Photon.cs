// Stands in for Photon Unity Networking (PUN): the game runs in one process as the master client of
// one room. RPCs run at once on this client, as there is no other client to reach; what other
// clients would send (their objects and their packets) the host or a test hands in.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Photon {
    public class MonoBehaviour : UnityEngine.MonoBehaviour {
        public PhotonView photonView => GetComponent<PhotonView>();
    }
}

public enum PhotonTargets { All, AllViaServer, AllBufferedViaServer }

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute { }

public class Room {
    public int maxPlayers;
    /// <summary>The humans in the room; the host changes it when another player joins or leaves.</summary>
    public int playerCount = 1;
}

public struct PhotonMessageInfo {
    public double timestamp;
}

public class PhotonStream {
    public bool isWriting;
    internal List<object> values = new List<object>();
    int read;
    public void SendNext(object value) => values.Add(value);
    public object ReceiveNext() => values[read++];
}

public class PhotonView : Photon.MonoBehaviour {
    public int viewID;
    /// <summary>0 for the scene's objects, PhotonNetwork.localPlayer for this client's, another number for a remote player's.</summary>
    public int ownerId;
    public object[] instantiationData;

    public bool isMine => ownerId == PhotonNetwork.localPlayer || ownerId == 0 && PhotonNetwork.isMasterClient;

    void Awake() {
        if (viewID == 0) viewID = ++PhotonNetwork.lastViewID;
        PhotonNetwork.views.Add(this);
    }

    public static PhotonView Find(int viewID) => PhotonNetwork.views.FirstOrDefault(v => v && v.viewID == viewID);

    public void RPC(string methodName, PhotonTargets target, params object[] parameters) {
        bool found = false;
        foreach (Component c in gameObject.comps.ToList()) {
            foreach (MethodInfo m in c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
                ParameterInfo[] p = m.GetParameters();
                if (m.Name == methodName && m.IsDefined(typeof(PunRPC)) && p.Length == parameters.Length
                    && p.Zip(parameters, (info, arg) => arg == null ? !info.ParameterType.IsValueType : info.ParameterType.IsInstanceOfType(arg)).All(fits => fits)) {
                    found = true;
                    m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, parameters, null);
                }
            }
        }
        if (!found) {
            Debug.Log("RPC method '" + methodName + "(" + string.Join(", ", parameters.Select(a => a?.GetType().Name ?? "null"))
                + ")' not found on object with PhotonView " + viewID);
        }
    }

    /// <summary>A packet that this view's owner sent, as the server delivers it.</summary>
    public void ReceiveSerialize(double timestamp, params object[] values) =>
        serialize(new PhotonStream { values = values.ToList() }, timestamp);

    internal void serialize(PhotonStream stream, double timestamp) {
        foreach (Component c in gameObject.comps.ToList()) {
            Engine.send(c, "OnPhotonSerializeView", stream, new PhotonMessageInfo { timestamp = timestamp });
        }
    }
}

public static class PhotonNetwork {
    public const int localPlayer = 1;
    public static string playerName = "";
    public static Room room;
    /// <summary>The prefabs that Instantiate can clone, by name (Unity loads them from Resources).</summary>
    public static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
    internal static List<PhotonView> views = new List<PhotonView>();
    internal static int lastViewID;

    public static bool isMasterClient => true;

    /// <summary>Joins a new room with that many seats; the scene is built after it.</summary>
    public static void JoinRoom(int maxPlayers) {
        room = new Room { maxPlayers = maxPlayers };
        views.Clear();
        prefabs.Clear();
        new GameObject("PhotonMono").AddComponent<PhotonHandler>();
    }

    public static void LeaveRoom() => room = null;

    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group, object[] data) =>
        instantiate(localPlayer, prefabName, position, rotation, data);

    public static GameObject InstantiateSceneObject(string prefabName, Vector3 position, Quaternion rotation, int group, object[] data) =>
        instantiate(0, prefabName, position, rotation, data);

    /// <summary>An object that another player created, as the server delivers it.</summary>
    public static GameObject ReceiveInstantiate(int ownerId, string prefabName, Vector3 position, Quaternion rotation, object[] data) =>
        instantiate(ownerId, prefabName, position, rotation, data);

    static GameObject instantiate(int ownerId, string prefabName, Vector3 position, Quaternion rotation, object[] data) =>
        UnityEngine.Object.clone(prefabs[prefabName], position, rotation, go => {
            go.GetComponent<PhotonView>().ownerId = ownerId;
            go.GetComponent<PhotonView>().instantiationData = data;
        });

    public static void Destroy(GameObject go) => UnityEngine.Object.Destroy(go);
}

/// <summary>Sends this client's views ten times a second of game time.</summary>
class PhotonHandler : UnityEngine.MonoBehaviour {
    float next;

    void Update() {
        if (Time.time < next) return;
        next = Time.time + 0.1f;
        foreach (PhotonView v in PhotonNetwork.views.Where(v => v && v.isMine && v.gameObject.activeInHierarchy).ToList()) {
            v.serialize(new PhotonStream { isWriting = true }, Time.time);
        }
    }
}
