/*
 * Singleton map from the integer codes 0, 1 and 2 to looked-up message texts. The private
 * constructor makes Default the only instance.
 */
using System.Collections.Generic;

sealed class ErrorMessages : CaseAwareMap<int>
{
    public static ErrorMessages Default
    {
        get
        {
            return instance;
        }
    }

    private ErrorMessages() : base(new Dictionary<int, string>()
    {
        { 0, ResourceLoader.LookupString(47583) },
        { 1, ResourceLoader.LookupString(47539) },
        { 2, ResourceLoader.LookupString(47506) }
    }, 0, null)
    {
    }

    private static readonly ErrorMessages instance = new ErrorMessages();
}
