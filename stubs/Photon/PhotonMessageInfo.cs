// Stand-in for PhotonMessageInfo (Photon PUN classic): passed to OnPhotonInstantiate; its members are never read.
public struct PhotonMessageInfo
{
}
