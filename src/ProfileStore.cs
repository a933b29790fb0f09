/*
 * Keeps the account list and the selected account in memory, loading them from an XML file when
 * the type is first used and rewriting the whole file on every change. AddItem and SaveAll funnel
 * into SaveItems, which normalizes names, writes through a temporary file with retries, re-derives
 * the selection and raises events. ActiveItem falls back from the cached selection to the
 * remembered name, then to the first account, then to a logon request.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml;

static class ProfileStore
{
    /// <summary>
    /// ActiveItem raises this only when no account exists; a handler answers by setting Account on
    /// the arguments or by marking them cancelled.
    /// </summary>
    private static event EventHandler<AccountSelectedEventArgs> RequestToShowLogonWindowHandlers = null;
    private static event EventHandler<AccountSelectedEventArgs> NewAccountAddedHandlers = null;
    private static event EventHandler<AccountSelectedEventArgs> AccountSelectedHandlers = null;
    private static event EventHandler<AccountSelectedEventArgs> RequestToChangeAccountHandlers = null;
    private static event EventHandler<MessageEventArgs> RequestToShowErrorHandlers = null;
    private static event EventHandler AccountListChangedHandler = null;
    private static readonly string FILE_ACCOUNTS = ResourceLoader.LookupString(26495);
    /// <summary>
    /// Holds the name read from the root attribute of the loaded file; ActiveItem looks for it
    /// first, and SaveItems uses it while nothing is selected.
    /// </summary>
    private static string m_lastSelectedAccount = null;

    private static AccountBase[] m_accounts = null;
    private static readonly object m_accounts_sync = new object();
    private static readonly object m_selectedAccount_sync = new object();
    private static AccountBase m_selectedAccount = null;
    private static readonly object m_FilesOperationSync = new object();

    private static string AccountsPath
    {
        get { return LongPathFile.Combine(AppSettings.Instance.DirectoryPath, FILE_ACCOUNTS); }
    }

    private static string LegacyAccountsPath
    {
        get { return LongPathFile.Combine(AppSettings.Instance.DirectoryPath, ResourceLoader.LookupString(26780)); }
    }

    private static string AccountsMirrorPath
    {
        get { return AccountsPath + ResourceLoader.LookupString(26761); }
    }

    private static string LegacyAccountsMirrorPath
    {
        get { return LegacyAccountsPath + ResourceLoader.LookupString(26482); }
    }

    static ProfileStore()
    {
        // The main file and the mirror each fall back to their legacy name separately, so a
        // current main file may be paired with a legacy mirror.
        lock (m_accounts_sync)
        {
            m_accounts = LoadItems(
                LongPathFile.FileExists(AccountsPath) ? AccountsPath : LegacyAccountsPath,
                LongPathFile.FileExists(AccountsMirrorPath) ? AccountsMirrorPath : LegacyAccountsMirrorPath);
        }
    }

    public static AccountBase[] Items
    {
        get
        {
            lock (m_accounts_sync)
                return m_accounts.ToArray();
        }
    }

    public static AccountBase FindByName(string name)
    {
        return Items.FirstOrDefault((a) => name == a.DisplayName);
    }

    public static AccountBase ActiveItem
    {
        get
        {
            lock (m_selectedAccount_sync)
            {
                if (null != m_selectedAccount)
                    return m_selectedAccount;
            }

            AccountBase current = null;
            AccountBase first = null;

            lock (m_accounts_sync)
            {
                current = m_accounts?.FirstOrDefault((a) => a.DisplayName == m_lastSelectedAccount);
                first = current ?? m_accounts?.FirstOrDefault();
            }

            if (null != current)
            {
                SetActiveItem(current, true);
                return current;
            }

            if (null != first)
            {
                // Picking up 1st if last one is not found
                SetActiveItem(first, true);
                return first;
            }

            // With no subscriber there is no way to get an account, so the getter logs a warning
            // and returns null.
            if (null == RequestToShowLogonWindowHandlers)
            {
                LogWriter.LogWarning(ResourceLoader.LookupString(26437));
                return null;
            }

            var args = new AccountSelectedEventArgs();
            RequestToShowLogonWindowHandlers.Invoke(null, args);
            if (!args.IsCancelled && null != args.Account)
            {
                // The list was empty here, so SaveItems already selects this account as the first
                // item and raises the selection event; the next line then sees the same name and
                // raises nothing.
                AddItem(args.Account);
                SetActiveItem(args.Account, true);
                return args.Account;
            }
            return null;
        }

        set
        {
            SetActiveItem(value, true);
        }
    }

    /// <summary>
    /// Reads only the cached selection, so unlike ActiveItem it never falls back or prompts for
    /// logon.
    /// </summary>
    public static bool HasActiveItem => null != CurrentItem;

    public static AccountBase CurrentItem
    {
        get
        {
            lock (m_selectedAccount_sync)
                return m_selectedAccount;
        }
    }

    /// <summary>
    /// Accounts are compared by DisplayName, so swapping in another account with the same name
    /// raises no event; handlers run while the selection lock is held.
    /// </summary>
    private static void SetActiveItem(AccountBase account, bool notify)
    {
        lock (m_selectedAccount_sync)
        {
            string prevName = m_selectedAccount?.DisplayName;
            m_selectedAccount = account;

            if (notify && prevName != account?.DisplayName)
            {
                AccountSelectedHandlers?.Invoke(new object(), new AccountSelectedEventArgs() { Account = account });
            }
        }
    }

    public static bool Activate()
    {
        // The first ActiveItem read may pick an account or prompt for one; later reads return that
        // cached selection unless another thread changes it in between.
        if (null != ActiveItem && ActiveItem.Validate(false))
        {
            RequestToChangeAccountHandlers?.Invoke(ActiveItem, new AccountSelectedEventArgs() { Account = ActiveItem });
            return true;
        }
        return false;
    }

    #region IO

    private static AccountBase[] LoadItems(string path, string backupPath)
    {
        // A missing main file yields an empty list and leaves the remembered name unset.
        if (!LongPathFile.FileExists(path))
            return new AccountBase[0];

        XmlLoader doc = LoadDocument(path, backupPath);
        if (doc.DocumentElement.Attributes[ResourceLoader.LookupString(26349)] != null)
            m_lastSelectedAccount = doc.DocumentElement.Attributes[ResourceLoader.LookupString(26349)].InnerText;

        try
        {
            // Any exception while converting a node throws away the whole list rather than
            // skipping that one account.
            return Normalize(doc.Nodes.Select(x => AccountBase.FromXml(x.OuterXml)).ToArray());
        }
        catch (Exception ex)
        {
            LogWriter.LogWarning(string.Format(ResourceLoader.LookupString(26269), ex));
            ReportBrokenFile(FILE_ACCOUNTS);
        }
        return new AccountBase[0];
    }

    /// <summary>
    /// Drops null entries, then gives each empty or already-seen name a generated one, changing the
    /// account objects in place; for the names A, A and empty, the first A stays and the other two
    /// get generated names that differ from every name before them.
    /// </summary>
    private static AccountBase[] Normalize(AccountBase[] accounts)
    {
        AccountBase[] result = (accounts ?? new AccountBase[0]).Where(x => null != x).ToArray();
        var names = new System.Collections.Generic.Dictionary<string, int>();

        foreach (AccountBase account in result)
        {
            if (string.IsNullOrEmpty(account.DisplayName) || names.ContainsKey(account.DisplayName))
            {
                account.DisplayName = AppContext.Current.GenerateName();
                // A generated name is checked only against earlier accounts; a later account with
                // that name is renamed when it is reached, so names.Add never meets a duplicate.
                while (names.ContainsKey(account.DisplayName))
                    account.DisplayName = AppContext.Current.GenerateName();
            }
            names.Add(account.DisplayName, 0);
        }
        return result;
    }

    /// <summary>
    /// Tries the main file, then the backup; each file that fails to parse is renamed aside with a
    /// suffix, and if neither parses, a new document built from a resource template is returned.
    /// </summary>
    private static XmlLoader LoadDocument(string path, string backupPath)
    {
        try
        {
            return XmlLoader.Load(path);
        }
        catch (Exception)
        {
            if (LongPathFile.FileExists(path))
                LongPathFile.MoveFile(path, path + ResourceLoader.LookupString(40326));

            if (LongPathFile.FileExists(backupPath))
            {
                try
                {
                    return XmlLoader.Load(backupPath);
                }
                catch
                {
                    LongPathFile.MoveFile(backupPath, backupPath + ResourceLoader.LookupString(40326));
                    ReportBrokenFile(backupPath);
                }
            }
            else
            {
                // The main file is reported only when there is no backup; when the backup loads,
                // no report is made even though the main file was moved aside.
                ReportBrokenFile(path);
            }
        }
        return XmlLoader.Create(ResourceLoader.LookupString(38089));
    }

    private static void ReportBrokenFile(string path)
    {
        string message = ResourceLoader.LookupString(38065) + Path.GetFileName(path) + ResourceLoader.LookupString(37742);
        LogWriter.LogWarning(message);
        RequestToShowErrorHandlers?.Invoke(null, new MessageEventArgs() { Message = message });
    }

    public static void SaveItems(AccountBase[] accounts)
    {
        string activeName = CurrentItem?.DisplayName ?? m_lastSelectedAccount;
        AccountBase[] items;

        lock (m_accounts_sync)
        {
            m_accounts = Normalize(accounts);
            items = m_accounts.ToArray();
        }

        var doc = new XmlDocument();
        XmlElement list = doc.CreateElement(ResourceLoader.LookupString(37666));

        foreach (var a in items)
        {
            XmlDocumentFragment fragment = doc.CreateDocumentFragment();
            fragment.InnerXml = a.ToXml();
            list.AppendChild(fragment);
        }

        // Keeps the previous selection if its name survives normalization and otherwise takes the
        // first account; an empty list gives null, so no attribute is written and the selection
        // below is cleared.
        string selectedName = items.Any(x => x.DisplayName == activeName)
            ? activeName
            : items.FirstOrDefault()?.DisplayName;

        if (!string.IsNullOrEmpty(selectedName))
        {
            XmlAttribute attr = doc.CreateAttribute(ResourceLoader.LookupString(37648));
            attr.Value = selectedName;
            list.Attributes.Append(attr);
        }

        doc.AppendChild(list);

        // The in-memory list is already replaced, but if this write throws after its retries, the
        // selection update and the list-change event below do not run.
        WriteWithBackupAndMirroring2(doc, AccountsPath, AccountsMirrorPath);

        SetActiveItem(items.FirstOrDefault(x => x.DisplayName == selectedName), true);

        AccountListChangedHandler?.Invoke(new object(), EventArgs.Empty);
    }

    /// <summary>
    /// Saves to a uniquely named temporary file in the target directory, then moves it into place
    /// or swaps it in with File.Replace, copying the displaced old content to the mirror path; the
    /// mirror so holds the previous save, and a failed copy is ignored.
    /// </summary>
    private static void WriteWithBackupAndMirroring2(XmlDocument xml, string path, string pathMirror)
    {
        // Trying to make tmp file and write/save there
        var dir = Path.GetDirectoryName(path);
        // Makes up to ten attempts; an IOException or UnauthorizedAccessException is retried after
        // 100 ms times the attempt number, which is 4.5 s of waiting in all before the tenth
        // failure is rethrown, and other exceptions propagate at once.
        for (int i = 1; ; i++)
        {
            var tmpFileName = LongPathFile.Combine(dir, LongPathFile.GetFileName(path) + ResourceLoader.LookupString(37499) + Guid.NewGuid().ToString() + ResourceLoader.LookupString(37443));
            try
            {
                xml.Save(tmpFileName);
                lock (m_FilesOperationSync)
                {
                    // File.Replace needs an existing destination, so the first save uses a plain
                    // move and writes no mirror.
                    if (!File.Exists(path))
                    {
                        File.Move(tmpFileName, path);
                    }
                    else
                    {
                        var fileReplaceBackup = LongPathFile.Combine(dir, LongPathFile.GetFileName(pathMirror) + ResourceLoader.LookupString(37499) + Guid.NewGuid().ToString() + ResourceLoader.LookupString(37443));
                        try
                        {
                            File.Replace(tmpFileName, path, fileReplaceBackup, true);
                            try
                            {
                                File.Copy(fileReplaceBackup, pathMirror, true);
                            }
                            catch
                            { }
                        }
                        finally
                        {
                            try
                            {
                                if (File.Exists(fileReplaceBackup))
                                    File.Delete(fileReplaceBackup);
                            }
                            catch
                            { }
                        }
                    }
                }
                // OK: Done
                return;
            }
            catch (IOException)
            {
                if (10 <= i)
                    throw;
            }
            catch (UnauthorizedAccessException)
            {
                if (10 <= i)
                    throw;
            }
            finally
            {
                try
                {
                    // This runs after every attempt, including the successful one, where the
                    // temporary file has already been moved away.
                    if (File.Exists(tmpFileName))
                        File.Delete(tmpFileName);
                }
                catch
                { }
            }
            Thread.Sleep(100 * i);
        }
    }

    public static void AddItem(AccountBase acc)
    {
        AccountBase[] accounts;
        lock (m_accounts_sync)
        {
            accounts = (m_accounts ?? new AccountBase[0]).Concat(new AccountBase[] { acc }).ToArray();
        }

        SaveItems(accounts);

        NewAccountAddedHandlers?.Invoke(null, new AccountSelectedEventArgs() { Account = acc });
    }

    public static void SaveAll()
    {
        // Rewrites the current list, which also renormalizes the names and re-derives the
        // selection.
        SaveItems(Items);
    }

    #endregion
}
