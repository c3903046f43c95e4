/*
 * Spawns the mission-complete badge prefab as a child of this object.
 */
using UnityEngine;

    

    public class PopUpsContainer : MonoBehaviour {
        public GameObject missionCompletePrefab;

        void Start () {
		
        }
	
        void Update () {
		
        }
        public void ShowMissionCompleteBadge()
        {
            GameObject missioncomplete = Instantiate(missionCompletePrefab);
            // Passing false keeps the prefab's local position, rotation and scale under this
            // parent.
            missioncomplete.transform.SetParent(transform,false);
        }
    }
