/*
 * Flies a coin from its spawn position to a target while its scale follows a curve, then plays a
 * sound, updates whichever score displays are active, and destroys itself. The static isFirst flag
 * is shared by every coin: a word raises it before a batch, and the first arrival passes true and
 * clears it.
 */
using UnityEngine;

public class Coin : MonoBehaviour
{
    public static bool isFirst = true;

    private float time;
    private Vector3 start;
    
    public Vector3 target;
    public AudioClip targetHit;
    public float distanceTime;
    public AnimationCurve distanceCurve;
    public Vector3 scale;

    void Awake() 
    {
        this.time = 0.0f;
        this.start = this.gameObject.transform.position;
        this.transform.localScale = this.scale;
    }

    void Update()
    {   
        // Progress is elapsed time over distanceTime; Vector3.Lerp clamps the curve value, so the
        // coin settles on the target once the curve reaches 1.
        float distanceFactor = Mathf.Min((this.time / this.distanceTime));

        this.transform.position = Vector3.Lerp(this.start, this.target, this.distanceCurve.Evaluate(distanceFactor));

        // Scale moves from the configured value toward 1, then is multiplied by 100, e.g. 0.5 at
        // curve value 0.5 gives 75.
        float scaleX = this.scale.x + (1.0f - this.scale.x) * this.distanceCurve.Evaluate(distanceFactor);
        float scaleY = this.scale.y + (1.0f - this.scale.y) * this.distanceCurve.Evaluate(distanceFactor);
        this.transform.localScale = new Vector3(scaleX * 100, scaleY * 100, 1);

        this.time += Time.deltaTime;

        if (this.transform.position == this.target) 
        {
            if (this.targetHit) 
            {
                ELSingleton<AudioManager>.Instance.PlaySfx(this.targetHit);
            }
            if (ELSingleton<GameController>.Instance.isActiveAndEnabled)  ELSingleton<GameController>.Instance.ButtonScoreTextUpdate(isFirst);
            if (ELSingleton<MainMenuController>.Instance.isActiveAndEnabled)  ELSingleton<MainMenuController>.Instance.ScoreButtonUpdate();
            if (ELSingleton<RanchWindow>.Instance.isActiveAndEnabled) ELSingleton<RanchWindow>.Instance.scoreButtonUpdate = true;

            Coin.isFirst = false;
            Destroy(this.gameObject);
        }

    }

}
