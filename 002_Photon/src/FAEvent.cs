/// <summary>
/// Payload for FlurryAnalytics.EventType.Event. It carries a single string value.
/// </summary>
public class FAEvent
{
    public string value;

    public FAEvent()
    {
    }
}
