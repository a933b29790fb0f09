using System;

internal sealed class ManifestEventArgs : EventArgs
{
    public readonly Manifest Manifest;

    public ManifestEventArgs(Manifest manifest)
    {
        Manifest = manifest;
    }
}
