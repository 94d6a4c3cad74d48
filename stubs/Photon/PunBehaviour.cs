// Stand-in for Photon.PunBehaviour (Photon PUN classic): the callbacks the game overrides, as no-ops.
namespace Photon
{
	/// <summary>
	/// Unlike PUN's, this declares no OnJoinedLobby or OnCreatedRoom.
	/// </summary>
	public class PunBehaviour : UnityEngine.MonoBehaviour
	{
		public virtual void OnConnectedToMaster() { }
		public virtual void OnConnectionFail(DisconnectCause cause) { }
		public virtual void OnDisconnectedFromPhoton() { }
		public virtual void OnFailedToConnectToPhoton(DisconnectCause cause) { }
		public virtual void OnJoinedRoom() { }
		public virtual void OnPhotonCreateRoomFailed(object[] codeAndMsg) { }
		public virtual void OnPhotonInstantiate(PhotonMessageInfo info) { }
		public virtual void OnPhotonJoinRoomFailed(object[] codeAndMsg) { }
		public virtual void OnPhotonPlayerConnected(PhotonPlayer newPlayer) { }
		public virtual void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer) { }
		public virtual void OnPhotonRandomJoinFailed(object[] codeAndMsg) { }
	}
}
