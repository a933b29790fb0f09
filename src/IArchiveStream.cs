/// <summary>
/// Entries can be tested with CanHandle and ShouldSkip before their bytes go to Write.
/// </summary>
internal interface IArchiveStream
{
    bool CanHandle(Ionic.Zip.ZipEntry entry);

    bool ShouldSkip(Ionic.Zip.ZipEntry entry);

    void Write(byte[] buffer, int offset, int count);

    void Flush();
}
