/*
 * Loads the cutting-tree levels one at a time from prefabs, turns each level's sound numbers into
 * clips and life loss, and ends the game when lives run out or the last level is won. A lost level
 * is rebuilt at the same index, while a won level moves the index on.
 */
using SelbeRio.Events;
using UnityEngine;
using SelbeRio.Interface;
using SelbeRio.Sound;
using SelbeRio.GameUtil;

public class CuttingTreesLevelManager : MainGameScript
{
    public AudioClip BadFx;
    public AudioClip GoodFX;
    public AudioClip clickFX;

    public LifeHUD lifeHUD;
    public GameObject reloadBtn;

    public CuttingTrees[] levels;
    public int currentLevelIndex;
    CuttingTrees currentLevel;

    SoundManager sManager;

    SoundClip BadFXClip;
    SoundClip GoodFXClip;
    SoundClip clickFXClip;

    void Start()
    {

        SoundManager.reset();
        sManager = SoundManager.getInstance();
        BadFXClip = sManager.addSound(BadFx, "SFX");
        GoodFXClip = sManager.addSound(GoodFX, "SFX");
        clickFXClip = sManager.addSound(clickFX, "SFX");
        reloadBtn.GetOrAddComponent<MouseEventSystem>().MouseEvent += ReloadBtnClicked;
        renderLevel();
    }

    void ReloadBtnClicked(GameObject target, MouseEventType type)
    {
        if(type == MouseEventType.CLICK)
        {
            renderLevel();
        }
    }
    /// <summary>
    /// Destroys the running copy before making a fresh one from levels[currentLevelIndex], so
    /// reload and retry both start the level from scratch. SetActive(true) makes the copy live even
    /// if the stored object is inactive.
    /// </summary>
    void renderLevel()
    {
        if(currentLevel != null)
        {
            Destroy(currentLevel.gameObject);
            currentLevel = null;
        }
        currentLevel = Instantiate<CuttingTrees>(levels[currentLevelIndex]);
        currentLevel.gameObject.SetActive(true);
        currentLevel.LevelDone += LevelComplete;
        currentLevel.DoSound += DoSound;
    }

    void DoSound(int soundIndex)
    {
        if(soundIndex == 0)
        {
            sManager.Play(BadFXClip);
            // die(BAD) runs once decreaseLifes returns zero or less.
            if(lifeHUD.decreaseLifes() <= 0)
            {
                Debug.Log("END GAME BAD!");
                die(BAD);
            }
        }
        else if(soundIndex == 1)
        {
            sManager.Play(GoodFXClip);
        }
        else if(soundIndex == 2)
        {
            sManager.Play(clickFXClip);
        }
    }
    void LevelComplete(int index)
    {
        // 1 means won. Any other value keeps the index, so the same level is built again.
        if(index == 1)
        {
            currentLevelIndex++;
        }
        if(currentLevelIndex >= levels.Length)
        {
            Debug.Log("end game good!");
            die(GOOD);
        }
        else
        {
            renderLevel();
        }
    }
}
