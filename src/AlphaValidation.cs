/*
 * Checks at startup whether the game may run by posting a form to a remote best-scores endpoint
 * and waiting for the reply in a coroutine. A reply whose first entry has a score of "1" only
 * logs. Any other value, or a request error, shows the UI camera with a label, fades it in and
 * quits the application three seconds later.
 */
using UnityEngine;
using System.Collections;
using SimpleJSON;

public class AlphaValidation : MonoBehaviour {
	public GameObject uiCamera;
	public TweenAlpha tweenAlpha;
	public GameObject invalidatedLabel;
	public GameObject onlineLabel;

	void Start () {
		GetValidation();
	}
	
	public void GetValidation(){
		
		string apiUrl = "https://api.scoreoid.com/v1/getBestScores";
		
		WWWForm form = new WWWForm();
		form.AddField( "api_key", "YOUR_SCOREOID_API_KEY" );
		form.AddField( "game_id", "YOUR_SCOREOID_GAME_ID" );
		form.AddField( "response", "JSON" );
		
		WWW api = new WWW(apiUrl, form);
		
		StartCoroutine(WaitForValidationRequest(api)); 
	}
	
	private IEnumerator WaitForValidationRequest( WWW www ){
		yield return www;
		
		if (www.error == null){
			JSONNode jNode = JSON.Parse(www.text);
			// Reads the score field of the first entry in the parsed reply as a string, so the
			// check below is an exact text match: "1" passes but "1.0" does not.
			var validationCode = (string)jNode[0]["Score"]["score"];
			if(validationCode == "1"){
				Debug.Log("Game Validated.");
			}
			else{
				Debug.Log("Game Online But Not Validated -> Quit");
				uiCamera.SetActive(true);
				invalidatedLabel.SetActive(true);
				tweenAlpha.PlayForward();
				Invoke("Quit", 3);
			}
		}
		else{
			Debug.Log("Game Not Online -> Quit");

			Debug.Log("Game Online But Not Validated -> Quit");
			uiCamera.SetActive(true);
			onlineLabel.SetActive(true);
			tweenAlpha.PlayForward();
			Invoke("Quit", 3);
		}
	}
	
	private void Quit(){
		Application.Quit();
	}
}
