/*
 * Snaps this object's rotation back to identity in any frame where it differs.
 */
using UnityEngine;

public class SymbolController : MonoBehaviour
{
    void Update()
    {
        if (transform.rotation != Quaternion.identity)
        {
            transform.rotation = Quaternion.identity;
        }
    }
}
