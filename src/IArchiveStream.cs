/// <summary>
/// Entries can be tested with CanHandle and ShouldSkip before their bytes go to Write.
/// </summary>
internal interface IArchiveStream
{
    bool CanHandle(ArchiveEntry entry);

    bool ShouldSkip(ArchiveEntry entry);

    void Write(byte[] buffer, int offset, int count);

    void Flush();
}
