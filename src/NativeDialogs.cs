/*
 * Wraps native UI: ShowDialog builds and shows a dialog with a title, a body and one button that
 * only dismisses it. GiveRate asks the platform for a store review.
 */
using SA.CrossPlatform.UI;
using UnityEngine;

public class NativeDialogs : MonoBehaviour {

	public static NativeDialogs instance;
	// Use this for initialization
	void Awake ()
	{
		instance = GetComponent<NativeDialogs>();
	}
	public void ShowDialog(string title,string body,string button) {
		UM_NativeDialogBuilder builder = new UM_NativeDialogBuilder(title, body);
		builder.SetPositiveButton(button, () => {});
		UM_iUIDialog dialog = builder.Build();
		dialog.Show();
	}

	public void GiveRate() {
		UM_ReviewController.RequestReview ();
	}
}
