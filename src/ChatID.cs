/*
 * Chat ids that CloseCasePanel starts by name; each value is its name.
 */
public static class ChatID
{
    /// <summary>
    /// Code uses these values as they are, so editing one changes which chat is started; renaming a
    /// constant and its uses changes nothing at runtime.
    /// </summary>
    public const string S60001 = "S60001";
    public const string S6009 = "S6009";
    public const string S6011 = "S6011";
    public const string S6023 = "S6023";
    public const string S6044 = "S6044";
    public const string S6045 = "S6045";
    public const string S6067 = "S6067";
    public const string S6126 = "S6126";
    public const string S6127 = "S6127";
    public const string S6128 = "S6128";
    public const string S6129 = "S6129";
    public const string S6152 = "S6152";
    public const string SA1056 = "SA1056";
    public const string SA3026 = "SA3026";
    public const string SA5019 = "SA5019";
    public const string SA6020 = "SA6020";
    public const string SA7017 = "SA7017";
}
