/*
 * Serializable chat entry record; every string field defaults to empty, while the ChatID array has
 * no default.
 */
using System;

[Serializable]
public class ChatIdData
{
  public string[] ChatID;
  public string ID = string.Empty;
  public string Describe = string.Empty;
  public string RoleID = string.Empty;
  public string GuessID = string.Empty;
  public string ClueID = string.Empty;
  public string Call = string.Empty;
}
