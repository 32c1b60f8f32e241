/// <summary>
/// Gives T one shared instance, created with new T() the first time Instance is read and returned
/// on every later read.
/// </summary>
public abstract class CSharpSingletion<T> where T : new()
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new T ();
            }
            return instance;
        }
    }

}
