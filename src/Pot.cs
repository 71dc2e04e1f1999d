using UnityEngine;

/// <summary>
/// The wheel of letters. Its tiles hand their pointer events here: a press on a tile starts a word,
/// entering other tiles while pressed adds their letters and the release marks the word Done for
/// GameController to check. Tiles are looked up with GetComponentsInChildren, so they count in
/// creation order, which is the order of the letters.
/// </summary>
public class Pot : MonoBehaviour
{
    public enum PotState { Init, Collect, Done }

    public PotTile tilePrefab;
    public GameObject wheel;

    private PotState state;
    private string word = string.Empty;
    private bool isPressed;

    public PotState State
    {
        get { return this.state; }
        set { this.state = value; }
    }

    /// <summary>
    /// The letters picked, in order; kept after the release until the next word starts.
    /// </summary>
    public string Word
    {
        get { return this.word; }
    }

    /// <summary>
    /// Destroy only takes effect at the end of the frame, so tiles laid out in the same frame exist
    /// alongside the old ones until then.
    /// </summary>
    public void Reset()
    {
        Animator animator = this.gameObject.GetComponent<Animator>();
        animator.Play("Init");

        PotTile[] tiles = this.wheel.GetComponentsInChildren<PotTile>();
        for (int i = 0; i < tiles.Length; ++i)
        {
            Destroy(tiles[i].gameObject);
        }

        this.state = PotState.Init;
        this.word = string.Empty;
        this.isPressed = false;
    }

    public void SetNormal()
    {
        float yWheel = 0.00f;

        this.wheel.transform.position = new Vector3(this.transform.position.x, this.transform.position.y + yWheel, this.transform.position.z);
    }

    /// <summary>
    /// A special round has a smaller board, so the wheel sits higher, as the result tab does.
    /// </summary>
    public void SetSpecial()
    {
        float yWheel = 0.90f;

        this.wheel.transform.position = new Vector3(this.transform.position.x, this.transform.position.y + yWheel, this.transform.position.z);
    }

    /// <summary>
    /// One tile a letter, clockwise from the top: 4 letters sit at 12, 3, 6 and 9 o'clock. Call
    /// SetNormal or SetSpecial first, since the tiles are placed around the wheel where it is now.
    /// </summary>
    public void SetTiles(string aLetters, bool aIsNormal)
    {
        float radius = 1.05f;

        for (int i = 0; i < aLetters.Length; ++i)
        {
            float angle = Mathf.PI * 0.5f - i * 2.0f * Mathf.PI / aLetters.Length;
            Vector3 position = new Vector3(this.wheel.transform.position.x + radius * Mathf.Cos(angle),
                                           this.wheel.transform.position.y + radius * Mathf.Sin(angle),
                                           this.wheel.transform.position.z);
            PotTile tile = Instantiate(this.tilePrefab, position, this.wheel.transform.rotation, this.wheel.transform);
            tile.pot = this;
            tile.Letter = aLetters.Substring(i, 1);
            // Special rounds show their tiles with the special badge, as the board does.
            tile.IsSpecial = !aIsNormal;
        }
    }

    /// <summary>
    /// Instant when a level starts; from the shuffle button the Shuffle animation swaps the tiles
    /// through ShuffleTiles and gives the button back through ShuffleEnded.
    /// </summary>
    public void Shuffle(bool aIsInstant)
    {
        if (aIsInstant)
        {
            ShuffleTiles();
        }
        else
        {
            Animator animator = this.gameObject.GetComponent<Animator>();
            animator.SetTrigger("Shuffle");
        }
    }

