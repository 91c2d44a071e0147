using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Draws all the game's GUI from one OnGUI: first every IGUIScreen in the scene, then the modal
/// dialogs, then the notification dialogs. A dialog whose UpdateGUI returns true is removed.
/// </summary>
public class GUIManager : MonoBehaviour
{
	/// <summary>
	/// A modal dialog and whether the dialog below it stays drawn (but not clickable).
	/// </summary>
	private class DialogEntry
	{
		public IGUIDialog Dialog;
		public bool KeepLowerShowing;
	}

	// Skin the screens and dialogs start with; the dialogs' texts use its customStyles[0]
	public GUISkin skin;

	private static GUIManager instance;

	// Modal dialogs, the last one on top
	private List<DialogEntry> dialogs = new List<DialogEntry>();

	// Non-modal dialogs, always drawn
	private List<IGUIDialog> notificationDialogs = new List<IGUIDialog>();

	public static GUIManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType(typeof(GUIManager)) as GUIManager;
				if (instance == null)
				{
					DebugHelper.Log("Cannot find GUIManager item. There should be one in the scene");
				}
			}
			return instance;
		}
	}

	/// <summary>
	/// False while a modal dialog is open.
	/// </summary>
	public bool GUIScreensEnabled
	{
		get { return dialogs.Count == 0; }
	}

	public void AddDialog(IGUIDialog dialog)
	{
		AddDialog(dialog, false);
	}

	/// <summary>
	/// Puts the dialog on top of the others; a dialog already open is not added again.
	/// </summary>
	public void AddDialog(IGUIDialog dialog, bool keepLowerShowing)
	{
		foreach (DialogEntry entry in dialogs)
		{
			if (entry.Dialog == dialog)
			{
				return;
			}
		}

		DialogEntry newEntry = new DialogEntry();
		newEntry.Dialog = dialog;
		newEntry.KeepLowerShowing = keepLowerShowing;
		dialogs.Add(newEntry);
	}

	public void AddNotificationDialog(IGUIDialog dialog)
	{
		if (!notificationDialogs.Contains(dialog))
		{
			notificationDialogs.Add(dialog);
		}
	}

	void OnGUI()
	{
		// Screens, and the Facebook debug screen, which is not a MonoBehaviour of its own
		foreach (Object screen in FindObjectsOfType(typeof(MonoBehaviour)))
		{
			GUI.skin = skin;
			GUI.enabled = GUIScreensEnabled;
			if (screen is IGUIScreen)
			{
				((IGUIScreen)screen).UpdateGUI();
			}
			else if (screen is FaceBookHelper)
			{
				((FaceBookHelper)screen).FacebookDebugScreen.UpdateGUI();
			}
		}

		// Modal dialogs. A copy is drawn, as a dialog may add or close dialogs from its UpdateGUI.
		// Drawing starts at the top dialog and goes down while a dialog keeps the one below it
		// showing; only the top one is enabled.
		List<DialogEntry> current = new List<DialogEntry>(dialogs);
		int first = current.Count - 1;
		while (first > 0 && current[first].KeepLowerShowing)
		{
			first--;
		}

		for (int i = Mathf.Max(first, 0); i < current.Count; i++)
		{
			GUI.skin = skin;
			GUI.enabled = (i == current.Count - 1);
			if (current[i].Dialog.UpdateGUI())
			{
				dialogs.Remove(current[i]);
			}
		}

		// Notifications
		foreach (IGUIDialog dialog in new List<IGUIDialog>(notificationDialogs))
		{
			GUI.skin = skin;
			GUI.enabled = true;
			if (dialog.UpdateGUI())
			{
				notificationDialogs.Remove(dialog);
			}
		}

		GUI.skin = skin;
		GUI.enabled = true;
	}
}
