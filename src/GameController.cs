/*
 * Runs the nail-hammering game loop as a scene singleton. Start loads saved gold, scores, skins
 * and tutorial flags from PlayerPrefs, swaps in the chosen hammer prefab, tiles the background and
 * builds the first wheel. Each level is a wheel prefab spawned at x = level × 10, carrying a
 * growing number of randomly typed nails and rotated by a DOTween sequence picked by level. Update
 * turns a tap into a hammer swing, and the Hammer collision handler calls back into onNailHit, the
 * effect handlers or onDead. When every nail's remaining hits reach zero, clearLevel scatters the
 * nails, builds the next wheel and pans the camera to it before rotation restarts.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameController : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; Hammer and other scripts reach the game state through this static reference.
    /// </summary>
    public static GameController instance;
    private GameObject currentWheel;
    public GameObject wheelPrefab;

    private Sprite baseWheelSprite;

    public List<Sprite> hammerSkins;
    public List<GameObject> hammerPrefabs;
    public List<Sprite> nailSprites;
    public List<int> nailMinLevels;
    public List<Sprite> wheelSprites;

    public ParticleSystem hitParticles;
    public GameObject hammer;

    public List<GameObject> nailsEffects;
    public GameObject bgPrefab;

    /// <summary>
    /// Zero-based level within the run; it sets the nail count, which nail types can appear and the
    /// wheel's x position.
    /// </summary>
    private int currentLevel;

    /// <summary>
    /// Never assigned, so it stays 0 and adds nothing in getRealLevel.
    /// </summary>
    private int currentWorld;
    public Text currentWorldUI;
    public Text scoreText;
    public Text highscoreText;

    public GameObject flashBlink;
    public GameObject tutorial;

    private bool isTutorial = true;
    public int initialNails = 2;
    public int nailsPerLevel = 1;

    /// <summary>
    /// Debug switch: a tap clears the level at once instead of swinging the hammer.
    /// </summary>
    public bool autoWin;

    /// <summary>
    /// When set, Start wipes all PlayerPrefs before anything is loaded.
    /// </summary>
    public bool deleteSaveData;
    /// <summary>
    /// True only when the FirstTimeplay key was unset at this launch; it suppresses the highscore
    /// sound and gates the tutorial-completed analytics event.
    /// </summary>
    private bool firstTimePlay;
    private int currentGold;
    public int initialGold = 150;
    public Text goldText;
    /// <summary>
    /// Skin index to unlocked flag; Start fills keys 0..hammerSkins.Count-1 with no gaps, which
    /// getTotalUnlocked relies on.
    /// </summary>
    private Dictionary<int, bool> unlockedSkins = new Dictionary<int, bool>();
    private int c = 100;
    private int currentSelectedSkin;
    public int testMoney;
    [HideInInspector]
    public bool hitSomething;
    [HideInInspector]
    public bool isDead;
    /// <summary>
    /// Wheel rotation sequence from MovementRotines; the reverse, faster and slower handlers change
    /// its direction and time scale.
    /// </summary>
    private Sequence currentAnim;
    /// <summary>
    /// Tap gate: cleared during a swing and between levels, set again when the swing or the new
    /// wheel animation finishes.
    /// </summary>
    private bool canPlay;
    private int numHammerHits;
    private Sequence hammerAnim;

    public float precisionModeRotationTime = 8;
    public int minGold = 3, maxGold = 12;
    [Tooltip("1 means 100% 0.5 = 50% 0.25 = 25% etc...")]
    public float goldNailChance = 0.25f, doubleNailChance = 0.5f, reverseNailChance = 0.15f, fasterNailChance = 0.15f, slowerNailChance = 0.15f;
    private float smallNailChance = 0.15f;

    /// <summary>
    /// fasterRatio and slowerRatio multiply or divide the wheel's time scale, which then eases back
    /// to 1 over effectDuration seconds.
    /// </summary>
    public float fasterRatio = 2.0f, slowerRatio = 2.0f, effectDuration = 5;

    private int currentScore;
    private int highscore;
    private int worldRecord;
    /// <summary>
    /// Stays true until the first new highscore of the run; onDead reads false as "a highscore was
    /// set this run".
    /// </summary>
    private bool canPlayHighscoreSound;
    private bool needToShowTutorial;
    public GameObject endGameUI;
    private List<GameObject> oldWheels;
    private List<GameObject> currentNails;
    [HideInInspector]
    public float reverseDuration = 0;
    private float hammerInitialRotation;
    private float hammerInitialY;
    private float hammerHeadInitialY;


    /// <summary>
    /// Marks a skin unlocked in memory and persists it as "Skin&lt;index&gt;" = 1, the key Start
    /// reads back.
    /// </summary>
    internal void unlockSkin(int skin)
    {
        unlockedSkins[skin] = true;
        PlayerPrefs.SetInt("Skin" + skin, 1);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Keeps the first instance; any later GameController destroys its own GameObject so the static
    /// reference stays unique.
    /// </summary>
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
            return;
        }
    }

    private void Start()
    {
        if (deleteSaveData)
            PlayerPrefs.DeleteAll();

        Application.targetFrameRate = 60;

        highscore = PlayerPrefs.GetInt("Highscore", 0);
        worldRecord = PlayerPrefs.GetInt("WorldRecord", 0);

        // Gold defaults to initialGold on a fresh install; a positive testMoney overrides it for
        // this session and is only saved by the next changeGold.
        currentGold = PlayerPrefs.GetInt("currentGold", initialGold);

    
        if (testMoney > 0)
        {
            currentGold = testMoney;
        }

        currentSelectedSkin = PlayerPrefs.GetInt("currentSelectedSkin", 0);

        // Skin 0 is always unlocked; the others come from "Skin<i>" keys, where 1 means owned.
        unlockedSkins.Add(0,true);
        for (int i = 1; i < hammerSkins.Count; i++)
        {
            unlockedSkins.Add(i, PlayerPrefs.GetInt("Skin" + i, 0) == 1);
        }
        // Replaces the scene's placeholder hammer with the selected skin's prefab at the same pose
        // and parent; its collider stays off until a swing enables it.
        GameObject theHammer = Instantiate(hammerPrefabs[currentSelectedSkin], hammer.transform.position, hammer.transform.rotation);
        theHammer.transform.parent = hammer.transform.parent;
        theHammer.GetComponentInChildren<CircleCollider2D>().enabled = false;
        Destroy(hammer);
        hammer = theHammer;

        // Rest height of the hammer and of its head; swings and resets return to these values.
        hammerInitialY = hammer.transform.position.y;
        hammerHeadInitialY = hammer.transform.GetChild(0).localPosition.y;
        hammerInitialRotation = hammer.transform.rotation.z;
        // Read before the key is written below, so it is true only on the very first launch.
        firstTimePlay = PlayerPrefs.GetInt("FirstTimeplay", 0) == 0;

        // Lays 99 background copies to the right, starting at x = 28 + one width; odd-indexed
        // copies are mirrored horizontally, alternating orientation.
        for (int i = 1; i < 100; i++)
        {
            GameObject bgInstance = Instantiate(bgPrefab, new Vector2(28 + bgPrefab.GetComponent<Renderer>().bounds.size.x * i, 0), new Quaternion());
            if (i % 2 != 0)
            {
                bgInstance.transform.localScale = new Vector2(-1, 1);
            }
        }
       PlayerPrefs.SetInt("FirstTimeplay", 1);
        PlayerPrefs.Save();
        canPlayHighscoreSound = true;
        // clearLevel sets NeedTutorial to 1 once two levels are cleared, so later launches skip
        // the tutorial.
        needToShowTutorial = PlayerPrefs.GetInt("NeedTutorial", 0) == 0;

        currentScore = 0;
        currentLevel = 0;
        numHammerHits = 0;
        oldWheels = new List<GameObject>();
        // createWheel must run before initWheelAnim, which animates currentWheel.
        createWheel();
        initWheelAnim();

        // The tutorial pauses the wheel; the first nail hit in onNailHit resumes it.
        if (needToShowTutorial)
        {
            tutorial.SetActive(true);
            currentAnim.Pause();
        }

        // Captured from the first wheel; clearLevel gives every later wheel this sprite.
        baseWheelSprite = currentWheel.GetComponentInChildren<SpriteRenderer>().sprite;

    }
    public void onReverseHit()
    {
        // Flip reverses the sequence's playback direction; when it rewinds to its start, OnRewind
        // restarts it forward so the wheel keeps turning.
        reverseDuration = currentAnim.Elapsed(true);
        currentAnim.Flip();
        currentAnim.OnRewind(()=>currentAnim.Restart());
        disableEffects();
        // Only one effect indicator shows at a time: index 2 for reverse, 0 for faster, 1 for
        // slower.
        nailsEffects[2].SetActive(true);
    }

    public void onFasterHit()
    {
        // Example: with fasterRatio 2 the time scale goes 1 → 2, then tweens back to 1 over
        // effectDuration; a second hit before then multiplies the current value.
        currentAnim.timeScale *=fasterRatio;
        currentAnim.DOTimeScale(1, effectDuration);
        disableEffects();
        nailsEffects[0].SetActive(true);
    }

    public void onSlowerHit()
    {
        currentAnim.timeScale /= slowerRatio;
        currentAnim.DOTimeScale(1, effectDuration);
        disableEffects();
        nailsEffects[1].SetActive(true);
    }



    private void disableEffects()
    {
        foreach (var eff in nailsEffects)
        {
            eff.SetActive(false);
        }
    }

    public void onGetGold(int goldValue)
    {
        changeGold(goldValue);
    }
    /// <summary>
    /// v may be negative for spending; the new total is saved immediately.
    /// </summary>
    public void changeGold(int v)
    {
        currentGold += v;
        PlayerPrefs.SetInt("currentGold",currentGold);
        PlayerPrefs.Save();
    }

    public void onNailHit()
    {
        // The first nail hit dismisses the tutorial and resumes the paused wheel animation.
        if (tutorial.activeInHierarchy)
        {
            tutorial.SetActive(false);
            isTutorial = false;

            currentAnim.Play();
        }
        // Stops Hammer from counting another nail during this swing.
        hitSomething = true;
        // Toggling the object off and on restarts the particle effect so it plays again.
        hitParticles.gameObject.SetActive(false);
        hitParticles.gameObject.SetActive(true);
        SoundMananger.instance.Play("Board");

        Debug.Log("HIT!");

        // Snaps the wheel to its level's centre before a short bounce down 0.7 units and back,
        // 0.08 s each way.
        currentWheel.transform.position = new Vector2(getCurrentCenterX(), 0);
        currentWheel.transform.DOMoveY(-0.7f, 0.08f).SetLoops(2, LoopType.Yoyo);

        currentScore++;

        if (currentScore > highscore)
        {
            // The sound plays at most once per run and never on the first launch.
            if (canPlayHighscoreSound && !firstTimePlay)
            {
                SoundMananger.instance.Play("Highscore");
                canPlayHighscoreSound = false;
            }
            highscore = currentScore;
            PlayerPrefs.SetInt("Highscore", highscore);
            PlayerPrefs.Save();
        }

        // The clear check runs after a 0.1 s delay, and onCheckLevelClear re-checks isLastNail
        // before clearing.
        DOVirtual.DelayedCall(0.1f, () =>
        {
            if (isLastNail())
            {
                onCheckLevelClear();
            }
        });
    }

    private float getLevelCompletion()
    {
        return 0;
    }
   
    public void resetHammerPosition()
    {
        // Kills running hammer tweens, returns it to rest over 0.1 s and re-enables taps when the
        // rotation ends.
        hammer.transform.DOKill();
        hammer.transform.DORotate(new Vector3(0, 0, hammerInitialRotation), 0.1f).OnComplete(() =>
        {
            canPlay = true;
        });
        hammer.transform.DOMoveY(hammerInitialY, 0.1f);
    }

    public void onDead()
    {
        isDead = true;
        disableEffects();

        hammer.GetComponentInChildren<CircleCollider2D>().enabled = false;

        // Stops the swing, holds the hammer raised at y 3.4 and tilted 45°, and kills the wheel
        // animation so nothing moves behind the end screen.
        hammer.transform.DOKill();
        hammerAnim.Kill();
        hammer.transform.position = new Vector2(hammer.transform.position.x, 3.4f);

        hammer.transform.rotation = Quaternion.Euler(0, 0, 45);

        currentWheel.transform.DOKill();
        currentAnim.Pause();
        currentAnim.Kill();
        canPlay = false;

        // endGameUI child indexes: 1 holds the highscore (0) and score (1) texts, 4 the skins
        // button, 5 the skins panel, 0 the overlay image, 3 the new-highscore badge.
        endGameUI.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = "" + highscore;
        endGameUI.transform.GetChild(1).GetChild(1).GetComponent<Text>().text = "" + currentScore;

        Sequence pulseSkins = null;
        // The skins button pulses only when the player can afford a skin and some remain locked;
        // opening the panel stops the pulse.
        if (currentGold >= SkinsInterface.skinPrice && getTotalUnlocked() < hammerSkins.Count)
        {
            pulseSkins = doPulseAnim(endGameUI.transform.GetChild(4));
        }
        var skinsButton = endGameUI.transform.GetChild(4).GetComponentInChildren<Button>();

        skinsButton.onClick.AddListener(() =>
        {
            endGameUI.transform.GetChild(5).gameObject.SetActive(true);
            if(pulseSkins!=null)
                pulseSkins.Kill();
        });

        // Timeline: an instant fade to 0, then the flash is shown, the camera shakes for 0.3 s and
        // the flash pulses to 0.8 alpha and back. Afterwards the overlay is cleared after 0.3 s,
        // the end screen appears about 1 s later, and the overlay fades to 0.8 over 0.44 s after a
        // 1.3 s delay.
        flashBlink.GetComponent<Image>().DOFade(0.0f, 0.01f).OnComplete(() =>
        {
            flashBlink.SetActive(true);
            Camera.main.transform.DOShakePosition(0.3f, 1.0f, 10, 90, false, true);

            flashBlink.GetComponent<Image>().DOFade(0.8f, 0.1f).SetLoops(2, LoopType.Yoyo).OnComplete(() =>
            {
            endGameUI.transform.GetChild(0).GetComponent<Image>().DOFade(0.0f, 0.01f).SetDelay(0.3f).OnComplete(()=>
            {
                DOVirtual.DelayedCall(1, () =>
                {
                    endGameUI.SetActive(true);
                });
            });

                endGameUI.transform.GetChild(0).GetComponent<Image>().DOFade(0.8f, 0.44f).SetDelay(1.3f);
            });
        });
        // Reports the final score as an analytics event.
        FacebookSdkManager.LogEvent("Score", currentScore);
        // canPlayHighscoreSound is false only after a new highscore this run, so this shows the
        // badge and reports the highscore.
        if (!canPlayHighscoreSound)
        {
            endGameUI.transform.GetChild(3).gameObject.SetActive(true);
            FacebookSdkManager.LogEvent("Highscore", highscore);
            if (canPlayHighscoreSound)
            {
                SoundMananger.instance.Play("Highscore");
            }
        }
    }

    /// <summary>
    /// Punch-scales the object once a second, forever, after a 2 s delay; the caller owns the
    /// returned sequence and must Kill it.
    /// </summary>
    private Sequence doPulseAnim(Transform obj)
    {
        Sequence s =DOTween.Sequence();
        s.Append(obj.DOPunchScale(new Vector2(0.14f, 0.14f), 1));
        s.SetLoops(-1);
        s.SetDelay(2.0f);
        return s;
    }

    private void initWheelAnim()
    {
        canPlay = true;
        // Kills the previous wheel sequence, lets MovementRotines set up animations for the new
        // wheel and plays the one picked for the displayed level.
        currentAnim.Kill();
        MovementRotines.instance.initAnimations(currentWheel.transform);
        currentAnim = MovementRotines.instance.getAnimation(getRealLevel());
        currentAnim.Play();
    }

    private void Update()
    {
        goldText.text = "$" + currentGold;
        // A tap swings only when no swing is running, the player is alive and nails remain.
        if (Input.GetMouseButtonDown(0) && canPlay && !isDead && !isLastNail())
        {
            if (autoWin)
            {
                Debug.Log("win");
                clearLevel();
            }
            else
            {
                // Two tweens run in parallel: the hammer tilts to 45° and back (0.1 s total),
                // re-enabling taps at the end, while the sequence raises it to y 3 in 0.1 s and
                // drops it back in 0.05 s.
                numHammerHits++;
                canPlay = false;
                hitSomething = false;
                SoundMananger.instance.Play("Woosh");
                // The collider is live only on the way up; Hammer's collision handler makes every
                // hit and death decision during that window.
                hammer.GetComponentInChildren<CircleCollider2D>().enabled = true;
                hammer.transform.DORotate(new Vector3(0, 0, 45), 0.05f).SetLoops(2, LoopType.Yoyo).OnComplete(() =>
                {
                    canPlay = true;
                });
                hammerAnim = DOTween.Sequence();
                hammerAnim.Append(hammer.transform.DOMoveY(3.0f, 0.1f));
                hammerAnim.Append(hammer.transform.DOMoveY(hammerInitialY, 0.05f).OnStart(() =>
                   {
                       hammer.GetComponentInChildren<CircleCollider2D>().enabled = false;
                   }).OnComplete(() =>
                   {
                       // Puts the head child back at its stored local height at the end of each
                       // swing.
                       hammer.transform.GetChild(0).localPosition = new Vector2(hammer.transform.GetChild(0).localPosition.x, hammerHeadInitialY);

                   }));
            }
        }

        currentWorldUI.text = "Level " + getRealLevel();
        scoreText.text = "" + currentScore;
        highscoreText.text = "" + highscore;
    }

    private int getRealLevel()
    {
        // Displayed level: e.g. currentLevel 2 in world 0 gives 3; each world would add 5.
        return currentLevel + 1 + 5 * currentWorld;
    }

    internal void onCheckLevelClear()
    {
        if (isLastNail())
        {
            clearLevel();
        }
    }

    private void clearLevel()
    {
        SoundMananger.instance.Play("WheelBreak");
        disableEffects();
        if(firstTimePlay && needToShowTutorial)
            FacebookSdkManager.LogCompletedTutorialEvent("TutorialCompleted", true);
        needToShowTutorial = false;
        Transform nails = currentWheel.transform.GetChild(0);

        // Setting parent to null removes the nail from the container's children, so GetChild(0) is
        // always the next nail and the loop ends when none remain.
        while (nails.childCount > 0)
        {
            GameObject nail = nails.GetChild(0).gameObject;
            nail.transform.parent = null;
            Debug.Log(nail);
            nail.GetComponent<Renderer>().sortingOrder = 10;
            nail.GetComponent<Collider2D>().enabled = false;

            // Each nail flies by a random offset from its position, spins 50–719° and is destroyed
            // after 1 s.
            nail.transform.DOMove(new Vector3(UnityEngine.Random.Range(-12, 12), UnityEngine.Random.Range(-10, 10), 0), 1).SetRelative();
            nail.transform.DORotate(new Vector3(0, 0, UnityEngine.Random.Range(50, 720)), 1, RotateMode.FastBeyond360).OnComplete(() =>
            {
                Destroy(nail);
            });
        }

        // The cleared wheel is reset to no rotation and detached, but stays in the scene and in
        // oldWheels.
        currentWheel.transform.rotation = new Quaternion();
        currentWheel.transform.parent = null;
        canPlay = false;
        numHammerHits = 0;
        float waitTime = 1.5f;

        currentLevel++;

        // After two clears, NeedTutorial is saved so later launches skip the tutorial.
        if (currentLevel >= 2)
        {
            PlayerPrefs.SetInt("NeedTutorial", 1);
            PlayerPrefs.Save();
        }

        SoundMananger.instance.Play("BossDefeat");


        hammer.transform.position = new Vector2(hammer.transform.position.x, hammerInitialY);

        // Built at x = currentLevel × 10, to the right of the cleared wheel; the camera pans there
        // after 1.5 s over 1 s, then initWheelAnim restarts rotation and taps.
        createWheel();

        // Overrides the random sprite createWheel picked with the first wheel's sprite.
        currentWheel.GetComponentInChildren<SpriteRenderer>().sprite = baseWheelSprite;

        Camera.main.transform.DOMoveX(getCurrentCenterX(), 1).SetDelay(waitTime).OnComplete(() =>
        {
            initWheelAnim();
        });
        FacebookSdkManager.LogAchievedLevelEvent("" + getRealLevel());
    }

    private void createWheel()
    {
        currentNails = new List<GameObject>();
        currentWheel = Instantiate(wheelPrefab, new Vector3(getCurrentCenterX(), 0, 0), new Quaternion());
        currentWheel.name = "Wheel";
        currentWheel.GetComponentInChildren<SpriteRenderer>().sprite = wheelSprites[UnityEngine.Random.Range(0, wheelSprites.Count)];
        Transform nailWheel = currentWheel.transform.GetChild(0);

        List<GameObject> nails = new List<GameObject>();

        // Every nail slot on the prefab starts inactive; only the first toSpawn are enabled below.
        for (int i = 0; i < nailWheel.childCount; i++)
        {
            GameObject nail = nailWheel.GetChild(i).gameObject;
            nail.SetActive(false);
            nails.Add(nail);
        }

        // Example: nailsPerLevel 1, initialNails 2 and currentLevel 3 give 5 nails, capped at the
        // prefab's slot count.
        int toSpawn = (nailsPerLevel) * currentLevel + initialNails;
        if (toSpawn > nails.Count)
            toSpawn = nails.Count;
        for (int i = 0; i < toSpawn; i++)
        {
            GameObject nail = nails[i];

            nail.SetActive(true);

            Nail aNail = nail.GetComponent<Nail>();

            var goldRand = UnityEngine.Random.Range(0.0f, 1.0f);
            var multiRand = UnityEngine.Random.Range(0.0f, 1.0f);
            var reverseRand = UnityEngine.Random.Range(0.0f, 1.0f);
            var fasterRand = UnityEngine.Random.Range(0.0f, 1.0f);
            var slowerRand = UnityEngine.Random.Range(0.0f, 1.0f);
            var smallRand = UnityEngine.Random.Range(0.0f, 1.0f);


            // The else-if chain gives each nail at most one special type, tested in the order
            // gold, double, reverse, faster, slower, thin. Each type needs its roll below its
            // chance and the displayed level (currentLevel + 1) at least its nailMinLevels entry;
            // those indexes match nailSprites.
            if (goldRand < goldNailChance && (currentLevel + 1 >= nailMinLevels[2]))
            {
                aNail.isGold = true;
                aNail.changeSprite(nailSprites[2]);

            }
            else if (multiRand < doubleNailChance && (currentLevel + 1 >= nailMinLevels[1]))
            {
                // A double nail takes two hits before it counts as done.
                aNail.setTotalHits(2);
                aNail.isMultihit = true;
                aNail.changeSprite(nailSprites[1]);
            }
            else if (reverseRand < reverseNailChance && (currentLevel + 1 >= nailMinLevels[4]))
            {
                aNail.isReverse = true;
                aNail.changeSprite(nailSprites[4]);
            }
            else if (fasterRand < fasterNailChance && (currentLevel + 1 >= nailMinLevels[3]))
            {
                aNail.isFaster = true;
                aNail.changeSprite(nailSprites[3]);
            }
            else if (slowerRand < slowerNailChance && (currentLevel + 1 >= nailMinLevels[5]))
            {
                aNail.isSlower = true;
                aNail.changeSprite(nailSprites[5]);
            }
            else if (smallRand < smallNailChance && (currentLevel + 1 >= nailMinLevels[6]))
            {
                aNail.changeSprite(nailSprites[6]);
                aNail.isThin = true;
                // Thin nails narrow their box collider to width 1 and keep its height.
                aNail.GetComponentInChildren<BoxCollider2D>().size = new Vector2(1, aNail.GetComponentInChildren<BoxCollider2D>().size.y);

            }
            currentNails.Add(nail);
        }
        oldWheels.Add(currentWheel);
    }

    public float getCurrentCenterX()
    {
        // Each level's wheel sits 10 units further along x, e.g. level 3 → 30.
        return currentLevel * 10;
    }

    public bool isLastNail()
    {
        // Sums the remaining hits of the current wheel's nails; true when none remain, including
        // for a wheel with no nails.
        int total = 0;
        for (int i = 0; i < currentNails.Count; i++)
        {
            Nail nail = currentNails[i].GetComponent<Nail>();
            total += nail.numHits;
        }

        return total <= 0;
    }

    internal int getCurrentGold()
    {
        return currentGold;
    }

    public Dictionary<int, bool> getUnlockedSkins()
    {
        return unlockedSkins;
    }

    public int getTotalUnlocked()
    {
        // Counts true flags by key 0..Count-1, matching how Start fills the dictionary.
        int numUnlocked = 0;
        var skinsDict = instance.getUnlockedSkins();
        for (int i = 0; i < skinsDict.Count; i++)
        {
            if (skinsDict[i])
                numUnlocked++;
        }
        return numUnlocked;
    }

    public void selectSkin(int i)
    {
        // Only records and saves the choice; Start builds the hammer from this value.
        currentSelectedSkin = i;
        PlayerPrefs.SetInt("currentSelectedSkin", currentSelectedSkin);

        PlayerPrefs.Save();
    }

    public int getCurrentSelectedSkin()
    {
        return currentSelectedSkin;
    }
}
