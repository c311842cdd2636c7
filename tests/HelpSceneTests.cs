/*
 * Plays the help scene that HelpScene.Build sets up through Engine.Play and checks its texts,
 * board, narration and buttons. Build resets the engine, so each test starts from an empty scene
 * at time 0. PlayerPrefs, however, is a file in the working folder, and its values carry from one
 * test to the next. Printed swaps Console.Out for a StringWriter so the text-to-speech lines can
 * be checked, and puts the old writer back in finally even when the action throws.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Each test plays the help scene as the example builds it.
public class HelpSceneTests
{
    static string Board(GameHelpController help)
    {
        // Rows are joined by spaces, e.g. ..#_.. .abaa. for the first two rows.
        return string.Join(" ", Enumerable.Range(0, 11).Select(i => string.Concat(Enumerable.Range(0, 6).Select(j => HelpScene.Cell(help, i, j)))));
    }

    static string Printed(System.Action play)
    {
        TextWriter console = System.Console.Out;
        StringWriter output = new StringWriter();
        System.Console.SetOut(output);
        try
        {
            play();
        }
        finally
        {
            System.Console.SetOut(console);
        }
        return output.ToString();
    }

    [Fact]
    public void TutorialFlipsAToZOnceEachThenShowsTheMoves()
    {
        // TUT_SEEN is cleared before Build, and one second later the scene is expected to have set
        // it to 1.
        PlayerPrefs.SetInt("TUT_SEEN", 0);
        GameHelpController help = HelpScene.Build(false);

        Engine.Play(1);
        Assert.Equal("Help", help.Heading.text);
        Assert.Equal(1, PlayerPrefs.GetInt("TUT_SEEN"));
        Assert.True(SoundManager.Instance.audioSources[0].isPlaying);
        Assert.All(help.commentaryTexts, text => Assert.Equal(1.2f, text.transform.localScale.x, 3));

        // The board is built at 5 s and the 26th flip is at 13.5 s.
        Engine.Play(13);
        // Sorting the board's letters and matching them to the alphabet checks that each of a to z
        // is on the board exactly once.
        Assert.Equal("abcdefghijklmnopqrstuvwxyz", string.Concat(Board(help).Where(char.IsLetter).OrderBy(c => c)));
        // TR_Blink's parent is expected to be the tile holding z, read through that tile's child 0
        // letter.
        Assert.Equal("z", help.TR_Blink.transform.parent.GetChild(0).GetComponent<TextMesh>().text);
        Assert.Equal("Letters", GameObject.Find("obj_1_1").transform.GetChild(0).GetComponent<MeshRenderer>().sortingLayerName);

        Engine.Play(40);
        // (2,4) and (4,5) emptied; "b" on (1,2), (6,4) and (8,1); "a" on (2,2), (2,3), (7,4) and (9,2).
        Assert.Equal("..#_.. .abaa. aaaa_# #aa___ _aa#a_ aa#___ _aa#ba aa_aa# #b__a_ ._a_a. .._#..", Board(help));
        Assert.Equal("How to play?", help.Heading.text);
        Assert.False(help.Hand.activeSelf);
        Assert.Equal(new[] { "Effects", "Effects" }, Object.FindObjectsOfType<ParticleRenderer>().Select(blast => blast.sortingLayerName));
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void NarrationIsSaidOnlyWithSoundOn(bool soundOn)
    {
        HelpScene.Build(false);
        // Sound is switched after Build but before the first frame, so any Start already sees the
        // setting.
        SoundManager.Instance.isSoundOn = soundOn;

        string printed = Printed(() => Engine.Play(55));

        // Only said lines count; the speech rate and stop lines are filtered out.
        string[] said = printed.Split('\n').Where(line => line.StartsWith("TTS: says")).ToArray();
        string merge = "TTS: says \"tap on tile A then tap on opposite tile A to make B\"";
        string swap = "TTS: says \"tap on tile B then tap on adjucent tile A to swap tiles A and B\"";
        string refused = "TTS: says \"Can not be swapped, both tile should be adjucent to each other\"";
        string[] tutorial = { "TTS: says \"How to play?\"", merge, merge, swap, swap, "TTS: says \"this tile is non movable\"", refused, refused };
        Assert.Equal(soundOn ? tutorial : new string[0], said);
    }

    [Theory]
    [InlineData(false, null, 1)]
    [InlineData(true, "GameScene", -1)]
    public void BackReturnsWhereHelpWasOpenedFrom(bool fromGame, string scene, int buildIndex)
    {
        GameHelpController help = HelpScene.Build(fromGame);
        Engine.Play(1);

        string printed = Printed(() =>
        {
            help.OnClickBack();
            Engine.Play(1);
        });

        // From the menu, Back loads build index 1, which has no name. From the game it loads
        // GameScene by name, so the index stays -1.
        Assert.Equal(scene, SceneManager.GetActiveScene().name);
        Assert.Equal(buildIndex, SceneManager.GetActiveScene().buildIndex);
        Assert.False(PRINOLIOGameManager.Instance.b_isFromGamePlay);
        Assert.Contains("TTS: stops", printed);
    }

    [Theory]
    [InlineData(0, "GameScene", 0)]
    [InlineData(1, "Help", 1)]
    public void PlayOpensTheGameOrTheLevelChoice(int saved, string scene, float levelChoiceScale)
    {
        // With no saved level the game scene opens and the level choice stays at 0. With one, help
        // stays open and the level choice grows to 1.
        PlayerPrefs.SetInt("LevelSaved1", saved);
        GameHelpController help = HelpScene.Build(false);
        Engine.Play(1);

        help.OnClickPlay();
        Engine.Play(1);

        Assert.Equal(scene, SceneManager.GetActiveScene().name);
        Assert.Equal(levelChoiceScale, help.levelSelection.localScale.x, 3);
    }

    [Fact]
    public void HideShrinksTheLevelChoiceAway()
    {
        GameHelpController help = HelpScene.Build(false);
        // The level choice is set to full size by hand, as if it were shown.
        help.levelSelection.localScale = new Vector3(1, 1, 1);

        help.OnClickHideLevels();
        Engine.Play(1);

        Assert.Equal(0, help.levelSelection.localScale.x, 3);
        Assert.Equal("Help", SceneManager.GetActiveScene().name);
    }
}
