/*
 * Plays one of five panel cutscenes by spawning copies of a panel template one after another. The
 * cutscene is chosen by cutsceneNum, read from the tagged Game Data object. Start fills
 * per-cutscene tables of position, start offset, slide speed, fade speed and delay, then sets
 * panelAmt. For cutscene 1 it runs the dream-text intro before the panels; for the others it
 * starts the panels directly. FixedUpdate scrolls the camera for cutscene 3 and reads Fire1:
 * before completion a press skips to every panel at rest, and after completion it loads the next
 * scene. The coroutines and FixedUpdate coordinate only through the shared bool fields.
 */
using System.Collections;
using UnityEngine;

public class CutsceneController : MonoBehaviour
{
    /// <summary>
    /// Found by tag in Awake. Its GameData component supplies cutsceneNum and progression.
    /// </summary>
    public GameObject gameData;

    /// <summary>
    /// Template for static panels. Its tk2dSprite and PanelAnimator are rewritten before every
    /// Instantiate, so each copy takes the current panel's sprite and motion values.
    /// </summary>
    public GameObject cutscenePanel;
    public tk2dSpriteCollectionData spriteCollection;
    /// <summary>
    /// Template for animated panels, used where isPingPong is true. It is configured the same way,
    /// but plays a tk2dAnimatedSprite clip instead of taking a sprite id.
    /// </summary>
    public GameObject cutscenePanelPingPong;

    public GameObject cutsceneCamera;

    // Narrative
    public bool isNarrating;
    /// <summary>
    /// Intro objects for cutscene 1. DreamText uses texts 0 and 1, so the array needs at least two
    /// entries.
    /// </summary>
    public GameObject[] dreamTexts;
    public GameObject dreamBlack;

    /// <summary>
    /// Set by GeneratePanels for cutscene 3. FixedUpdate then moves the camera down 0.5 units per
    /// fixed step until its y reaches cameraScrollTarget; a camera starting at y 0 takes 300 steps
    /// to reach -150.
    /// </summary>
    public bool cameraIsMoving;
    /// <summary>
    /// Only assigned for cutscene 3 (-150). CompleteCutscene snaps the camera to it when skipping.
    /// </summary>
    public float cameraScrollTarget;

    public int cutsceneNum;
    /// <summary>
    /// Every table is indexed [cutsceneNum - 1, panel index] and sized 5 by 11, which fits cutscene
    /// 3's eleven panels. Entries past a cutscene's panelAmt keep their default values and are
    /// never read.
    /// </summary>
    public Vector3[,] panelPositions;
    public float[,] panelOffsetX;
    public float[,] panelOffsetY;
    public float[,] panelMoveSpeed;
    public float[,] panelFadeInSpeed;
    public float[,] panelDelay;
    public bool[,] isPingPong;
    /// <summary>
    /// Panel count of the current cutscene, set by GetPanelAmount. It stays 0 for a cutsceneNum
    /// outside 1 to 5.
    /// </summary>
    public int panelAmt;

    /// <summary>
    /// True while panels are still being spawned. Clearing it stops GeneratePanels from
    /// instantiating, although its loop keeps waiting out the remaining delays.
    /// </summary>
    public bool generatingPanels;
    /// <summary>
    /// Set once every panel is shown, either after the last delay or 0.1 s into a skip. The next
    /// Fire1 press then leaves the scene.
    /// </summary>
    public bool cutsceneComplete;

    void Awake()
    {
        // Done in Awake so the reference exists before Start reads from it. The scene needs an
        // object tagged Game Data.
        gameData = GameObject.FindGameObjectWithTag("Game Data");
    }

    void Start()
    {
        // Read once as an int, so later changes in GameData don't affect a running cutscene.
        cutsceneNum = gameData.GetComponent<GameData>().cutsceneNum;
        spriteCollection = cutscenePanel.GetComponent<tk2dSprite>().collection;

        // Both the tables and panelAmt must be ready before any coroutine indexes them, so these
        // calls come before the coroutines start.
        InitiatePanelAttributes();
        GetPanelAmount();

        generatingPanels = true;

        // Cutscene 1
        for (int t = 0; t < dreamTexts.Length; t++)
        {
            // The intro objects are hidden for every cutscene; only DreamText turns them back on,
            // and only for cutscene 1.
            dreamTexts[t].SetActiveRecursively(false);
        }
        dreamBlack.SetActiveRecursively(false);

        // Cutscene 3
        if (cutsceneNum == 3)
        {
            // No other cutscene gets a scroll target, and only cutscene 3 ever sets
            // cameraIsMoving.
            cameraScrollTarget = -150;
        }

        if (cutsceneNum == 1)
        {
            StartCoroutine(DreamText());
        }
        else
        {
            StartCoroutine(GeneratePanels());
        }
    }

