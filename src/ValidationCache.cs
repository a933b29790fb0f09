/// <summary>
/// Decides whether an operation on a target may proceed, and hashes a file as a progress-tracked
/// task. TryResolve first runs an ItemVerifier check, then answers from State or, when State is 0,
/// from a per-key cache that the ResolverChanged handler fills. Code 2 denies, code 3 allows but
/// sets pending, and other codes allow. ConfigFileLoader hashes a whole file with the chosen hash
/// type, and throws if the file is missing or the hash length is invalid.
/// </summary>
internal class ValidationCache : RefCounted {
	public static event LookupHandler ResolverChanged;
	protected virtual bool RunCheck(AccountBase account,string scope,string target,string extra)
	{
		ItemVerifier kt=new ItemVerifier(scope,target,null);
		kt.Account=account;
		kt.Execute();
		return kt.Succeeded;
	}
	public virtual bool TryResolve(AccountBase account,string scope,string target,string extra,out bool pending)
	{
		bool res=false;
		pending=false;
		// State 1 returns at once, without taking the lock or running the verifier.
		if(State==1)
			return true;
		lock(SyncRoot)
		{
			// A failed verifier check allows the call rather than denying it.
			if(!RunCheck(account,scope,target,extra))
			{
				res=true;
				return true;
			}
			if(State==2)
			{
				res=false;
				return false;
			}
			if(State==3)
			{
				pending=true;
				return true;
			}
			if(State==0)
			{
				bool applyToAll=false;
				// The handler runs only on a cache miss, so a repeat call with the same scope,
				// target and extra reuses the stored code.
				int serviceResult=serviceCache.ContainsKey(scope+target+extra)?serviceCache[scope+target+extra]:ResolverChanged.Invoke(target,out applyToAll);
				if(!serviceCache.ContainsKey(scope+target+extra))
					serviceCache.Add(scope+target+extra,serviceResult);
				// Only an answer for all becomes State; any other answer is cached for its key
				// alone, so later calls with a new key consult the handler again.
				if(applyToAll)
					State=serviceResult;
				if(serviceResult==2)
				{
					res=false;
					return false;
				}
				if(serviceResult==3)
				{
					pending=true;
				}
			}
			// State values outside 0 to 3 reach here and allow.
			res=true;
		}
		return res;
	}
	public int State=AppSettings.Instance.RecentItemCount;
	private readonly System.Collections.Generic.Dictionary<string,int> serviceCache=new System.Collections.Generic.Dictionary<string,int>();
	public delegate int LookupHandler(string target,out bool applyToAll);
}
internal sealed class ConfigFileLoader : ProgressCopier {
	protected override string Label()
	{
		return ResourceLoader.LookupString(52343)+HashTypeName+ResourceLoader.LookupString(52225)+LocalPath;
	}
	private string HashTypeName
	{
		get
		{
			return StatusMessageTable.Instance[hashType];
		}
	}
	public HashValue Result=HashValue.Empty;
	private readonly int hashType=-1;
	public ConfigFileLoader(string a,int b)
	{
		LocalPath=a;
		this.hashType=b;
	}
	public override void Execute()
	{
		if(IsCancelled)
			return ;
		Begin();
		if(!LongPathFile.FileExists(this.LocalPath))
			throw new System.Exception(ResourceLoader.LookupString(52464)+this.LocalPath+ResourceLoader.LookupString(52030));
		var file=LongPathFile.OpenReadStream(this.LocalPath,System.IO.FileShare.ReadWrite);
		try
		{
			Result=CreateFileHash(this.hashType,file,file.Length);
		}
		finally
		{
			if(file!=null)
				((System.IDisposable)(file)).Dispose();
		}
		// The stream is already disposed here, so a bad hash still leaves the file released.
		if(!Result.HasValidLength)
			throw new System.Exception(ResourceLoader.LookupString(52160));
		LogSummary(ResourceLoader.LookupString(52142)+HashTypeName+ResourceLoader.LookupString(64598)+this.LocalPath);
	}
}
