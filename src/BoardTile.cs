/*
 * Displays one lettered cell of a word, with an optional silver, gold or special overlay, and pays
 * that bonus out in coins. A word view sets the letter and Type, calls ShowType to pick the
 * overlay, and later reveals the letter through delayed Invoke calls that fire Animator triggers
 * and particles. ShowTypeAnimation reads Type at call time, so it must run before CoinReward,
 * which pays and resets Type to Normal. The delayed coin release raises a flag that Update
 * consumes to hide every overlay.
 */
using UnityEngine;
using UnityEngine.UI;

public class BoardTile : MonoBehaviour
{
    public GameObject background;
    public GameObject letterPod;
    public GameObject letter;
    public GameObject bonusSilver;
    public GameObject bonusGold;
    public GameObject special;
    public ParticleSystem particle;

    private bool isActive;
    private BoardTileType type;
    /// <summary>
    /// Set once the bonus animation is scheduled and never cleared, so each tile releases its bonus
    /// coin at most once.
    /// </summary>
    private bool isTypeAnimation;
    /// <summary>
    /// One-shot request raised by the delayed coin-release callbacks and lowered by Update after
    /// hiding the overlays.
    /// </summary>
    private bool isTypeInactive;

    public enum BoardTileType { Normal = 0, Silver = 1, Gold = 2, Special = 3 }

    void Awake() 
    {
        this.isActive = false;
        this.type = BoardTileType.Normal;
        this.isTypeAnimation = false;
        this.isTypeInactive = false; 
    }

    void Update()
    {
        // The flag is lowered before hiding, so each request hides the overlays a single time.
        if (this.isTypeInactive) 
        {
            this.isTypeInactive = false;

            this.bonusSilver.GetComponent<Image>().gameObject.SetActive(false);
            this.bonusGold.GetComponent<Image>().gameObject.SetActive(false);
            this.special.GetComponent<Image>().gameObject.SetActive(false);
        }
    }

    public string Letter
    {
        get { return this.letter.GetComponent<Text>().text; }
        set { this.letter.GetComponent<Text>().text = value; }
    }

    public bool IsActive
    {
        get { return this.isActive; }
        set { this.isActive = value; }
    }

    public BoardTileType Type
    {
        get { return this.type; }
        set { this.type = value; }
    }

    /// <summary>
    /// Pays the coin amount configured for the current type, then resets it to Normal so a repeat
    /// call pays nothing; a Normal tile matches no case.
    /// </summary>
    public void CoinReward() 
    {
        switch (this.type) 
        {
            case BoardTileType.Silver: ELSingleton<GameController>.Instance.AddCoins(ELSingleton<ApplicationLiveXmlSettings>.Instance.coinReward.bonusLetterSilver, true, false); break;
            case BoardTileType.Gold:   ELSingleton<GameController>.Instance.AddCoins(ELSingleton<ApplicationLiveXmlSettings>.Instance.coinReward.bonusLetterGold, true, false);   break;
            case BoardTileType.Special:ELSingleton<GameController>.Instance.AddCoins(ELSingleton<ApplicationLiveXmlSettings>.Instance.coinReward.specialLetter, true, false);     break;
        }
       
        this.type = BoardTileType.Normal;
    }

    public void Show() 
    {
        Animator animator = this.gameObject.GetComponent<Animator>();
        animator.SetTrigger("Show");
    }

    public void Hide() 
    {
        Animator animator = this.gameObject.GetComponent<Animator>();
        animator.SetTrigger("Hide");
    }

    /// <summary>
    /// Hiding takes effect at once; showing enables the text now but defers the ShowLetter trigger,
    /// and the optional particle burst, by aDelay seconds.
    /// </summary>
    public void ShowLetter(bool aIsShow, float aDelay = 0.0f, bool aIsParticle = false) 
    {
        this.letter.GetComponent<Text>().gameObject.SetActive(aIsShow);

        if (aIsShow) 
        {
            // Invoke finds the callback by its name string, so renaming the private methods below
            // stops these calls without an error.
            Invoke("ShowLetterInvoke", aDelay);
            if (aIsParticle) Invoke("ShowLetterParticleInvoke", aDelay);
        }
    }

