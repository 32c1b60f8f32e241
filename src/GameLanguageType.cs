/*
 * Values of GameDataManager.Language, as LanguageManager maps them (2 English is the default).
 */
public static class GameLanguageType
{
    public const int CN = 1;
    public const int JP = 6;
}
