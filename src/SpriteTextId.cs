/*
 * Ids of language-dependent sprites for Extension.SetSpriteText, which nothing calls yet.
 */
public enum SpriteTextId
{
}
