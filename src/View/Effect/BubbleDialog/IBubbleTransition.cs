using UnityEngine;
namespace Velrania.Lib.View.Effect.BubbleDialog {
	/// <summary>
	/// How a dialog bubble appears, disappears and takes its text.
	/// </summary>
	public interface IBubbleTransition {
		/// <summary>
		/// Starts showing this bubble after previousBubble (null when there is none).
		/// </summary>
		void StartAppear(GameObject previousBubble);

		/// <summary>
		/// Starts hiding this bubble before nextBubble (null when there is none).
		/// </summary>
		void StartDisappear(GameObject nextBubble);

		void SetAlpha(float alpha);

		void Hide();

		void Show();

		/// <summary>
		/// Stores the text to show on the next appearance.
		/// </summary>
		void UpdateText(string txt);

		/// <summary>
		/// Stores the text, and shows it at once when forceNow is true.
		/// </summary>
		void UpdateText(string txt, bool forceNow);
	}
}
