using System;
using System.Collections.Generic;

sealed class ResultLookup : CaseAwareMap<ResultKind>
{
    public static ResultLookup Instance { get { return _instance.Value; } }

    #region Private

    private ResultLookup() : base(
        new Dictionary<ResultKind, string>
        {
            [ResultKind.Success] = ResourceLoader.LookupString(28561),
            [ResultKind.Failure] = ResourceLoader.LookupString(28283),
            [ResultKind.Skipped] = ResourceLoader.LookupString(28233)
        },
        ResultKind.Unknown,
        null
    )
    {
    }

    private static readonly Lazy<ResultLookup> _instance = new Lazy<ResultLookup>(
        () => new ResultLookup()
    );

    #endregion
}
