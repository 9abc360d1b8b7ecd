/*
 * Provides the input panel's element animation: an InputDeviceAnimation already on the object is
 * reused, or one is added and set up to scale to targetScale toward the animation layer over 0.3
 * seconds; clicks are logged before the base handling.
 */
using UnityEngine;

public class InputDeviceTrigger : TriggerElement
{
	protected override ElementAnimation GetOrAddElementAnim(GameObject go)
	{
		InputDeviceAnimation anim = go.GetComponent<InputDeviceAnimation>();
		if (null != anim)
		{
			return anim;
		}

		anim = go.AddComponent<InputDeviceAnimation>();
		anim.Initialize(targetScale, AnimLayer.Instance.transform.position, 0.3f, OnAnimComplete, OnAnimRewind, null);

		return anim;
	}

	protected override void OnSelfClicked()
	{
		FirebaseAnalyticsUtil.recordUserBehavior("Play_lock_click");

		base.OnSelfClicked();
	}

	public override bool IsRecordLog()
	{
		return false;
	}
}
