/*
 * Runs a one-way comparison and synchronization between a source tree and a target tree, each
 * either local (FileNode) or remote (GroupNode). Execute reads the paths and options, builds and
 * scans both trees, compares them, prints what would change, asks for confirmation and then
 * synchronizes. Each long step runs as a job on a one-worker Dispatcher, and the calling method
 * blocks on an AutoResetEvent that the job's Finished handler sets, so the steps run strictly one
 * after another. The first nonzero code from any step stops the pipeline and becomes Execute's
 * result.
 */
using System;
using System.Collections.Generic;
using System.Threading;

internal sealed class ToolCommand : CommandBase
{
	private delegate uint NodeAction(Node node);

	public override string CommandName => StringTable.Get(5867);

	protected override void ShowHelp()
	{
		HelpWriter.Print(string.Concat(new string[]{StringTable.Get(5844), CommandName, StringTable.Get(5823), Highlight(StringTable.Get(5797)), StringTable.Get(5762), NewLine, StringTable.Get(5145), NewLine, StringTable.Get(7122), NewLine, StringTable.Get(7083), NewLine, StringTable.Get(7021)}));
	}

	/// <summary>
	/// The options argument is optional: with only the five required arguments, an ArgSpec with
	/// IsSet false is returned instead of parsing.
	/// </summary>
	private ArgSpec _ParseOptions(string[] args)
	{
		if(args.Length >= 6)
			return ArgSpec.Parse(args[5]);

		return new ArgSpec { IsSet = false };
	}

	protected override uint RequiredArgCount => 5u;

	protected override uint Execute(string[] args)
	{
		// Only the target path is checked for '*' or '?'; the source path is not.
		if(args[4].IndexOfAny(new char[]{'*', '?'}) > -1){
			ConsoleOutput.WriteError(StringTable.Get(6946));
			return 87u;
		}

		var state = new ParseState();
		// Trailing backslashes and double quotes are trimmed from both paths, so a quoted path
		// ending in a backslash, such as C:\dir\", becomes C:\dir.
		state.SourcePath = args[3].TrimEnd(new char[]{'\\', '"'});
		state.TargetPath = args[4].TrimEnd(new char[]{'\\', '"'});
		state.Options = _ParseOptions(args);

		Node source;
		Node target;

		var result = _BuildNodes(state, out source, out target);

		if(result != 0u)
			return result;

		result = _Compare(source, target, state.Options);

		if(result != 0u)
			return result;

		_PrintSummary(source, target);

		// Declining the prompt is not treated as an error and returns 0.
		if(!_Confirm(state.Options.AutoConfirm))
			return 0u;

		return _Synchronize(source, target, state);
	}

	/// <summary>
	/// Which side is local and which is remote comes from state.Kind. Remote paths lose their first
	/// three characters before becoming a GroupNode. Both out parameters are assigned in every
	/// branch, including the default one.
	/// </summary>
	private uint _BuildNodes(ParseState state, out Node source, out Node target)
	{
		switch(state.Kind){
			case NodeKind.LocalToRemote:
				source = new FileNode(state.SourcePath);
				target = new GroupNode(state.TargetPath.Remove(0, 3));
				return _ScanBoth(source, target, _ScanLocal, _ScanRemote);
			case NodeKind.RemoteToLocal:
				source = new GroupNode(state.SourcePath.Remove(0, 3));
				target = new FileNode(state.TargetPath);
				return _ScanBoth(source, target, _ScanRemote, _ScanLocal);
			case NodeKind.RemoteToRemote:
				source = new GroupNode(state.SourcePath.Remove(0, 3));
				target = new GroupNode(state.TargetPath.Remove(0, 3));
				return _ScanBoth(source, target, _ScanRemote, _ScanRemote);
			default:
				target = source = new Node(string.Empty, string.Empty);
				ConsoleOutput.WriteError(StringTable.Get(6911));
				return 87u;
		}
	}

