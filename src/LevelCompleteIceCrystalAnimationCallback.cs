/*
 * Drives one prize crystal on the level-complete screen. SetUpCrystal loads a prize prefab from
 * Resources, parents an instance under a set transform and gives every renderer on it the shared
 * reveal material. EnableCrystal, CrystalPop, TurnOnIceParticles and OnIceCrystalAnimationFinished
 * then show the crystal, play its particles and report back through the stored callback.
 * HidePrizeObject fades that material's alpha to zero, and DestroyPrizeObject removes the
 * instance. Start resets the material to opaque white, so a fade must come after Start.
 */
using UnityEngine;

public class LevelCompleteIceCrystalAnimationCallback : MonoBehaviour
{
    [SerializeField]
    private ParticleSystem iceParticle = null;

    [SerializeField]
    private ParticleSystem snowParticle = null;

    [SerializeField]
    private Transform objectParentLocation = null;

    /// <summary>
    /// prizePrefab holds the loaded asset, while prizeObject is the scene instance that CrystalPop,
    /// the finish handler and the hide and destroy methods check for null.
    /// </summary>
    private GameObject prizePrefab = default;
    private GameObject prizeObject = default;

    public GameObject container = default;
    
    public System.Action OnRevealFinished;

    [SerializeField]
    private Material prizeRevealMaterial;

    [SerializeField]
    private Animator itemUnlockAnimator;

    /// <summary>
    /// Set by SetUpCrystal. When true, CrystalPop shows the unlock animator but skips its "Item"
    /// trigger.
    /// </summary>
    private bool isCharacter = false;

    private void Start()
    {
        // Resets alpha to 1 because HidePrizeObject fades this same material toward alpha 0, so a
        // later reveal starts opaque.
        prizeRevealMaterial.color = Color.white;
        // Stays hidden until EnableCrystal.
        container.SetActive(false);
    }

    public void SetUpCrystal(string prizeName, Vector3 _newScale, Vector3 offset, System.Action callback, bool entryAvailableDLC, bool character)
    {
        // Stored before the try, so the callback is kept even if loading fails.
        OnRevealFinished = callback;

        // Any exception while loading or instantiating is caught and logged, including Instantiate
        // on a null prefab when Resources.Load finds nothing. In that case isCharacter keeps its
        // previous value.
        try
        {
            // With folder name "Prizes" and prize "Hat" this loads "Prizes/Hat", and with an empty
            // folder name it loads "Hat" from the Resources root. Entries that are not available
            // use lockedFolderName instead and ignore the offset.
            if (entryAvailableDLC)
            {
                if (string.IsNullOrEmpty(SceneSingleton<PrizeManager>.Instance.folderName))
                {
                    prizePrefab = Resources.Load(prizeName) as GameObject;
                }
                else
                {
                    prizePrefab = Resources.Load(SceneSingleton<PrizeManager>.Instance.folderName + "/" + prizeName) as GameObject;
                }

                InstantiateLocalObject(prizePrefab, objectParentLocation, offset);
            }
            else
            {
                if (string.IsNullOrEmpty(SceneSingleton<PrizeManager>.Instance.lockedFolderName))
                {
                    prizePrefab = Resources.Load(prizeName) as GameObject;
                }
                else
                {
                    prizePrefab = Resources.Load(SceneSingleton<PrizeManager>.Instance.lockedFolderName + "/" + prizeName) as GameObject;
                }

                InstantiateLocalObject(prizePrefab, objectParentLocation, Vector3.zero);
            }

            isCharacter = character;
        }
        catch
        {
            Debug.Log("Missing prize GameObject");
        }
    }

    public void EnableCrystal()
    {
        container.SetActive(true);
    }

    public void CrystalPop()
    {
        // Clear before Play restarts the burst from empty if it is already playing.
        iceParticle.Clear();
        iceParticle.Play();

        if(prizeObject != null)
        {
            itemUnlockAnimator.gameObject.SetActive(true);

            if(isCharacter == false)
            {
                itemUnlockAnimator.SetTrigger("Item");
            }
        }
        else
        {
            Debug.LogError("missing prize object");
        }
    }

    /// <summary>
    /// This is called when the ice crystal animation has finished, which is set in a animation event on the ice crystal animation
    /// </summary>
    public void OnIceCrystalAnimationFinished()
    {
        // Passing true finds the sound component even on inactive children.
        UISoundEffect bobbleObject = prizeObject != null ? prizeObject.GetComponentInChildren<UISoundEffect>(true) : null;

        if(bobbleObject != null)
        {
            bobbleObject.Play();
        }

        if (OnRevealFinished != null)
        {
            OnRevealFinished();
        }
    }

    public void PlayAudio(AudioClip clip)
    {
        SceneSingleton<AudioManager>.Instance.PlayOneShotAudio(clip, transform.position, 1f);
    }

    public void TurnOnIceParticles()
    {
        snowParticle.Clear();
        snowParticle.Play();
    }

    /// <summary>
    /// Places the instance at the parent's origin plus the offset, with identity local rotation.
    /// Scale is left as instantiated.
    /// </summary>
    private void InstantiateLocalObject(GameObject prefab, Transform parent, Vector3 offset)
    {
        prizeObject = Instantiate(prefab);
        prizeObject.transform.parent = parent;
        prizeObject.transform.localPosition = Vector3.zero + offset;
        prizeObject.transform.localRotation = Quaternion.identity;

        // Every child renderer is given the one reveal material, so fading prizeRevealMaterial
        // fades the whole prize.
        Renderer[] renders = prizeObject.GetComponentsInChildren<Renderer>();

        for (int i = 0; i < renders.Length; i++)
        {
            renders[i].material = prizeRevealMaterial;
        }
    }

    public System.Collections.IEnumerator HidePrizeObject()
    {
        // Nothing happens when there is no prize instance or no material.
        if (prizeObject != null && prizeRevealMaterial != null)
        {
            Color colour = new Color(1f, 1f, 1f, 0);

            yield return StartCoroutine(Utilities.ChangeMaterialColour(prizeRevealMaterial, colour, 1f));
        }
    }

    public void DestroyPrizeObject()
    {
        if (prizeObject != null)
            Destroy(prizeObject);
    }
}
