/// <summary>
/// Callbacks for when an item starts being worn and when it is released.
/// </summary>
public interface IWearableEvents
{
    void OnWearing();

    void OnReleaseFromWearing();
}
