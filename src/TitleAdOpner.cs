using UnityEngine;
using Cross.Android.Ad;

/// <summary>
/// Plays one ad through adController once the player has enough stage entries and AdManager reports
/// an ad loaded.
/// </summary>
public class TitleAdOpner : MonoBehaviour
{
    public AdController adController = null;
    public bool play = false;

	// Update is called once per frame
	void Update ()
    {
        if (adController == null)
        {
            return;
        }
	    // With AdDispStage 5, stageStars needs at least 4 entries. The play flag stops any replay
	    // after the first.
	    if ((SaveData.instance.data.stageStars.Count >= (DiamondShop.AdDispStage - 1)) && AdManager.IsLoaded && !play)
        {
            play = true;
            adController.Play();
        }
	}
}
