using System;
using System.Collections.Generic;
using System.Linq;

internal sealed class ShowCommand : ItemCommandBase<SettingsCommandBase>
{
    protected override uint ExecuteItems(SettingsCommandBase[] items, string[] args)
    {
        Console.WriteLine(DictionaryExtensions.ToFormattedString<object>(
            items.ToDictionary(item => item.Name, item => (object)item.ReadValue(AppSettings.Instance)),
            0, true, ResourceLoader.LookupString(28627), null, false));
        return 0;
    }

    public ShowCommand()
    {
    }
}

internal sealed class ApplyCommand : ParameterizedCommandBase<SettingsCommandBase>
{
    protected override uint ExecuteWithOptions(SettingsCommandBase[] items, Dictionary<string, string> changeSet)
    {
        foreach (var item in items)
        {
            if (changeSet.ContainsKey(item.Name))
            {
                item.WriteValue(AppSettings.Instance, changeSet[item.Name]);
            }
        }

        AppSettings.Instance.WriteToDisk();
        OnSaved();
        return 0;
    }

    protected void OnSaved()
    {
    }

    public ApplyCommand()
    {
    }
}
