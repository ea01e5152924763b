/*
 * Plays the video sound and shows the canvas after 35 seconds. Twenty seconds later it destroys
 * MusicController and reloads the first scene.
 */
using System.Collections;

using System.Collections.Generic;

using UnityEngine;

using UnityEngine.SceneManagement;



public class videoMusic : MonoBehaviour

{
    [SerializeField]

    private GameObject canvas;

    [FMODUnity.EventRef]

    public string videoSound = "event:/video";



    // Start is called before the first frame update

    void Start()

    {

        FMODUnity.RuntimeManager.PlayOneShot(videoSound, transform.position);

        StartCoroutine(endGame());

        GameObject.Find("MusicController").GetComponent<Music>();

    }



    // Update is called once per frame

    void Update()

    {

        

    }



    IEnumerator endGame()

    {
        yield return new WaitForSeconds(35);

        canvas.SetActive(true);

        yield return new WaitForSeconds(20);

        Destroy(GameObject.Find("MusicController"));

        // Loads the scene at build index 0.
        SceneManager.LoadScene(0);

    }

}
