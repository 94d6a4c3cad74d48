// Stand-in for TypedLobby (Photon PUN classic): only passed as null, so it has no members.
public class TypedLobby
{
}
