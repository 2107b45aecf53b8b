/*
 * Holds the three collection slots of one rack that CollectionManager copies.
 */
using UnityEngine;

public class Rack : MonoBehaviour {

  public CollectionObject item1;
  public CollectionObject item2;
  public CollectionObject item3;
  
}
