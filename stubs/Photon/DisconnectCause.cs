// Stand-in for DisconnectCause (Photon PUN classic): only a callback parameter type; the stand-in
// never loses its connection, so no cause is ever given.
public enum DisconnectCause
{
}
