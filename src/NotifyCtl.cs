/*
 * Scrolls a notify label right to left three times and then stops. InitNotify sets the text, sizes
 * the label and places it at x = 750. Update moves it 2 units left per frame and wraps it back to
 * 750 once it passes the end point.
 */
using UnityEngine;
using SimpleJSON;


public class NotifyCtl : MonoBehaviour {

  private GameObject notifyLabel;
  bool notyPlay = false;

  float aniEndPosX;
  int aniPlayCount;

  void Awake() {
    this.notyPlay = false;
    this.notifyLabel = this.transform.Find("NotifyLabel").gameObject;
  }

  void Update() {
    if( this.notyPlay == false ) return;

    if( this.notifyLabel.transform.localPosition.x <= this.aniEndPosX ) {
      this.aniPlayCount++;
      this.notifyLabel.transform.localPosition = new Vector3( 750f,0f,0f );
    }
    else {
      this.notifyLabel.transform.localPosition =
        new Vector3( this.notifyLabel.transform.localPosition.x - 2f, 0f, 0f );
    }

    // aniPlayCount counts wraps; after the third wrap the label stays at 750.
    if( this.aniPlayCount >= 3 ) {
      this.notyPlay = false;
    }
  }

  public void InitNotify( string _text ) {
    this.notyPlay = true;
    this.aniPlayCount = 0;
    this.notifyLabel.transform.localPosition = new Vector3( 750f,0f,0f );

    this.notifyLabel.GetComponent<UILabel>().text = _text;
    // Width is approximated from the text length. For example, 20 characters at font size 20 give
    // 20 × (int)16.0 = 320.
    this.notifyLabel.GetComponent<UILabel>().width = this.notifyLabel.GetComponent<UILabel>().text.Length * (int) (this.notifyLabel.GetComponent<UILabel>().fontSize * 0.8f);

    // The end point lies a full label width past -750, so with width 320 the wrap happens at x ≤
    // -1070.
    this.aniEndPosX = -750 - this.notifyLabel.GetComponent<UILabel>().width;
  }

  private void SetNotifyText( string _text ) {
    this.notifyLabel.GetComponent<UILabel>().text = _text;
  }
}
