/*
 * Instantiates one random stage prefab under stageContainer, choosing night-named prefabs late at
 * night and the others otherwise. It then tints the characters and plays day or night music to
 * match the stage actually created.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Random = UnityEngine.Random;

public class StageManager : MonoBehaviour
{
    public List<GameObject> stagePrefabs;
    public GameObject donutCharacter, donutBlinkCharacter, bonzaCharacter, bonzaBlinkCharacter, HappyCharacterFace;
    public GameObject stageContainer;
    public AudioSource audioSource;
    public AudioClip dayClip;
    public AudioClip nightClip;

    // Use this for initialization
    void Start()
    {
        var filteredStages = new List<GameObject>();

        // An hour above 18 or below 6 counts as night, so 18:45 (hour 18) is day and 05:30 is
        // night.
        if (DateTime.Now.Hour > 18 || DateTime.Now.Hour < 6)
        {
            filteredStages = stagePrefabs.Where(s => s.name.ToLower().Contains("night")).ToList();
        }
        else
        {
            filteredStages = stagePrefabs.Where(s => !s.name.ToLower().Contains("night")).ToList();
        }

        // Falling back to every prefab avoids an empty random range. It can yield a stage of the
        // other time of day, so the tint and music below follow the created stage's name rather
        // than the clock.
        if(filteredStages.Count == 0)
        {
            filteredStages = stagePrefabs;
        }
        var rand = Random.Range(0, filteredStages.Count);
        var createdStage = Instantiate(filteredStages[rand], stageContainer.transform, true);
        createdStage.SetActive(true);
        if (createdStage.name.ToLower().Contains("night"))
        {
            // Night stages tint the characters with RGB 229, 225, 255 instead of white.
            var color = new Color32(229, 225, 255, 255);
            donutCharacter.GetComponent<SpriteRenderer>().color = color;
            bonzaCharacter.GetComponent<SpriteRenderer>().color = color;
            donutBlinkCharacter.GetComponent<SpriteRenderer>().color = color;
            bonzaBlinkCharacter.GetComponent<SpriteRenderer>().color = color;
            HappyCharacterFace.GetComponent<SpriteRenderer>().color = color;
            audioSource.clip = nightClip;
        }
        else
        {
            donutCharacter.GetComponent<SpriteRenderer>().color = Color.white;
            bonzaCharacter.GetComponent<SpriteRenderer>().color = Color.white;
            donutBlinkCharacter.GetComponent<SpriteRenderer>().color = Color.white;
            bonzaBlinkCharacter.GetComponent<SpriteRenderer>().color = Color.white;
            
            audioSource.clip = dayClip;
        }

        audioSource.Play();

    }
}
