/// <summary>
/// A single parameterless callback raised once content has been served.
/// </summary>
public interface IServingEvents
{
    void OnServedContent();
}
