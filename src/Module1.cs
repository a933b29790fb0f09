/// <summary>
/// Empty type with no members.
/// </summary>
internal sealed class Module1
{
}
