using UnityEngine;

/// <summary>
/// Content holder should be able to detect input and send it to the panel.
/// This script should be attached to all the widgets that make up the contents of your panel.
/// Be sure to make all children of the panel be non-interactable! Otherwise only the topmost
/// widget will ever get pressed – it will get the focus, and the rest of widgets won't.
/// </summary>

[ExecuteInEditMode]
public class Raven_DragPanelContents : MonoBehaviour
{
    public Raven_DraggablePanel draggablePanel;

	void Start () {
		
        if (draggablePanel == null)
            return;
	}

	void OnPress (bool pressed)
    {
        // Input is forwarded only while this component is enabled, the object is active and a
        // panel is assigned.
        if (enabled && NGUITools.GetActive(gameObject) && draggablePanel != null)
        {
            draggablePanel.Press(pressed);
        }
    }

    void OnDrag (Vector2 delta)
    {
        if (enabled && NGUITools.GetActive(gameObject) && draggablePanel != null)
        {
            // The delta is not passed on.
            draggablePanel.Drag();
        }
    }

    void OnScroll (float delta)
    {
        if (enabled && NGUITools.GetActive(gameObject) && draggablePanel != null)
        {
            draggablePanel.Scroll(delta);
        }
    }
}
