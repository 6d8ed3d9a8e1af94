// A user's own avatar: the part indices chosen in the avatar editor (the avatar_x_0..7 and _nbaid values of the GameData).
public class PlayerCharacterData : CharacterData
{
	public string characterName;
	public int baseModel;
	public int body;
	public int shoes;
	public int pants;
	public int shirt;
	public int hair;
	public int mouth;
	public int eyes;

	public PlayerCharacterData( string a_name, int a_baseModel, int a_body, int a_shoes, int a_pants, int a_shirt, int a_hair, int a_mouth, int a_eyes, int a_id )
	{
		characterName = a_name;
		baseModel = a_baseModel;
		body = a_body;
		shoes = a_shoes;
		pants = a_pants;
		shirt = a_shirt;
		hair = a_hair;
		mouth = a_mouth;
		eyes = a_eyes;
		id = a_id;
	}
}
