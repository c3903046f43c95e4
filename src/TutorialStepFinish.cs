/*
 * Closes the tutorial. After pauseTime seconds it marks the tutorial done in user data, logs the
 * completion event, resets the static step index to 0 and returns to the main menu.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TutorialStepFinish : TutorialStep {

  public float pauseTime = 4f;

  public override void StartStep(){
    TutorialController.Instance.banner.HideCounter();
    StartCoroutine(FinalMessage(pauseTime));
  }

  public override void Notify(GameEventType eventType, float value = 0){
  }

  IEnumerator FinalMessage(float time) {
    yield return new WaitForSeconds(time);
    UserData.LoadedInstance.isTutorialCompleted = true;
    AnalyticsController.LogEvent(Firebase.Analytics.FirebaseAnalytics.EventTutorialComplete, null);
    TutorialController.tutorialStep = 0;
    GameController.Instance.ToMainMenu(string.Empty);
  }
}
