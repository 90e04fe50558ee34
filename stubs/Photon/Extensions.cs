// Stand-in for Photon PUN classic's Extensions (GameObject.GetPhotonView()).
using UnityEngine;

public static class Extensions
{
    public static PhotonView GetPhotonView(this GameObject go)
    {
        return go.GetComponent<PhotonView>();
    }
}
