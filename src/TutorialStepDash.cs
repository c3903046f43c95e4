/*
 * Counts dashes. Notify sets a flag, and Evaluate adds one to the counter at each frame end and
 * clears the flag, so several dashes in one frame count once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TutorialStepDash : TutorialStep {

    bool dashInFrame = false;

  public override void StartStep(){
    TutorialController.Instance.banner.ShowCounter();
    TutorialController.Instance.banner.SetCounterNum(numActionsCurrent);
    StartCoroutine(Evaluate());
  }

  public override void Notify(GameEventType eventType, float value = 0){
      if (eventType == GameEventType.TutorialHeroDash) {
        dashInFrame = true;
      }
  }

  IEnumerator Evaluate(){
    while (!isComplete) {
      yield return new WaitForEndOfFrame();
      if (dashInFrame) {
        numActionsCurrent ++;
        TutorialController.Instance.banner.SetCounterNum(numActionsCurrent);
      }
      dashInFrame = false;
    }
  }
}
