/*
 * Base with an empty, overridable hook for reacting to a shape change.
 */
using DG.Tweening;
using UnityEngine;

public class TrailSkin : MonoBehaviour {

    public virtual void ChangeShape(Shape shape)
    {

    }
}