    void FixedUpdate()
    {
        // Cutscene 3
        if (cameraIsMoving)
        {
            // Moves by a fixed amount per physics step, so the scroll speed follows the fixed
            // timestep rather than the frame rate.
            cutsceneCamera.transform.Translate(new Vector3(0, -.5f, 0));
            if (cutsceneCamera.transform.position.y <= cameraScrollTarget)
            {
                cameraIsMoving = false;
            }
        }

        // isNarrating blocks both skip and continue while the cutscene 1 intro runs.
        if (Input.GetButtonDown("Fire1") && !isNarrating)
        {
            if (cutsceneComplete)
            {
                // Checked before cutsceneNum, so a progression of 0 goes to the loading scene even
                // after cutscene 5.
                if (gameData.GetComponent<GameData>().progression == 0)
                {
                    Application.LoadLevel("RBRLoading");
                }

                else if (cutsceneNum == 5)
                {
                    Application.LoadLevel("RBRMainMenu");
                }

                else
                {
                    Application.LoadLevel("RBRLoadout");
                }

            }
            else
            {
                // First press skips: panels spawned so far are cleared and every panel is placed
                // at rest.
                StartCoroutine(CompleteCutscene());
            }
        }
    }

    // Cutscene 1
    IEnumerator DreamText()
    {
        // Timeline from start: black screen at 0 s, first text at 1 s, second text at 3 s, both
        // hidden at 5 s. The black fade starts at 6 s, and at 7 s the black is removed and the
        // panels begin.
        isNarrating = true;

        dreamBlack.SetActiveRecursively(true);
        yield return new WaitForSeconds(1.0f);
        dreamTexts[0].SetActiveRecursively(true);
        yield return new WaitForSeconds(2.0f);
        dreamTexts[1].SetActiveRecursively(true);
        yield return new WaitForSeconds(2.0f);

        dreamTexts[0].SetActiveRecursively(false);
        dreamTexts[1].SetActiveRecursively(false);
        yield return new WaitForSeconds(1.0f);

        // The fade is done by AnimateAlpha. The one-second wait below gives it time to run before
        // the object is deactivated.
        dreamBlack.GetComponent<AnimateAlpha>().isAnimating = true;
        yield return new WaitForSeconds(1.0f);
        dreamBlack.SetActiveRecursively(false);

        isNarrating = false;

        StartCoroutine(GeneratePanels());
    }

