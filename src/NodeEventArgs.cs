using System;

internal sealed class NodeEventArgs : EventArgs
{
    public readonly FsNode Node;

    public NodeEventArgs(FsNode node)
    {
        this.Node = node;
    }
}
