/// <summary>
/// Banner for progress news (a new world or night event unlocked), shown like GameMessageDisplay's
/// messages, one after another, on its own persistent "EventNotification" object.
/// </summary>
public class EventNotification : GameMessageDisplay
{
    private static EventNotification notification;

    public static new void AddMessage(string message)
    {
        Enqueue(ref notification, "EventNotification", message);
    }
}
