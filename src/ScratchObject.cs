/*
 * Runs one scratch card. A click that can pay the scratch price deducts the coins, logs the action
 * to the server and starts a peel animation. The animation steps through the silver seal sprites
 * and fades the seal out before handing the item to ScratchManager.
 */
using UnityEngine;
using ObveZa.MonoBehaviour.WWW.Json;

public class ScratchObject : MonoBehaviour {

  public UISprite silver;
  public UISprite item;
  public int itemNo;
  public ScratchManager manager;
  private bool animation = false;
  private int spritenum = 2;
  private float timer = 0;
  
  void Start()
  {
    
  }
  
  void Update()
  {
    item.spriteName = "collection_" + itemNo;
    
    if(animation)
    {
      timer += Time.deltaTime;
      // A new seal frame comes about every 0.1 seconds, so frames 2 to 7 take about 0.6 seconds
      // before the fade begins.
      if(timer > 0.1f)
      {
        spritenum++;
        timer = 0;
      }
      if (7 >= spritenum)
      {
        silver.spriteName = "s_seal_" + spritenum;
      }
      else
      {
        // The fade drops 0.1 alpha per frame, not per second, so it lasts about ten frames; then
        // the counter resets and the item is granted once.
        silver.alpha -= 0.1f;
        if(silver.alpha <= 0)
        {
          spritenum = 2;
          animation = false;
          manager.GetItem(itemNo);
        }
      }
    }
    else
    {
      silver.spriteName = "s_seal_1";
    }
  }
  
  void OnClick()
  {
    if (SaveData.instance.data.coinNum >= CollectionManager.ScratchPrice)
    {
      SaveData.instance.data.coinNum -= CollectionManager.ScratchPrice;
      animation = true;
      JsonOperation operation = JsonManager.Create( "https://server.example/HittingBall_2Web/rest/history/insertUserAction_2" ,
                                                   "device_id" , Global.deviceId ,
                                                   "action_category" , "1",
                                                   "action_state01" , (SaveData.instance.data.coinNum + CollectionManager.ScratchPrice).ToString() ,
                                                   "action_state02" , SaveData.instance.data.coinNum.ToString() ,
                                                   "action_state03" , CollectionManager.ScratchPrice.ToString() ,
                                                   "app_ver" , "1" );
      operation.Start();
    }
    else
    {
      manager.errorWindow.Open();
    }
  }
}
