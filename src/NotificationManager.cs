using System.Collections.Generic;

public static class NotificationManager{

    static List<INotificable> notifacables;
	
    public static void Init(){
        notifacables = new List<INotificable>(){ MissionManager.Instance };

        if (!UserData.LoadedInstance.isTutorialCompleted)
        {
            notifacables.Add(TutorialController.Instance);
        }
    }

    public static void Notify(GameEventType eventType, float value = 0){
        foreach (var item in notifacables)
        {
            item.Notify(eventType, value);
        }
    }
}
