using System.IO;
using Newtonsoft.Json;

/// <summary>
/// The store of transfer definitions: a JSON array of ResultRecord in the settings folder.
/// </summary>
internal static class ItemSource
{
    private static string FilePath => Path.Combine(AppSettings.Instance.DirectoryPath, "nodes.json");

    /// <summary>
    /// All stored definitions; no file gives none.
    /// </summary>
    public static ResultRecord[] LoadAll()
    {
        if (!File.Exists(FilePath))
        {
            return new ResultRecord[0];
        }
        return JsonConvert.DeserializeObject<ResultRecord[]>(File.ReadAllText(FilePath)) ?? new ResultRecord[0];
    }
}
