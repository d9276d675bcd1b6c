/// <summary>
/// Callback that receives whether the door is open after it changes.
/// </summary>
public interface IDoorEvents
{
    void OnDoorChanged(bool isDoorOpen);
}
