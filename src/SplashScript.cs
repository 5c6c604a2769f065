/*
 * Waits half a second, then fades the background to 85% opacity. Both logos fade in once that fade
 * finishes, while the MainMenu scene starts loading.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SplashScript : MonoBehaviour {

    public GameObject transparentBG;
    public Image DalnetoLogo;
    public Image NSFLogo;
    
    void Start () {
        StartCoroutine(LoadMainMenu());
	}

    IEnumerator LoadMainMenu()
    {
        yield return new WaitForSeconds(0.5f);
        transparentBG.GetComponent<Image>().DOFade(0.85f, 0.5f).OnComplete(() =>
        {
            DalnetoLogo.DOFade(1, 0.5f);
            NSFLogo.DOFade(1, 0.5f);
        });

        // Begins right after the background fade starts, not after the logo fades finish.
        SceneManager.LoadSceneAsync("MainMenu");



    }

   


}
