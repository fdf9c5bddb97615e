/*
 * Keeps a single persistent object that starts the IgaworksUnityAOS plugin, gives it a user id
 * derived from the device, and ends or starts its session as the app pauses and resumes.
 */
using UnityEngine;
using IgaworksUnityAOS;


public class IGAManager : MonoBehaviour
{
    static IGAManager instance;

    public static IGAManager Instance
    {
        get
        {
            return instance;
        }
    }

    void Awake()
    {
		// A later copy destroys itself, so the plugin is initialized only once.
		if (instance)
		{
			DestroyImmediate(gameObject);
			return;
		}

		instance = this;
		DontDestroyOnLoad(gameObject);
		IgaworksUnityPluginAOS.InitPlugin();
    }

    // Use this for initialization
    void Start()
    {
        // The device identifier has its hyphens removed and is URL-escaped before use as the user
        // id.
        string userId = WWW.EscapeURL(SystemInfo.deviceUniqueIdentifier.Replace("-", string.Empty));
        Debug.Log(userId);
        IgaworksUnityPluginAOS.Common.setUserId(userId);
        IgaworksUnityPluginAOS.LiveOps.initialize();
        IgaworksUnityPluginAOS.LiveOps.requestPopupResource();
    }

	private void OnApplicationPause(bool pauseStatus)
	{
		if (pauseStatus)
		{
			IgaworksUnityPluginAOS.Common.endSession();
		}
		else
		{
			IgaworksUnityPluginAOS.Common.startSession();

			IgaworksUnityPluginAOS.LiveOps.resume();
		}
	}


}
