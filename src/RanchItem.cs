/*
 * Controls one ranch slot's unlock and harvest flow. ShowConstructButton stores the slot index and
 * shows the construct button. Pressing it triggers the item's "Unlock" animation, hides the
 * button, and either continues the tutorial or opens the ranch pop-up. ParticleStart, ParticleEnd
 * and Stop step through the unlock particles with RanchWindow's sounds, and End stops and clears
 * all three systems. ShowCoinButton and CoinButton handle the harvest, using the stored index to
 * pick which world's coins are paid.
 */
using UnityEngine;

public class RanchItem : MonoBehaviour
{
    public GameObject locked;
    public GameObject unlocked;
    public GameObject particleCenter;
    public GameObject particleRing;
    public GameObject particleSparkle;

    public ConstructButton constructButton;
    public CoinButton coinButton;

    /// <summary>
    /// Shared by both flows: ShowConstructButton or ShowCoinButton sets it, and ConstructButton or
    /// CoinButton reads it later, so the matching Show call must come first.
    /// </summary>
    private int index;

    public void ParticleStart()
    {
        // Emit(1) releases one particle at once, before Play starts each system's normal emission.
        particleCenter.GetComponent<ParticleSystem>().Emit(1);
        particleRing.GetComponent<ParticleSystem>().Emit(1);

        particleCenter.GetComponent<ParticleSystem>().Play();
        particleRing.GetComponent<ParticleSystem>().Play();

        ELSingleton<AudioManager>.Instance.PlaySfx(ELSingleton<RanchWindow>.Instance.unlockSound);
    }

    public void ParticleEnd()
    {
        particleCenter.GetComponent<ParticleSystem>().Stop();
        // Only the center is cleared here. The ring is stopped, but its live particles finish on
        // their own while the sparkle starts.
        particleCenter.GetComponent<ParticleSystem>().Clear();
        particleRing.GetComponent<ParticleSystem>().Stop();

        particleSparkle.GetComponent<ParticleSystem>().Emit(1);
        particleSparkle.GetComponent<ParticleSystem>().Play();

        ELSingleton<AudioManager>.Instance.PlaySfx(ELSingleton<RanchWindow>.Instance.sparkleSound);
    }

    public void End()
    {
        if (particleCenter)
        {
            particleCenter.GetComponent<ParticleSystem>().Stop();
            particleCenter.GetComponent<ParticleSystem>().Clear();

            particleRing.GetComponent<ParticleSystem>().Stop();
            particleRing.GetComponent<ParticleSystem>().Clear();

            particleSparkle.GetComponent<ParticleSystem>().Stop();
            particleSparkle.GetComponent<ParticleSystem>().Clear();
        }
    }

    public void Stop()
    {
        particleSparkle.GetComponent<ParticleSystem>().Stop();
    }

    public void ShowConstructButton(int aIndex)
    {
        if(constructButton)
        {
            constructButton.Show();
        }

        index = aIndex;
    }

    public void ConstructButton()
    {
        Animator itemAnimator = gameObject.GetComponent<Animator>();
        itemAnimator.SetTrigger("Unlock");

        constructButton.Hide();

        // Index 0 continues the tutorial instead of opening the pop-up. A negative index does
        // neither.
        if (index == 0)
        {
            ELSingleton<RanchWindow>.Instance.TutorialShow5();
        }
        else if (index > 0)
        {
            ELSingleton<RanchWindow>.Instance.PopUp();
        }
    }

    public void ResetCoinButton()
    {
        if (coinButton)
        {
            coinButton.Reset();
        }
    }

    public void ShowCoinButton(int aIndex)
    {
        index = aIndex;
        coinButton.Show();
    }

    /// <summary>
    /// Pays this world's harvest and sends a coin to the ranch's score button.
    /// </summary>
    public void CoinButton()
    {
        coinButton.Hide();

        // The world's coins are consumed before the win action and the coin release, both of which
        // use the same index.
        ELSingleton<RanchManager>.Instance.ConsumeWorldCoin(index);

        ELSingleton<RanchWindow>.Instance.WorldWinAction();
        // The coin count is read from the ranch coin settings for the same world index. The coins
        // start at the coin button's position.
        ELSingleton<RanchWindow>.Instance.ReleaseCoin(coinButton.transform.position, ELSingleton<ApplicationLiveXmlSettings>.Instance.ranchCoinsSettings.world[index].coins, new Vector2(1f, 1f));
    }
}
