// Stand-in for Photon PUN classic's PhotonMessageInfo (a class, as src passes null for it).
public class PhotonMessageInfo
{
    public PhotonPlayer sender;
    public PhotonView photonView;
}