    /// <summary>
    /// Called from the Shuffle animation while the wheel is closed. Every tile takes another tile's
    /// place (Sattolo's shuffle), so the order always changes when there are two tiles or more.
    /// </summary>
    public void ShuffleTiles()
    {
        PotTile[] tiles = this.wheel.GetComponentsInChildren<PotTile>();
        Vector3[] positions = new Vector3[tiles.Length];
        for (int i = 0; i < tiles.Length; ++i)
        {
            positions[i] = tiles[i].transform.position;
        }
        for (int i = tiles.Length - 1; i > 0; --i)
        {
            int j = Random.Range(0, i);
            Vector3 position = positions[i];
            positions[i] = positions[j];
            positions[j] = position;
        }
        for (int i = 0; i < tiles.Length; ++i)
        {
            tiles[i].transform.position = positions[i];
        }
    }

    /// <summary>
    /// Called from the end of the Shuffle animation.
    /// </summary>
    public void ShuffleEnded()
    {
        ELSingleton<GameController>.Instance.ButtonShuffleEnded();
    }

    /// <summary>
    /// Out of range indices are ignored. The index counts letters, not places on the wheel.
    /// </summary>
    public void LockTile(int aIndex, bool aIsLocked)
    {
        PotTile[] tiles = this.wheel.GetComponentsInChildren<PotTile>();
        if (aIndex >= 0 && aIndex < tiles.Length)
        {
            tiles[aIndex].IsLocked = aIsLocked;
        }
    }

    /// <summary>
    /// A release that happened during a pause (an ad) never arrived, so a word still being made is
    /// dropped rather than checked.
    /// </summary>
    public void VerifyTiles()
    {
        if (this.isPressed)
        {
            this.isPressed = false;
            this.word = string.Empty;
            UnpickTiles();
        }
    }

    public void Show()
    {
        Animator animator = this.gameObject.GetComponent<Animator>();
        animator.SetTrigger("Show");
    }

    /// <summary>
    /// The intro clip shows the wheel only after the board's intro, and ends with ShowEnded too.
    /// </summary>
    public void ShowIntro()
    {
        Animator animator = this.gameObject.GetComponent<Animator>();
        animator.SetTrigger("ShowIntro");
    }

    /// <summary>
    /// Called from the end of the Show and ShowIntro animations. Play starts here: nothing else
    /// enables the buttons or starts a special level's clock.
    /// </summary>
    public void ShowEnded()
    {
        ELSingleton<GameController>.Instance.EnableButtons();
        ELSingleton<GameController>.Instance.LevelEnableTimer(true);
    }

    public void Hide()
    {
        Animator animator = this.gameObject.GetComponent<Animator>();
        animator.SetTrigger("Hide");
    }

    /// <summary>
    /// A press starts a new word, dropping the last one; locked tiles and any state but Collect
    /// ignore it.
    /// </summary>
    public void TileDown(PotTile aTile)
    {
        if (this.state == PotState.Collect && !aTile.IsLocked)
        {
            UnpickTiles();
            this.isPressed = true;
            this.word = string.Empty;
            PickTile(aTile);
        }
    }

    /// <summary>
    /// Each tile gives its letter once per word.
    /// </summary>
    public void TileEnter(PotTile aTile)
    {
        if (this.state == PotState.Collect && this.isPressed && !aTile.IsLocked && !aTile.IsPicked)
        {
            PickTile(aTile);
        }
    }

    /// <summary>
    /// The release ends the word. If the state left Collect meanwhile (a popup), the word is kept
    /// but not checked.
    /// </summary>
    public void TileUp()
    {
        if (this.isPressed)
        {
            this.isPressed = false;
            UnpickTiles();

            if (this.state == PotState.Collect)
            {
                this.state = PotState.Done;
            }
        }
    }

    private void PickTile(PotTile aTile)
    {
        aTile.IsPicked = true;
        this.word += aTile.Letter;
    }

    private void UnpickTiles()
    {
        PotTile[] tiles = this.wheel.GetComponentsInChildren<PotTile>();
        for (int i = 0; i < tiles.Length; ++i)
        {
            if (tiles[i].IsPicked)
            {
                tiles[i].IsPicked = false;
            }
        }
    }
}
