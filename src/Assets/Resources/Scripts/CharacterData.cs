// What a character looks like: the base of the two kinds that CharacterGenerator builds from.
public class CharacterData
{
	public int id = -1;
}
