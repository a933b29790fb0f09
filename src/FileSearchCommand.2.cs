using System;

using System.Collections.Generic;
using System.Linq;
using System.Threading;

internal sealed class FileSearchCommand : Command
{
	#region abstract implementations

	public override string Description
	{
		get
		{
			return StringTable.bi(16270);
		}
	}

	protected override void PrintUsage()
	{
		ConsoleLog.d(StringTable.bi(11031) + x(StringTable.bi(11112)) + StringTable.bi(11206));
	}

	protected override uint ErrorExitCode
	{
		get
		{
			return 5;
		}
	}

	protected override uint Execute(string[] args)
	{
		OperationRequest request = default(OperationRequest);

		List<ErrorItem> errors = new List<ErrorItem>();
		uint exitCode;
		PathArgument path;
		string targetName;
		bool keepName;
		bool firstFlag;
		bool secondFlag;
		if (!ParseArguments(
			args,
			out exitCode,
			out path,
			out targetName,
			out keepName,
			out firstFlag,
			out secondFlag))
		{
			return exitCode;
		}

		// Initialize stuff.
		EventHandler<ItemArgs> onItemAdded = (sender, arg) => errors.Add(arg.a);
		AppEvents.axu += onItemAdded;
		var done = new AutoResetEvent(false);
		request = new OperationRequest();
		EventHandler<CompletedEventArgs> onCompleted = (sender, arg) => done.Set();
		request.k = onCompleted;
		Run(
				path,
				targetName,
				keepName,
				firstFlag,
				secondFlag,
				done,
				request);

		// The event fires once the operation is over; then the results can be used.
		done.WaitOne();

		// Report stuff.
		if (errors.Count > 0)
		{
			var errorArray = errors.ToArray();
			t(errorArray, StringTable.bi(10299), item => StringTable.bi(16286) + item.bu_ + StringTable.bi(11496) + item.bv_ + StringTable.bi(11022) + item.cc_ + StringTable.bi(11034));
		}

		if (errors.Count <= 0)
		{
			return 0;
		}

		return 31;
	}

	#endregion

	private static bool ParseArguments(string[] args, out uint exitCode, out PathArgument path, out string targetName, out bool keepName, out bool firstFlag, out bool secondFlag)
	{
		exitCode = 0;
		targetName = null;
		keepName = false;
		firstFlag = false;
		secondFlag = false;

		path = new PathArgument(args[3]);
		if (path.e)
		{
			ConsoleLog.b(StringTable.bi(9593));
			exitCode = 87;
			return false;
		}

		var target = args[4];
		if (string.IsNullOrEmpty(target))
		{
			ConsoleLog.b(StringTable.bi(8916));
			exitCode = 87;
			return false;
		}

		keepName = target == StringTable.bi(8464);
		targetName = keepName ? null : target;

		firstFlag = args.Contains(StringTable.bi(8482), StringComparer.OrdinalIgnoreCase);
		secondFlag = args.Contains(StringTable.bi(8485), StringComparer.OrdinalIgnoreCase);
		var hasWildcard = path.di_.IndexOfAny(new char[] { '*', '?' }) >= 0;

		if (hasWildcard)
		{
			if (!keepName)
			{
				ConsoleLog.b(StringTable.bi(8525));
				exitCode = 87;
				return false;
			}
		}

		if (!hasWildcard)
		{
			if (!keepName)
			{
				if (string.IsNullOrEmpty(targetName))
				{
					ConsoleLog.b(StringTable.bi(8645));
					exitCode = 87;
					return false;
				}
			}
		}

		return true;
	}

	private static void Run(PathArgument path, string targetName, bool keepName, bool firstFlag, bool secondFlag, AutoResetEvent done, OperationRequest request)
	{
		var wildcardIndex = path.di_.IndexOfAny(new char[] { '*', '?' });

		// An asterisk or question mark makes the path a pattern.
		if (wildcardIndex >= 0)
		{
			ProcessPattern(path, wildcardIndex, firstFlag, secondFlag, done, request);
			return;
		}

		ProcessSingle(path, targetName, keepName, firstFlag, secondFlag, done, request);
	}

	private static void ProcessSingle(PathArgument path, string targetName, bool keepName, bool firstFlag, bool secondFlag, AutoResetEvent done, OperationRequest request)
	{
		if (keepName)
		{
			SearchAndProcess(
				path.bmd,
				path.bme,
				null,
				name => name == path.bme,
				firstFlag,
				secondFlag,
				done,
				request);
			return;
		}

		FileOperations.a(path.bmd, new[] { new FileItem(path.bme) { k = targetName } }, request, firstFlag, secondFlag);
	}

	private static void ProcessPattern(PathArgument path, int wildcardIndex, bool firstFlag, bool secondFlag, AutoResetEvent done, OperationRequest request)
	{
		// 'dir/*'.
		var prefix = path.di_.Substring(0, wildcardIndex);
		var delimiter = string.IsNullOrEmpty(prefix) ? StringTable.bi(8443) : null;
		var pattern = new KeyPrefix(path.di_.TrimEnd(StringTable.bi(8443)[0]));
		SearchAndProcess(
			path.bmd,
			prefix,
			delimiter,
			name => pattern.IsMatch(name),
			firstFlag,
			secondFlag,
			done,
			request);
	}

	private static void SearchAndProcess(
		string bucket,
		string prefix,
		string delimiter,
		Func<string, bool> filter,
		bool firstFlag,
		bool secondFlag,
		AutoResetEvent done,
		OperationRequest request)
	{
		var found = false;

		var search = new SearchTask(bucket, prefix, delimiter)
		{
			aw = (sender, arg) =>
			{
				var items = arg.a.j.Where(entry => filter(entry.bhz)).Select(entry => new FileItem(entry)).ToArray();
				if (items.Length != 0)
				{
					FileOperations.a(
						bucket,
						items,
						request,
						firstFlag,
						secondFlag);
				}

				found = items.Length != 0;
			},
			fa = (sender, arg) =>
			{
				if (!found)
				{
					ConsoleLog.b(StringTable.bi(15894) + prefix + StringTable.bi(6234));
					done.Set();
				}
			}
		};

		if (!ResultHelper.c(search))
		{
			ConsoleLog.b(StringTable.bi(8163) + search.cc_ + StringTable.bi(7697));
			done.Set();
		}
	}
}
