/*
 * Spawns a random number of sprite objects on start, each using a sprite picked from
 * bloodTextures, scattered around a point near this object and drawn on the "items" sorting layer.
 */
using UnityEngine;

public class BloodGenerator : MonoBehaviour {
    public Sprite[] bloodTextures;
    // Use this for initialization
    void Start () {

        // Integer Random.Range excludes its upper bound, so this gives 15 to 24 splats.
        int splatCount = Random.Range(15, 25);

        for (int i=0; i<splatCount; i++)
        {
            GameObject splat = new GameObject();
            splat.AddComponent<SpriteRenderer>();

            splat.GetComponent<SpriteRenderer>().sprite = bloodTextures[Random.Range(0, bloodTextures.Length)];
            // The centre is 0.5 right of and 0.5 below this object, and each splat lands within
            // 0.9 units of it.
            Vector2 position = new Vector2(transform.position.x + 0.5f, transform.position.y - 0.5f) + Random.insideUnitCircle * 0.9f;
            print(position);

            splat.transform.position = new Vector3(position.x, position.y, 0);
            splat.transform.rotation = new Quaternion(0, 0, Random.rotation.z , 1);

            splat.GetComponent<SpriteRenderer>().sortingLayerName = "items";
        }
    }
}
