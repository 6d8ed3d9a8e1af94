// Stand-in for the Unity editor's scene file: the "ArenaBeach" level (the shared court; its ocean sounds come from SoundScript).
public static partial class Scenes
{
	static void BuildArenaBeach() { Arena.Build(); }
}
