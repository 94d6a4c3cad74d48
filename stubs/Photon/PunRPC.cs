// Stand-in for the PunRPC attribute (Photon PUN classic): marks methods that RPCs may call.
using System;

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute
{
}
