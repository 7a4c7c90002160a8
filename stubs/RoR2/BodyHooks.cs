// Stand-in for the hook delegates (On.RoR2.CharacterBody) that mods hook a body's destruction with.
namespace On.RoR2
{
	public static partial class CharacterBody
	{
		public delegate void orig_OnDestroy(global::RoR2.CharacterBody self);
		public delegate void hook_OnDestroy(orig_OnDestroy orig, global::RoR2.CharacterBody self);

		// HookGen's event puts the hooks on the game method; here they are kept for the caller to run.
		public static hook_OnDestroy OnDestroy;
	}
}
