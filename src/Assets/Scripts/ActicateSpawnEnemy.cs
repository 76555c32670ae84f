/*
 * Every collider entering this trigger, each time, makes the scene controller spawn enemies.
 */
using UnityEngine;

public class ActicateSpawnEnemy : MonoBehaviour
{
    public SceneController scene;
    private void OnTriggerEnter2D(Collider2D other)
    {
        scene.DownloadEnemy();
    }
}
