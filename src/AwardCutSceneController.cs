using System;
using System.Linq;
using UnityEngine;
using Dranorel;

/// <summary>
/// Award cut scene controller.
/// </summary>
public class AwardCutSceneController : CutSceneController
{
    #region Variables
    public bool FadeIn = true;
    public float FadeInTime = 1.0f;
    private bool fadingComplete;
    #endregion

    #region Game Objects
    GameObject camFlashGO;
    #endregion

    #region Initialization
    protected override void Start()
    {
        base.Start();
        camFlashGO = Dranorel.Resources.Load("Prefabs/Environment/Flash");

        AnimateFadeIn();
    }
    #endregion

    #region Class Functions
    /// <summary>
    /// Animates the fade in.
    /// </summary>
    private void AnimateFadeIn()
    {
        // With FadeIn off no fade runs and fadingComplete stays false, so Action takes its else
        // branch.
        if (FadeIn)
        {
            //Reset back to initial image
            renderer.material.color = new Color(1, 1, 1, 0);

            // The first quarter of the fade time drives the value tween whose completion spawns
            // the camera flash; the full fade time sets the finish flag.
            iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", (1.0f), "time", (FadeInTime * 0.25), "onupdate", "cameraFlashOnUpdateFunc", "oncomplete", "startCameraFlashing"));
            iTween.FadeTo(gameObject, iTween.Hash("amount", (1.0f), "time", FadeInTime, "oncomplete", "AnimateFinishFlag"));
        }
    }

    /// <summary>
    /// Action for this cut scene
    /// </summary>
    protected override void Action()
    {
        if(FadeIn)
        {
            // Input before the fade has finished is ignored, so the medal can only be spawned once
            // the image is fully visible.
            if (fadingComplete)
            {
                CutSceneManager.GetComponent<AwardCutSceneManager>().SpawnMedal();

                //Fade Animations
                StartCoroutine(FadeOut());

                //Fix: Disable the collider so that nobody can click it into being inactive
                collider.enabled = false;
            }
        }
        else
        {
            //Fade Animations
            StartCoroutine(FadeOut());

            //Fix: Disable the collider so that nobody can click it into being inactive
            collider.enabled = false;
        }
    }

    /// <summary>
    /// Animate camera flash's action on update
    /// </summary>
    /// <param name="change"></param>
    private void cameraFlashOnUpdateFunc(float change)
    {
    }

    /// <summary>
    /// Spawn camera flash
    /// </summary>
    private void startCameraFlashing()
    {
        NGUITools.AddChild(Apps.Panel.UICenter.gameObject, camFlashGO);
    }

    public void AnimateFinishFlag()
    {
        fadingComplete = true;
    }
    #endregion
}
