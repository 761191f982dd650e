using UnityEngine;

/// <summary>
/// The save and load window that keys I and O open in PlayerScript; both work on TheMap.
/// </summary>
public class PlayerGUI : MonoBehaviour
{
	public enum GuiState { None, Save, Load }

	public static GuiState currentGuiState;

	void OnGUI ()
	{
		if (currentGuiState == GuiState.Save && GUI.Button(new Rect(10, 10, 100, 30), "Save"))
		{
			GetComponent<GameUI>().Save();
			currentGuiState = GuiState.None;
		}
		if (currentGuiState == GuiState.Load && GUI.Button(new Rect(10, 10, 100, 30), "Load"))
		{
			StartCoroutine(WorldSerializer.LoadMap("TheMap"));
			currentGuiState = GuiState.None;
		}
	}
}
