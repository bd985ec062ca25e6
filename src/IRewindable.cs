/// <summary>
/// An object that the time jump puts back: SaveProperties runs when a recording starts and
/// ResetPropertiestoTimeJump when the jump is made.
/// </summary>
public interface IRewindable
{
    void SaveProperties();
    void ResetPropertiestoTimeJump();
}
