// Stand-in for Photon PUN classic's Photon.MonoBehaviour (base class giving photonView).
namespace Photon
{
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
        public PhotonView photonView
        {
            get { return GetComponent<PhotonView>(); }
        }
    }
}
