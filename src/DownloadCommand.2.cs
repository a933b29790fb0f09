using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

internal sealed class DownloadCommand : CommandBase
{
	public override string CommandName => StringTable.Get(18026);

	protected override void Execute() =>
		Logger.Log(string.Concat(new string[]
		{
			StringTable.Get(18041), CommandName, StringTable.Get(26062), GetUsageHelpString(StringTable.Get(26068)),
			StringTable.Get(26003), CommandSyntax.Format(CommandName), StringTable.Get(26191), CLI_UTILITY_NAME,
			StringTable.Get(26118), CommandSyntax.Format(CommandName), StringTable.Get(26617), CLI_UTILITY_NAME,
			StringTable.Get(26562), CommandSyntax.Format(CommandName), StringTable.Get(6768), CLI_UTILITY_NAME,
			StringTable.Get(6681), CommandSyntax.Format(CommandName), StringTable.Get(7110), CLI_UTILITY_NAME,
			StringTable.Get(7049)
		}));

	protected override uint MinimumArgCount => 5u;

	protected override uint Invoke(string[] args)
	{
		var source = new BucketItemDescriptor(args[3]);
		var destination = args[4].TrimEnd(new char[] { '\\', '"' });

		var failures = new List<TransferFailure>();
		TransferEvents.ItemFailed += (sender, e) => failures.Add(e.Failure);

		LogEvents.LogHandler += LogLine;
		var doneSignal = new AutoResetEvent(false);

		var options = new TransferOptions
		{
			IsRunningFromCommandLineNoUi = true,
			Completed = (sender, e) => doneSignal.Set(),
		};

		if (source.IsBucketOnly)
		{
			Downloader.DownloadAll(source, null, destination, options);
		}
		else
		{
			DownloadMatching(source, destination, options, doneSignal);
		}

		doneSignal.WaitOne();

		if (failures.Count > 0)
		{
			PrintList(failures.ToArray(), StringTable.Get(6964), _ => string.Concat(new string[]
			{
				StringTable.Get(17930), _.BucketName, StringTable.Get(18235), _.Key, StringTable.Get(18229),
				_.LocalPath, StringTable.Get(18189), _.ErrorMessage, StringTable.Get(18177)
			}));
		}

		return failures.Count > 0 ? 31u : 0u;
	}

	private void DownloadMatching(BucketItemDescriptor source, string destination, TransferOptions options, AutoResetEvent doneSignal)
	{
		int contentsIndex = source.s3ObjectKey.IndexOfAny(new char[] { '*', '?' });

		if (contentsIndex < 0 && !StringUtils.IsDirectoryPath(source.s3ObjectKey))
		{
			string localPath = PathUtils.Combine(destination, StringUtils.ToPath(source.s3ObjectKey));
			Downloader.DownloadFile(source.BucketName, new Item(source.s3ObjectKey), localPath, options, null, default(DateTime?), null);
			return;
		}

		string path = contentsIndex >= 0 ? source.s3ObjectKey.Substring(0, contentsIndex) : source.s3ObjectKey;
		string delimiter = string.IsNullOrEmpty(path) ? StringTable.Get(4117) : null;
		var contentsRegExp = new WildcardRegex(contentsIndex >= 0
			? source.s3ObjectKey.TrimEnd(new char[] { StringTable.Get(4117)[0] })
			: StringTable.Get(4590));

		bool anyFound = true;

		var op = new ListItemsOperation(source.BucketName, path, delimiter)
		{
			ItemsRetrievedEvent = delegate (object sender, ItemsRetrievedEventArgs e)
			{
				var matches = e.Result.Items.Where(_ => contentsRegExp.IsMatch(_.Path)).ToArray();
				anyFound &= matches.Any();
				Downloader.DownloadItems(source, matches, destination, options, null);
			},
			AllItemsRetrievedEvent = delegate (object sender, EventArgs e)
			{
				if (!anyFound)
				{
					Logger.Error(StringTable.Get(18178) + source.Key + StringTable.Get(30006));
					doneSignal.Set();
				}
			},
		};

		if (!op.Run())
		{
			Logger.Error(StringTable.Get(4360) + op.ErrorMessage + StringTable.Get(2180));
		}
	}
}
