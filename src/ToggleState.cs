/// <summary>
/// Off is 0, so a default value is Off.
/// </summary>
public enum ToggleState
{
    Off = 0,
    On = 1
};