	/// <summary>
	/// Scans the source first and skips the target scan if the source scan returns a nonzero code.
	/// </summary>
	private static uint _ScanBoth(Node source, Node target, NodeAction scanSource, NodeAction scanTarget)
	{
		var result = scanSource(source);

		if(result != 0u)
			return result;

		result = scanTarget(target);

		if(result != 0u)
			return result;

		return 0u;
	}

	private uint _ScanLocal(Node node)
	{
		ConsoleOutput.WriteLine(StringTable.Get(6834));
		StartProgress();

		var done = new AutoResetEvent(false);
		uint result = 0u;

		// The result variable is captured by the Finished handler, and WaitOne below blocks until
		// that handler has run, so the returned value is the one the handler set.
		new Dispatcher(1).Run(new LocalScanJob(node){
			StatusChanged = (sender, e) => UpdateProgress((sender as Job).StatusText),
			Finished = (sender, e) => {
				StopProgress();
				var job = (Job)sender;

				if(job.Failed){
					ConsoleOutput.WriteError(StringTable.Get(6545) + job.ErrorText);
					result = 31u;
				}

				done.Set();
			}
		});

		done.WaitOne();
		return result;
	}

	/// <summary>
	/// Unlike _ScanLocal, this scan shows no progress because it attaches no StatusChanged handler.
	/// </summary>
	private uint _ScanRemote(Node node)
	{
		ConsoleOutput.WriteLine(StringTable.Get(6826));

		var done = new AutoResetEvent(false);
		uint result = 0u;

		new Dispatcher(1).Run(new RemoteScanJob(node){
			Finished = (sender, e) => {
				var job = (Job)sender;

				if(job.Failed){
					ConsoleOutput.WriteError(StringTable.Get(6511) + job.ErrorText);
					result = 31u;
				}

				done.Set();
			}
		});

		done.WaitOne();
		return result;
	}

	private uint _Compare(Node source, Node target, ArgSpec options)
	{
		ConsoleOutput.WriteLine(StringTable.Get(6787));
		StartProgress();

		var done = new AutoResetEvent(false);
		uint result = 0u;

		new Dispatcher(1).Run(new CompareJob(source, target, options){
			StatusChanged = (sender, e) => UpdateProgress((sender as Job).StatusText),
			Finished = (sender, e) => {
				StopProgress();
				var job = (Job)sender;

				if(job.Failed){
					ConsoleOutput.WriteError(StringTable.Get(6478) + job.ErrorText);
					result = 31u;
				}

				done.Set();
			}
		});

		done.WaitOne();
		return result;
	}

	/// <summary>
	/// Added, modified and skipped counts come from the source tree, while removed counts come from
	/// the target tree. The last pair printed is the source tree's totals.
	/// </summary>
	private void _PrintSummary(Node source, Node target)
	{
		long addedCount = 0L;
		long addedSize = 0L;
		_CountAdded(source, ref addedCount, ref addedSize);

		long modifiedCount = 0L;
		long modifiedSize = 0L;
		_CountModified(source, ref modifiedCount, ref modifiedSize);

		long removedCount = 0L;
		long removedSize = 0L;
		_CountRemoved(target, ref removedCount, ref removedSize);

		long skippedCount = 0L;
		long skippedSize = 0L;
		_CountSkipped(source, ref skippedCount, ref skippedSize);

		Console.WriteLine(new string('-', 80));

		ConsoleOutput.WriteLine(string.Format(StringTable.Get(6783), new object[]{
			addedCount, _FormatSize(addedSize),
			modifiedCount, _FormatSize(modifiedSize),
			removedCount, _FormatSize(removedSize),
			skippedCount, _FormatSize(skippedSize),
			source.TotalCount, _FormatSize(source.TotalSize)
		}));
	}

	/// <summary>
	/// Returns null when the size is 0 or negative, and string.Format renders null as an empty
	/// string, so zero sizes print nothing.
	/// </summary>
	private static string _FormatSize(long size)
	{
		return (size > 0L) ? string.Concat(StringTable.Get(6698), SizeFormatter.Format(size), StringTable.Get(6697)) : null;
	}

