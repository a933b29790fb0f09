using System;

/// <summary>
/// What groups and commands share: a name the first arguments are matched against.
/// </summary>
internal abstract class ICommandHost
{
    public abstract string Name { get; }

    public static string ExecutableName
    {
        get
        {
            return System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;
        }
    }

    public virtual bool Supports(string name)
    {
        return string.Equals(Name, name, StringComparison.OrdinalIgnoreCase);
    }
}
