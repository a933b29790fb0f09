internal enum ResultKind
{
    Unknown = 0,
    Success = 1,
    Failure = 2,
    Skipped = 3
}
