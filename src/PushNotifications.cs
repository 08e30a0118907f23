/*
 * Sends the device's push registration token to the server from a lazily created component that
 * persists across scenes. Instance reuses any existing component or creates one marked
 * DontDestroyOnLoad.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class PushNotifications : MonoBehaviour
{
    string token;

    private static PushNotifications _instance;
    private static PushNotifications Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(PushNotifications)) as PushNotifications;
            }

            if (_instance == null)
            {
                DontDestroyOnLoad(_instance = new GameObject( typeof(PushNotifications).ToString() ).AddComponent<PushNotifications>());
            }

            return _instance;
        }
    }

	public static Coroutine Register()
	{
        return Instance.StartCoroutine(Instance.RegisterForPushNotifications());
	}

	/// <summary>
	/// If the wrapper is missing, the token stays null and is still sent. A failure is only logged,
	/// and the coroutine ends after one frame without waiting for the server's reply.
	/// </summary>
	private IEnumerator RegisterForPushNotifications()
	{
	    string deviceToken = null;

        if (ANM_Wrapper.Instance != null)
        {
            deviceToken = ANM_Wrapper.Instance.GetRegistrationId();
            ADebug.Log("LORROVIA --> PushNotifications --> deviceToken is --> " + deviceToken);
        }
        else
        {
            ADebug.Log("LORROVIA --> PushNotifications --> ANM instance is null");
        } 


		Persistence.PushNotifications.UpdateDeviceToken(deviceToken, (bool ok) => 
        {

            if (!ok)
            {
                Debug.LogError("Could not update push notification device token!");
            }
        });

        yield return null;
	}

    public static void SetBadge(int count)
    {
    }
}
