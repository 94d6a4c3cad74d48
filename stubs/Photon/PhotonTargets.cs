// Stand-in for PhotonTargets (Photon PUN classic): who runs an RPC.
public enum PhotonTargets
{
	All,
	Others,
	MasterClient
}
