/*
 * Counts slam-then-dash combos. Notify records each event as a flag, and Evaluate checks the flags
 * at the end of every frame. A slam stays pending for comboTime seconds, but a dash counts only in
 * the frame it arrives, so a combo is a dash within that window after a slam.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TutorialStepCombo : TutorialStep {

    bool slamInFrame = false;
    bool dashInFrame = false;
    Coroutine resetCoroutine = null;

    public float comboTime = 0.5f;

    public override void StartStep(){
        TutorialController.Instance.banner.ShowCounter();
        TutorialController.Instance.banner.SetCounterNum(numActionsCurrent);
        StartCoroutine(Evaluate());
    }

    public override void Notify(GameEventType eventType, float value = 0){
        if (eventType == GameEventType.TutorialHeroSlam) {
          slamInFrame = true;
          // Restarting the timer on each slam stops an older timer from clearing a newer slam
          // early. With comboTime 0.5, a slam at 0 s and a dash at 0.3 s count as a combo; a dash
          // at 0.6 s does not.
          if(resetCoroutine != null) {
            StopCoroutine(resetCoroutine);
          }
          resetCoroutine = StartCoroutine(ResetCombo());
        }
        if (eventType == GameEventType.TutorialHeroDash) {
          dashInFrame = true;
        }
    }

    IEnumerator Evaluate(){
      while (!isComplete) {
        yield return new WaitForEndOfFrame();
        if (slamInFrame && dashInFrame) {
          numActionsCurrent ++;
          TutorialController.Instance.banner.SetCounterNum(numActionsCurrent);
          slamInFrame = false;
          // Stopping the timer after a counted combo keeps it from firing on a later slam.
          StopCoroutine(resetCoroutine);
        }
        dashInFrame = false;
      }
    }

    IEnumerator ResetCombo() {
      yield return new WaitForSeconds(comboTime);
      slamInFrame = false;
      dashInFrame = false;
    }
}
