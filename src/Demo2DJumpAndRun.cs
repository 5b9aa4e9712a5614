/*
 * When this client joins a room, only the master client spawns six networked "Physics Box" scene
 * objects, in two columns of three at x = -4.5 and x = 4.5 with y at 5.5, 4.5 and 3.5.
 */
using UnityEngine;

/// <summary>
/// Operates the whole demo and takes care of the game state
/// </summary>
public class Demo2DJumpAndRun : MonoBehaviour
{

    void OnJoinedRoom()
    {
        // Clients that join without being master return here, so they do not add another set of
        // boxes.
        if (!PhotonNetwork.isMasterClient)
            return;

        PhotonNetwork.InstantiateSceneObject("Physics Box", new Vector3(-4.5f, 5.5f, 0.0f), Quaternion.identity, 0, null);
        PhotonNetwork.InstantiateSceneObject("Physics Box", new Vector3(-4.5f, 4.5f, 0.0f), Quaternion.identity, 0, null);
        PhotonNetwork.InstantiateSceneObject("Physics Box", new Vector3(-4.5f, 3.5f, 0.0f), Quaternion.identity, 0, null);

        PhotonNetwork.InstantiateSceneObject("Physics Box", new Vector3(4.5f, 5.5f, 0.0f), Quaternion.identity, 0, null);
        PhotonNetwork.InstantiateSceneObject("Physics Box", new Vector3(4.5f, 4.5f, 0.0f), Quaternion.identity, 0, null);
        PhotonNetwork.InstantiateSceneObject("Physics Box", new Vector3(4.5f, 3.5f, 0.0f), Quaternion.identity, 0, null);
    }
}
