/// <summary>
/// Holds three tutorial flags in a singleton. Awake marks the tutorial completed only when
/// noTutorial is set and clears the hand and hint-shuffle flags. Other code then reads and writes
/// all three flags through plain properties.
/// </summary>
public class TutorialManager : ELSingleton<TutorialManager> {
    public bool forceTutorial = false;
    public bool noTutorial = false;
    private bool isCompleted = false;
    private bool isHandHidden = false;
    private bool isHintShufflePopUp = false;

    private void Awake() {
        if(noTutorial) {
            isCompleted = true;
        } else {
            isCompleted = false;
        }
        isHandHidden = false;
        isHintShufflePopUp = false;
    }

    public bool IsCompleted {
        get { return isCompleted; }
        set { isCompleted = value; }
    }

    public bool IsHandHidden {
        get { return isHandHidden; }
        set { isHandHidden = value; }
    }

    public bool IsHintShufflePopUp {
        get { return isHintShufflePopUp; }
        set { isHintShufflePopUp = value; }
    }
}
