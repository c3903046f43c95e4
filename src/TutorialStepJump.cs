/*
 * Counts jumps. Notify sets a flag, and Evaluate adds one to the counter at each frame end and
 * clears the flag, so several jumps in one frame count once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TutorialStepJump : TutorialStep {

    bool jumpInFrame = false;

  public override void StartStep(){
    TutorialController.Instance.banner.ShowCounter();
    TutorialController.Instance.banner.SetCounterNum(numActionsCurrent);
    StartCoroutine(Evaluate());
  }

  public override void Notify(GameEventType eventType, float value = 0){
      if (eventType == GameEventType.TutorialHeroJump) {
        jumpInFrame = true;
      }
  }

  IEnumerator Evaluate(){
    while (!isComplete) {
      yield return new WaitForEndOfFrame();
      if (jumpInFrame) {
        numActionsCurrent ++;
        TutorialController.Instance.banner.SetCounterNum(numActionsCurrent);
      }
      jumpInFrame = false;
    }
  }
}
