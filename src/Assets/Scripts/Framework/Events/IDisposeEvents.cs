/// <summary>
/// A single parameterless OnDispose callback that implementers must provide.
/// </summary>
public interface IDisposeEvents
{
    void OnDispose();
}
