using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>A player's finger: screen points of world positions, press, drag and release with frames between.</summary>
public static class Play
{
    /// <summary>
    /// The finger keeps its last screen point, so MoveTo goes on from where Drag left it.
    /// </summary>
    static Vector2 finger;

    public static Vector2 Screen(Vector3 world) { return Camera.main.WorldToScreenPoint(world); }

    /// <summary>Where the finger goes so that a dragged item, drawn 6% of the screen above it, lands on a world point.</summary>
    public static Vector3 Below(Vector3 world)
    {
        Vector3 s = Camera.main.WorldToScreenPoint(world);
        // 6% of the height: on a 1080-pixel screen, 64.8 px lower.
        s.y -= UnityEngine.Screen.height * 0.06f;
        return Camera.main.ScreenToWorldPoint(s);
    }

    /// <summary>The world point that many pixels above another one on screen, at the same depth.</summary>
    public static Vector3 Above(Vector3 world, float pixels)
    {
        Vector3 s = Camera.main.WorldToScreenPoint(world);
        s.y += pixels;
        return Camera.main.ScreenToWorldPoint(s);
    }

    public static void Drag(Vector3 from, Vector3 to, int steps = 20)
    {
        finger = Screen(from);
        EventSystem.Press(finger);
        // A frame runs after the press so that it is seen before the first move.
        Engine.Step();
        MoveTo(to, steps);
    }

    public static void MoveTo(Vector3 to, int steps = 20)
    {
        Vector2 a = finger, b = Screen(to);
        // The last ten frames hold the end point, since Min caps the lerp at 1. With 20 steps,
        // frames 20 to 30 all sit on the target.
        for (int i = 1; i <= steps + 10; i++)
        {
            finger = Vector2.Lerp(a, b, Mathf.Min(1f, (float)i / steps));
            EventSystem.Move(finger);
            Engine.Step();
        }
    }

    public static void Release()
    {
        EventSystem.Release();
        Engine.Step();
    }

    public static void DragAndDrop(Vector3 from, Vector3 to, int steps = 20)
    {
        Drag(from, to, steps);
        Release();
    }

    /// <summary>The centre of a touch area, where a finger presses it.</summary>
    public static Vector3 Centre(BoxCollider2D area) { return area.transform.TransformPoint(area.offset); }

    public static void Tap(Vector3 world)
    {
        // A tap is a press and a release one frame apart, with no move between.
        EventSystem.Press(Screen(world));
        Engine.Step();
        Release();
    }
}
