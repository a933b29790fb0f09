internal sealed partial class FileOperationStep : ServiceRequest
{
    public string FilePath
    {
        get
        {
            return this.path;
        }
    }

    protected override string Label()
    {
        return string.Concat(ResourceLoader.LookupString(61029), FilePath);
    }

    public override void Execute()
    {
        if (IsCancelled)
        {
            return;
        }
        aw();
        SetParameter(ResourceLoader.LookupString(61168), FilePath);
        aj(null, null);
        EnsureFolder();
        ProcessSummaries();
        ProcessItemRecords();
        ProcessRecordEntries();
        ProcessDetailedRecords();
        ProcessAnchors();
        ProcessTags();
        ProcessEntries();
        ax(string.Concat(ResourceLoader.LookupString(61008), FilePath, ResourceLoader.LookupString(60988)));
    }

    private void EnsureFolder()
    {
        FolderStatusRequest request = new FolderStatusRequest(FilePath);
        if (WorkerPool.TryExecute(request) && request.Status.IsMissing)
        {
            new FolderCreateTask(FilePath).Execute();
        }
    }

    private void ProcessSummaries()
    {
        SummaryListRequest request = new SummaryListRequest(FilePath);
        if (WorkerPool.TryExecute(request))
        {
            EnumerableExtensions.ForEach<ItemSummary>(request.Items, summary => new SummaryStep(summary).Execute());
        }
    }

    private void ProcessItemRecords()
    {
        ListRequest request = new ListRequest(FilePath);
        if (WorkerPool.TryExecute(request))
        {
            EnumerableExtensions.ForEach<ItemRecord>(request.RequestPath, FetchItemRecord);
        }
    }

    private void ProcessRecordEntries()
    {
        RecordListRequest request = new RecordListRequest(FilePath);
        if (WorkerPool.TryExecute(request))
        {
            EnumerableExtensions.ForEach<RecordEntry>(request.Records, FetchRecordEntry);
        }
    }

    private void ProcessDetailedRecords()
    {
        DetailedRecordListRequest request = new DetailedRecordListRequest(FilePath);
        if (WorkerPool.TryExecute(request))
        {
            EnumerableExtensions.ForEach<DetailedRecord>(request.RequestPath, FetchDetailedRecord);
        }
    }

    private void ProcessAnchors()
    {
        FetchItemsTask request = new FetchItemsTask(FilePath);
        if (WorkerPool.TryExecute(request))
        {
            EnumerableExtensions.ForEach<AnchorEntry>(request.RequestPath, UpdateAnchor);
        }
    }

    private void ProcessTags()
    {
        FetchTagsTask request = new FetchTagsTask(FilePath);
        if (WorkerPool.TryExecute(request))
        {
            EnumerableExtensions.ForEach<string>(request.Tags, CreateTag);
        }
    }

    private void ProcessEntries()
    {
        FetchEntriesTask request = new FetchEntriesTask(FilePath);
        if (WorkerPool.TryExecute(request))
        {
            EnumerableExtensions.ForEach<ItemEntry>(request.RequestPath, UpdateEntry);
        }
    }

    private void FetchItemRecord(ItemRecord record)
    {
        new DualKeyRequest(FilePath, record.ObjectKey).Fetch();
    }

    private void FetchRecordEntry(RecordEntry entry)
    {
        new RecordLookupRequest(FilePath, entry.Author).Fetch();
    }

    private void FetchDetailedRecord(DetailedRecord record)
    {
        new DetailedRecordLookupRequest(FilePath, record.Url).Fetch();
    }

    private void UpdateAnchor(AnchorEntry anchor)
    {
        new UpdateItemTask(FilePath, anchor.Href).Execute();
        if (anchor.IsExternal)
        {
            new DeleteItemTask(anchor.Href).Execute();
        }
    }

    private void CreateTag(string tag)
    {
        new CreateTagTask(FilePath, tag).Execute();
    }

    private void UpdateEntry(ItemEntry entry)
    {
        new UpdateEntryTask(FilePath, entry.Value).Execute();
    }
}
