// Stands in for the Partytrack tracking plug-in: records the events it is given and sends nothing.
using System.Collections.Generic;

public static class Partytrack
{
    public static readonly List<int> SentEvents = new List<int>();

    public static void sendEvent(int eventId)
    {
        SentEvents.Add(eventId);
    }
}
