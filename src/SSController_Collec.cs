/*
 * Caches the child SpriteStudio parts root in Awake, then sets number in Start from the first
 * three characters of the object's name.
 */
using UnityEngine;

public class SSController_Collec : MonoBehaviour
{
    [HideInInspector]
    public Script_SpriteStudio_PartsRoot SS_PartsRoot;

    public string number { get; private set; }

    void Awake()
    {
        SS_PartsRoot = GetComponentInChildren<Script_SpriteStudio_PartsRoot>();
    }
    // Use this for initialization
    void Start()
    {
        // For example, a name of "012Cat" gives "012"; a name shorter than three characters makes
        // Substring throw ArgumentOutOfRangeException.
        number = gameObject.name.Substring(0, 3);
    }

    // Update is called once per frame
    void Update()
    {
    }
}
