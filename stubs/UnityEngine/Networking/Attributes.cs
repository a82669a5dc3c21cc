// Stand-in for UNET's script attributes (Server, ServerCallback, ClientCallback, Command, ClientRpc, SyncVar): markers only; with no weaver and one process, marked methods run where they are called and SyncVars are plain fields.
using System;

namespace UnityEngine.Networking
{
	[AttributeUsage(AttributeTargets.Method)] public sealed class ServerAttribute : Attribute { }
	[AttributeUsage(AttributeTargets.Method)] public sealed class ServerCallbackAttribute : Attribute { }
	[AttributeUsage(AttributeTargets.Method)] public sealed class ClientCallbackAttribute : Attribute { }
	[AttributeUsage(AttributeTargets.Method)] public sealed class CommandAttribute : Attribute { }
	[AttributeUsage(AttributeTargets.Method)] public sealed class ClientRpcAttribute : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class SyncVarAttribute : Attribute { public string hook; }
}
