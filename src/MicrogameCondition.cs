/*
 * Base for conditions that raise OnConditionMet with themselves whenever TriggerConditionMet is
 * called.
 */
using UnityEngine;

public abstract class MicrogameCondition : MonoBehaviour
{
	public delegate void ConditionDelegate(MicrogameCondition condition);

	public event ConditionDelegate OnConditionMet;

	public void TriggerConditionMet()
	{
		if (this.OnConditionMet != null)
		{
			this.OnConditionMet(this);
		}
	}

	public abstract void ConditionMet();
}
