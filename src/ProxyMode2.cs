internal enum ProxyMode2
{
    Off = 0,
    System = 1,
    Manual = 2,
    Unknown = -1
}
