/*
 * Runs a timed practice round. It schedules one block spawn for each required action plus a
 * completion timer, and it ignores player events. The step ends by setting the count to its target
 * once time runs out.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TutorialStepComboPractice : TutorialStep {

  public GameObject blockPrefab;
  public float startGenTime = 2f;
  public float endGenTime = 2f;
  public float pauseTime = 4f;

  public override void StartStep(){
    TutorialController.Instance.banner.HideCounter();
    TutorialController.Instance.banner.SetCounterNum(numActionsCurrent);
    // Spawns fall pauseTime apart, starting at startGenTime, and both branches give that same
    // time. With the defaults and 3 actions, blocks appear at 2, 6 and 10 s, and completion fires
    // at 2 + 3*4 + 2 = 16 s.
    for (int i = 0; i < numActionsToComplete; i++)
    {
      if (i == 0) {
        StartCoroutine(GenerateBlock(startGenTime));
      } else {
        StartCoroutine(GenerateBlock(startGenTime + i * pauseTime));
      }
    }
    StartCoroutine(SetComplete(startGenTime + numActionsToComplete * pauseTime + endGenTime));
  }

  public override void Notify(GameEventType eventType, float value = 0){
  }

  public IEnumerator GenerateBlock(float time) {
    yield return new WaitForSeconds(time);
    if (GameController.IsGameOver) {
      yield break;
    }
    // The block is placed 10 units ahead of the player on x, at a fixed height and at the player's
    // z.
    Instantiate(blockPrefab, new Vector3((GameController.Instance.player).transform.position.x + 10, -2.93f, (GameController.Instance.player).transform.position.z), Quaternion.identity);
  }

  public IEnumerator SetComplete(float time) {
    yield return new WaitForSeconds(time);
    if (GameController.IsGameOver) {
      yield break;
    }
    numActionsCurrent = numActionsToComplete;
  }

}
