/*
 * Base of the managers that exist once (FieldSceneManager, ColleSceneManager, SuperManager,
 * SoundManager). Instance finds the live one the first time it is asked for, so callers can reach
 * it in their own Awake; once that object is destroyed by a scene load, the next call finds the
 * new scene's one.
 */
using UnityEngine;

public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = (T)FindObjectOfType(typeof(T));
                if (instance == null)
                {
                    Debug.LogError(typeof(T) + " is nothing");
                }
            }
            return instance;
        }
    }
}
