/*
 * Runs a console command from start to finish. Run checks the argument count, switches output to
 * UTF-8 and routes log, account and progress events to console handlers. It then selects an
 * account from the third argument, calls the subclass's Execute, prints a notice and waits a few
 * seconds for pending log and completion work. A single static lock, syncRoot, serializes every
 * console write and prompt across these handlers. The same lock guards a one-line status area that
 * is redrawn in place with carriage returns and tracked by statusActive and statusLength.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using cylelin.lib;

abstract class ConsoleRunner : Command
{
    /// <summary>
    /// Captured once when the type is initialized, so the yellow sections below restore the colour
    /// the console had at that moment.
    /// </summary>
    protected static readonly ConsoleColor defaultForeground = Console.ForegroundColor;
    private static readonly Object syncRoot = new Object();
    /// <summary>
    /// True between BeginStatus and EndStatus; while set, the cursor sits at column 0 of the status
    /// line.
    /// </summary>
    private static Boolean statusActive;
    /// <summary>
    /// Widest status text written since BeginStatus, used to blank out leftovers of longer earlier
    /// text.
    /// </summary>
    private static Int32 statusLength;

    /// <summary>
    /// Its return value becomes Run's exit code once the account is selected.
    /// </summary>
    protected abstract UInt32 Execute(String[] args);

    protected override CommandBase2 Definition
    {
        get => new ModuleCatalog();
    }

    protected override String FormatUsage(String text)
    {
        return ResourceLoader.LookupString(11945) + Separator + ResourceLoader.LookupString(11910) + text + ResourceLoader.LookupString(11633);
    }

    public override UInt32 Run(String[] args)
    {
        UInt32 result;
        // Returns before any event is subscribed, so a bad argument count produces no log output
        // at all.
        if (!IsParametersCountValid(args, RequiredArgumentCount))
            return 160U;
        Console.OutputEncoding = Encoding.UTF8;
        // GetVerbosity is virtual and is read once here; the lambda in SubscribeLog captures that
        // value for the rest of the run.
        SubscribeLog(GetVerbosity(args));
        LogStartup(args);
        SubscribeAccountEvents();
        SubscribeProgress();
        // TrySelectAccount indexes args[2], so an argument array shorter than three would throw
        // here.
        if (!TrySelectAccount(args, out result))
            return result;
        UInt32 code = Execute(args);
        PrintNotice();
        // Each wait returns as soon as its condition is false and gives up after about five
        // seconds, so exit is never blocked for long.
        WaitWhile(LogWriter.HasPendingEntries, 5);
        WaitWhile(CompletionProbe.HasPending, 5);
        return code;
    }

    private Boolean TrySelectAccount(String[] args, out UInt32 code)
    {
        // A failed selection returns 87 from Run, after logging an error.
        code = SelectByName(args[2]) ? 0U : 87U;
        if (code != 0U)
        {
            LogWriter.LogError(ResourceLoader.LookupString(11729));
        }

        return code == 0U;
    }

    private static void WaitWhile(Func<Boolean> condition, Int32 seconds)
    {
        Int32 attempts = 0;
        Int32 maxAttempts = seconds * 10;
        // The condition is checked before the counter, so a false condition ends the loop with no
        // sleep. With seconds = 5, maxAttempts is 50, and attempts 0 through 49 each allow one 100
        // ms sleep, for about 5 s in total.
        while (condition() && attempts++ < maxAttempts)
        {
            Thread.Sleep(100);
        }
    }

    private static void BeginStatus()
    {
        if (Console.IsOutputRedirected)
            return;
        // The unlocked check skips the lock in the common case; the check repeated inside the lock
        // stops two threads from both starting a status line.
        if (statusActive)
            return;
        lock (syncRoot)
        {
            if (statusActive)
                return;
            // Text already on the current line would be overwritten by the carriage-return
            // drawing, so the status starts on a fresh line.
            if (Console.CursorLeft != 0)
            {
                Console.WriteLine();
            }

            statusActive = true;
            statusLength = 0;
        }
    }

    private static String FitToConsole(String text, out Int32 length)
    {
        Int32 width = 0;
        try
        {
            // BufferWidth can throw when there is no real console window; width 0 then means "do
            // not truncate".
            width = Console.BufferWidth;
        }
        catch
        {
            width = 0;
        }

        if (width <= 0)
        {
            length = text != null ? text.Length : 0;
            return text ?? String.Empty;
        }

        // One column is kept free so that writing the text cannot wrap the cursor onto the next
        // line. For a width of 80, at most 79 characters are written.
        Int32 maxLength = Math.Max(0, width - 1);
        String fitted = text ?? String.Empty;
        if (fitted.Length > maxLength)
        {
            fitted = fitted.Substring(0, maxLength);
        }

        length = fitted.Length;
        return fitted;
    }

    protected static void WriteStatus(String text)
    {
        if (Console.IsOutputRedirected)
            return;
        BeginStatus();
        lock (syncRoot)
        {
            Int32 length = 0;
            String fitted = FitToConsole(text, out length);
            // The sequence return, text, padding, return leaves the cursor at column 0, so the
            // next WriteStatus draws over the same line.
            Console.Write('\r');
            Console.Write(fitted);
            // If the previous widest text was 30 characters and the new text is 12, 18 spaces are
            // written to erase the rest.
            Int32 padding = statusLength - length;
            if (padding > 0)
            {
                Console.Write(new String(' ', padding));
            }

            Console.Write('\r');
            // The maximum is kept rather than the last length, so the padding always covers the
            // widest text shown so far.
            statusLength = Math.Max(statusLength, length);
        }
    }

    protected static void EndStatus(Boolean keepText = false, Boolean newLine = false)
    {
        if (Console.IsOutputRedirected)
            return;
        lock (syncRoot)
        {
            if (!statusActive)
                return;
            // With keepText set, only the cursor returns to column 0. Later output overwrites the
            // kept text unless newLine also moves to the next line.
            if (!keepText)
            {
                Console.Write('\r');
                if (statusLength > 0)
                {
                    Console.Write(new String(' ', statusLength));
                }

                Console.Write('\r');
            }
            else
            {
                Console.Write('\r');
            }

            if (newLine)
            {
                Console.WriteLine();
            }

            statusActive = false;
            statusLength = 0;
        }
    }

    protected static Boolean SelectByName(String name)
    {
        String value = name;
        String key = String.Empty;
        // Splits at the first colon only: "a:b:c" gives the name "a" and the key "b:c". Without a
        // colon the key stays empty and replaces any key the item already held.
        String[] parts = name.Split(new Char[] { ':' }, 2);
        if (parts.Length > 1)
        {
            value = parts[0];
            key = parts[1];
        }

        // Matches on DisplayName with ordinal, case-sensitive equality, and falls back to
        // RegionCode only when no display name matches.
        ProfileStore.ActiveItem = ProfileStore.Items.FirstOrDefault(item => value == item.DisplayName);
        if (!ProfileStore.HasActiveItem)
        {
            ProfileStore.ActiveItem = ProfileStore.Items.FirstOrDefault(item => value == item.RegionCode);
        }

        if (ProfileStore.HasActiveItem)
        {
            ProfileStore.ActiveItem.EncryptionKey = key;
        }

        // With no match, Activate would fall back to the last selected or the first account.
        return ProfileStore.HasActiveItem && ProfileStore.Activate();
    }

    private static void SubscribeAccountEvents()
    {
        AccountBase.Validating += OnValidating;
        AccountBase.Changed += OnAccountChanged;
        SsoAccount.SignInPending += OnSsoStatus;
    }

    private static void OnSsoStatus(Object sender, StatusEventArgs e)
    {
        // The lock keeps log lines and status redraws from interleaving with this multi-line
        // message.
        lock (syncRoot)
        {
            Console.WriteLine(ResourceLoader.LookupString(11681));
            if (!String.IsNullOrEmpty(e.Message))
            {
                Console.WriteLine(ResourceLoader.LookupString(11304) + e.Message);
            }

            if (!String.IsNullOrEmpty(e.Title))
            {
                Console.WriteLine(ResourceLoader.LookupString(11432) + e.Title);
            }

            Console.WriteLine();
        }
    }

    private static void OnAccountChanged(Object sender, EventArgs e)
    {
        lock (syncRoot)
        {
            ConsoleWriter.WriteWarning(ResourceLoader.LookupString(11406));
        }
    }

    private static void OnValidating(Object sender, ConfirmMessageEventArgs e)
    {
        // Keys cannot be read from redirected input, so no passphrase can follow: the prompt is
        // cancelled rather than read from a stream that never gives Enter.
        if (Console.IsInputRedirected)
        {
            e.IsCancelled = true;
            return;
        }
        lock (syncRoot)
        {
            // The lock stays held while the passphrase is typed, so no other console output lands
            // in the middle of the prompt. The sender must be an AccountBase or the cast throws.
            Console.Write(ResourceLoader.LookupString(11242) + ((AccountBase)sender).RegionCode + ResourceLoader.LookupString(10805));
            e.Reason = ReadHidden();
        }
    }

    private static String ReadHidden()
    {
        ConsoleKeyInfo key;
        String text = String.Empty;
        do
        {
            key = Console.ReadKey(true);
            // Every key other than Backspace and Enter is appended and echoed with a fixed mask
            // string instead of the real character.
            if (key.Key != ConsoleKey.Backspace && key.Key != ConsoleKey.Enter)
            {
                text = text + key.KeyChar.ToString();
                Console.Write(ResourceLoader.LookupString(10568));
            }
            else if (key.Key == ConsoleKey.Backspace && text.Length > 0)
            {
                text = text.Substring(0, text.Length - 1);
                Console.Write(ResourceLoader.LookupString(10550));
            }
        } while (ConsoleKey.Enter != key.Key);
        Console.Write(ResourceLoader.LookupString(10546));
        return text;
    }

    private static void SubscribeProgress()
    {
        Progress.a += OnProgressStarted;
        Progress.b += OnProgressFinished;
    }

    private static void OnProgressStarted(String path, ref KindCode choice, ref Boolean applyToAll, ref String input)
    {
        // The prompt is built from resource strings around the file name only, not the full path.
        AskChoice(String.Empty + ResourceLoader.LookupString(10545) + LongPathFile.GetFileName(path) + ResourceLoader.LookupString(10531) + ResourceLoader.LookupString(10265) + ResourceLoader.LookupString(10478) + ResourceLoader.LookupString(10103) + ResourceLoader.LookupString(10033), ref choice, ref applyToAll, ref input);
    }

    private static void OnProgressFinished(String path, ref KindCode choice, ref Boolean applyToAll, ref String input)
    {
        String prompt = String.Empty + ResourceLoader.LookupString(9989) + LongPathFile.GetFileName(path) + ResourceLoader.LookupString(8330) + ResourceLoader.LookupString(24538) + ResourceLoader.LookupString(23180) + ResourceLoader.LookupString(22858);
        Console.ForegroundColor = ConsoleColor.Yellow;
        AskChoice(prompt, ref choice, ref applyToAll, ref input);
        Console.ForegroundColor = defaultForeground;
    }

    private static void AskChoice(String prompt, ref KindCode choice, ref Boolean applyToAll, ref String input)
    {
        String answer = String.Empty;
        // choice is reset first so the loop always asks at least once, whatever value the caller
        // passed in.
        choice = KindCode.e;
        lock (syncRoot)
        {
            while (KindCode.e == choice)
            {
                // Empty lines just repeat the prompt. Only the first letter of the upper-cased
                // answer is looked up, and any letter that maps to KindCode.e prints a message and
                // asks again.
                while (String.IsNullOrEmpty(answer))
                {
                    Console.Write(prompt);
                    String line = Console.ReadLine();
                    // A null line (end of input) ends the prompt, since no answer can follow.
                    if (line == null)
                        throw new EndOfStreamException();
                    answer = line.ToUpper();
                }

                choice = KindNames2.Instance[answer.Substring(0, 1)];
                if (KindCode.e == choice)
                {
                    Console.WriteLine(ResourceLoader.LookupString(22831));
                    answer = String.Empty;
                }
            }

            // applyToAll comes from the answer's second character, so a one-letter answer always
            // yields false.
            applyToAll = answer.Length > 1 && ResourceLoader.LookupString(22485) == answer.Substring(1, 1);
            // Only for KindCode.b is a hidden line read into input; otherwise input keeps the
            // caller's value.
            if (KindCode.b == choice)
            {
                Console.Write(ResourceLoader.LookupString(22483));
                input = ReadHidden();
            }
        }
    }

    protected virtual LogVerbosity GetVerbosity(String[] args)
    {
        return LogVerbosity.Brief;
    }

    private void SubscribeLog(LogVerbosity verbosity)
    {
        LogWriter.EntriesWritten += (sender, e) => WriteEntries(e, verbosity);
    }

    private static void WriteEntries(LogEntriesEventArgs e, LogVerbosity verbosity)
    {
        lock (syncRoot)
        {
            LogEntry[] entries = e.Entries;
            for (Int32 i = 0; i < entries.Length; i++)
            {
                LogEntry entry = entries[i];
                Int32 level = entry.Level;
                // Levels 2 and 3 are always shown as warnings and errors. Any other level is
                // printed only when verbosity is not WarningsAndErrors.
                if (level == 2)
                {
                    ConsoleWriter.WriteWarning(String.Format(ResourceLoader.LookupString(11396), entry));
                }
                else if (level == 3)
                {
                    ConsoleWriter.WriteError(String.Format(ResourceLoader.LookupString(11396), entry));
                }
                else if (LogVerbosity.WarningsAndErrors != verbosity)
                {
                    Console.WriteLine(String.Format(ResourceLoader.LookupString(10269), entry));
                }
            }
        }
    }

    private static void PrintNotice()
    {
        if (!DebugFlags.SuppressNotice)
        {
            Console.WriteLine(ResourceLoader.LookupString(22137));
            Console.WriteLine(ResourceLoader.LookupString(22077));
            Console.WriteLine(ResourceLoader.LookupString(22261));
            Console.WriteLine(ResourceLoader.LookupString(22219));
        }
    }

    private static void LogStartup(String[] args)
    {
        // The copy keeps the caller's array intact while the key after the colon in the account
        // argument is masked, for example "name:secret" becomes "name:***".
        String[] shown = (String[])args.Clone();
        if (shown.Length > 2 && shown[2] != null && shown[2].IndexOf(':') >= 0)
        {
            shown[2] = shown[2].Substring(0, shown[2].IndexOf(':') + 1) + "***";
        }

        LogWriter.LogVerbose(UiText.UserAgent + ResourceLoader.LookupString(21840) + GetMachineUser() + ResourceLoader.LookupString(21798));
        LogWriter.LogVerbose(ResourceLoader.LookupString(21796) + String.Join(ResourceLoader.LookupString(21801), shown));
    }

    private static String GetMachineUser()
    {
        try
        {
            // Environment.MachineName can throw InvalidOperationException; any exception here
            // falls back to a fixed resource string rather than failing startup logging.
            return Environment.MachineName + ResourceLoader.LookupString(21783) + Environment.UserName;
        }
        catch (Exception ex)
        {
            ErrorLog.IgnoreException(ex);
        }

        return ResourceLoader.LookupString(21781);
    }

    protected void PrintList<T>(T[] items, String title, ItemFormatter<T> formatter)
    {
        Console.ForegroundColor = ConsoleColor.Yellow;
        Console.WriteLine();
        Console.WriteLine();
        Console.WriteLine(new String('-', 80));
        Console.WriteLine(title);
        Console.WriteLine(new String('-', 80));
        // formatter is called once per item in array order, each result on its own line between
        // 80-dash rules.
        EnumerableExtensions.ForEach<T>(items, item => Console.WriteLine(formatter(item)));
        Console.WriteLine(new String('-', 80));
        Console.WriteLine();
        Console.ForegroundColor = defaultForeground;
    }

    protected static Int32 PromptOption(String question, out Boolean applyToAll)
    {
        String answer = String.Empty;
        Boolean answered = false;
        Int32 option = 0;
        lock (syncRoot)
        {
            do
            {
                Console.Write(ResourceLoader.LookupString(21890) + question + ResourceLoader.LookupString(19529));
                String line = Console.ReadLine();
                // A null line (end of input) ends the prompt, since no answer can follow.
                if (line == null)
                    throw new EndOfStreamException();
                // Lower-casing makes the choice letters case-insensitive: the first letter 'o',
                // 's' or 'r' maps to 1, 2 or 3, and anything else asks again.
                answer = line.ToLower();
                if (answer.Length > 0)
                {
                    switch (answer[0])
                    {
                        case 'o':
                            option = 1;
                            answered = true;
                            break;
                        case 's':
                            option = 2;
                            answered = true;
                            break;
                        case 'r':
                            option = 3;
                            answered = true;
                            break;
                    }
                }
            } while (!answered);
        }

        // Evaluated on the last accepted answer. "oa" gives option 1 with applyToAll true, while
        // "over" gives option 1 with applyToAll false because its length is not 2.
        applyToAll = 2 == answer.Length && 'a' == answer[1];
        return option;
    }

    /// <summary>
    /// Turns one item into the line PrintList writes for it.
    /// </summary>
    protected delegate String ItemFormatter<T>(T item);
}
