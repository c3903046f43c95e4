/*
 * Handles a duck's collisions. Hitting a dynamic obstacle either destroys it or, if it has a
 * CrateBehavior, makes it explode. Hitting ground or a static obstacle releases the duck's
 * children with random impulses, shows a "DuckDestroy" effect, destroys the duck and plays sounds.
 * Each released duckling is removed later by DestroyDuckling.
 */
using UnityEngine;
using System.Collections;

public class Duck : MonoBehaviour
{
    public float xRangeFall;

    void Start()
    {
    }

    void Update()
    {
    }


    void OnCollisionEnter2D(Collision2D coll)
    {   	
        // The layer is matched by its name string.
        if(LayerMask.LayerToName(coll.gameObject.layer) == "Dynamic Obstacles")
        {    
            CrateBehavior cb = coll.gameObject.GetComponent<CrateBehavior>();

            if(!cb)
            {
                Destroy(coll.gameObject);
            }
            else
            {
                cb.EffectExplode();
            }
        }

        // collision with Ground and StaticObstacles layers
        if((LayerMask.GetMask("Ground", "Static Obstacles") & (1 << coll.gameObject.layer)) != 0)
        {
            
            // Iterating backwards is needed because unparenting removes a child and shifts the
            // indices of later children.
            for(int i = gameObject.transform.childCount - 1; i >= 0; i--)
            {
                Transform child = gameObject.transform.GetChild(i);

                child.parent = null;
                child.gameObject.SetActive(true);
                int[] directionForceArray = new int[]{3, -3};

                // The impulse is either (-3,5) or (3,5), so ducklings pop upward to the left or
                // right.
                child.gameObject.GetComponent<Rigidbody2D>().AddForce((Vector2.left * directionForceArray[Random.Range(0, directionForceArray.Length)]) + (Vector2.up * 5), ForceMode2D.Impulse);

                // The coroutine runs on GameController.Instance because Destroy(gameObject) below
                // would stop coroutines owned by this duck.
                GameController.Instance.StartCoroutine(DestroyDuckling(child.gameObject));
            }

            // The effect is placed at the duck's x but at a fixed y of -3.
            GameObject effectClone = Instantiate(BonusResources.Instance.genericBonusEffect, new Vector3(gameObject.transform.position.x, -3, 0f), Quaternion.identity);
            SkeletonAnimation clonedEffectSkeleton = effectClone.GetComponent<SkeletonAnimation>();
            clonedEffectSkeleton.state.SetAnimation(0, "DuckDestroy", false);
            GameController.Instance.DestroyDelayed(effectClone, 1f);

            Destroy(gameObject);

            GameSoundManager.PlaySound(SoundType.DuckExplode);
            GameSoundManager.PlaySound(SoundType.DucklingSpawn);
        }
    }

    public IEnumerator DestroyDuckling(GameObject duck)
    {
        // The wait is 0.65 to 0.95 seconds, so ducklings burst at staggered times.
        yield return new WaitForSeconds(0.8f + Random.Range(-0.15f, 0.15f));

        // Unity's null check catches a duckling destroyed during the wait.
        if(!duck)
        {
            yield break;
        }

        GameObject effectClone = Instantiate(BonusResources.Instance.genericBonusEffect, new Vector3(duck.transform.position.x, duck.transform.position.y, 0f), Quaternion.identity);
        SkeletonAnimation clonedEffectSkeleton = effectClone.GetComponent<SkeletonAnimation>();
        clonedEffectSkeleton.state.SetAnimation(0, "DucklingDestroy", false);
        GameController.Instance.DestroyDelayed(effectClone, 1f);

        Destroy(duck);

        GameSoundManager.PlaySound(SoundType.DucklingExplode);
    }
}
