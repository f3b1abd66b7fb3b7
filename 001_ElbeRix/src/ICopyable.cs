/// <summary>
/// Declares copying the contents of a T source into the implementer.
/// </summary>
public interface ICopyable<T> {
    void CopyFrom(T src);
}
