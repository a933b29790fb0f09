/*
 * Posts a one-field JSON body built from Argument, authorized with the secondary key from
 * settings, and stores one field of the reply in resultValue. Two fields of an error reply are
 * kept before an exception is thrown.
 */
using System;
using System.Collections.Generic;
using System.Web.Script.Serialization;

internal sealed class RefreshTokenRequest : RemoteJsonJob
{
    public override void Execute()
    {
        if (IsCancelled)
        {
            return;
        }
        aw();
        string key = AppSettings.Instance.Language.SecondaryKey;
        if (string.IsNullOrEmpty(key))
        {
            throw new Exception(ResourceLoader.LookupString(81511));
        }
        HandleResponse(CreateRequest(ResourceLoader.LookupString(81471), key, ToJson(new Dictionary<string, object> { { ResourceLoader.LookupString(81432), Argument } })), OnSuccess, OnFailure);
    }
    private void OnSuccess(string response)
    {
        Dictionary<string, object> dictionary = new JavaScriptSerializer().DeserializeObject(response) as Dictionary<string, object>;
        // Read by direct index, so a success reply must be a JSON object holding this key.
        resultValue = dictionary[ResourceLoader.LookupString(81643)].ToString();
        ax(ResourceLoader.LookupString(81409));
    }
    private void OnFailure(string response)
    {
        Dictionary<string, object> dictionary = new JavaScriptSerializer().DeserializeObject(response) as Dictionary<string, object>;
        // Both error fields must be present, and OnFailure always throws.
        hb = dictionary[ResourceLoader.LookupString(81624)].ToString();
        ErrorMessage = dictionary[ResourceLoader.LookupString(81620)].ToString();
        throw new Exception(ResourceLoader.LookupString(81600) + ErrorMessage);
    }
}
