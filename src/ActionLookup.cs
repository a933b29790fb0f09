using System;
using System.Collections.Generic;
using static cylelin.cli.Action;
using Action = cylelin.cli.Action;

sealed class ActionLookup : CaseAwareMap<Action>
{
    public static ActionLookup Instance { get { return _instance.Value; } }

    #region Private

    private ActionLookup() : base(
        new Dictionary<Action, string>
        {
            [Get] = ResourceLoader.LookupString(29167),
            [Set] = ResourceLoader.LookupString(29112)
        },
        Action.Unknown,
        null
    )
    {
    }

    static readonly Lazy<ActionLookup> _instance = new Lazy<ActionLookup>(() => new ActionLookup());

    #endregion
}
