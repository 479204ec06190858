using System;

/// <summary>
/// Plain (non-MonoBehaviour) singleton base: the one instance of T is made on first use of
/// Instance. T's constructor may be private, so the instance is made through reflection.
/// </summary>
public class Singleton<T> where T : class
{
    private static T s_instance;

    public static T Instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = (T)Activator.CreateInstance(typeof(T), true);
            }
            return s_instance;
        }
    }

    protected Singleton()
    {
    }
}
