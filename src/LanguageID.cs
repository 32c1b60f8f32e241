/*
 * Text keys of LanguageText named in code; each value is its name.
 */
public static class LanguageID
{
    public const string SYS1058 = "SYS1058";
}
