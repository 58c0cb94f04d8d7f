/*
 * SetScene replaces the current scene with the one at the given build index.
 */
using UnityEngine;

public class SceneManager : MonoBehaviour
{
    public void SetScene(int sceneId)
    {
        Application.LoadLevel(sceneId);
    }
}
