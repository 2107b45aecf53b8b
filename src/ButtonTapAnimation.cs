/*
 * Plays a press animation on this object's Animator when pressed and a tap animation on release or
 * drag-out. It does this by swapping in the controller of one of two animator prefabs, which
 * OnValidate loads from Resources in the editor.
 */
using UnityEngine;

public class ButtonTapAnimation : MonoBehaviour {

  [SerializeField] private bool set;
  [SerializeField] private Animator anim;
  [SerializeField] private Animator downAnim;
  [SerializeField] private Animator tapAnim;
  /// <summary>
  /// Alternates between press and release: it becomes true after a down animation and false after a
  /// tap, so each kind plays only once per press.
  /// </summary>
  private bool tapEnable;

  public void OnDragOut () {
    TapAnimation();
  }
  
  private void OnEnable () {
    if(anim != null)
      anim.runtimeAnimatorController = null;
  }
  
  private void OnValidate () {

    if (set) {
      set = false;
    }

    gameObject.transform.localScale = new Vector3 ( 1 , 1 , 1 );

    anim = gameObject.GetComponent<Animator> ();

    if (anim == null) {
      gameObject.AddComponent("Animator");
      anim = gameObject.GetComponent<Animator> ();
    }

    string tapLoad = "Anime/ButtonTapAnimation";
    tapAnim = Resources.Load<Animator> (tapLoad);
    string downLoad = "Anime/ButtonDownAnimation";
    downAnim = Resources.Load<Animator> (downLoad);
  }
  
  private void OnPress(bool isDown) {
    if (isDown) {
      DownAnimation();
    } else {
      TapAnimation();
    }
  }

  public void TapAnimation () {
    if (anim == null || tapAnim == null || downAnim == null || !tapEnable)
      return;

    // Clearing the controller before assigning the new one makes the animator start the chosen
    // animation over.
    anim.runtimeAnimatorController = null;
    anim.runtimeAnimatorController = tapAnim.runtimeAnimatorController;
    tapEnable = false;
  }
  
  private void DownAnimation () {
    if (anim == null || tapAnim == null || downAnim == null || tapEnable)
      return;

    anim.runtimeAnimatorController = null;
    anim.runtimeAnimatorController = downAnim.runtimeAnimatorController;
    tapEnable = true;
  }
}
