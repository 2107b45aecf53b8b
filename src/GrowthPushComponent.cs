/*
 * Initializes GrowthPush on the first Awake of any instance, logging a launch event, sending
 * device tags and clearing the badge. On each instance's first LateUpdate, it copies the saved
 * push-notification preference into a PushNotification tag.
 */
using UnityEngine;

public class GrowthPushComponent : MonoBehaviour {

    [SerializeField] private int applicationId;
    [SerializeField] private bool	debug;
    [SerializeField] private string	secret = string.Empty;
    [SerializeField] private string	senderId = string.Empty;


    /// <summary>
    /// Static, so later instances or scene reloads skip initialization.
    /// </summary>
    private static bool	awake = true;
    
    private bool lateUpdate = true;
    

    private void Awake () {
        if (awake) {
            awake = false;
            GrowthPush.Initialize(applicationId, secret, debug ? GrowthPush.Environment.Development : GrowthPush.Environment.Production, debug, senderId);
            GrowthPush.TrackEvent ("Launch");
            GrowthPush.SetDeviceTags ();
            GrowthPush.ClearBadge ();
        }
    }

    private void LateUpdate ()
    {
        if (lateUpdate) {
            lateUpdate = false;
            ChangeNotificationFlag ();        
        }
    }
    
    public static void ChangeNotificationFlag(){
        // Returns without tagging while SaveData.instance is null, so the tag is sent only once
        // save data exists.
        if (SaveData.instance == null) {
            return;
        }
        
        if (SaveData.instance.data.pushNotificationFlag) {
            GrowthPush.SetTag("PushNotification", "ON");
        } else {
            GrowthPush.SetTag("PushNotification", "OFF");
        }
    }
}
