/// <summary>
/// PlayerPrefs "language".
/// </summary>
public enum GAME_LANGUAGE_TYPE
{
	Kor = 0,
	Eng = 1,
}
