/*
 * Requests a value from a remote JSON service. Execute posts a one-field JSON body built from
 * Argument, authorized with the primary key from settings, and RemoteJsonJob.HandleResponse routes
 * the reply text to OnSuccess or OnFailure. Both handlers read the reply through ParseReply.
 * OnSuccess falls back to OnFailure, which always throws, so any reply that does not yield a value
 * ends in an exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Script.Serialization;

internal sealed class AccessTokenRequest : RemoteJsonJob
{
    public override void Execute()
    {
        if (IsCancelled)
        {
            return;
        }
        aw();
        string key = AppSettings.Instance.Language.PrimaryKey;
        // A missing key stops the job before any network call is made.
        if (string.IsNullOrEmpty(key))
        {
            throw new Exception(ResourceLoader.LookupString(71000));
        }
        HandleResponse(CreateRequest(ResourceLoader.LookupString(70948), key, ToJson(new Dictionary<string, object> { { ResourceLoader.LookupString(70919), Argument } })), OnSuccess, OnFailure);
    }
    private void OnSuccess(string response)
    {
        // Succeeds only when the reply is an object whose nested object holds a well-formed value;
        // any other shape, a reply that is not JSON too, is treated as a failure.
        if (ParseReply(response) is Dictionary<string, object> dictionary)
        {
            if (dictionary.TryGetValue(ResourceLoader.LookupString(70913), out var value) && value is Dictionary<string, object> dictionary2 && dictionary2.TryGetValue(ResourceLoader.LookupString(67503), out var value2) && global::AppContext.TextNormalizer.IsWellFormed(value2.ToString()))
            {
                // The checked value is stored either as it is or passed through
                // TextNormalizer.Encode, depending on encodeValues.
                resultValue = (encodeValues ? global::AppContext.TextNormalizer.Encode(value2.ToString()) : value2.ToString());
                ax(ResourceLoader.LookupString(67456));
                return;
            }
        }
        OnFailure(response);
    }
    /// <summary>
    /// JavaScriptSerializer returns JSON objects as Dictionary&lt;string, object&gt; and arrays as
    /// object[], which is why both handlers test for those types.
    /// </summary>
    private static object ParseReply(string response)
    {
        // A reply that is not JSON, such as an HTML error page, parses as nothing.
        try
        {
            return new JavaScriptSerializer().DeserializeObject(response);
        }
        catch (ArgumentException)
        {
            return null;
        }
    }
    private void OnFailure(string response)
    {
        if (ParseReply(response) is Dictionary<string, object> dictionary)
        {
            if (dictionary.TryGetValue(ResourceLoader.LookupString(81668), out var value))
            {
                hb = value.ToString();
            }
            if (dictionary.TryGetValue(ResourceLoader.LookupString(81911), out value))
            {
                // An array of messages is joined into one string, so ["a", "b"] becomes a, the
                // separator resource, then b. A null value leaves ErrorMessage null, so the raw
                // reply is used below.
                ErrorMessage = ((!(value is object[] array)) ? ((value != null) ? value.ToString() : null) : string.Join(ResourceLoader.LookupString(81918), array.Select((object item) => item.ToString())));
            }
        }
        if (string.IsNullOrEmpty(hb))
        {
            hb = ResourceLoader.LookupString(81915);
        }
        if (string.IsNullOrEmpty(ErrorMessage))
        {
            ErrorMessage = response;
        }
        // Always reached, so the job never completes normally after a failed or unusable reply.
        throw new Exception(ResourceLoader.LookupString(81900) + ErrorMessage);
    }
}