    private void ShowLetterInvoke() 
    {
        Animator animator = this.gameObject.GetComponent<Animator>();
        animator.SetTrigger("ShowLetter");
    }

    private void ShowLetterParticleInvoke() 
    {
        this.particle.Play();
    }

    public void ShowType() 
    {
        switch (this.type) 
        {
            case BoardTileType.Normal:
                this.bonusSilver.GetComponent<Image>().gameObject.SetActive(false);
                this.bonusGold.GetComponent<Image>().gameObject.SetActive(false);
                this.special.GetComponent<Image>().gameObject.SetActive(false);
                break;
            case BoardTileType.Silver: 
                this.bonusSilver.GetComponent<Image>().gameObject.SetActive(true);
                this.bonusGold.GetComponent<Image>().gameObject.SetActive(false);
                this.special.GetComponent<Image>().gameObject.SetActive(false);
                break;
            case BoardTileType.Gold:
                this.bonusSilver.GetComponent<Image>().gameObject.SetActive(false);
                this.bonusGold.GetComponent<Image>().gameObject.SetActive(true);
                this.special.GetComponent<Image>().gameObject.SetActive(false);
                break;
            case BoardTileType.Special:
                this.bonusSilver.GetComponent<Image>().gameObject.SetActive(false);
                this.bonusGold.GetComponent<Image>().gameObject.SetActive(false);
                this.special.GetComponent<Image>().gameObject.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// The switch runs now, so only the coin release waits for aDelay; a Normal tile, or one
    /// already animated, schedules nothing.
    /// </summary>
    public void ShowTypeAnimation(float aDelay) 
    {
        if (this.type != BoardTileType.Normal && !this.isTypeAnimation) 
        {
            this.isTypeAnimation = true;

            switch (this.type) 
            {
                case BoardTileType.Silver: Invoke("ShowBonusSilverAnimationInvoke", aDelay); break;
                case BoardTileType.Gold:   Invoke("ShowBonusGoldAnimationInvoke", aDelay);   break;
                case BoardTileType.Special:Invoke("ShowSpecialAnimationInvoke", aDelay);     break;
            }
        }
    }

    /// <summary>
    /// The three callbacks differ only in the reward amount and the first ReleaseCoin argument,
    /// false for gold and true for silver and special.
    /// </summary>
    private void ShowBonusSilverAnimationInvoke() 
    {
        this.isTypeInactive = true;
        ELSingleton<GameController>.Instance.ReleaseCoin(true, this.transform.position, ELSingleton<ApplicationLiveXmlSettings>.Instance.coinReward.bonusLetterSilver, this.background.transform.localScale);
    }

    private void ShowBonusGoldAnimationInvoke() 
    {
        this.isTypeInactive = true;
        ELSingleton<GameController>.Instance.ReleaseCoin(false, this.transform.position, ELSingleton<ApplicationLiveXmlSettings>.Instance.coinReward.bonusLetterGold, this.background.transform.localScale);
    }

    private void ShowSpecialAnimationInvoke() 
    {
        this.isTypeInactive = true;
        ELSingleton<GameController>.Instance.ReleaseCoin(true, this.transform.position, ELSingleton<ApplicationLiveXmlSettings>.Instance.coinReward.specialLetter, this.background.transform.localScale);
    }

    public void SetGrayedOut(bool aIsGrayed) 
    {
        // Grayed tiles get a half-bright, half-transparent tint; otherwise opaque white leaves the
        // sprite colours unchanged.
        if (aIsGrayed)  this.background.GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        else            this.background.GetComponent<Image>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
    }
}
