// Stand-in for Unity's ScriptableObject, the engine's data assets.
using System;

namespace UnityEngine
{
	[Flags]
	public enum HideFlags { None = 0, DontUnloadUnusedAsset = 32 }

	public partial class ScriptableObject : Object
	{
		public HideFlags hideFlags;

		public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

		public static ScriptableObject CreateInstance(Type type)
		{
			var asset = (ScriptableObject)Activator.CreateInstance(type);
			// Unity leaves a new instance's name empty; here it takes the type's name.
			asset.name = type.Name;
			return asset;
		}
	}
}
