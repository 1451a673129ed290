using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;

/// <summary>
/// Facebook: scores and asking friends for a life. Never logged in here, so calls answer with an error.
/// </summary>
public class FBholder : MonoBehaviour
{
    public static FBholder instance;

    public string lastError = string.Empty;

    public void Awake()
    {
        instance = this;
    }

    public void QueryScores()
    {
        FB.API("/app/scores", HttpMethod.GET, result => lastError = result.Error, new Dictionary<string, string>());
    }

    public void OnClickFacebook()
    {
        if (!FB.IsLoggedIn)
        {
            lastError = "not logged in";
            return;
        }
        FB.API("/me/apprequests", HttpMethod.POST, result => lastError = result.Error, new Dictionary<string, string>());
    }
}
