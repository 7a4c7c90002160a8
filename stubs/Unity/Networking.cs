// Stand-in for Unity's networking layer (UnityEngine.Networking): whether this process is the
// server, and the network identities of objects.
namespace UnityEngine.Networking
{
	public struct NetworkInstanceId
	{
		public uint Value;
		public NetworkInstanceId(uint value) { Value = value; }
		public override string ToString() => Value.ToString();
	}

	public partial class NetworkIdentity : MonoBehaviour
	{
		static uint nextId = 1;
		public NetworkInstanceId netId = new NetworkInstanceId(nextId++);
	}

	public partial class NetworkBehaviour : MonoBehaviour
	{
		public NetworkInstanceId netId => GetComponent<NetworkIdentity>()?.netId ?? default;
	}

	public static partial class NetworkServer
	{
		public static bool active;
	}
}
