// Stand-in for the mobile services plug-in: native UI (UM_NativeDialogBuilder, the dialog, UM_ReviewController).
// A shown dialog prints its title, text and button and stays in UM_NativeDialog.Last until its button is
// pressed (PressPositive, the host's finger); a review request prints a line.
using System;
using UnityEngine;

namespace SA.CrossPlatform.UI {
	public interface UM_iUIDialog {
		void Show();
	}

	public class UM_NativeDialog : UM_iUIDialog {
		Action m_positiveAction;

		internal UM_NativeDialog(string title, string message, string positiveButton, Action positiveAction) {
			Title = title;
			Message = message;
			PositiveButton = positiveButton;
			m_positiveAction = positiveAction;
		}

		// The dialog on screen, or null when none is.
		public static UM_NativeDialog Last { get; internal set; }

		public string Title { get; }
		public string Message { get; }
		public string PositiveButton { get; }

		public void Show() {
			Last = this;
			Engine.Out.WriteLine("[dialog] " + Title + " | " + Message + " | " + PositiveButton);
		}

		// Presses the button: the dialog closes and the button's action runs.
		public void PressPositive() {
			if (Last == this) {
				Last = null;
			}
			m_positiveAction?.Invoke();
		}
	}

	public class UM_NativeDialogBuilder {
		readonly string m_title;
		readonly string m_message;
		string m_positiveButton;
		Action m_positiveAction;

		public UM_NativeDialogBuilder(string title, string message) {
			m_title = title;
			m_message = message;
		}

		public void SetPositiveButton(string text, Action callback) {
			m_positiveButton = text;
			m_positiveAction = callback;
		}

		public UM_iUIDialog Build() {
			return new UM_NativeDialog(m_title, m_message, m_positiveButton, m_positiveAction);
		}
	}

	public static class UM_ReviewController {
		public static void RequestReview() {
			Engine.Out.WriteLine("[review] review requested");
		}
	}
}
