// Stand-in for DisconnectCause (Photon PUN classic): why connecting failed or a connection was lost.
public enum DisconnectCause
{
	ExceptionOnConnect,
	DisconnectByClientTimeout
}
