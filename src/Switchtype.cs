/// <summary>
/// responsiv gates deactivate their outputs when an input drops; permanent gates keep them on.
/// </summary>
public enum Switchtype
{
    responsiv,
    permanent
}
