/*
 * Opens MainManager's heart Facebook invite window when clicked.
 */
using UnityEngine;

public class FacebookAppRequestButtonCustom : MonoBehaviour
{
    void OnClick()
    {
        MainManager.instance.facebookInviteManager.OpenFacebookInviteWindowHeart();
    }
}
