using UnityEngine;

public class PRINOLIOGameManager : MonoBehaviour
{
    public static PRINOLIOGameManager Instance;

    // Set by the game scene when it opens help.
    public bool b_isFromGamePlay;
    public int LEVEL_SELECTED = 1;

    void Awake()
    {
        Instance = this;
    }
}
