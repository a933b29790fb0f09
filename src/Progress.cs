/// <summary>
/// Counts the jobs of one transfer; its static events ask what to do when a target file exists.
/// </summary>
internal sealed class Progress : RefCounted
{
    public delegate void Prompt(string path, ref KindCode choice, ref bool applyToAll, ref string input);

    public static event Prompt a;

    public static event Prompt b;

    public bool o;
}
