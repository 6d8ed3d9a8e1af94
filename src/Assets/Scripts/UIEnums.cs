/// <summary>
/// Enums for error box style and text justification, numbered from zero.
/// </summary>
public enum ErrorBoxStyle
{
	EB_MESSAGE,
	EB_OK
	
}

public enum GUIFontStyle
{
    JustifyCenter,
    JustifyLeft,
    JustifyRight
}
