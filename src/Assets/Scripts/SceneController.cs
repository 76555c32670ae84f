/*
 * Each frame, looks for objects tagged Player and reloads the active scene 0.3 s after none
 * remain. On request it spawns one enemySit at every spawn point or loads scene 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneController : MonoBehaviour
{
    [SerializeField]
    private GameObject enemySit;
    private GameObject[] _players;
    [SerializeField]
    private GameObject[] spawnPoints;
    void Update()
    {
        _players = GameObject.FindGameObjectsWithTag("Player");
        if (_players.Length == 0)
        {
            // While no player exists, a new Reload coroutine starts every frame until the reload
            // happens.
            StartCoroutine(Reload());
        }
    }
    public void DownloadEnemy(){
        foreach(GameObject sp in spawnPoints){
            Instantiate(enemySit, sp.transform.position, Quaternion.identity);
        }
    }
    public void ReloadScene()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex, LoadSceneMode.Single);
    }
    IEnumerator Reload()
    {
        yield return new WaitForSeconds(0.3f); 
        ReloadScene();
    }
    public void BackToMainMenu()
    {
        SceneManager.LoadScene(0);
    }
}
