/*
 * Fills the score screen each frame with the wave reached and the stored high score, and returns
 * to the main menu on request.
 */
using UnityEngine;
using System.Collections;

public class DeadMenuScript : MonoBehaviour 
{
	#region variables

	private UnityEngine.UI.Text scored;
	private UnityEngine.UI.Text highScore;

	#endregion
	#region unity lifecycle

	void Awake()
	{
		scored =  GameObject.FindGameObjectWithTag("ScoreText").GetComponent<UnityEngine.UI.Text>();
		highScore =  GameObject.FindGameObjectWithTag("HighScoreText").GetComponent<UnityEngine.UI.Text>();
	}

	void Update()
	{
		getScored ();
		getHighScore ();
	}

	#endregion
	#region methods

	public void OnClickReturn()
	{
		InterstitialController.manager.setShow (false);
		StartCoroutine ("LoadMainMenu");
	}

	void getHighScore()
	{
		// Reads 0 when no high score has been saved.
		int high = PlayerPrefs.GetInt ("highScore");
		highScore.text = ": " + high;
	}
	void getScored()
	{
		scored.text = ": " + ScoreController.wave;
	}
	#endregion

	#region Ienumerators

	IEnumerator LoadMainMenu()
	{
		// Waits a tenth of a second before loading the main menu scene by name.
		yield return new WaitForSeconds(0.1f);
		Application.LoadLevel ("MainMenuScene");
	}

	#endregion
}
