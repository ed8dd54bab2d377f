/// <summary>
/// Contract for any type exposing one readable and writable string, Param.
/// </summary>
public interface ICustomParams
{
    string Param { get; set; }
}