    IEnumerator GeneratePanels()
    {
        // The while runs a single pass: the last iteration of the for loop clears
        // generatingPanels, so it exits once every panel has been handled.
        while (generatingPanels)
        {
            for (var i = 0; i < panelAmt; i++)
            {
                if (isPingPong[cutsceneNum - 1, i])
                {
                    // Clip and sprite names are built from the cutscene number and the 1-based
                    // panel number. For example, cutscene 2 at index 3 gives cutscene2_4, that
                    // cutscene's one ping-pong panel.
                    cutscenePanelPingPong.GetComponent<tk2dAnimatedSprite>().Play("cutscene" + cutsceneNum + "_" + (i + 1));
                    cutscenePanelPingPong.GetComponent<PanelAnimator>().offsetX = panelOffsetX[cutsceneNum - 1, i];
                    cutscenePanelPingPong.GetComponent<PanelAnimator>().offsetY = panelOffsetY[cutsceneNum - 1, i];
                    cutscenePanelPingPong.GetComponent<PanelAnimator>().moveSpeed = panelMoveSpeed[cutsceneNum - 1, i];
                    cutscenePanelPingPong.GetComponent<PanelAnimator>().fadeInSpeed = panelFadeInSpeed[cutsceneNum - 1, i];

                    // After a skip clears generatingPanels, this guard stops the still-running
                    // loop from adding duplicates to the panels CompleteCutscene placed.
                    if (generatingPanels)
                    {
                        Instantiate(cutscenePanelPingPong, panelPositions[cutsceneNum - 1, i], Quaternion.Euler(0, 0, 0));
                    }
                }
                else
                {
                    // The sprite id is looked up in the template's own collection, cached in
                    // Start.
                    cutscenePanel.GetComponent<tk2dSprite>().spriteId = spriteCollection.GetSpriteIdByName("cutscene" + cutsceneNum + "_" + (i + 1));
                    cutscenePanel.GetComponent<PanelAnimator>().offsetX = panelOffsetX[cutsceneNum - 1, i];
                    cutscenePanel.GetComponent<PanelAnimator>().offsetY = panelOffsetY[cutsceneNum - 1, i];
                    cutscenePanel.GetComponent<PanelAnimator>().moveSpeed = panelMoveSpeed[cutsceneNum - 1, i];
                    cutscenePanel.GetComponent<PanelAnimator>().fadeInSpeed = panelFadeInSpeed[cutsceneNum - 1, i];

                    if (generatingPanels)
                    {
                        Instantiate(cutscenePanel, panelPositions[cutsceneNum - 1, i], Quaternion.Euler(0, 0, 0));
                    }
                }

                // Each delay is the wait after its panel appears and before the next one. In
                // cutscene 1, the first panel is followed by 0.25 s and the second by 2 s.
                yield return new WaitForSeconds(panelDelay[cutsceneNum - 1, i]);

                // Completion follows the last panel's delay, not its spawn.
                if (i == panelAmt - 1 && !cutsceneComplete)
                {
                    cutsceneComplete = true;
                }

                // Cutscene 3
                if (cutsceneNum == 3 && i == 3)
                {
                    Debug.Log("Moving Camera");
                    cameraIsMoving = true;
                }

                if (i == panelAmt - 1)
                {
                    generatingPanels = false;
                }
            }
        }
    }

    IEnumerator CompleteCutscene()
    {
        generatingPanels = false;
        // PanelAnimator copies destroy themselves on this message. The copies made below register
        // their listener only in their own Start, so this broadcast doesn't reach them.
        Messenger.Broadcast("DestroyPanels");

        for (var i = 0; i < panelAmt; i++)
        {
            if (isPingPong[cutsceneNum - 1, i])
            {
                cutscenePanelPingPong.GetComponent<tk2dAnimatedSprite>().Play("cutscene" + cutsceneNum + "_" + (i + 1));
                // Zero offset and zero speed put the panel straight at its resting position. With
                // fade speed 50 and a 0.02 s fixed step the Lerp factor is 1, so the panel is
                // opaque on its first step.
                cutscenePanelPingPong.GetComponent<PanelAnimator>().offsetX = 0;
                cutscenePanelPingPong.GetComponent<PanelAnimator>().offsetY = 0;
                cutscenePanelPingPong.GetComponent<PanelAnimator>().moveSpeed = 0;
                cutscenePanelPingPong.GetComponent<PanelAnimator>().fadeInSpeed = 50;

                Instantiate(cutscenePanelPingPong, panelPositions[cutsceneNum - 1, i], Quaternion.Euler(0, 0, 0));
            }
            else
            {
                // Same name scheme as in GeneratePanels, but with every motion value forced to its
                // end state.
                cutscenePanel.GetComponent<tk2dSprite>().spriteId = spriteCollection.GetSpriteIdByName("cutscene" + cutsceneNum + "_" + (i + 1));
                cutscenePanel.GetComponent<PanelAnimator>().offsetX = 0;
                cutscenePanel.GetComponent<PanelAnimator>().offsetY = 0;
                cutscenePanel.GetComponent<PanelAnimator>().moveSpeed = 0;
                cutscenePanel.GetComponent<PanelAnimator>().fadeInSpeed = 50;

                Instantiate(cutscenePanel, panelPositions[cutsceneNum - 1, i], Quaternion.Euler(0, 0, 0));
            }
        }

        if (cutsceneNum == 3)
        {
            // Puts the camera at the y the scroll would have ended on, keeping x and z.
            cutsceneCamera.transform.position = new Vector3(cutsceneCamera.transform.position.x, cameraScrollTarget, cutsceneCamera.transform.position.z);
        }

        // The delay keeps the skip press from also loading the next scene, since GetButtonDown can
        // report it in more than one fixed step of the same frame.
        yield return new WaitForSeconds(.1f);
        cutsceneComplete = true;
    }

