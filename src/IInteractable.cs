/// <summary>
/// An object that inputs such as pressure plates and logic gates switch on and off; source is the
/// object that switched it.
/// </summary>
public interface IInteractable
{
    void ActivateObject(IInteractable source);
    void DeactivateObject(IInteractable source);
}
