/*
 * Quit confirmation dialog: Init wires the confirm and cancel buttons once, with the hasInit
 * guard. Confirm calls Application.Quit, which has no effect inside the Unity editor. Cancel hands
 * control back to UIManager, which leaves this menu.
 */
using UnityEngine;

public class QuitConfirmMenu : MenuBase
{
    private QuitConfirmView view;

	public override void Init()
	{
		if(hasInit == false)
        {
            hasInit = true;

            // The view must be on the same GameObject, and both buttons must be assigned before
            // AddButton runs.
            view = this.GetComponent<QuitConfirmView>();
            view.InitView();

            AddButton(view.ConfirmButton, () =>
            {
                PlayClickAudio();
                OnConfirmButtonClick(view.ConfirmButton);
            });
            AddButton(view.CancleButton, () =>
            {
                PlayClickAudio();
                OnCancleButtonClick(view.CancleButton);
            });
        }
    }
	// Use this for initialization
	void Start () 
	{
		Init();
	}

	// Update is called once per frame
	void Update () 
	{
		
	}

	private void OnConfirmButtonClick(GameObject sender)
	{
        Debug.Log("OnConfirmButtonClick");
        Application.Quit();
	}


	private void OnCancleButtonClick(GameObject sender)
	{
        Debug.Log("OnCancleButtonClick");
        // Relies on UIManager.Instance existing; unlike the guidance menu, there is no null check
        // here.
        UIManager.Instance.BackFromQuitConfirmMenu();
	}
}
