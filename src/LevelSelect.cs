/*
 * Draws a debug level menu of immediate-mode GUI buttons; Level One is always open, and each later
 * button loads its scene only when the previous level's flag is set.
 */
using UnityEngine;

[System.Serializable]
public class LevelSelect : MonoBehaviour
    {
        /// <summary>
        /// Each flag unlocks the next level's button, and levelSix gates the Secret Level button.
        /// </summary>
        public bool levelOne=false;
        public bool levelTwo=false;
        public bool levelThree=false;
        public bool levelFour=false;
        public bool levelFive=false;
        public bool levelSix=false;
        public bool secretLevel = false;

	public void Update () {
	
	}

        // debug stuff
        public void OnGUI()
        {
            if (GUI.Button(new Rect(500, 150, 125, 50), "Level One"))
            {
                Application.LoadLevel("level1");
            }
            // GUI.Button runs before the flag test, so a locked button is still drawn and
            // clickable, but its click loads nothing.
            if (GUI.Button(new Rect(650, 150, 125, 50), "Level Two") && levelOne)
            {
                Application.LoadLevel("level2");
            }
            // Levels three to six and the secret level stand in a column under Level Two.
            if (GUI.Button(new Rect(650, 210, 125, 50), "Level Three") && levelTwo)
            {
                Application.LoadLevel("level3");
            }
            if (GUI.Button(new Rect(650, 270, 125, 50), "Level Four") && levelThree)
            {
                Application.LoadLevel("level4");
            }
            if (GUI.Button(new Rect(650, 330, 125, 50), "Level Five") && levelFour)
            {
                Application.LoadLevel("level5");
            }
            if (GUI.Button(new Rect(650, 390, 125, 50), "Level Six") && levelFive)
            {
                Application.LoadLevel("level6");
            }
            if (GUI.Button(new Rect(650, 450, 125, 50), "Secret Level") && levelSix)
            {
            }
        }
    }
