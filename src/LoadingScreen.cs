/*
 * Waits one second after the scene starts, then loads the Level1 scene.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class LoadingScreen : MonoBehaviour
    {

        // Use this for initialization
        public IEnumerator Start()
        {
            yield return new WaitForSeconds(1);
            Application.LoadLevel("Level1");
        }
    }
