using UnityEngine;

/// <summary>
/// Made at the result text when a wishing-well word is found. It flies in a straight line to
/// target, the well, in distanceTime seconds and removes itself there.
/// </summary>
public class WishingWellWord : MonoBehaviour
{
    private float time;
    private Vector3 start;

    public Vector3 target;
    public float distanceTime;

    void Awake()
    {
        this.time = 0.0f;
        this.start = this.gameObject.transform.position;
    }

    void Update()
    {
        this.time += Time.deltaTime;

        this.transform.position = Vector3.Lerp(this.start, this.target, this.time / this.distanceTime);

        if (this.time >= this.distanceTime)
        {
            Destroy(this.gameObject);
        }
    }
}
