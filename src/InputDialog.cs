/*
 * Asks the player, through the inherited yes/no dialog, which level they were on. The two
 * callbacks are stored, run by its own click handlers, which then clear isActive; GetLevel
 * afterwards reads the typed text.
 */
using UnityEngine;
using System;

public class InputDialog : Dialog
{
    private bool isActive;
    public UIInput inputField;
    
    private System.Action onYAction;
	private System.Action onNAction;
    
    
    public int GetLevel()
    {
        Debug.Log("GetLevel: input = " + inputField.text);

        long ret;
        // Text that does not parse gives 0. A number too large for int still parses as long, but
        // the cast keeps only its low 32 bits.
        if (long.TryParse(inputField.text, out ret))
        {
            return (int)ret;
        }

        return 0;
    }
    

    public bool ShowInputDialog(System.Action onYesAction, System.Action onNoAction)
    {
		onYAction = onYesAction;
		onNAction = onNoAction;
		
		
		ShowYesNo("We're Sorry", "If your level has been corrupted, please tell us what level you were on so we can fix it for you, otherwise click No", "Yes", "No", DoYesClick, DoNoClick, true);
         
        isActive = true;

        return true;
    }
	
	
	private void DoYesClick()
	{
		if(onYAction != null)
		{
			onYAction.Invoke();
		}
		
		isActive = false;
	}
	
	private void DoNoClick()
	{
		if(onNAction != null)
		{
			onNAction.Invoke();
		}
		
		isActive = false;
	}
	
	public void CloseOnBack()
    {
        NoClicked();
    }
    
}
