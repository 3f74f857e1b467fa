using UnityEngine;

public class CandyCrushConfig : MonoBehaviour
{

    //Declare Editor Variables

    public bool startFilled;
    public bool canHaveIntialMatches;
    public float explosionLength=.8f;
    public Vector3 selectedScale = new Vector3(.9f, .9f, .9f);
    public float selectedAnimLength = .25f;
    public float candyFallSpeed = .25f;
    /// <summary>
    /// When set, the board is reshuffled each time no valid moves remain.
    /// </summary>
    public bool RemixOnNoMoves = true;
    
    //Static Instance;
    static CandyCrushConfig instance;

    void Awake()
    {
        // The last config to wake becomes the shared instance.
        instance = this;
    }
    /// <summary>
    /// Get instance of config.  If there is none, create a default one.
    /// </summary>
    public static CandyCrushConfig getInstance()
    {

        // With no config in the scene, a default object with the field defaults is created on
        // first use.
        if (instance == null)
        {
            Debug.Log("Creating default config!");
            GameObject configContainer = new GameObject();
            configContainer.name = "CandyCrushConfig";
            instance = configContainer.AddComponent<CandyCrushConfig>();

        }
        return instance;
    }

    /// <summary>
    /// Kill the instance
    /// </summary>
    void OnDestroy()
    {
        // Clears the static so the next getInstance call builds a fresh default.
        instance = null;
    }



    



}
