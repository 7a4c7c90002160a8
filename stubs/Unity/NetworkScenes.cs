// Stand-in for the server's check of scene objects (UnityEngine.Networking.NetworkServer).
namespace UnityEngine.Networking
{
	public static partial class NetworkServer
	{
		// A scene object is one whose game object lies in a loaded scene.
		public static bool ValidateSceneObject(NetworkIdentity netId) => netId.gameObject.scene.IsValid();
	}
}
