/// <summary>
/// A condition with no trigger of its own; it is met only when other code calls ConditionMet.
/// </summary>
public class ManuallyTriggeredCondition : MicrogameCondition
{
    public override void ConditionMet()
    {
        TriggerConditionMet();
    }
}
