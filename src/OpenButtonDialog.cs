/*
 * A click deactivates the touch panel, then shows the dialog chosen by dialogName.
 */
using UnityEngine;

public class OpenButtonDialog : MyButton
{
    public DialogNames dialogName;

    public override void OnButtonClick()
    {
        TouchDeactivatorPanel.instance.Deactivate();
        base.OnButtonClick();
        DialogController.instance.Show(dialogName);
    }
}
