/*
 * Sets up the scene's sound. On Start it resets SoundManager and registers three effect clips,
 * keeping them in public fields that ObstacleController reads after finding this object by name.
 * The remaining fields only hold settings and counters.
 */
using SelbeRio.GameUtil;
using SelbeRio.Interface;
using SelbeRio.Sound;
using UnityEngine;
using UnityEngine.UI;

public class MainScript : MainGameScript
{
    public AudioClip GoodFX;
    public AudioClip BadFX;
    public AudioClip CameraFX;

    public LifeHUD lifeHud;

    public GameObject Barr;

    /// <summary>
    /// These are filled in Start, so they stay unset until it has run.
    /// </summary>
    [HideInInspector] public SoundManager sManager;
    [HideInInspector] public SoundClip GoodFXClip;
    [HideInInspector] public SoundClip BadFXClip;
    [HideInInspector] public SoundClip CameraFXClip;

    public float scaleIndex;
    public float increaseIndex;

    [ReadOnly] public int PhotographedBirds;
    public int ToPhotographed;

    public bool canClick;

    private void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        GoodFXClip = sManager.addSound(GoodFX, SoundGroups.SFX);
        BadFXClip = sManager.addSound(BadFX, SoundGroups.SFX);
        CameraFXClip = sManager.addSound(CameraFX, SoundGroups.SFX);
    }
}
