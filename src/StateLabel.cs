using UnityEngine;

/// <summary>
/// A pooled damage or repair number (the UILabel on the same object). It rises from the HP gauge
/// and fades, then deactivates itself so UI_Battle can take it again.
/// </summary>
public class StateLabel : MonoBehaviour
{
	const float aniTime = 1f;
	const float riseHeight = 60f;

	public void LabelAniStart(Vector3 gaugeLocalPos, int amount, Vector4 color)
	{
		UILabel label = GetComponent<UILabel>();
		label.text = string.Empty + amount;
		label.color = color;
		transform.localPosition = gaugeLocalPos;
		gameObject.SetActive(true);

		TweenPosition tween = TweenPosition.Begin(gameObject, aniTime, gaugeLocalPos + new Vector3(0f, riseHeight, 0f));
		tween.SetOnFinished(new EventDelegate(this, "LabelAniEnd"));

		TweenAlpha fade = UITweener.Begin<TweenAlpha>(gameObject, aniTime);
		fade.from = 1f;
		fade.to = 0f;
	}

	private void LabelAniEnd()
	{
		gameObject.SetActive(false);
	}
}
