using UnityEngine;

public class RayPod : MonoBehaviour
{
    public GameObject[] ray;

    // Update is called once per frame
    void Update()
    {
        // Even-indexed rays turn counterclockwise and odd ones clockwise, each at 10 degrees per
        // second.
        for (int i = 0; i < ray.Length; i++)
        {
            ray[i].transform.Rotate(new Vector3(0, 0, ((i % 2 == 0) ? 1 : -1) * 10 * Time.deltaTime));
        }
    }
}
