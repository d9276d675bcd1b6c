/*
 * Resets the object's world rotation to identity every frame, cancelling any rotation inherited
 * from parents.
 */
using UnityEngine;
using ZenraNia;

public class KeepRotation : MonoBehaviour
{
    void Update()
    {
        transform.rotation = Quaternion.identity;
    }
}
