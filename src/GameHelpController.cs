/*
 * Plays a scripted, hands-off tutorial for a triangle-grid letter puzzle, then offers buttons to
 * go back or start playing. Start waits five seconds, then InitializeGame builds the grid from
 * LEVEL_DATA and marks 26 tiles from StartLetter with "a". ShowFlipping then turns those 26 tiles
 * into a to z on a timer, and ShowHelpScreen and SetOriginal reset the board. From there MoveHand,
 * ShowPress, ShowNewLetter, ShowSwap, ShowBlast and DisableSelection start one another as
 * coroutines. The shared tutCounter picks each next step, and the shared time field sets each
 * wait. Speech goes through EtceteraAndroid and is skipped when SoundManager reports sound off.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class GameHelpController : MonoBehaviour
{
    public AudioClip[] audioClips;
    /// <summary>
    /// Grid of 11 rows by 6 columns. 0 means no tile, 1 or 2 picks one prefab pair and 3 or 4
    /// another. Start replaces this empty array before InitializeGame reads it.
    /// </summary>
    int[,] LEVEL_DATA = new int[11, 6];

    public Sprite[] LetterSprites;

    public RectTransform help_screen;
    public RectTransform levelSelection;


    public GameObject Arrow_1;
    public GameObject Arrow_2;
    public GameObject ThoughtBubble;

    /// <summary>
    /// Grid origin in world units. InitializeGame moves start_y down one row at a time, so the grid
    /// lands in the right place only on its first run.
    /// </summary>
    float start_x = -3.11f;
    float start_y = 3.5f;
    public GameObject[] TileArray;
    /// <summary>
    /// Same shape as LEVEL_DATA, holding the spawned tile for each cell. Cells whose value is 0
    /// stay null, so every fixed index used later must point at a nonzero cell.
    /// </summary>
    GameObject[,] AllTriangleArray = new GameObject[11, 6];
    /// <summary>
    /// ShowFlipping removes each tile from this list once that tile gets its letter.
    /// </summary>
    List<GameObject> LetterTriangle = new List<GameObject>();
    /// <summary>
    /// Keeps every starting letter tile, so SetOriginal can turn them all back to "a" after this
    /// list's twin has been emptied.
    /// </summary>
    List<GameObject> LetterTriangleOld = new List<GameObject>();


    public GameObject Hand;
    public GameObject TR_Blink;
    public GameObject TR_Border;
    public Text Heading;
    public Sprite BlankSprite;

    /// <summary>
    /// Index of the next letter in LetterArray and LetterSprites. Values run 0 to 25, and 25 is the
    /// "z" tile.
    /// </summary>
    int flipCounter = 0;

    /// <summary>
    /// Step number of the tutorial. ShowPress is the only place that raises it, and the other
    /// coroutines branch on its value.
    /// </summary>
    int tutCounter = 0;

    public GameObject BlastEffect;
    public GameObject TrailEffect;
    TextMesh thoughtBubbleText;

    /// <summary>
    /// Delay read by the next MoveHand, ShowPress or DisableSelection when it creates its
    /// WaitForSeconds. The value it held at creation applies, even if another coroutine changes it
    /// during the wait.
    /// </summary>
    float time = 2.5f;

    int counter = 0;

    public List<Text> commentaryTexts = new List<Text>();
    public GameObject[] triangles;
    string[] textPrint = new string[] { "Target is to make", "alphabet \"a\" to \"z\"" };
    char[] value;
    int lineCount = 0;
    List<string> LetterArray = new List<string>() {"A", "B", "C", "D", "E", "F", "G", "H", "I", "J", "K", "L", "M", "N", "O", "P", "Q", "R", "S", "T", "U", "V"
    , "W", "X", "Y", "Z"
    };

    /// <summary>
    /// Flattened 11x6 mask, indexed as i * 6 + j. Exactly 26 entries are not -1, one per letter a
    /// to z. Each marked cell has a nonzero LEVEL_DATA value, so its tile exists.
    /// </summary>
    int[] StartLetter = new int[] 
        {
        -1, -1, -1, -1, -1, -1,
        -1, 1, 1, 1, 1, -1,
        1, 1, 1, -1, 1, -1,

        -1, 1, 1, -1, -1, -1,

        -1, 1, 1, -1, 1, 1,
        1, 1, -1, -1, -1, -1,

        -1, 1, 1, -1, 1, 1,

        1, 1, -1, 1, -1, -1,

        -1, 1, -1, -1, 1, -1,
        -1, -1, -1, -1, 1, -1,
        -1, -1, -1, -1, -1, -1

    };

    /// <summary>
    /// Set only when ShowFlipping gives out "z". SetOriginal and zoopzoop use it without a null
    /// check.
    /// </summary>
    GameObject lastTriangle;

    int zoopCounter = 0;
    void Start()
    {
        EtceteraAndroid.setSpeechRate(0.6f);
        thoughtBubbleText = ThoughtBubble.transform.GetChild(0).GetComponent<TextMesh>();
        PlayerPrefs.SetInt("TUT_SEEN", 1);
        LEVEL_DATA = new int[,]
        {
            {0,0,3,2,0,0},
            {0,1,2,1,2,0},
            {1,2,1,2,1,4},
            {4,1,2,1,2,1},
            {1,2,1,4,1,2},
            {2,1,3,1,2,1},
            {1,2,1,4,1,2},
            {2,1,2,1,2,3},
            {3,2,1,2,1,2},
            {0,1,2,1,2,0},
            {0,0,1,4,0,0},
        };
        Heading.text = "Help";
        // After the five-second delay, the staggered pop-in of the commentary texts below has
        // finished.
        Invoke("InitializeGame", 5);
        SoundManager.Instance.PlaySound(SoundManager.AudioSourceType.GAME_BG, audioClips[0]);
        for (int i = 0; i < commentaryTexts.Count; i++)
        {
            commentaryTexts[i].transform.localScale = Vector2.zero;
            // Each text starts 0.3 s after the one before it. With three texts, the last begins at
            // 0.6 s and ends at 0.9 s.
            commentaryTexts[i].transform.DOScale(1.2f, 0.3f).SetEase(Ease.OutBack).SetDelay(i * 0.3f);
        }
    }

    /// <summary>
    /// Speaks only while the sound setting is on. Otherwise the call does nothing.
    /// </summary>
    void Speak(string str)
    {
        if (!SoundManager.Instance.isSoundOn)
            return;
        EtceteraAndroid.speak(str);
    }

    /// <summary>
    /// Appends one character per call to the current line. value must already hold textPrint[0]
    /// before this is invoked. The invoke is cancelled once lineCount reaches the length of
    /// textPrint.
    /// </summary>
    void TypeText()
    {
        commentaryTexts[lineCount].text += value[counter];
        // For "Target is to make" (17 characters), the 17th call appends index 16 and then moves
        // on to the next line with counter back at 0.
        if (counter < value.Length - 1)
        {
            counter++;
        }
        else
        {
            counter = 0;
            lineCount++;
            if (lineCount == textPrint.Length)
            {
                CancelInvoke("TypeText");
            }
            else
            {
                value = textPrint[lineCount].ToCharArray();
            }
        }
    }
    /// <summary>
    /// Hides the help screen, spawns the tile grid, seeds the letter tiles, blanks the other plain
    /// tiles, then starts the timed letter flipping.
    /// </summary>
    void InitializeGame()
    {


        help_screen.DOScale(Vector2.zero, 0.2f);
        //Instantiating Screen
        for (int i = 0; i < 11; i++)
        {
            for (int j = 0; j < 6; j++)
            {
                // Picks the prefab by the parity of i + j. An even sum uses TileArray[0] for
                // values 1 or 2 and TileArray[2] for 3 or 4. An odd sum uses TileArray[1] and
                // TileArray[3]. Columns are spaced 2 × 0.63 = 1.26 apart, so cell [2,3] sits at x
                // = -3.11 + 3.78 = 0.67 and y = 3.5 - 1.42 = 2.08.
                if (i % 2 == 0)
                {
                    if (j % 2 == 0)
                    {
                        GameObject obj = null;
                        if (LEVEL_DATA[i, j] == 3 || LEVEL_DATA[i, j] == 4)
                            obj = Instantiate(TileArray[2], new Vector2(start_x + j * 2 * 0.63f, start_y), Quaternion.identity);
                        else if (LEVEL_DATA[i, j] == 1 || LEVEL_DATA[i, j] == 2)
                            obj = Instantiate(TileArray[0], new Vector2(start_x + j * 2 * 0.63f, start_y), Quaternion.identity);
                        if (obj != null)
                        {

                            obj.GetComponent<Triangle>().iValue = i;
                            obj.GetComponent<Triangle>().jValue = j;
                            obj.name = "obj_" + i + "_" + j;
                            AllTriangleArray[i, j] = obj;
                        }
                    }
                    else
                    {
                        GameObject obj = null;

                        if (LEVEL_DATA[i, j] == 3 || LEVEL_DATA[i, j] == 4)
                            obj = Instantiate(TileArray[3], new Vector2(start_x + j * 2 * 0.63f, start_y), Quaternion.identity);
                        else if (LEVEL_DATA[i, j] == 1 || LEVEL_DATA[i, j] == 2)
                            obj = Instantiate(TileArray[1], new Vector2(start_x + j * 2 * 0.63f, start_y), Quaternion.identity);
                        if (obj != null)
                        {
                            obj.GetComponent<Triangle>().iValue = i;
                            obj.GetComponent<Triangle>().jValue = j;
                            obj.name = "obj_" + i + "_" + j;
                            AllTriangleArray[i, j] = obj;
                        }
                    }
                }
                else
                {
                    if (j % 2 == 0)
                    {
                        GameObject obj = null;
                        if (LEVEL_DATA[i, j] == 3 || LEVEL_DATA[i, j] == 4)
                            obj = Instantiate(TileArray[3], new Vector2(start_x + j * 2 * 0.63f, start_y), Quaternion.identity);
                        else if (LEVEL_DATA[i, j] == 1 || LEVEL_DATA[i, j] == 2)
                            obj = Instantiate(TileArray[1], new Vector2(start_x + j * 2 * 0.63f, start_y), Quaternion.identity);
                        if (obj != null)
                        {
                            obj.name = "obj_" + i + "_" + j;
                            obj.GetComponent<Triangle>().iValue = i;
                            obj.GetComponent<Triangle>().jValue = j;
                            AllTriangleArray[i, j] = obj;
                        }
                    }
                    else
                    {
                        GameObject obj = null;
                        if (LEVEL_DATA[i, j] == 3 || LEVEL_DATA[i, j] == 4)
                            obj = Instantiate(TileArray[2], new Vector2(start_x + j * 2 * 0.63f, start_y), Quaternion.identity);
                        else if (LEVEL_DATA[i, j] == 1 || LEVEL_DATA[i, j] == 2)
                            obj = Instantiate(TileArray[0], new Vector2(start_x + j * 2 * 0.63f, start_y), Quaternion.identity);
                        if (obj != null)
                        {
                            obj.GetComponent<Triangle>().iValue = i;
                            obj.GetComponent<Triangle>().jValue = j;
                            obj.name = "obj_" + i + "_" + j;
                            AllTriangleArray[i, j] = obj;
                        }
                    }
                }
            }
            // Rows are 0.71 apart. Once all 11 rows are built, start_y has dropped to 3.5 - 7.81 =
            // -4.31.
            start_y -= 0.71f;
        }

        //Set initial letter.
        for (int i = 0; i < 11; i++)
        {
            for (int j = 0; j < 6; j++)
            {
                // Row 2, column 4 reads StartLetter[16].
                if (StartLetter[(i * 6) + j] != -1)
                {
                    LetterTriangle.Add(AllTriangleArray[i, j]);
                    LetterTriangleOld.Add(AllTriangleArray[i, j]);
                    AllTriangleArray[i, j].transform.GetChild(0).GetComponent<TextMesh>().text = "a";
                    AllTriangleArray[i, j].GetComponent<SpriteRenderer>().sprite = LetterSprites[0];
                }
            }
        }

        //Assign Blank sprites
        for (int i = 0; i < 11; i++)
        {
            for (int j = 0; j < 6; j++)
            {
                // Only cells with value 1 or 2 whose letter text is still empty get the blank
                // sprite. Cells with value 3 or 4 keep their prefab look.
                if (LEVEL_DATA[i, j] == 1 || LEVEL_DATA[i, j] == 2)
                {
                    if (AllTriangleArray[i, j].transform.GetChild(0).GetComponent<TextMesh>().text == string.Empty)
                    {
                        AllTriangleArray[i, j].GetComponent<SpriteRenderer>().sprite = BlankSprite;
                        AllTriangleArray[i, j].GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);

                    }
                }
            }
        }

        // The first flip comes 1 s after this call, and each later flip comes 0.3 s after the one
        // before.
        InvokeRepeating("ShowFlipping", 1f, 0.3f);
    }

    /// <summary>
    /// Each call gives the next letter to one random, not yet flipped tile. The 26 tiles and 26
    /// letters run out together, so the 27th call, at 1 + 26 × 0.3 = 8.8 s, takes the else branch
    /// and ends the sequence.
    /// </summary>
    void ShowFlipping()
    {
        // LetterSprites must hold at least 26 sprites, because flipCounter indexes it directly.
        if (flipCounter < LetterArray.Count && LetterTriangle.Count > 0)
        {
            int rand = Random.Range(0, LetterTriangle.Count);
            if (LetterTriangle[rand] != null)
            {
                LetterTriangle[rand].transform.DORotate(new Vector3(360, 0, 0), 0.4f, RotateMode.LocalAxisAdd);
                LetterTriangle[rand].transform.GetChild(0).GetComponent<TextMesh>().text = LetterArray[flipCounter].ToLower();
                LetterTriangle[rand].GetComponent<SpriteRenderer>().sprite = LetterSprites[flipCounter];

                if (flipCounter == 25)
                {
                    TR_Blink.SetActive(true);
                    TR_Blink.transform.SetParent(LetterTriangle[rand].transform);
                    TR_Blink.transform.position = LetterTriangle[rand].transform.position;
                    // Multiplying x by its own sign makes it positive. A blink marker that was
                    // mirrored on an earlier parent comes out unmirrored.
                    TR_Blink.transform.localScale = new Vector2(TR_Blink.transform.localScale.x * Mathf.Sign(TR_Blink.transform.localScale.x), TR_Blink.transform.localScale.y);
                    lastTriangle = LetterTriangle[rand];
                    Debug.Log("lastTriangle name :  " + lastTriangle.name);
                    lastTriangle.GetComponent<Animator>().SetBool("zoop", false);
                    lastTriangle.GetComponent<Animator>().SetBool("normal", false);
                    lastTriangle.GetComponent<Animator>().SetBool("zoop", true);
                }
                // Removing the tile stops Random.Range from choosing it again.
                LetterTriangle.RemoveAt(rand);
            }
            flipCounter++;
        }
        else
        {
            for (int i = 0; i < commentaryTexts.Count; i++)
            {
                commentaryTexts[i].text = string.Empty;
            }
            CancelInvoke("ShowFlipping");
            // The help screen appears 2 s after the last flip.
            Invoke("ShowHelpScreen", 2f);

        }
    }
    /// <summary>
    /// Pulses lastTriangle between 0.85 and 0.65 by chaining 0.1 s scale tweens. Calls with
    /// zoopCounter from 0 to 9 start a tween and the 11th call kills them. zoopCounter is never
    /// reset.
    /// </summary>
    void zoopzoop()
    {
        Debug.Log("1111111111111   :  " + lastTriangle.transform.localScale.x);

        if (zoopCounter < 10)
        {
            // Alternates between the two scales. Any start other than exactly 0.85 goes to 0.85
            // first.
            if (lastTriangle.transform.localScale.x == 0.85f)
            {
                lastTriangle.transform.DOScale(0.65f, 0.1f).OnComplete(zoopzoop);
            }
            else
            {
                lastTriangle.transform.DOScale(0.85f, 0.1f).OnComplete(zoopzoop);
            }
        }
        else
        {
            lastTriangle.transform.DOKill();
        }
        zoopCounter++;
    }
    /// <summary>
    /// Shows the help panel with only the third commentary text, then hands over to SetOriginal 2 s
    /// later.
    /// </summary>
    void ShowHelpScreen()
    {

        help_screen.DOScale(1f, 0.2f);
        help_screen.anchoredPosition = Vector2.zero;
        help_screen.GetChild(1).GetComponent<Text>().text = "Help";
        for (int i = 0; i < commentaryTexts.Count; i++)
            commentaryTexts[i].transform.localScale = Vector2.zero;
        // Requires at least three entries in commentaryTexts.
        commentaryTexts[2].text = "How?";

        commentaryTexts[2].gameObject.SetActive(true);
        commentaryTexts[2].transform.DOScale(1.2f, 0.3f).SetEase(Ease.OutBack).SetDelay(0.5f);
        Invoke("SetOriginal", 2f);
    }
    /// <summary>
    /// Ends the flipping demo and resets the board for the guided steps. lastTriangle must have
    /// been set by the "z" flip.
    /// </summary>
    void SetOriginal()
    {
        lastTriangle.GetComponent<Animator>().SetBool("zoop", false);
        lastTriangle.GetComponent<Animator>().SetBool("normal", true);
        help_screen.DOScale(Vector2.zero, 0.2f);
        TR_Blink.SetActive(false);
        Heading.text = "How to play?";
        Speak("How to play?");

        // Every starting tile goes back to "a", undoing the random letters from ShowFlipping.
        for (int i = 0; i < LetterTriangleOld.Count; i++)
        {
            LetterTriangleOld[i].transform.GetChild(0).GetComponent<TextMesh>().text = "a";
            LetterTriangleOld[i].GetComponent<SpriteRenderer>().sprite = LetterSprites[0];
        }
        Hand.transform.position = Vector2.zero;
        AllTriangleArray[2, 3].GetComponent<SpriteRenderer>().sprite = TileArray[1].GetComponent<SpriteRenderer>().sprite;
        // Cell [2,3] was not a starting letter tile. It becomes an extra "a" here, so the first
        // demo has two "a" tiles to combine.
        AllTriangleArray[2, 3].GetComponent<SpriteRenderer>().sprite = LetterSprites[0];
        AllTriangleArray[2, 3].transform.GetChild(0).GetComponent<TextMesh>().text = "a";
        // Cell [8,1] becomes "b". Steps 9 and 10 later point at it.
        AllTriangleArray[8, 1].transform.GetChild(0).GetComponent<TextMesh>().text = "b";
        AllTriangleArray[8, 1].GetComponent<SpriteRenderer>().sprite = LetterSprites[1];
        LetterTriangleOld.Add(AllTriangleArray[2, 3]);

        // The first MoveHand waits the initial time of 2.5 s.
        if (tutCounter == 0)
            StartCoroutine(MoveHand(AllTriangleArray[2, 4].transform));

    }

    /// <summary>
    /// Waits, moves the hand to just right of and below the tile, and starts ShowPress on it.
    /// Because ShowPress yields before raising tutCounter, the branches below see the value from
    /// before this press. For example, at 0 they show the "a to b" hint beside [2,4].
    /// </summary>
    IEnumerator MoveHand(Transform tile)
    {
        yield return new WaitForSeconds(time);
        // ShowPress takes this 0.5 s when it creates its wait on this same frame.
        time = 0.5f;
        TR_Border.SetActive(false);
        Hand.transform.DOMove(new Vector2(tile.position.x + 0.4f, tile.position.y - 0.4f), 0.25f);
        StartCoroutine(ShowPress(tile));
        if (tutCounter == 0)
        {
            thoughtBubbleText.fontSize = 115;
            thoughtBubbleText.text = "Make\n a to b";
            Speak("tap on tile A then tap on opposite tile A to make B");
            // 0.63 is half a column, so the arrow sits on the neighbouring cell to the left.
            Arrow_1.transform.position = new Vector2(tile.position.x - 0.63f, tile.position.y);
            ThoughtBubble.transform.position = new Vector2(tile.position.x - 0.63f, tile.position.y + 1.5f);
        }
        else if (tutCounter == 2)
        {
            Arrow_1.transform.position = new Vector2(2.548f, -0.048f);
            Arrow_1.transform.eulerAngles = new Vector3(0, 0, 240);
            ThoughtBubble.transform.position = new Vector2(tile.position.x - 0.63f, tile.position.y + 1.5f);
            Speak("tap on tile A then tap on opposite tile A to make B");
        }
        else if (tutCounter == 4)
        {
            thoughtBubbleText.text = "Swap\n a and b";
            Arrow_1.SetActive(false);
            Arrow_2.transform.position = new Vector2(0f, tile.position.y);
            ThoughtBubble.transform.position = new Vector2(0f, tile.position.y + 1.5f);
            Speak("tap on tile B then tap on adjucent tile A to swap tiles A and B");
        }
        else if (tutCounter == 6)
        {
            Arrow_1.SetActive(false);
            Arrow_2.transform.position = new Vector2(-0.6f, 2.44f);
            Arrow_2.transform.eulerAngles = new Vector3(0, 0, 300);
            ThoughtBubble.transform.position = new Vector2(-0.4f, 4.2f);
            Speak("tap on tile B then tap on adjucent tile A to swap tiles A and B");
        }
        else if (tutCounter == 10)
        {
            // Starts a second press on [9,2] next to the one already started. The two presses
            // raise tutCounter to 11, which has no branch, and then to 12, which clears the wrong
            // selection.
            StartCoroutine(MoveHand(AllTriangleArray[9, 2].transform));
        }
    }

    /// <summary>
    /// Marks the tile as selected, raises tutCounter, and then starts the coroutine for the new
    /// step. Odd steps from 1 to 7 move the hand to the second tile of a pair, and steps 2, 4, 6
    /// and 8 play the result of that pair.
    /// </summary>
    IEnumerator ShowPress(Transform tile)
    {
        yield return new WaitForSeconds(time);
        // Child 1 of each tile is its selection highlight. ShowNewLetter, ShowSwap and
        // DisableSelection switch it off again.
        tile.GetChild(1).gameObject.SetActive(true);
        tutCounter++;
        // Sets the default wait for the next step. The branches below replace it where a step
        // needs a different pace.
        time = 2.0f;
        TR_Border.SetActive(true);
        TR_Border.transform.SetParent(tile);
        TR_Border.transform.localPosition = Vector2.zero;
        // Same sign trick as for TR_Blink, so the border is not mirrored by its new parent.
        TR_Border.transform.localScale = new Vector2(TR_Border.transform.localScale.x * Mathf.Sign(TR_Border.transform.localScale.x), TR_Border.transform.localScale.y);
        // Step 12 is the second press on [9,2], so the hand does not click again.
        if (tutCounter != 12)
            Hand.GetComponent<Animator>().Play("handclicked");
        if (tutCounter == 1)
            StartCoroutine(MoveHand(AllTriangleArray[2, 3].transform));
        else if (tutCounter == 2)
            StartCoroutine(ShowNewLetter(AllTriangleArray[2, 4].transform, AllTriangleArray[2, 3].transform));
        else if (tutCounter == 3)
            StartCoroutine(MoveHand(AllTriangleArray[6, 4].transform));
        else if (tutCounter == 4)
            StartCoroutine(ShowNewLetter(AllTriangleArray[4, 5].transform, AllTriangleArray[6, 4].transform));
        else if (tutCounter == 5)
            StartCoroutine(MoveHand(AllTriangleArray[2, 2].transform));
        else if (tutCounter == 6)
            StartCoroutine(ShowSwap(AllTriangleArray[2, 2].transform, AllTriangleArray[2, 3].transform));
        else if (tutCounter == 7)
            StartCoroutine(MoveHand(AllTriangleArray[1, 2].transform));
        else if (tutCounter == 8)
            StartCoroutine(ShowSwap(AllTriangleArray[2, 2].transform, AllTriangleArray[1, 2].transform));
        else if (tutCounter == 9)
        {
            Arrow_1.SetActive(false);
            Arrow_2.SetActive(false);
            thoughtBubbleText.text = "Non-\n movable";
            // This hint points at [3,0], the tile just pressed, whose LEVEL_DATA value is 4.
            ThoughtBubble.transform.position = new Vector2(-3.18f, 3.0f);
            time = 1.5f;
            StartCoroutine(MoveHand(AllTriangleArray[8, 1].transform));
            Speak("this tile is non movable");
        }
        else if (tutCounter == 10)
        {
            time = 0.5f;
            thoughtBubbleText.fontSize = 77;
            thoughtBubbleText.text = "Can't be swapped\n both should have\ncommon wall.";
            ThoughtBubble.transform.position = new Vector2(-1.9f, -0.78f);
            StartCoroutine(MoveHand(AllTriangleArray[9, 2].transform));
            Speak("Can not be swapped, both tile should be adjucent to each other");
        }
        else if (tutCounter == 12)
        {
            time = 3f;
            StartCoroutine(DisableSelection());
        }
        else if (tutCounter == 13)
        {
            time = 1f;
            ThoughtBubble.transform.position = new Vector2(-0.5f, 4.0f);
            StartCoroutine(MoveHand(AllTriangleArray[1, 2].transform));
            Speak("Can not be swapped, both tile should be adjucent to each other");
        }
        else if (tutCounter == 14)
        {
            time = 1f;
            StartCoroutine(DisableSelection());
        }
    }


    /// <summary>
    /// Clears the highlights left by a two-tile demo after the wait. At step 12 it moves on to the
    /// [3,2] and [1,2] demo. At step 14 it hides the hand, bubble and border, which ends the
    /// tutorial.
    /// </summary>
    IEnumerator DisableSelection()
    {
        yield return new WaitForSeconds(time);

        time = 0.5f;

        if (tutCounter == 12)
        {
            AllTriangleArray[8, 1].transform.GetChild(1).gameObject.SetActive(false);
            AllTriangleArray[9, 2].transform.GetChild(1).gameObject.SetActive(false);
            StartCoroutine(MoveHand(AllTriangleArray[3, 2].transform));
        }
        else
        {
            AllTriangleArray[3, 2].transform.GetChild(1).gameObject.SetActive(false);
            AllTriangleArray[1, 2].transform.GetChild(1).gameObject.SetActive(false);
            ThoughtBubble.SetActive(false);
            Hand.SetActive(false);
            TR_Border.SetActive(false);
        }
    }
    /// <summary>
    /// Reloads the current scene after the wait in time.
    /// </summary>
    IEnumerator ResetTutorial()
    {
        yield return new WaitForSeconds(time);
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    /// <summary>
    /// After 0.5 s, swaps the letter text and tint of two tiles, and sets the sprites by step
    /// number. At step 6, [2,2] becomes "b" and [2,3] becomes "a". At step 8, the "b" moves on from
    /// [2,2] to [1,2].
    /// </summary>
    IEnumerator ShowSwap(Transform tile1, Transform tile2)
    {
        yield return new WaitForSeconds(0.5f);
        string tile1Text = tile1.GetChild(0).GetComponent<TextMesh>().text;
        string tile2Text = tile2.GetChild(0).GetComponent<TextMesh>().text;
        Color tileColor1 = tile1.GetComponent<SpriteRenderer>().color;
        Color tileColor2 = tile2.GetComponent<SpriteRenderer>().color;

        tile1.GetComponent<SpriteRenderer>().color = tileColor2;
        tile2.GetComponent<SpriteRenderer>().color = tileColor1;

        tile2.GetChild(0).GetComponent<TextMesh>().text = tile1Text;
        tile1.GetChild(0).GetComponent<TextMesh>().text = tile2Text;

        tile2.GetChild(1).gameObject.SetActive(false);
        tile1.GetChild(1).gameObject.SetActive(false);
        if (tutCounter == 6)
        {
            tile2.GetComponent<SpriteRenderer>().sprite = LetterSprites[0];
            tile1.GetComponent<SpriteRenderer>().sprite = LetterSprites[1];
            // The sprites and text change at once, and the 360° spin only draws the eye to the
            // change.
            tile2.DORotate(new Vector2(0, -360f), 0.4f, RotateMode.LocalAxisAdd);
            tile1.DORotate(new Vector2(0, -360f), 0.4f, RotateMode.LocalAxisAdd);
            StartCoroutine(MoveHand(AllTriangleArray[2, 2].transform));
        }
        else if (tutCounter == 8)
        {
            tile2.GetComponent<SpriteRenderer>().sprite = LetterSprites[1];
            tile1.GetComponent<SpriteRenderer>().sprite = LetterSprites[0];
            tile2.DORotate(new Vector2(360f, 0), 0.4f, RotateMode.LocalAxisAdd);
            tile1.DORotate(new Vector2(-360, 0), 0.4f, RotateMode.LocalAxisAdd);
            StartCoroutine(MoveHand(AllTriangleArray[3, 0].transform));
            Arrow_2.SetActive(false);
        }
    }

    /// <summary>
    /// After 0.5 s, empties tile1 (its letter is cleared and it turns transparent) and turns tile2
    /// into "b". A fresh "a" then flies from tile1 to a fixed cell.
    /// </summary>
    IEnumerator ShowNewLetter(Transform tile1, Transform tile2)
    {
        yield return new WaitForSeconds(0.5f);
        tile1.GetChild(0).GetComponent<TextMesh>().text = string.Empty;
        tile1.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
        tile1.GetChild(1).GetComponent<SpriteRenderer>().sprite = BlankSprite;
        tile1.GetChild(1).GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);


        tile2.GetChild(0).GetComponent<TextMesh>().text = "b";
        tile2.GetComponent<SpriteRenderer>().sprite = LetterSprites[1];
        tile2.GetChild(1).gameObject.SetActive(false);

        // At step 4, ShowBlast starts the next MoveHand itself, so the step 4 branch below does
        // not start one.
        ShowBlast(tile2);
        if (tutCounter == 2)
        {
            AddNewLetter(tile1, AllTriangleArray[7, 4].transform);
            StartCoroutine(MoveHand(AllTriangleArray[4, 5].transform));
        }
        else if (tutCounter == 4)
        {
            AddNewLetter(tile1, AllTriangleArray[9, 2].transform);
        }

    }

    /// <summary>
    /// Spawns a loose "a" at tile1 and moves it to tile2 over 1 s. triangles[0] is used when
    /// tile1's tr_type is 1, and triangles[1] otherwise.
    /// </summary>
    void AddNewLetter(Transform tile1, Transform tile2)
    {
        GameObject newTile = null;
        if (tile1.GetComponent<Triangle>().tr_type == 1)
            newTile = Instantiate(triangles[0], tile1.position, Quaternion.identity);
        else
            newTile = Instantiate(triangles[1], tile1.position, Quaternion.identity);


        if (newTile)
        {
            newTile.GetComponent<SpriteRenderer>().sprite = LetterSprites[0];
            newTile.transform.GetChild(0).GetComponent<TextMesh>().text = "a";
            newTile.transform.DOMove(tile2.position, 1).OnComplete(() =>
            {
                OnCompleteMove(newTile.transform, tile2);
            });
            // When the two tiles point in different directions, the flying copy turns 180°.
            // Children 0 and 3 turn -180° at the same time, so they stay upright.
            if (tile2.GetComponent<Triangle>().tr_type != newTile.GetComponent<Triangle>().tr_type)
            {
                newTile.transform.DORotate(new Vector3(0f, 0f, 180), 1);
                newTile.transform.GetChild(0).DOLocalRotate(new Vector3(0f, 0f, -180f), 1);
                newTile.transform.GetChild(3).DOLocalRotate(new Vector3(0f, 0f, -180f), 1);
            }

        }

    }
    /// <summary>
    /// Removes the flying copy and shows "a" on the target, so only one tile remains in that cell.
    /// </summary>
    void OnCompleteMove(Transform copy, Transform target)
    {
        Destroy(copy.gameObject);
        target.GetComponent<SpriteRenderer>().sprite = TileArray[1].GetComponent<SpriteRenderer>().sprite;
        target.GetComponent<SpriteRenderer>().sprite = LetterSprites[0];
        target.GetChild(0).GetComponent<TextMesh>().text = "a";
    }
    void ShowBlast(Transform tile, GameObject trail)
    {
        Destroy(trail);
        Instantiate(BlastEffect, tile.GetChild(1).position, Quaternion.identity);
    }
    /// <summary>
    /// The blast appears at the tile's highlight child.
    /// </summary>
    void ShowBlast(Transform tile)
    {
        Instantiate(BlastEffect, tile.GetChild(1).position, Quaternion.identity);
        if (tutCounter == 4)
        {
            StartCoroutine(MoveHand(AllTriangleArray[2, 3].transform));
        }
    }
    /// <summary>
    /// Returns to the game scene when the tutorial was opened from gameplay, and otherwise to scene
    /// index 1.
    /// </summary>
    public void OnClickBack()
    {
        if (PRINOLIOGameManager.Instance.b_isFromGamePlay)
            SceneManager.LoadScene("GameScene");
        else
            SceneManager.LoadScene(1);

        // LoadScene only swaps scenes at the end of the frame, so this reset still runs.
        PRINOLIOGameManager.Instance.b_isFromGamePlay = false;
    }

    public void OnClickPlay()
    {
        // GetInt returns 0 for a key that was never set. An unsaved level goes straight to the
        // game, and a saved one opens the level selection panel.
        if (PlayerPrefs.GetInt("LevelSaved" + PRINOLIOGameManager.Instance.LEVEL_SELECTED) == 0)
            SceneManager.LoadScene("GameScene");
        else
            levelSelection.DOScale(1f, 0.15f).SetEase(Ease.OutBack);

    }
    public void OnClickHideLevels()
    {
        levelSelection.DOScale(Vector2.zero, 0.15f).SetEase(Ease.InBack);

    }
    /// <summary>
    /// Stops any speech still playing when this object is destroyed, for example on a scene change.
    /// </summary>
    private void OnDestroy()
    {
        EtceteraAndroid.stop();
    }
}
