/*
 * Counts slams. Notify sets a flag, and Evaluate adds one to the counter at each frame end and
 * clears the flag, so several slams in one frame count once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TutorialStepSlam : TutorialStep {

    bool slamInFrame = false;

  public override void StartStep(){

    TutorialController.Instance.banner.ShowCounter();
    TutorialController.Instance.banner.SetCounterNum(numActionsCurrent);
    StartCoroutine(Evaluate());
  }

  public override void Notify(GameEventType eventType, float value = 0){
      if (eventType == GameEventType.TutorialHeroSlam) {
        slamInFrame = true;
      }
  }

  IEnumerator Evaluate(){
    while (!isComplete) {
      yield return new WaitForEndOfFrame();
      if (slamInFrame) {
        numActionsCurrent ++;
        TutorialController.Instance.banner.SetCounterNum(numActionsCurrent);
      }
      slamInFrame = false;
    }
  }
}
