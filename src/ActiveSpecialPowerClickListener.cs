/*
 * Turns a user tap into the first active power's effect. Awake subscribes to UserTapEvent and
 * pushes values for active passive powers found on this object and its children. A tap taken while
 * unpaused and with canUseSpecialPower set spawns a scaled copy of the first active power's model
 * under objectParent and plays the sequencer. It then runs Execute on every active power.
 * canUseSpecialPower is cleared at each activation, and nothing here sets it back to true.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ActiveSpecialPowerClickListener : MonoBehaviour
{
    [SerializeField]
    ActiveSpecialPower[] allPotentialActivePowers;

    [SerializeField]
    float modelScale = 0.5f;

    [SerializeField]
    Sequencer sequencer;

    [SerializeField]
    Transform objectParent;

    [SerializeField]
    PassiveSpecialPower passiveBoostPower;

    /// <summary>
    /// When true, powers execute only after the sequencer's play routine ends; when false, they
    /// execute at once and the model is destroyed later.
    /// </summary>
    bool waitForSequence = true;

    [SerializeField]
    protected bool canUseSpecialPower = false;

    public bool inTutorialMode = false;

    protected virtual void Awake()
    {
        EventListener.Add<UserTapEvent>(gameObject, HandleTapEvent);

        // The boost power itself is always set with boost on.
        if (passiveBoostPower.isActive)
            passiveBoostPower.SetValue(true);

        //Checks other power ups and boosts them if passive power up is active
        PassiveSpecialPower[] powerUps = GetComponentsInChildren<PassiveSpecialPower>();

        for (int i = 0; i < powerUps.Length; i++)
        {
            // Skips the boost power; every other active passive gets the boosted value only when
            // GlobalValues.extendedSpecialPowers is set.
            if (powerUps[i] != passiveBoostPower && powerUps[i].isActive)
                powerUps[i].SetValue(SceneSingleton<GlobalValues>.Instance.extendedSpecialPowers);
        }
    }

    //On tap, destroy model and activate special effects
    void HandleTapEvent(UserTapEvent evt)
    {
        if (PauseManager.IS_PAUSED || !canUseSpecialPower)
        {
            return;
        }
        ActivateEffects();
    }

    public Sequencer Sequencer
    {
        set
        {
            sequencer = value;
        }
    }

    public void SetModelParent(Transform modelParent)
    {
        objectParent = modelParent;
    }

    public bool WaitForSequence
    {
        set
        {
            waitForSequence = value;
        }
    }

    protected virtual void ActivateEffects()
    {
        StartCoroutine(ActivateEffectsRoutine());
    }

    IEnumerator ActivateEffectsRoutine()
    {
        // Cleared first so further taps during the sequence cannot start a second run.
        canUseSpecialPower = false;

        Transform modelChild = null;
        bool activePowerFound = false;
        for (int i = 0; i < allPotentialActivePowers.Length; i++)
        {
            //If power up is active, then activate power up
            if (allPotentialActivePowers[i].isActive)
            {
                GameObject modelPrefab = allPotentialActivePowers[i].model;

                GameObject modelObject = Instantiate(modelPrefab);
                // Only the prefab's first child is kept: it is moved under objectParent, and the
                // instantiated root is destroyed below.
                modelChild = modelObject.transform.GetChild(0);
                modelChild.SetParent(objectParent);
                modelChild.position = objectParent.position;

                MeshFilter meshFilter = modelChild.GetComponent<MeshFilter>();
                // Scales the mesh so its bounding-box diagonal equals modelScale: a diagonal of 2
                // with modelScale 0.5 gives a factor of 0.25. The child needs a MeshFilter with a
                // mesh.
                float size = meshFilter.sharedMesh.bounds.size.magnitude;
                float scaleFactor = modelScale / size;
                modelChild.localScale = Vector3.one * scaleFactor;
                Destroy(modelObject);
                activePowerFound = true;
                break;
            }
        }

        // With no active power nothing plays, and canUseSpecialPower stays false.
        if (!activePowerFound)
        {
            yield break;
        }

        sequencer.Play();
        if (waitForSequence)
        {
            yield return sequencer.GetPlayRoutine();
            if (modelChild != null)
                Destroy(modelChild.gameObject);
        }
        else if (modelChild != null)
        {
            StartCoroutine(DestroyObject(sequencer.GetPlayRoutine(), modelChild.gameObject));
        }

        // Every active power runs here, not only the one whose model was shown.
        for (int i = 0; i < allPotentialActivePowers.Length; i++)
        {
            //If power up is active, then activate power up
            if (allPotentialActivePowers[i].isActive)
                allPotentialActivePowers[i].Execute(SceneSingleton<GlobalValues>.Instance.extendedSpecialPowers);
        }
    }

    /// <summary>
    /// Destroys go once the given coroutine has finished.
    /// </summary>
    IEnumerator DestroyObject(Coroutine waitFor, GameObject go)
    {
        yield return waitFor;

        Destroy(go);
    }

    public void SetInTutorialMode(bool tutorialMode)
    {
        inTutorialMode = tutorialMode;
    }

    public void SpecialEffectSelected(ActiveSpecialPower specialPower)
    {
        SceneSingleton<SpecialAbilitiesVignette>.Instance.BurstVignette(specialPower);
    }
}
