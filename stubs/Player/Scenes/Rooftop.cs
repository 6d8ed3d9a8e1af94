// Stand-in for the Unity editor's scene file: the "rooftop" level (the shared court; its city sounds come from SoundScript).
public static partial class Scenes
{
	static void BuildRooftop() { Arena.Build(); }
}
