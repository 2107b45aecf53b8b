/*
 * Lays out a three-by-three grid of scratch cards copied from a template, each hiding a random
 * collection item. When a card reports its item, the win window opens. On later enables the
 * existing cards are covered again by restoring their silver layer.
 */
using UnityEngine;
using System.Collections.Generic;
using ObveZa.MonoBehaviour.WWW.Json;

public class ScratchManager : MonoBehaviour {

  public ScratchObject scratchBase;
  public MessageWindow getWindow;
  public MessageWindow errorWindow;
  public UISprite getItem;
  public GameObject newLabel;
  public List<ScratchObject> scratchList = new List<ScratchObject> ();
  private int x = 128;
  private int y = 130; 

  void Start()
  {
  }
  
  void Update()
  {
  }
  
  void OnEnable()
  {
    if (scratchList.Count < 9)
    {
      for(int i = 0; i < 3; i++)
      {
        for(int j = 0; j < 3; j++)
        {
          ScratchObject copyObject = ((GameObject)Instantiate( scratchBase.gameObject ) ).GetComponent<ScratchObject>();
          copyObject.transform.parent = scratchBase.transform.parent;
          copyObject.transform.localScale = scratchBase.transform.localScale;
          // Columns step 128 right and rows 130 down, e.g. row 1, column 2 sits 256 right of and
          // 130 below the template.
          copyObject.transform.localPosition = new Vector3( scratchBase.transform.localPosition.x + ( j * x ) , scratchBase.transform.localPosition.y - ( i * y ) , 1 );
          copyObject.itemNo = Random.Range( 1 , 22 );
          scratchList.Add( copyObject );
        }
      }
      scratchBase.gameObject.SetActive(false);
    }
    else
    {
      for (int i = 0; i < scratchList.Count; i++) 
      {
        scratchList [i].silver.alpha = 1;
      }
    }
  }
  
  public void GetItem(int itemNo)
  {
    // The new label's visibility follows the boolean UpdateCollection returns for this item.
    newLabel.SetActive(SaveData.instance.oRMAccess.UpdateCollection(itemNo));
    getItem.spriteName = "collection_" + itemNo;      
    getWindow.Open();
  }
}
