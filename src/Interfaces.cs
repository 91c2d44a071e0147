/*
 * Declares GUI update contracts; a dialog's update returns a bool, a screen's returns nothing.
 */
using UnityEngine;

public interface IGUIScreen
{
	void UpdateGUI();
}

public interface IGUIDialog
{
	bool UpdateGUI();
}
