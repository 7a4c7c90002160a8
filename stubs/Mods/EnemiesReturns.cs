// Stand-in for the EnemiesReturns mod: its plugin and the stuck projectile's helper with its
// network-generated RPC sender.
using BepInEx;
using UnityEngine;
using UnityEngine.Networking;

namespace EnemiesReturns
{
	[BepInPlugin("com.Viliger.EnemiesReturns", "EnemiesReturns", "1.0.0")]
	public partial class EnemiesReturnsPlugin : BaseUnityPlugin
	{
	}
}

namespace EnemiesReturns.Behaviors
{
	public partial class DumbProjectileStickHelper : NetworkBehaviour
	{
		public GameObject shard;

		// Runs on every client: shows the shard stuck in its target.
		public void RpcEnableShard()
		{
			shard.SetActive(true);
		}

		// The network layer's sender: only the server may send an RPC, a client logs an error.
		public void CallRpcEnableShard()
		{
			if (!NetworkServer.active)
			{
				Debug.LogError("RPC Function RpcEnableShard called on client.");
				return;
			}
			RpcEnableShard();
		}
	}
}
