/// <summary>
/// A flag that reports both its on/off state and a display label.
/// </summary>
internal interface INamedFlag
{
    bool IsEnabled
    {
        get;
    }

    string Label
    {
        get;
    }
}
