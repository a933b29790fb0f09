/// <summary>
/// Lowest to Highest rise from 1 to 5, so numeric comparison follows rank; Unknown is -1.
/// </summary>
public enum Priority
{
    Lowest = 1,
    Low = 2,
    Normal = 3,
    High = 4,
    Highest = 5,
    Unknown = -1
};
