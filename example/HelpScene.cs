// Does the engine's part for the help scene: builds the scene's objects as the scene would hold them,
// plays it and prints the screen after each command read from standard input (see README).
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static System.Console;

public static class HelpScene
{
    /// <summary>
    /// Main reads commands only while the active scene has this name, and Print checks it to report
    /// a closed help scene. A button's scene load changes the name at the end of that frame.
    /// </summary>
    const string SceneName = "Help";

    public static void Main(string[] args)
    {
        // Only an exact first argument of GameScene builds help as opened from the game.
        GameHelpController help = Build(args.Length > 0 && args[0] == "GameScene");
        // The scene is checked before ReadLine, so once a command has left help the loop ends
        // without reading more input. A null at the end of input ends it too.
        for (string line; SceneManager.GetActiveScene().name == SceneName && (line = ReadLine()) != null; )
        {
            string command = line.Trim();
            string[] words = command.Split(' ');
            // Trimmed lines are split on single spaces, so wait 2.5 plays 125 frames of 0.02 s,
            // while a doubled space adds an empty word and makes the line unknown. The invariant
            // culture keeps the decimal point a dot on any locale.
            if (words.Length == 2 && words[0] == "wait" && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
                Engine.Play(seconds);
            else if (Press(help, command))
                Engine.Play(1);
            else
            {
                // An unknown line skips Print, so the screen is printed only after a wait or a
                // known button.
                WriteLine("unknown command: " + line + " (wait N, OnClickBack, OnClickPlay or OnClickHideLevels)");
                continue;
            }
            Print(help);
        }
    }

    /// <summary>Builds the help scene, opened from the game or from the menu; it starts with the next frame.</summary>
    public static GameHelpController Build(bool fromGame)
    {
        // Reset goes first: it empties the object list, queues and tweens, and each GameObject
        // joins that list as it is constructed, so objects made earlier would drop out.
        Engine.Reset(SceneName);
        // The single AudioSource sits at index 0, where PlaySound looks for GAME_BG.
        SoundManager sound = new GameObject("SoundManager").AddComponent<SoundManager>();
        sound.audioSources = new[] { sound.gameObject.AddComponent<AudioSource>() };
        new GameObject("GameManager").AddComponent<PRINOLIOGameManager>().b_isFromGamePlay = fromGame;

        // Any Awake of the controller runs inside AddComponent, before the fields below are set.
        // Start waits for the first frame of Engine.Play, by which time Build has filled them all.
        GameHelpController help = new GameObject("GameHelpController").AddComponent<GameHelpController>();
        help.audioClips = new[] { new AudioClip { name = "background" } };
        help.LetterSprites = Enumerable.Range('a', 26).Select(c => new Sprite { name = ((char)c).ToString() }).ToArray();
        help.BlankSprite = new Sprite { name = "blank" };
        // Panel's RectTransform replaces the Transform, so help_screen is the panel's own
        // transform and its children hang from help_screen.gameObject.
        help.help_screen = Panel("help_screen");
        Child(help.help_screen.gameObject, "background");
        Child(help.help_screen.gameObject, "title").AddComponent<Text>();
        help.levelSelection = Panel("levelSelection");
        help.levelSelection.localScale = Vector3.zero;
        help.Arrow_1 = new GameObject("Arrow_1");
        help.Arrow_2 = new GameObject("Arrow_2");
        help.Hand = new GameObject("Hand");
        help.Hand.AddComponent<Animator>();
        help.ThoughtBubble = new GameObject("ThoughtBubble");
        Child(help.ThoughtBubble, "text").AddComponent<TextMesh>();
        help.TR_Blink = new GameObject("TR_Blink");
        help.TR_Blink.SetActive(false);
        help.TR_Border = new GameObject("TR_Border");
        help.TR_Border.SetActive(false);
        help.Heading = new GameObject("Heading").AddComponent<Text>();
        foreach (string text in new[] { "Target is to make", "alphabet \"a\" to \"z\"", "" })
        {
            Text commentary = new GameObject("commentary").AddComponent<Text>();
            commentary.text = text;
            help.commentaryTexts.Add(commentary);
        }

        GameObject blast = new GameObject("BlastEffect");
        blast.AddComponent<ParticleRenderer>();
        PRINOLIOLayerSort blastSort = blast.AddComponent<PRINOLIOLayerSort>();
        blastSort.b_isParticleRenderer = true;
        blastSort.Layer = "Effects";
        blastSort.layerID = 10;
        help.BlastEffect = Engine.Prefab(blast);
        help.TileArray = new[] { Tile("tile0", 1, 2), Tile("tile1", 2, 2), Tile("tile2", 1, 2), Tile("tile3", 2, 2) };
        help.triangles = new[] { Tile("triangle0", 1, 4), Tile("triangle1", 2, 4) };
        return help;
    }

    static RectTransform Panel(string name)
    {
        return new GameObject(name).AddComponent<RectTransform>();
    }

    static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        return child;
    }