    void GetPanelAmount()
    {
        // Counts must match the filled table rows: 9, 7, 11, 8 and 7 entries for cutscenes 1 to 5.
        switch (cutsceneNum)
        {
            case 1: panelAmt = 9; break;
            case 2: panelAmt = 7; break;
            case 3: panelAmt = 11; break;
            case 4: panelAmt = 8; break;
            case 5: panelAmt = 7; break;
        }
    }

    void InitiatePanelAttributes()
    {
        // Row r holds cutscene r + 1. A z of -1 puts a panel at a different depth from the z 0
        // panels it overlaps.
        panelPositions = new Vector3[5, 11];
        panelPositions[0, 0] = new Vector3(-70, 205, 0);
        panelPositions[0, 1] = new Vector3(-70, 198, -1);
        panelPositions[0, 2] = new Vector3(105, 205, 0);
        panelPositions[0, 3] = new Vector3(-75, 0, 0);
        panelPositions[0, 4] = new Vector3(-62.5f, 10, -1);
        panelPositions[0, 5] = new Vector3(95, 47.5f, 0);
        panelPositions[0, 6] = new Vector3(95, -90, 0);
        panelPositions[0, 7] = new Vector3(0, -210, 0);
        panelPositions[0, 8] = new Vector3(70, -220, -1);

        panelPositions[1, 0] = new Vector3(0, 180, 0);
        panelPositions[1, 1] = new Vector3(0, 168, -1);
        panelPositions[1, 2] = new Vector3(-67.5f, 30, 0);
        panelPositions[1, 3] = new Vector3(-30, 10, -1);
        panelPositions[1, 4] = new Vector3(82.5f, 30, 0);
        panelPositions[1, 5] = new Vector3(0, -150, 0);
        panelPositions[1, 6] = new Vector3(0, -150, -1);

        panelPositions[2, 0] = new Vector3(0, 205, 0);
        panelPositions[2, 1] = new Vector3(-100, 257.5f, -1);
        panelPositions[2, 2] = new Vector3(-52.5f, 280.5f, -1);
        panelPositions[2, 3] = new Vector3(-65, 228, -1);
        panelPositions[2, 4] = new Vector3(0, 20, 0);
        panelPositions[2, 5] = new Vector3(-90, -127.5f, 0);
        panelPositions[2, 6] = new Vector3(-90, -225, 0);
        panelPositions[2, 7] = new Vector3(-100, -225, -1);
        panelPositions[2, 8] = new Vector3(85, -165, 0);
        panelPositions[2, 9] = new Vector3(85, -165, -1);
        panelPositions[2, 10] = new Vector3(0, -360, 0);

        panelPositions[3, 0] = new Vector3(0, 205, 0);
        panelPositions[3, 1] = new Vector3(-120, 205, -1);
        panelPositions[3, 2] = new Vector3(-90, 60, 0);
        panelPositions[3, 3] = new Vector3(50, 93.5f, 0);
        panelPositions[3, 4] = new Vector3(120, 93.5f, 0);
        panelPositions[3, 5] = new Vector3(38, 25, 0);
        panelPositions[3, 6] = new Vector3(127.5f, 25, 0);
        panelPositions[3, 7] = new Vector3(0, -113, 0);

        panelPositions[4, 0] = new Vector3(0, 205, 0);
        panelPositions[4, 1] = new Vector3(50, 240, -1);
        panelPositions[4, 2] = new Vector3(-83, 55, 0);
        panelPositions[4, 3] = new Vector3(92, 55, 0);
        panelPositions[4, 4] = new Vector3(0, -115, 0);
        panelPositions[4, 5] = new Vector3(0, -145, -1);
        panelPositions[4, 6] = new Vector3(-110, -40, -1);

        // OFFSETS
        panelOffsetX = new float[5, 11];
        // PanelAnimator.Start adds the offset to the spawn position, so the panel starts displaced
        // and slides back. An offset of 150 with speed 150 at a 0.02 s step moves 3 units per
        // step, taking 50 steps.
        panelOffsetX[0, 0] = 0;
        panelOffsetX[0, 1] = 40;
        panelOffsetX[0, 2] = 150;
        panelOffsetX[0, 3] = -150;
        panelOffsetX[0, 4] = 0;
        panelOffsetX[0, 5] = 0;
        panelOffsetX[0, 6] = 0;
        panelOffsetX[0, 7] = 0;
        panelOffsetX[0, 8] = -100;

        panelOffsetX[1, 0] = 0;
        panelOffsetX[1, 1] = -30;
        panelOffsetX[1, 2] = -150;
        panelOffsetX[1, 3] = 0;
        panelOffsetX[1, 4] = 150;
        panelOffsetX[1, 5] = 0;
        panelOffsetX[1, 6] = 0;

        panelOffsetX[2, 0] = 0;
        panelOffsetX[2, 1] = 0;
        panelOffsetX[2, 2] = 0;
        panelOffsetX[2, 3] = 0;
        panelOffsetX[2, 4] = 0;
        panelOffsetX[2, 5] = 0;
        panelOffsetX[2, 6] = 0;
        panelOffsetX[2, 7] = 20;
        panelOffsetX[2, 8] = 150;
        panelOffsetX[2, 9] = 0;
        panelOffsetX[2, 10] = 0;

        panelOffsetX[3, 0] = 0;
        panelOffsetX[3, 1] = 50;
        panelOffsetX[3, 2] = 0;
        panelOffsetX[3, 3] = -50;
        panelOffsetX[3, 4] = 50;
        panelOffsetX[3, 5] = -50;
        panelOffsetX[3, 6] = 50;
        panelOffsetX[3, 7] = 0;

        panelOffsetX[4, 0] = 0;
        panelOffsetX[4, 1] = 0;
        panelOffsetX[4, 2] = 0;
        panelOffsetX[4, 3] = 0;
        panelOffsetX[4, 4] = 0;
        panelOffsetX[4, 5] = 0;
        panelOffsetX[4, 6] = 30;

        // Y
        panelOffsetY = new float[5, 11];
        panelOffsetY[0, 0] = 0;
        panelOffsetY[0, 1] = 0;
        panelOffsetY[0, 2] = 0;
        panelOffsetY[0, 3] = 0;
        panelOffsetY[0, 4] = 0;
        panelOffsetY[0, 5] = 0;
        panelOffsetY[0, 6] = 0;
        panelOffsetY[0, 7] = 0;
        panelOffsetY[0, 8] = 0;

        panelOffsetY[1, 0] = 0;
        panelOffsetY[1, 1] = 0;
        panelOffsetY[1, 2] = 0;
        panelOffsetY[1, 3] = 0;
        panelOffsetY[1, 4] = 0;
        panelOffsetY[1, 5] = -150;
        panelOffsetY[1, 6] = 0;

        panelOffsetY[2, 0] = 0;
        panelOffsetY[2, 1] = 0;
        panelOffsetY[2, 2] = 0;
        panelOffsetY[2, 3] = 0;
        panelOffsetY[2, 4] = 0;
        panelOffsetY[2, 5] = 0;
        panelOffsetY[2, 6] = 0;
        panelOffsetY[2, 7] = 0;
        panelOffsetY[2, 8] = 0;
        panelOffsetY[2, 9] = 0;
        panelOffsetY[2, 10] = 0;

        panelOffsetY[3, 0] = 0;
        panelOffsetY[3, 1] = 0;
        panelOffsetY[3, 2] = -150;
        panelOffsetY[3, 3] = 0;
        panelOffsetY[3, 4] = 0;
        panelOffsetY[3, 5] = 0;
        panelOffsetY[3, 6] = 0;
        panelOffsetY[3, 7] = -150;

        panelOffsetY[4, 0] = 0;
        panelOffsetY[4, 1] = 0;
        panelOffsetY[4, 2] = 0;
        panelOffsetY[4, 3] = 0;
        panelOffsetY[4, 4] = 0;
        panelOffsetY[4, 5] = 10;
        panelOffsetY[4, 6] = -30;

        // Speed
        panelMoveSpeed = new float[5, 11];
        // Speed is units per second for Vector3.MoveTowards. A speed of 0 appears here only on
        // panels whose offsets are both 0, so those panels simply stay put.
        panelMoveSpeed[0, 0] = 150;
        panelMoveSpeed[0, 1] = 25;
        panelMoveSpeed[0, 2] = 150;
        panelMoveSpeed[0, 3] = 150;
        panelMoveSpeed[0, 4] = 150;
        panelMoveSpeed[0, 5] = 150;
        panelMoveSpeed[0, 6] = 150;
        panelMoveSpeed[0, 7] = 150;
        panelMoveSpeed[0, 8] = 150;

        panelMoveSpeed[1, 0] = 150;
        panelMoveSpeed[1, 1] = 50;
        panelMoveSpeed[1, 2] = 150;
        panelMoveSpeed[1, 3] = 150;
        panelMoveSpeed[1, 4] = 150;
        panelMoveSpeed[1, 5] = 150;
        panelMoveSpeed[1, 6] = 150;

        panelMoveSpeed[2, 0] = 0;
        panelMoveSpeed[2, 1] = 0;
        panelMoveSpeed[2, 2] = 0;
        panelMoveSpeed[2, 3] = 0;
        panelMoveSpeed[2, 4] = 0;
        panelMoveSpeed[2, 5] = 0;
        panelMoveSpeed[2, 6] = 0;
        panelMoveSpeed[2, 7] = 10;
        panelMoveSpeed[2, 8] = 150;
        panelMoveSpeed[2, 9] = 0;
        panelMoveSpeed[2, 10] = 0;

        panelMoveSpeed[3, 0] = 0;
        panelMoveSpeed[3, 1] = 150;
        panelMoveSpeed[3, 2] = 150;
        panelMoveSpeed[3, 3] = 150;
        panelMoveSpeed[3, 4] = 150;
        panelMoveSpeed[3, 5] = 150;
        panelMoveSpeed[3, 6] = 150;
        panelMoveSpeed[3, 7] = 150;

        panelMoveSpeed[4, 0] = 0;
        panelMoveSpeed[4, 1] = 0;
        panelMoveSpeed[4, 2] = 0;
        panelMoveSpeed[4, 3] = 0;
        panelMoveSpeed[4, 4] = 0;
        panelMoveSpeed[4, 5] = 50;
        panelMoveSpeed[4, 6] = 150;

        // Fade In Speed
        panelFadeInSpeed = new float[5, 11];
        // Fade speed scales the per-step Lerp toward full alpha. At a 0.02 s step, 2 closes 4% of
        // the remaining gap per step, 10 closes 20%, and 50 makes the panel opaque at once.
        panelFadeInSpeed[0, 0] = 2;
        panelFadeInSpeed[0, 1] = 10;
        panelFadeInSpeed[0, 2] = 2;
        panelFadeInSpeed[0, 3] = 2;
        panelFadeInSpeed[0, 4] = 50;
        panelFadeInSpeed[0, 5] = 2;
        panelFadeInSpeed[0, 6] = 2;
        panelFadeInSpeed[0, 7] = 2;
        panelFadeInSpeed[0, 8] = 10;

        panelFadeInSpeed[1, 0] = 2;
        panelFadeInSpeed[1, 1] = 10;
        panelFadeInSpeed[1, 2] = 2;
        panelFadeInSpeed[1, 3] = 10;
        panelFadeInSpeed[1, 4] = 2;
        panelFadeInSpeed[1, 5] = 2;
        panelFadeInSpeed[1, 6] = 50;

        panelFadeInSpeed[2, 0] = 10;
        panelFadeInSpeed[2, 1] = 10;
        panelFadeInSpeed[2, 2] = 10;
        panelFadeInSpeed[2, 3] = 10;
        panelFadeInSpeed[2, 4] = 10;
        panelFadeInSpeed[2, 5] = 10;
        panelFadeInSpeed[2, 6] = 10;
        panelFadeInSpeed[2, 7] = 50;
        panelFadeInSpeed[2, 8] = 10;
        panelFadeInSpeed[2, 9] = 50;
        panelFadeInSpeed[2, 10] = 10;

        panelFadeInSpeed[3, 0] = 10;
        panelFadeInSpeed[3, 1] = 50;
        panelFadeInSpeed[3, 2] = 10;
        panelFadeInSpeed[3, 3] = 10;
        panelFadeInSpeed[3, 4] = 10;
        panelFadeInSpeed[3, 5] = 10;
        panelFadeInSpeed[3, 6] = 10;
        panelFadeInSpeed[3, 7] = 10;

        panelFadeInSpeed[4, 0] = 10;
        panelFadeInSpeed[4, 1] = 10;
        panelFadeInSpeed[4, 2] = 10;
        panelFadeInSpeed[4, 3] = 10;
        panelFadeInSpeed[4, 4] = 10;
        panelFadeInSpeed[4, 5] = 2;
        panelFadeInSpeed[4, 6] = 50;

        // Delay
        panelDelay = new float[5, 11];
        // Seconds waited after each panel before the next one. A delay of 0 (cutscene 3, indices 1
        // and 2) spawns the next panel almost at once.
        panelDelay[0, 0] = 0.25f;
        panelDelay[0, 1] = 2;
        panelDelay[0, 2] = 2;
        panelDelay[0, 3] = 2;
        panelDelay[0, 4] = 3;
        panelDelay[0, 5] = 2;
        panelDelay[0, 6] = 2;
        panelDelay[0, 7] = 0.25f;
        panelDelay[0, 8] = 1;

        panelDelay[1, 0] = 0.25f;
        panelDelay[1, 1] = 2;
        panelDelay[1, 2] = 1;
        panelDelay[1, 3] = 2;
        panelDelay[1, 4] = 2;
        panelDelay[1, 5] = 2;
        panelDelay[1, 6] = 1;

        panelDelay[2, 0] = 0.25f;
        panelDelay[2, 1] = 0;
        panelDelay[2, 2] = 0;
        panelDelay[2, 3] = 2;
        panelDelay[2, 4] = 2;
        panelDelay[2, 5] = 2;
        panelDelay[2, 6] = 0.25f;
        panelDelay[2, 7] = 2;
        panelDelay[2, 8] = 2;
        panelDelay[2, 9] = 2;
        panelDelay[2, 10] = 1;

        panelDelay[3, 0] = 0.25f;
        panelDelay[3, 1] = 2;
        panelDelay[3, 2] = 2;
        panelDelay[3, 3] = 1;
        panelDelay[3, 4] = 1;
        panelDelay[3, 5] = 1;
        panelDelay[3, 6] = 2;
        panelDelay[3, 7] = 1;

        panelDelay[4, 0] = 1;
        panelDelay[4, 1] = 2;
        panelDelay[4, 2] = 2;
        panelDelay[4, 3] = 2;
        panelDelay[4, 4] = 0.25f;
        panelDelay[4, 5] = 1;
        panelDelay[4, 6] = 1;

        //has PingPong
        isPingPong = new bool[5, 11];
        // True selects the animated template: cutscene 2 at index 3, and cutscene 3 at indices 1
        // to 3.
        isPingPong[0, 0] = false;
        isPingPong[0, 1] = false;
        isPingPong[0, 2] = false;
        isPingPong[0, 3] = false;
        isPingPong[0, 4] = false;
        isPingPong[0, 5] = false;
        isPingPong[0, 6] = false;
        isPingPong[0, 7] = false;
        isPingPong[0, 8] = false;

        isPingPong[1, 0] = false;
        isPingPong[1, 1] = false;
        isPingPong[1, 2] = false;
        isPingPong[1, 3] = true;
        isPingPong[1, 4] = false;
        isPingPong[1, 5] = false;
        isPingPong[1, 6] = false;

        isPingPong[2, 0] = false;
        isPingPong[2, 1] = true;
        isPingPong[2, 2] = true;
        isPingPong[2, 3] = true;
        isPingPong[2, 4] = false;
        isPingPong[2, 5] = false;
        isPingPong[2, 6] = false;
        isPingPong[2, 7] = false;
        isPingPong[2, 8] = false;
        isPingPong[2, 9] = false;
        isPingPong[2, 10] = false;

        isPingPong[3, 0] = false;
        isPingPong[3, 1] = false;
        isPingPong[3, 2] = false;
        isPingPong[3, 3] = false;
        isPingPong[3, 4] = false;
        isPingPong[3, 5] = false;
        isPingPong[3, 6] = false;
        isPingPong[3, 7] = false;

        isPingPong[4, 0] = false;
        isPingPong[4, 1] = false;
        isPingPong[4, 2] = false;
        isPingPong[4, 3] = false;
        isPingPong[4, 4] = false;
        isPingPong[4, 5] = false;
        isPingPong[4, 6] = false;
    }
}
