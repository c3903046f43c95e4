/*
 * Broadcasts game events to a listener list that Init builds; Init must run before Notify, or the
 * list is still null.
 */
using System.Collections.Generic;

public static class NotificationManager{

    static List<INotificable> notificables;
	
    public static void Init(){
        notificables = new List<INotificable>(){ MissionManager.Instance };

        // The tutorial state is checked only at Init, so TutorialController keeps getting events
        // after completion until Init runs again.
        if (!UserData.LoadedInstance.isTutorialCompleted)
        {
            notificables.Add(TutorialController.Instance);
        }
    }

    public static void Notify(GameEventType eventType, float value = 0){
        foreach (var item in notificables)
        {
            item.Notify(eventType, value);
        }
    }
}
