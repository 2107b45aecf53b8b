/*
 * Builds seven three-slot racks from a template rack and fills each slot with the player's count
 * for that item from the saved collection table. OnEnable reruns Start, so the counts reload each
 * time the screen is shown, while the empty-list check keeps the racks from being copied again.
 */
using UnityEngine;
using System.Collections.Generic;
using ObveZa.MonoBehaviour.WWW.Json;

public class CollectionManager : MonoBehaviour {

  /// <summary>
  /// Seven racks of three slots give exactly 21 slots, the same 1 to 21 range ScratchObject draws
  /// item numbers from.
  /// </summary>
  public const int MaxCollection = 21;
  public const int ScratchPrice = 300;

  private List<Tbl_User_Item> currentCollectionList;
  public Rack rackBase;
  public List<CollectionObject> collectionList = new List<CollectionObject> ();

  void Start()
  {
    currentCollectionList = SaveData.instance.oRMAccess.GetCollection();
    
    int saveNo = 1;
    if(collectionList.Count <= 0)
    {
      for (int rackNo = 0; rackNo < 7; rackNo++) 
      {
        Rack copyRack = ((GameObject)Instantiate (rackBase.gameObject)).GetComponent<Rack> ();
        copyRack.transform.parent = rackBase.transform.parent;
        copyRack.transform.localScale = rackBase.transform.localScale;
        // Each copy sits 130 units below the previous one, so rack 7 lands 780 units below the
        // template.
        copyRack.transform.localPosition = new Vector3( rackBase.transform.localPosition.x , rackBase.transform.localPosition.y - ( rackNo * 130 ) , 1 );
        copyRack.gameObject.name = "Rack" + ( rackNo + 1 );
    
        //save.
        copyRack.item1.gameObject.name = "Item" + saveNo;
        collectionList.Add(copyRack.item1);
        saveNo++;
        copyRack.item2.gameObject.name = "Item" + saveNo;
        collectionList.Add(copyRack.item2);
        saveNo++;
        copyRack.item3.gameObject.name = "Item" + saveNo;
        collectionList.Add(copyRack.item3);
        saveNo++;
      }
      rackBase.gameObject.SetActive(false);
    }
    SetItem();
  }
  
  void OnEnable()
  {
    Start();
  }

  private void SetItem()
  {
    for(int i = 0; i < collectionList.Count; i++)
    {      
      if(MaxCollection > i)
      {
        collectionList[i].gameObject.SetActive(true);
        // Slot i shows item id i + 1, with the state01 of the first saved row for that item_id as
        // its count, or 0 without one; e.g. slot 4 with a saved row for item 5 holding 2 shows X2.
        collectionList[i].itemId = 1 + i;
        collectionList[i].itemNo = 0;
        
        for(int j = 0; j < currentCollectionList.Count; j++)
        {
          if(collectionList[i].itemId == currentCollectionList[j].item_id)
          {
            collectionList[i].itemNo = currentCollectionList[j].state01;
            break;
          }
        }
      }
      else
      {
        collectionList[i].gameObject.SetActive(false);
      }
    }
  }
}
