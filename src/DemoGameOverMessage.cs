using UnityEngine;

/// <summary>
/// Shows the message that ends a demo run.
/// </summary>
public class DemoGameOverMessage : MonoBehaviour {
	public UILabel messageLabel;

	private static DemoGameOverMessage _instance;

	public static DemoGameOverMessage Instance {
		get {
			if(_instance == null) {
				_instance = FindObjectOfType(typeof(DemoGameOverMessage)) as DemoGameOverMessage;
			}
			return _instance;
		}
	}

	public void SetGameOverMessage(string message){
		messageLabel.text = message;
	}
}
