/*
 * Redraws one collection slot every frame: owned items show their sprite and an X count, unowned
 * ones a black silhouette without a label.
 */
using UnityEngine;

public class CollectionObject : MonoBehaviour {

  public UISprite sprite;
  public UILabel numLabel;
  public int itemId;
  public int itemNo;
  
  void Update()
  {
    sprite.spriteName = "collection_" + itemId;
    sprite.color = Color.white;
    numLabel.text = "X" + itemNo;
    if(itemNo <= 0)
    {
      sprite.color = Color.black;
      numLabel.text = string.Empty;
    }
  }
}
