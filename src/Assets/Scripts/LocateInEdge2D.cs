/*
 * Moves an object to screen edges at Start, using the edge positions that CameraController2D
 * publishes, so it relies on those statics already being set. Each AdjustProperties entry sets one
 * axis: Left or Right replaces x with that edge plus Desviation, and Top or Bottom replaces y,
 * keeping the other coordinates. Entries apply in array order, so a later entry on the same axis
 * overrides an earlier one, while a Left entry and a Top entry combine into a corner.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
public class LocateInEdge2D : MonoBehaviour
{
    public enum Edges
    {
        Left, Right, Top, Bottom
    }

    [Serializable]
    public struct EdgesToLocate
    {
        public Edges ToEdge;
        public float Desviation;
    }

    public EdgesToLocate[] AdjustProperties;

    float leftDistance;
    float rightDistance;
    float topDistance;
    float bottomDistance;

    #region Distance edge transform methods
    public Vector3 GetLeftDistance()
    {
        // With Left.x at -11.38 and Desviation 1, x becomes -10.38, so a positive offset moves the
        // object right, and on the other axis up.
        return new Vector3(CameraController2D.Left.x + leftDistance, transform.localPosition.y, transform.localPosition.z);
    }

    public Vector3 GetRightDistance()
    {
        return new Vector3(CameraController2D.Right.x + rightDistance, transform.localPosition.y, transform.localPosition.z);
    }

    public Vector3 GetTopDistance()
    {
        return new Vector3(transform.localPosition.x, CameraController2D.Top.y + topDistance, transform.localPosition.z);
    }

    public Vector3 GetBottomDistance()
    {
        return new Vector3(transform.localPosition.x, CameraController2D.Bottom.y + bottomDistance, transform.localPosition.z);
    }
    #endregion

    void Start()
    {
        foreach (EdgesToLocate edge in AdjustProperties)
        {
            switch (edge.ToEdge)
            {
                case Edges.Left:
                    {
                        leftDistance = edge.Desviation;
                        transform.localPosition = GetLeftDistance();
                        break;
                    }
                case Edges.Right:
                    {
                        rightDistance = edge.Desviation;
                        transform.localPosition = GetRightDistance();
                        break;
                    }
                case Edges.Top:
                    {
                        topDistance = edge.Desviation;
                        transform.localPosition = GetTopDistance();
                        break;
                    }
                case Edges.Bottom:
                    {
                        bottomDistance = edge.Desviation;
                        transform.localPosition = GetBottomDistance();
                        break;
                    }
            }
        }
    }
}
