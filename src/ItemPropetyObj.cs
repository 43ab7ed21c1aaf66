/*
 * Declares an empty class marked as requiring a Rigidbody2D and a BoxCollider2D.
 */
using UnityEngine;


    [RequireComponent(typeof(Rigidbody2D))]
    [RequireComponent(typeof(BoxCollider2D))]
public class ItemPropetyObj
    {
        
    }