	/// <summary>
	/// Every flagged node is counted and its path printed, containers included, but size is added
	/// only for flagged non-containers. Containers are always recursed into, flagged or not. For
	/// example, an added folder holding added files of 10 and 20 bytes gives count 3 and size 30.
	/// The three methods below follow the same pattern with their own flags.
	/// </summary>
	private static void _CountAdded(Node node, ref long count, ref long size)
	{
		foreach(var child in node.Children){
			if(child.IsAdded){
				++count;
				ConsoleOutput.WriteLine(StringTable.Get(6679) + child.Path);
			}

			if(child.IsContainer)
				_CountAdded(child, ref count, ref size);
			else if(child.IsAdded)
				size += child.Size;
		}
	}

	private static void _CountModified(Node node, ref long count, ref long size)
	{
		foreach(var child in node.Children){
			if(child.IsModified){
				++count;
				ConsoleOutput.WriteLine(StringTable.Get(6672) + child.Path);
			}

			if(child.IsContainer)
				_CountModified(child, ref count, ref size);
			else if(child.IsModified)
				size += child.Size;
		}
	}

	private static void _CountRemoved(Node node, ref long count, ref long size)
	{
		foreach(var child in node.Children){
			if(child.IsRemoved){
				++count;
				ConsoleOutput.WriteLine(StringTable.Get(6681) + child.Path);
			}

			if(child.IsContainer)
				_CountRemoved(child, ref count, ref size);
			else if(child.IsRemoved)
				size += child.Size;
		}
	}

	private static void _CountSkipped(Node node, ref long count, ref long size)
	{
		foreach(var child in node.Children){
			if(child.IsSkipped){
				++count;
				ConsoleOutput.WriteLine(StringTable.Get(6670) + child.Path);
			}

			if(child.IsContainer)
				_CountSkipped(child, ref count, ref size);
			else if(child.IsSkipped)
				size += child.Size;
		}
	}

	/// <summary>
	/// Reading null, which is the end of input, returns false instead of looping forever. The
	/// answer is upper-cased before it is compared, and any other answer repeats the prompt.
	/// </summary>
	private bool _Confirm(bool autoConfirm)
	{
		if(autoConfirm)
			return true;

		while(true){
			ConsoleOutput.WriteLine(StringTable.Get(6646));

			var line = Console.ReadLine();

			if(line == null)
				return false;

			var answer = line.ToUpper();

			if(answer == StringTable.Get(6612))
				return true;

			if(answer == StringTable.Get(6610))
				return false;
		}
	}

	private uint _Synchronize(Node source, Node target, ParseState state)
	{
		ConsoleOutput.WriteLine(StringTable.Get(6608));

		CancelMonitor.CancelRequested += new CancelMonitor.CancelRequestedHandler(OnCancelRequested);

		var done = new AutoResetEvent(false);
		var failed = false;
		// Failures of single items are collected here without stopping the job and are listed
		// after it finishes.
		var failures = new List<Tuple<string, string>>();

		new Dispatcher(1).Run(new SyncJob(source, target, state){
			ItemFailed = (sender, e) => failures.Add(new Tuple<string, string>(e.Item.Path, e.Item.Message)),
			Finished = (sender, e) => {
				var job = sender as Job;
				failed = job.Failed;

				if(failed)
					ConsoleOutput.WriteError(StringTable.Get(6434) + job.ErrorText);

				done.Set();
			}
		});

		done.WaitOne();

		if(failures.Count > 0)
			PrintList(failures.ToArray(), StringTable.Get(6601), item => string.Concat(new string[]{StringTable.Get(6515), item.Item1, StringTable.Get(6524), item.Item2, StringTable.Get(6496)}));

		// Returns 31 if the job as a whole failed or if even one item failed.
		if(failed || (failures.Count > 0))
			return 31u;

		return 0u;
	}
}
