/*
 * Keeps a scene-persistent object that initialises the Facebook SDK on Awake and reports app
 * activation. It also offers a login asking for public_profile and logging of named app events.
 * FacebookConnect is public and is called again by GameManager whenever the app resumes.
 */
using Facebook.Unity;
using System.Collections.Generic;
using UnityEngine;

public class FaceBookManager : MonoSingleton<FaceBookManager>
{
    private void Awake()
    {
        DontDestroyOnLoad(gameObject);

        FacebookConnect();
    }

    public void FacebookConnect()
    {
        // FB.Init completes asynchronously, so activation is placed in its callback; when the SDK
        // is already initialised, activation runs at once.
        if (!FB.IsInitialized)
        {
            FB.Init(() =>
            {
                FB.ActivateApp();
            });
        }
        else
        {
            FB.ActivateApp();
        }
    }

    private void InitCallback()
    {
        if (FB.IsInitialized)
        {
            FB.ActivateApp();
        }
    }

    private void OnHideUnity(bool isGameShown)
    {
        if (!isGameShown)
        {
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
        }
    }

    public void facebookLogin()
    {
        var perms = new List<string>() { "public_profile" };
        // The login outcome arrives later in AuthCallback, which only acts when FB.IsLoggedIn is
        // true.
        FB.LogInWithReadPermissions(perms, AuthCallback);
    }

    private void AuthCallback(ILoginResult result)
    {
        if (FB.IsLoggedIn)
        {
            var aToken = Facebook.Unity.AccessToken.CurrentAccessToken;
            string userId = aToken.TokenString;
        }
    }

    public void Send_FaceBookLog(string str)
    {
        FB.LogAppEvent(str);
    }

    

}
