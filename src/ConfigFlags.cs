[System.Flags]
internal enum ConfigFlags
{
    None = 0,
    Alpha = 1,
    Beta = 2
}
