/*
 * A world tile in the world grid that shows the world's icon and name, a coming-soon placeholder
 * when the index is negative, and a completion badge. WorldWindow sets worldIndex and locked, then
 * calls Prepare, which schedules either the full completion animation with sparkles or the instant
 * badge.
 */
using UnityEngine;
using UnityEngine.UI;

public class WorldItem : CommonButton
{
    public const float WORLD_ITEM_WIDTH = 178;
    public const float WORLD_ITEM_HEIGHT = 205;

    public int worldIndex;
    public bool locked;
    public Sprite commingSoon;
    public ParticleSystem sparkles;

    void Start()
    {
    }

    void Update()
    {
    }

    public void Prepare()
    {
        LevelSet mainSet = ELSingleton<ApplicationLevelsSettings>.Instance.levelSet;
        Image icon = gameObject.transform.Find("Icon").GetComponent<Image>();
        // Icon arrays wrap by modulo, so worlds beyond the icon count reuse earlier icons.
        icon.sprite = worldIndex<0 ? 
            commingSoon : (locked ? 
            ELSingleton<ApplicationLevelsSettings>.Instance.worldIconsLocked[worldIndex % ELSingleton<ApplicationLevelsSettings>.Instance.worldIconsLocked.Length] :
            ELSingleton<ApplicationLevelsSettings>.Instance.worldIcons[worldIndex % ELSingleton<ApplicationLevelsSettings>.Instance.worldIcons.Length]);

        Text nameText = gameObject.transform.Find("Name").GetComponent<Text>();
        nameText.text = worldIndex<0 ? ELSingleton<LanguageSettings>.Instance.getString(LanguageSettings.CONST_TEXT_MENU_COMING_SOON) : mainSet.worlds[worldIndex].name;

        // The index check comes first because -1 cannot index worlds.
        if (worldIndex >= 0 && mainSet.worlds[worldIndex].completed)
        {
            // The full animation waits 0.1 second per world plus 0.8, so four worlds give 1.2
            // seconds.
            if (mainSet.isWorldCompletedAnimation(worldIndex))
                Invoke("ShowAnimation", mainSet.worlds.Count * 0.1f + 0.8f);
            else
                Invoke("FastShowAnimation", 0);
        }
    }

    public void ShowAnimation()
    {
        Animator completed = gameObject.transform.Find("Completed").GetComponent<Animator>();
        completed.SetTrigger("Show");
        // Sparkles start 0.5 seconds after the badge trigger and stop at 2 seconds.
        Invoke("ShowParticle", 0.5f);
        Invoke("HideParticles", 2.0f);
    }

    private void ShowParticle()
    {
        sparkles.Emit(1);
        sparkles.Play();
    }

    private void HideParticles()
    {
        sparkles.Stop();
    }

    public void FastShowAnimation()
    {
        Animator completed = gameObject.transform.Find("Completed").GetComponent<Animator>();
        completed.SetTrigger("FastShow");
    }
}