    /// <summary>A tile prefab: child 0 its letter, child 1 its selection highlight, then further parts.</summary>
    static GameObject Tile(string name, int trType, int children)
    {
        GameObject tile = new GameObject(name);
        tile.AddComponent<Triangle>().tr_type = trType;
        tile.AddComponent<SpriteRenderer>().sprite = new Sprite { name = name };
        tile.AddComponent<Animator>();
        // Cell reads GetChild(0) as the letter and GetChild(1) as the highlight, so this order
        // must hold and extra parts must come after.
        GameObject letter = Child(tile, "letter");
        letter.AddComponent<TextMesh>();
        letter.AddComponent<MeshRenderer>();
        PRINOLIOLayerSort sort = letter.AddComponent<PRINOLIOLayerSort>();
        sort.Layer = "Letters";
        sort.layerID = 5;
        GameObject highlight = Child(tile, "highlight");
        highlight.AddComponent<SpriteRenderer>().sprite = new Sprite { name = "selected" };
        // While the highlight is off, a tile whose own sprite is faded reads as '#' in Cell.
        highlight.SetActive(false);
        for (int k = 2; k < children; k++)
            Child(tile, "part" + k);
        // Prefab takes the tile and its children out of the scene and the Start queue, so only
        // Instantiate copies are found or started.
        return Engine.Prefab(tile);
    }

    /// <summary>Presses a button as its click event would.</summary>
    public static bool Press(GameHelpController help, string button)
    {
        // Matching is exact and case-sensitive; any other string gives false, which Main reports
        // as unknown.
        switch (button)
        {
            case "OnClickBack": help.OnClickBack(); return true;
            case "OnClickPlay": help.OnClickPlay(); return true;
            case "OnClickHideLevels": help.OnClickHideLevels(); return true;
        }
        return false;
    }

    /// <summary>The letter of board cell (i, j); '_' shows the blank sprite, '#' the tile's own, '.' no tile.</summary>
    public static char Cell(GameHelpController help, int i, int j)
    {
        // Only active objects in the scene are searched, e.g. row 2 column 3 is obj_2_3. Prefabs
        // are never found.
        GameObject tile = GameObject.Find("obj_" + i + "_" + j);
        if (tile == null)
            return '.';
        string letter = tile.transform.GetChild(0).GetComponent<TextMesh>().text;
        if (letter != "")
            return letter[0];
        SpriteRenderer own = tile.GetComponent<SpriteRenderer>();
        SpriteRenderer highlight = tile.transform.GetChild(1).GetComponent<SpriteRenderer>();
        // With the tile's sprite visible (alpha above 0), that sprite decides. Faded to 0, the
        // highlight must be both active and showing BlankSprite to print '_', so an inactive
        // highlight prints '#'.
        bool blank = own.color.a > 0 ? own.sprite == help.BlankSprite : highlight.gameObject.activeSelf && highlight.sprite == help.BlankSprite;
        return blank ? '_' : '#';
    }

    static void Print(GameHelpController help)
    {
        Scene scene = SceneManager.GetActiveScene();
        if (scene.name != SceneName)
        {
            // A scene loaded by build index has no name, so it prints as index N, e.g. index 1.
            WriteLine("scene: " + (scene.name ?? "index " + scene.buildIndex) + " (the help scene is closed)");
            return;
        }
        TextMesh bubble = help.ThoughtBubble.transform.GetChild(0).GetComponent<TextMesh>();
        WriteLine("scene: " + SceneName + " | heading: " + help.Heading.text
            + " | bubble: " + (help.ThoughtBubble.activeSelf ? bubble.text.Replace('\n', ' ') : "hidden")
            + " | hand: " + (help.Hand.activeSelf ? "shown" : "hidden")
            + " | help panel: " + help.help_screen.localScale.x.ToString("0.##", CultureInfo.InvariantCulture)
            + " | level choice: " + help.levelSelection.localScale.x.ToString("0.##", CultureInfo.InvariantCulture));
        for (int i = 0; i < 11; i++)
            WriteLine("  " + string.Concat(Enumerable.Range(0, 6).Select(j => Cell(help, i, j))));
        // Active renderers are grouped by layer and order, e.g. three on Effects at order 0 print
        // Effects/0 x3.
        WriteLine("layers: " + string.Join(", ", Object.FindObjectsOfType<Renderer>()
            .GroupBy(r => r.sortingLayerName + "/" + r.sortingOrder).Select(g => g.Key + " x" + g.Count())));
    }
}
