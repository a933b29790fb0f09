using System.IO;
using Newtonsoft.Json;

/// <summary>
/// The permissions of a transfer definition, read from a JSON permissions file. d runs the
/// duplicate check even without mapping groups and keeps the folders of duplicates, e turns the
/// listing cache on, f keeps that cache in the bucket instead of the data folder, g answers the
/// y/n prompt with yes.
/// </summary>
internal sealed class EntryAttributes
{
    public bool Enabled = true;
    public bool IsPublic;
    public bool d;
    public bool e;
    public bool f;
    public bool g;

    /// <summary>
    /// The file's values go over the defaults, so a file naming no value gives enabled
    /// permissions with everything else off.
    /// </summary>
    public static EntryAttributes FromFile(string path)
    {
        EntryAttributes attributes = new EntryAttributes();
        JsonConvert.PopulateObject(File.ReadAllText(path), attributes);
        return attributes;
    }

    public EntryAttributes Clone()
    {
        return (EntryAttributes)this.MemberwiseClone();
    }
}
