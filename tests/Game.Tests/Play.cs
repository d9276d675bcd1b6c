using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>A player's finger: screen points of world positions, press, drag and release with frames between.</summary>
public static class Play
{
    public static Vector2 Screen(Vector3 world) { return Camera.main.WorldToScreenPoint(world); }

    public static void Drag(Vector3 from, Vector3 to, int steps = 20)
    {
        Vector2 a = Screen(from), b = Screen(to);
        EventSystem.Press(a);
        Engine.Step();
        for (int i = 1; i <= steps; i++)
        {
            EventSystem.Move(Vector2.Lerp(a, b, (float)i / steps));
            Engine.Step();
        }
    }

    public static void DragAndDrop(Vector3 from, Vector3 to, int steps = 20)
    {
        Drag(from, to, steps);
        for (int i = 0; i < 10; i++) { EventSystem.Move(Screen(to)); Engine.Step(); }
        EventSystem.Release();
        Engine.Step();
    }

    public static void Tap(Vector3 world)
    {
        EventSystem.Press(Screen(world));
        Engine.Step();
        EventSystem.Release();
        Engine.Step();
    }
}
